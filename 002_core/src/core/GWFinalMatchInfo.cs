/*
 * Describes a guild-war final tournament for protobuf-net serialization. data carries a state
 * code, a remaining time, a list of guildInfo entries and sixteen matchTeam slots: final,
 * third-place match, two semifinals, four quarterfinals and eight eighth-finals. Each matchTeam
 * holds an attacking guild id, a defending guild id and a winner id, all 64-bit. Each guildInfo
 * carries its own list of qualityCount type/count pairs. The slots are separate properties rather
 * than a list, so each has a fixed tag from 4 to 19, and any slot not present in the payload stays
 * null after reading.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace core
{
    public class GWFinalMatchInfo
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// state and remainTime carry DefaultValue 0, so 0 is omitted on write and a missing
            /// field reads back as 0. Any meaning of particular state values is defined outside
            /// this class.
            /// </summary>
            private int _state = default(int);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"state", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int state
            {
                get { return _state; }
                set { _state = value; }
            }
            /// <summary>
            /// A negative remainTime is legal on the wire but costs ten bytes under TwosComplement
            /// varint encoding. For example, -1 takes ten bytes, while 59 takes one.
            /// </summary>
            private int _remainTime = default(int);
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"remainTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int remainTime
            {
                get { return _remainTime; }
                set { _remainTime = value; }
            }
            /// <summary>
            /// guildList is get-only, and the deserializer appends each decoded guildInfo to it.
            /// Deserializing into an instance that already holds guilds therefore keeps the old
            /// entries alongside the new ones.
            /// </summary>
            private readonly global::System.Collections.Generic.List<core.GWFinalMatchInfo.guildInfo> _guildList = new global::System.Collections.Generic.List<core.GWFinalMatchInfo.guildInfo>();
            [global::ProtoBuf.ProtoMember(3, Name=@"guildList", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public global::System.Collections.Generic.List<core.GWFinalMatchInfo.guildInfo> guildList
            {
                get { return _guildList; }
            }
            /// <summary>
            /// Each bracket slot starts as null and is written only when it is set. Readers must
            /// null-check a slot before reading attackGuild, defendGuild or winner from it.
            /// </summary>
            private core.GWFinalMatchInfo.matchTeam _finalMatch = null;
            [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"finalMatch", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public core.GWFinalMatchInfo.matchTeam finalMatch
            {
                get { return _finalMatch; }
                set { _finalMatch = value; }
            }
            private core.GWFinalMatchInfo.matchTeam _thirdMatch = null;
            [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"thirdMatch", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public core.GWFinalMatchInfo.matchTeam thirdMatch
            {
                get { return _thirdMatch; }
                set { _thirdMatch = value; }
            }
            /// <summary>
            /// semifinal14 and semifinal23 hold tags 6 and 7. Renaming either property leaves the
            /// wire format unchanged, but changing the tag number breaks the reading of older
            /// payloads.
            /// </summary>
            private core.GWFinalMatchInfo.matchTeam _semifinal14 = null;
            [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"semifinal14", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public core.GWFinalMatchInfo.matchTeam semifinal14
            {
                get { return _semifinal14; }
                set { _semifinal14 = value; }
            }
            private core.GWFinalMatchInfo.matchTeam _semifinal23 = null;
            [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"semifinal23", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public core.GWFinalMatchInfo.matchTeam semifinal23
            {
                get { return _semifinal23; }
                set { _semifinal23 = value; }
            }
            /// <summary>
            /// The four quarterfinal slots take tags 8 to 11 and the eight eighth-final slots take
            /// tags 12 to 19, in declaration order, so inserting a new slot between them would need
            /// a free tag rather than a renumbering.
            /// </summary>
            private core.GWFinalMatchInfo.matchTeam _quarterFinal1 = null;
            [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"quarterFinal1", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public core.GWFinalMatchInfo.matchTeam quarterFinal1
            {
                get { return _quarterFinal1; }
                set { _quarterFinal1 = value; }
            }
            private core.GWFinalMatchInfo.matchTeam _quarterFinal2 = null;
            [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"quarterFinal2", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public core.GWFinalMatchInfo.matchTeam quarterFinal2
            {
                get { return _quarterFinal2; }
                set { _quarterFinal2 = value; }
            }
            private core.GWFinalMatchInfo.matchTeam _quarterFinal3 = null;
            [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"quarterFinal3", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public core.GWFinalMatchInfo.matchTeam quarterFinal3
            {
                get { return _quarterFinal3; }
                set { _quarterFinal3 = value; }
            }
            private core.GWFinalMatchInfo.matchTeam _quarterFinal4 = null;
            [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"quarterFinal4", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public core.GWFinalMatchInfo.matchTeam quarterFinal4
            {
                get { return _quarterFinal4; }
                set { _quarterFinal4 = value; }
            }
            private core.GWFinalMatchInfo.matchTeam _eighthFinal1 = null;
            [global::ProtoBuf.ProtoMember(12, IsRequired = false, Name=@"eighthFinal1", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public core.GWFinalMatchInfo.matchTeam eighthFinal1
            {
                get { return _eighthFinal1; }
                set { _eighthFinal1 = value; }
            }
            private core.GWFinalMatchInfo.matchTeam _eighthFinal2 = null;
            [global::ProtoBuf.ProtoMember(13, IsRequired = false, Name=@"eighthFinal2", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public core.GWFinalMatchInfo.matchTeam eighthFinal2
            {
                get { return _eighthFinal2; }
                set { _eighthFinal2 = value; }
            }
            private core.GWFinalMatchInfo.matchTeam _eighthFinal3 = null;
            [global::ProtoBuf.ProtoMember(14, IsRequired = false, Name=@"eighthFinal3", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public core.GWFinalMatchInfo.matchTeam eighthFinal3
            {
                get { return _eighthFinal3; }
                set { _eighthFinal3 = value; }
            }
            private core.GWFinalMatchInfo.matchTeam _eighthFinal4 = null;
            [global::ProtoBuf.ProtoMember(15, IsRequired = false, Name=@"eighthFinal4", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public core.GWFinalMatchInfo.matchTeam eighthFinal4
            {
                get { return _eighthFinal4; }
                set { _eighthFinal4 = value; }
            }
            /// <summary>
            /// From eighthFinal5 on, the tag is 16 or higher, so the field key no longer fits in
            /// one byte. Tag 16 with wire type 2 gives (16 &lt;&lt; 3) | 2 = 130, which needs two
            /// varint bytes, while tag 15 gives 122 and fits in one.
            /// </summary>
            private core.GWFinalMatchInfo.matchTeam _eighthFinal5 = null;
            [global::ProtoBuf.ProtoMember(16, IsRequired = false, Name=@"eighthFinal5", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public core.GWFinalMatchInfo.matchTeam eighthFinal5
            {
                get { return _eighthFinal5; }
                set { _eighthFinal5 = value; }
            }
            private core.GWFinalMatchInfo.matchTeam _eighthFinal6 = null;
            [global::ProtoBuf.ProtoMember(17, IsRequired = false, Name=@"eighthFinal6", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public core.GWFinalMatchInfo.matchTeam eighthFinal6
            {
                get { return _eighthFinal6; }
                set { _eighthFinal6 = value; }
            }
            private core.GWFinalMatchInfo.matchTeam _eighthFinal7 = null;
            [global::ProtoBuf.ProtoMember(18, IsRequired = false, Name=@"eighthFinal7", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public core.GWFinalMatchInfo.matchTeam eighthFinal7
            {
                get { return _eighthFinal7; }
                set { _eighthFinal7 = value; }
            }
            private core.GWFinalMatchInfo.matchTeam _eighthFinal8 = null;
            [global::ProtoBuf.ProtoMember(19, IsRequired = false, Name=@"eighthFinal8", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public core.GWFinalMatchInfo.matchTeam eighthFinal8
            {
                get { return _eighthFinal8; }
                set { _eighthFinal8 = value; }
            }
            /// <summary>
            /// Keeps unrecognized fields of a data message so they are written back out unchanged.
            /// The store is created lazily on first request with createIfMissing set.
            /// </summary>
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
        /// <summary>
        /// A single pairing: two guild ids and a winner id, each a 64-bit varint under tags 1 to 3.
        /// All three default to 0 and are skipped when 0, so a match with no winner assigned
        /// serializes only the two guild ids.
        /// </summary>
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"matchTeam")]
        public class matchTeam : global::ProtoBuf.IExtensible
        {
            private long _attackGuild = default(long);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"attackGuild", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(long))]
            public long attackGuild
            {
                get { return _attackGuild; }
                set { _attackGuild = value; }
            }
            private long _defendGuild = default(long);
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"defendGuild", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(long))]
            public long defendGuild
            {
                get { return _defendGuild; }
                set { _defendGuild = value; }
            }
            /// <summary>
            /// winner is stored independently. Nothing in this class checks that it equals
            /// attackGuild or defendGuild, and a winner of 0 on read also results when the field is
            /// absent.
            /// </summary>
            private long _winner = default(long);
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"winner", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(long))]
            public long winner
            {
                get { return _winner; }
                set { _winner = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
        /// <summary>
        /// Several member names match GuildInfo.data, but the tags differ from tag 5 on. Tag 5 is
        /// the int icon here and the string desc there, and icon is tag 6 there. The two messages
        /// therefore cannot be read as each other.
        /// </summary>
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"guildInfo")]
        public class guildInfo : global::ProtoBuf.IExtensible
        {
            private long _sid = 0;
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"sid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public long sid
            {
                get { return _sid; }
                set { _sid = value; }
            }
            private int _serverId = 0;
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"serverId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int serverId
            {
                get { return _serverId; }
                set { _serverId = value; }
            }
            /// <summary>
            /// name and masterName start as empty strings, so on a new guildInfo they return empty
            /// strings rather than null unless null is assigned.
            /// </summary>
            private string _name = string.Empty;
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public string name
            {
                get { return _name; }
                set { _name = value; }
            }
            private string _masterName = string.Empty;
            [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"masterName", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public string masterName
            {
                get { return _masterName; }
                set { _masterName = value; }
            }
            private int _icon = 0;
            [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"icon", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int icon
            {
                get { return _icon; }
                set { _icon = value; }
            }
            private int _level = 0;
            [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"level", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int level
            {
                get { return _level; }
                set { _level = value; }
            }
            private int _rank = 0;
            [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"rank", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int rank
            {
                get { return _rank; }
                set { _rank = value; }
            }
            /// <summary>
            /// score is 64-bit while rank is 32-bit. Both use varint encoding, so small values stay
            /// short on the wire whatever the declared width; a score of 1 takes one byte.
            /// </summary>
            private long _score = 0;
            [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"score", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public long score
            {
                get { return _score; }
                set { _score = value; }
            }
            /// <summary>
            /// Repeated qualityCount sub-messages under tag 9, each written as a separate
            /// length-delimited entry. Entries with the same type are kept as separate items, since
            /// nothing here merges them.
            /// </summary>
            private readonly global::System.Collections.Generic.List<core.GWFinalMatchInfo.qualityCount> _qualityCounts = new global::System.Collections.Generic.List<core.GWFinalMatchInfo.qualityCount>();
            [global::ProtoBuf.ProtoMember(9, Name=@"qualityCounts", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public global::System.Collections.Generic.List<core.GWFinalMatchInfo.qualityCount> qualityCounts
            {
                get { return _qualityCounts; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
        /// <summary>
        /// A type/count pair. Both ints start at 0, and an element with both at 0 still occupies a
        /// slot in the list.
        /// </summary>
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"qualityCount")]
        public class qualityCount : global::ProtoBuf.IExtensible
        {
            private int _type = 0;
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int type
            {
                get { return _type; }
                set { _type = value; }
            }
            private int _count = 0;
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"count", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int count
            {
                get { return _count; }
                set { _count = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
