/*
 * Carries a guild ranking reply as a protobuf-net message. Field 1 holds a list of guild entries
 * and field 2 holds the caller's own position. protobuf-net reads and writes both from the
 * attributes.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2g
{
    public class S_GuildWar_GuildRankList
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// Readonly with no setter, so protobuf-net fills it by adding each decoded entry. If
            /// field 1 is absent, the list stays empty and is never null.
            /// </summary>
            private readonly global::System.Collections.Generic.List<core.GWFinalMatchInfo.guildInfo> _guildList = new global::System.Collections.Generic.List<core.GWFinalMatchInfo.guildInfo>();
            [global::ProtoBuf.ProtoMember(1, Name=@"guildList", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public global::System.Collections.Generic.List<core.GWFinalMatchInfo.guildInfo> guildList
            {
                get { return _guildList; }
            }
            /// <summary>
            /// A zero rank is left off the wire and reads back as zero from this initializer.
            /// </summary>
            private int _myRank = 0;
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"myRank", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int myRank
            {
                get { return _myRank; }
                set { _myRank = value; }
            }

            private global::ProtoBuf.IExtension extensionObject;
            /// <summary>
            /// Stores fields this contract does not know, so they survive a decode and re-encode.
            /// </summary>
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
