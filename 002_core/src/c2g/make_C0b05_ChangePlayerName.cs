/*
 * Sends one name string: Make copies it into a protobuf-net message and wraps that in a
 * NetworkPacket created with the byte pair 0x0b, 0x05.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2g
{
    public class C_ChangePlayerName
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private string _name = "";
            /// <summary>
            /// The name is written as length-prefixed UTF-8, so its byte count, not its character
            /// count, sets the payload size. For example, "ab" takes 2 bytes, while a single
            /// character that needs three UTF-8 bytes takes 3. An empty name matches the
            /// DefaultValue and is omitted.
            /// </summary>
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue("")]
            public string name
            {
                get { return _name; }
                set { _name = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }

    public class make_C0b05_ChangePlayerName
    {
        public static NetworkPacket Make(string _name)
        {
            C_ChangePlayerName.data body = new C_ChangePlayerName.data();
            body.name = _name;
            return NetworkPacket.Create(0x0b, 0x05, body);
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
