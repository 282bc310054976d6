/*
 * Carries two int counters, buyTimes under tag 1 and surplusTimes under tag 2, in a protobuf-net
 * body; the class stores them as given and derives neither from the other.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2g
{
    public class S_LoadSacrificeList
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// There is no range check: a negative count is stored and, as a plain varint, sent in
            /// ten bytes.
            /// </summary>
            private int _buyTimes = default(int);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"buyTimes", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int buyTimes
            {
                get { return _buyTimes; }
                set { _buyTimes = value; }
            }
            /// <summary>
            /// Zero matches the default and is skipped; for example, buyTimes 3 with surplusTimes 0
            /// encodes as tag 1 alone, and 0 with 0 encodes as no bytes.
            /// </summary>
            private int _surplusTimes = default(int);
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"surplusTimes", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int surplusTimes
            {
                get { return _surplusTimes; }
                set { _surplusTimes = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
