/*
 * Sends a sid together with an int type: Make fills a new C_UpgradeGuardian.data and hands it to
 * NetworkPacket.Create with 0x11, 0xa1. The two values sit under tags 1 and 2.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2g
{
    public class C_UpgradeGuardian
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private long _sid = default(long);
            /// <summary>
            /// This member carries no DefaultValue attribute, but its field still starts at 0, so a
            /// body left unset reads back as sid 0.
            /// </summary>
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"sid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public long sid
            {
                get { return _sid; }
                set { _sid = value; }
            }
            private int _type = default(int);
            /// <summary>
            /// type is a plain int sent as a varint; negative values take ten bytes, while values
            /// up to 127 fit in one byte after the tag.
            /// </summary>
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int type
            {
                get { return _type; }
                set { _type = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
    public class make_C11a1_UpgradeGuardian
    {
        public static NetworkPacket Make(long _sid, int _type)
        {
            C_UpgradeGuardian.data body = new C_UpgradeGuardian.data();
            body.sid = _sid;
            body.type = _type;
            return NetworkPacket.Create(0x11, 0xa1, body);
        }
    }
}
