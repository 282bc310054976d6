/*
 * Builds the 0x0a/0x58 request carrying three ints: guildFinalType, killCount and score at tags 1
 * to 3. Make copies them onto a new body and returns the packet from NetworkPacket.Create. No list
 * or nested message is involved, and the file ends by restoring its warnings.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2g
{
    public class C_GuildFinals_CommitPVEFight
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// All three fields default to 0, and zero values are skipped. For example, killCount 0
            /// with score 150 and a nonzero guildFinalType sends only tags 1 and 3.
            /// </summary>
            private int _guildFinalType = default(int);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"guildFinalType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int guildFinalType
            {
                get { return _guildFinalType; }
                set { _guildFinalType = value; }
            }
            private int _killCount = default(int);
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"killCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int killCount
            {
                get { return _killCount; }
                set { _killCount = value; }
            }
            private int _score = default(int);
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"score", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int score
            {
                get { return _score; }
                set { _score = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }

    public class make_C0a58_GuildFinals_CommitPVEFight
    {
        /// <summary>
        /// All three parameters are int, so swapping killCount and score compiles and sends each
        /// value under the other's tag; callers must keep the order guildFinalType, killCount,
        /// score.
        /// </summary>
        public static NetworkPacket Make(int _guildFinalType, int _killCount, int _score)
        {
            C_GuildFinals_CommitPVEFight.data body = new C_GuildFinals_CommitPVEFight.data();
            body.guildFinalType = _guildFinalType;
            body.killCount = _killCount;
            body.score = _score;
            return NetworkPacket.Create(0x0a, 0x58, body);
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
