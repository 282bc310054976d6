/*
 * Builds the 0x4a, 0x03 packet carrying a cid and an int type. Make fills both fields of a fresh
 * data body, cid as field 1 and type as field 2, then passes the body to NetworkPacket.Create.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2g
{
    public class C_GuildWorship
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private long _cid = 0;
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"cid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public long cid
            {
                get { return _cid; }
                set { _cid = value; }
            }
            private int _type = 0;
            /// <summary>
            /// type is not checked or mapped here. The caller's int is varint-encoded as is, and a
            /// negative value takes ten bytes.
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
    public class make_C4a03_GuildWorship
    {
        public static NetworkPacket Make(long _cid, int _type)
        {
            C_GuildWorship.data body = new C_GuildWorship.data();
            // The two assignments are independent, so their order does not affect the encoded
            // body.
            body.cid = _cid;
            body.type = _type;
            return NetworkPacket.Create(0x4a, 0x03, body);
        }
    }
}
