/*
 * Defines core.LadderPlayerInfo.data, the player snapshot embedded twice in each
 * LadderFightRecordInfo.data, as attacker and as defender. It has fourteen optional fields
 * numbered 1 to 14: a 64-bit cid, a serverId, name and guildName strings, display ids, levels,
 * fight power and ladder statistics. Because the message is nested, renumbering a field here also
 * changes the wire form of every fight record that contains it. The class has no logic or
 * validation and stores values exactly as set.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace core
{
    public class LadderPlayerInfo
    {
        /// <summary>
        /// Shares property names such as cid, serverId, name, icon, teamLevel and fightPower with
        /// JinBiaoSai.playerInfo, but uses different field numbers (icon is 5 here and 4 there).
        /// The two messages cannot be read as each other.
        /// </summary>
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// cid is the only 64-bit field. Every other numeric member is a 32-bit int.
            /// </summary>
            private long _cid = 0;
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"cid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public long cid
            {
                get { return _cid; }
                set { _cid = value; }
            }
            private int _serverId = 0;
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"serverId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int serverId
            {
                get { return _serverId; }
                set { _serverId = value; }
            }
            /// <summary>
            /// Initialised to string.Empty, so both a fresh instance and one read without this
            /// field return an empty string rather than null. Assigning null is allowed, and the
            /// field is then skipped on write. guildName follows the same rule.
            /// </summary>
            private string _name = string.Empty;
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public string name
            {
                get { return _name; }
                set { _name = value; }
            }
            private string _guildName = string.Empty;
            [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"guildName", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public string guildName
            {
                get { return _guildName; }
                set { _guildName = value; }
            }
            private int _icon = 0;
            [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"icon", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int icon
            {
                get { return _icon; }
                set { _icon = value; }
            }
            private int _borderId = 0;
            [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"borderId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int borderId
            {
                get { return _borderId; }
                set { _borderId = value; }
            }
            private int _teamLevel = 0;
            [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"teamLevel", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int teamLevel
            {
                get { return _teamLevel; }
                set { _teamLevel = value; }
            }
            private int _vipLevel = 0;
            [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"vipLevel", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int vipLevel
            {
                get { return _vipLevel; }
                set { _vipLevel = value; }
            }
            private int _fightPower = 0;
            [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"fightPower", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int fightPower
            {
                get { return _fightPower; }
                set { _fightPower = value; }
            }
            /// <summary>
            /// ranking, score and the fields after them are plain ints with no range checks. Under
            /// TwosComplement, a negative value encodes as a ten-byte varint.
            /// </summary>
            private int _ranking = 0;
            [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"ranking", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int ranking
            {
                get { return _ranking; }
                set { _ranking = value; }
            }
            private int _score = 0;
            [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"score", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int score
            {
                get { return _score; }
                set { _score = value; }
            }
            /// <summary>
            /// winRate is an int and cannot hold a fraction. This type does not record whatever
            /// scale the sender applies.
            /// </summary>
            private int _winRate = 0;
            [global::ProtoBuf.ProtoMember(12, IsRequired = false, Name=@"winRate", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int winRate
            {
                get { return _winRate; }
                set { _winRate = value; }
            }
            /// <summary>
            /// Stored independently of winRate. Nothing recomputes one from the other, so they can
            /// disagree.
            /// </summary>
            private int _totalWin = 0;
            [global::ProtoBuf.ProtoMember(13, IsRequired = false, Name=@"totalWin", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int totalWin
            {
                get { return _totalWin; }
                set { _totalWin = value; }
            }
            private int _gradeProgress = 0;
            [global::ProtoBuf.ProtoMember(14, IsRequired = false, Name=@"gradeProgress", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int gradeProgress
            {
                get { return _gradeProgress; }
                set { _gradeProgress = value; }
            }

            /// <summary>
            /// Keeps fields with numbers above 14 or otherwise undeclared, so a snapshot passed
            /// through this type keeps data from a newer schema.
            /// </summary>
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
