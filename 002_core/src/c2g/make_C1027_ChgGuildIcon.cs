/*
 * Builds the outgoing message holding one integer, icon, as field 1. Make fills a new body and
 * passes it with codes 0x10 and 0x27 to NetworkPacket.Create.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2g
{
    public class C_ChgGuildIcon
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private int _icon = 0;
            /// <summary>
            /// TwosComplement writes the int as a plain varint, so an icon of 3 takes one byte but
            /// -1 takes ten, because the negative value is sign-extended to 64 bits first.
            /// </summary>
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"icon", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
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
    public class make_C1027_ChgGuildIcon
    {
        public static NetworkPacket Make(int _icon)
        {
            C_ChgGuildIcon.data body = new C_ChgGuildIcon.data();
            body.icon = _icon;
            return NetworkPacket.Create(0x10, 0x27, body);
        }
    }
}
