/*
 * Builds the 0x02/0x27 request, whose only field is vipLevel. Make stores the argument and passes
 * the body to NetworkPacket.Create.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2g
{
    public class C_BuyVipPrivateGift
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private int _vipLevel = default(int);
            /// <summary>
            /// Encoded as a field 1 varint, so vipLevel 5 becomes 0x08 0x05. Under TwosComplement a
            /// negative value is sign-extended to a ten-byte varint, and 0 matches the default and
            /// is omitted.
            /// </summary>
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"vipLevel", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int vipLevel
            {
                get { return _vipLevel; }
                set { _vipLevel = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
    public class make_C0227_BuyVipPrivateGift
    {
        public static NetworkPacket Make(int _vipLevel)
        {
            C_BuyVipPrivateGift.data body = new C_BuyVipPrivateGift.data();
            body.vipLevel = _vipLevel;
            // 0x02 and 0x27 follow the C0227 in the class name.
            return NetworkPacket.Create(0x02, 0x27, body);
        }
    }
}
