/*
 * Builds a message body holding a signed 32-bit type and a 64-bit guildId, which protobuf-net
 * encodes as the contract "data". Make fills a fresh data instance on each call and passes it,
 * with the byte pair 0x0a, 0x5a, to NetworkPacket.Create, so separate calls never share a body.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2g
{
    public class C_GuildFinals_PointFightRecords
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private int _type = default(int);
            /// <summary>
            /// Tags 1 and 2 are what identifies these values on the wire, so renumbering them makes
            /// the receiver read the values into other fields. Because DefaultValue is 0, a type of
            /// 0 is left off the wire and the receiver falls back to 0.
            /// </summary>
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int type
            {
                get { return _type; }
                set { _type = value; }
            }
            private long _guildId = default(long);
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"guildId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(long))]
            public long guildId
            {
                get { return _guildId; }
                set { _guildId = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }

    public class make_C0a5a_GuildFinals_PointFightRecords
    {
        public static NetworkPacket Make(int _type, long _guildId)
        {
            C_GuildFinals_PointFightRecords.data body = new C_GuildFinals_PointFightRecords.data();
            body.type = _type;
            body.guildId = _guildId;
            return NetworkPacket.Create(0x0a, 0x5a, body);
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
