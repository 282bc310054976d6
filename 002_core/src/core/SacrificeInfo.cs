/*
 * Holds three optional int fields, goldCount, isCritical and criticalTimes, as a protobuf-net
 * message under tags 1 to 3. Each value is written as a varint only when it differs from 0, so a
 * message where all three are 0 carries no bytes of its own. Unknown tags are kept in the
 * extension store.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace core
{
    public class SacrificeInfo
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private int _goldCount = default(int);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"goldCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int goldCount
            {
                get { return _goldCount; }
                set { _goldCount = value; }
            }
            /// <summary>
            /// isCritical is declared as an int, not a bool, so any int32 value can arrive here;
            /// nothing in this class limits it to 0 and 1, and only 0 is left off the wire.
            /// </summary>
            private int _isCritical = default(int);
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"isCritical", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int isCritical
            {
                get { return _isCritical; }
                set { _isCritical = value; }
            }
            /// <summary>
            /// criticalTimes is not tied to isCritical by any check here, so a message may carry a
            /// nonzero count with isCritical at 0, or the reverse.
            /// </summary>
            private int _criticalTimes = default(int);
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"criticalTimes", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int criticalTimes
            {
                get { return _criticalTimes; }
                set { _criticalTimes = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
