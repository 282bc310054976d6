/*
 * Encodes a single SettingType value into a protobuf-net message and returns it as a NetworkPacket
 * created with the byte pair 0x0b, 0x06.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2g
{
    public class C_BuyGridLimit
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// The enum travels as an integer varint at tag 1. default(SettingType) is its zero
            /// value, and because that equals the DefaultValue, that value is not written and the
            /// receiver falls back to it.
            /// </summary>
            private core.ProtoEnum.SettingType _type = default(core.ProtoEnum.SettingType);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(core.ProtoEnum.SettingType))]
            public core.ProtoEnum.SettingType type
            {
                get { return _type; }
                set { _type = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
    public class make_C0b06_BuyGridLimit
    {
        public static NetworkPacket Make(core.ProtoEnum.SettingType _type)
        {
            C_BuyGridLimit.data body = new C_BuyGridLimit.data();
            body.type = _type;
            return NetworkPacket.Create(0x0b, 0x06, body);
        }
    }
}
