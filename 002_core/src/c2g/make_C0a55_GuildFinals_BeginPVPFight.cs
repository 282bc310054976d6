/*
 * Builds the 0x0a/0x55 request carrying three numbers: a long guildId, an int serverId and a long
 * playerId at tags 1 to 3. Make sets all three on a fresh body and serializes it with
 * NetworkPacket.Create. The file restores its warnings at the end.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2g
{
    public class C_GuildFinals_BeginPVPFight
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private long _guildId = default(long);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"guildId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(long))]
            public long guildId
            {
                get { return _guildId; }
                set { _guildId = value; }
            }
            /// <summary>
            /// Each of the three fields defaults to 0, and a zero field is omitted, so a body with
            /// only playerId set carries just tag 3.
            /// </summary>
            private int _serverId = default(int);
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"serverId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int serverId
            {
                get { return _serverId; }
                set { _serverId = value; }
            }
            private long _playerId = default(long);
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"playerId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(long))]
            public long playerId
            {
                get { return _playerId; }
                set { _playerId = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }

    public class make_C0a55_GuildFinals_BeginPVPFight
    {
        /// <summary>
        /// The argument order is guildId, serverId, playerId. Two of them are long, so swapping
        /// guildId and playerId compiles without error and sends the values under the wrong tags.
        /// </summary>
        public static NetworkPacket Make(long _guildId, int _serverId, long _playerId)
        {
            C_GuildFinals_BeginPVPFight.data body = new C_GuildFinals_BeginPVPFight.data();
            body.guildId = _guildId;
            body.serverId = _serverId;
            body.playerId = _playerId;
            return NetworkPacket.Create(0x0a, 0x55, body);
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
