/*
 * Carries a purchase result: an int res under tag 1 and an int rechargeCount under tag 2, both
 * plain protobuf varints.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2g
{
    public class S_NotifyBuyCrystalResult
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// Has the same tag and type as res in S_NotifyBuyCrystal, but the two classes are
            /// separate contracts, and nothing links their values.
            /// </summary>
            private int _res = default(int);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"res", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int res
            {
                get { return _res; }
                set { _res = value; }
            }
            /// <summary>
            /// Example: rechargeCount 3 encodes as key byte 0x10 followed by 0x03; zero sends
            /// nothing for this tag.
            /// </summary>
            private int _rechargeCount = default(int);
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"rechargeCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int rechargeCount
            {
                get { return _rechargeCount; }
                set { _rechargeCount = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
