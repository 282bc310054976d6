/*
 * Builds the guild creation request. Make copies the name and icon into a new protobuf body and
 * sends it through NetworkPacket.Create with the bytes 0x10, 0x11. The body holds two tagged
 * fields and no logic.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2g
{
    public class C_CreateGuild
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private string _name = string.Empty;
            /// <summary>
            /// name is tag 1 and is written as a length-prefixed UTF-8 string, so its byte count,
            /// not its character count, sets the length prefix.
            /// </summary>
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public string name
            {
                get { return _name; }
                set { _name = value; }
            }
            private int _icon = 0;
            /// <summary>
            /// icon is tag 2 as a plain varint. An icon of 5 costs one value byte after its tag,
            /// while a negative icon takes ten bytes.
            /// </summary>
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"icon", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int icon
            {
                get { return _icon; }
                set { _icon = value; }
            }

            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
    public class make_C1011_CreateGuild
    {
        public static NetworkPacket Make(string _name, int _icon)
        {
            C_CreateGuild.data body = new C_CreateGuild.data();
            body.name = _name;
            body.icon = _icon;
            return NetworkPacket.Create(0x10, 0x11, body);
        }
    }
}
