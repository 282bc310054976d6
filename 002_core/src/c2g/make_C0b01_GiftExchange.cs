/*
 * Sends a single cdkey string: Make stores it in a protobuf-net message and wraps that in a
 * NetworkPacket created with the byte pair 0x0b, 0x01.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2g
{
    public class C_GiftExchange
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private string _cdkey = "";
            /// <summary>
            /// DataFormat.Default makes the string a length-prefixed UTF-8 field. An empty cdkey
            /// equals the DefaultValue of "" and is omitted, so the receiver cannot tell it apart
            /// from an unset field.
            /// </summary>
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"cdkey", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue("")]
            public string cdkey
            {
                get { return _cdkey; }
                set { _cdkey = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }

    public class make_C0b01_GiftExchange
    {
        public static NetworkPacket Make(string _cdkey)
        {
            C_GiftExchange.data body = new C_GiftExchange.data();
            body.cdkey = _cdkey;
            return NetworkPacket.Create(0x0b, 0x01, body);
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
