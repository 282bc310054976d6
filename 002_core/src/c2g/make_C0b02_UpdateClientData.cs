/*
 * Pairs an integer type with a string value in one protobuf-net message and returns it as a
 * NetworkPacket created with the byte pair 0x0b, 0x02. Each packet therefore carries one type and
 * one value together.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2g
{
    public class C_UpdateClientData
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private int _type = default(int);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int type
            {
                get { return _type; }
                set { _type = value; }
            }
            private string _value = "";
            /// <summary>
            /// Tag 2 holds a length-prefixed UTF-8 string, so its size is counted in bytes, not
            /// characters. "" is its default and is not written.
            /// </summary>
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"value", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue("")]
            public string value
            {
                get { return _value; }
                set { _value = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }

    public class make_C0b02_UpdateClientData
    {
        /// <summary>
        /// Each call builds a new body, so repeated calls with the same type produce independent
        /// packets rather than updating one shared body.
        /// </summary>
        public static NetworkPacket Make(int _type, string _value)
        {
            C_UpdateClientData.data body = new C_UpdateClientData.data();
            body.type = _type;
            body.value = _value;
            return NetworkPacket.Create(0x0b, 0x02, body);
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
