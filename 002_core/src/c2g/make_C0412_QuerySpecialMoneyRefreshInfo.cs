#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2g
{
    public class C_QuerySpecialMoneyRefreshInfo
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// The field starts at the enum's zero value, which need not be a named member. Make
            /// always overwrites it with the argument before creating the packet.
            /// </summary>
            private core.ProtoEnum.MoneyRefreshType _type;
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public core.ProtoEnum.MoneyRefreshType type
            {
                get { return _type; }
                set { _type = value; }
            }

            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
    public class make_C0412_QuerySpecialMoneyRefreshInfo
    {
        public static NetworkPacket Make(core.ProtoEnum.MoneyRefreshType _type)
        {
            C_QuerySpecialMoneyRefreshInfo.data body = new C_QuerySpecialMoneyRefreshInfo.data();
            body.type = _type;
            return NetworkPacket.Create(0x04, 0x12, body);
        }
    }
}
