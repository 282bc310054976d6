/*
 * Reports one store type code and a refresh count as a protobuf-net message of two optional ints
 * at tags 1 and 2; a zero in either field is not written.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2g
{
    public class S_QueryStoreRefreshInfo
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private int _storeType = default(int);
            /// <summary>
            /// A plain int with no range check; 3 encodes as 0x08 0x03, while -1 would take ten
            /// bytes because TwosComplement is not zigzag.
            /// </summary>
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"storeType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int storeType
            {
                get { return _storeType; }
                set { _storeType = value; }
            }
            private int _currentRefreshTimes = default(int);
            /// <summary>
            /// Key byte 0x10; a message with both fields at 0 serializes to zero bytes.
            /// </summary>
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"currentRefreshTimes", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int currentRefreshTimes
            {
                get { return _currentRefreshTimes; }
                set { _currentRefreshTimes = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
