/*
 * Defines three nested protobuf-net contracts. data wraps one mineInfo; mineInfo describes a mine
 * with scalar fields, a list of mineTeam entries and a list of long card ids; mineTeam describes
 * one team. mineInfo is also the element type used by S_GuildTDInfo for its mine list and single
 * mines, so field numbers here are shared by both messages. Decoding runs from data into mineInfo
 * into each mineTeam, each level filling its own members.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2g
{
    public class S_GuildTD_AddOrUpdateMine
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// The only field of data. It is null when field 1 is absent, so a decoded update may
            /// hold no mine.
            /// </summary>
            private c2g.S_GuildTD_AddOrUpdateMine.mineInfo _info = null;
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"info", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public c2g.S_GuildTD_AddOrUpdateMine.mineInfo info
            {
                get { return _info; }
                set { _info = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
        /// <summary>
        /// Nested contract for one mine, reused outside this class. Fields 1 to 10 are scalars, 11
        /// is the team list and 12 is the card id list. Renumbering any of them changes the wire
        /// format everywhere mineInfo is used.
        /// </summary>
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"mineInfo")]
        public class mineInfo : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// Field 1. It is the only scalar here with a DefaultValue attribute, so a mineID of 0
            /// is not written and reads back as 0.
            /// </summary>
            private int _mineID = default(int);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"mineID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int mineID
            {
                get { return _mineID; }
                set { _mineID = value; }
            }
            /// <summary>
            /// Field 2, a separate int from mineID. It starts at 0 and is written as a varint.
            /// </summary>
            private int _refMineId = 0;
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"refMineId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int refMineId
            {
                get { return _refMineId; }
                set { _refMineId = value; }
            }
            /// <summary>
            /// Field 3, a nested core.ArenaPlayerInfo.data. It stays null when field 3 is absent,
            /// so consumers must check it before reading owner details.
            /// </summary>
            private core.ArenaPlayerInfo.data _owner = null;
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"owner", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public core.ArenaPlayerInfo.data owner
            {
                get { return _owner; }
                set { _owner = value; }
            }
            /// <summary>
            /// Field 4, an int starting at 0 and encoded as a varint.
            /// </summary>
            private int _pvpBuildingId = 0;
            [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"pvpBuildingId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int pvpBuildingId
            {
                get { return _pvpBuildingId; }
                set { _pvpBuildingId = value; }
            }
            /// <summary>
            /// Field 5, an int status starting at 0. The meaning of individual values is not
            /// defined in this contract.
            /// </summary>
            private int _status = 0;
            [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"status", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int status
            {
                get { return _status; }
                set { _status = value; }
            }
            /// <summary>
            /// Field 6, an int starting at 0. A negative value would be sign-extended and cost ten
            /// bytes on the wire.
            /// </summary>
            private int _remainTime = 0;
            [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"remainTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int remainTime
            {
                get { return _remainTime; }
                set { _remainTime = value; }
            }
            /// <summary>
            /// Field 7, a separate int from remainTime, also starting at 0 and encoded as a varint.
            /// </summary>
            private int _dueRemainTime = 0;
            [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"dueRemainTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int dueRemainTime
            {
                get { return _dueRemainTime; }
                set { _dueRemainTime = value; }
            }
            /// <summary>
            /// Field 8, an int starting at 0.
            /// </summary>
            private int _income = 0;
            [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"income", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int income
            {
                get { return _income; }
                set { _income = value; }
            }
            /// <summary>
            /// Field 9, an int starting at 0 and independent of income. Nothing in this class keeps
            /// the two in any relation.
            /// </summary>
            private int _totalIncome = 0;
            [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"totalIncome", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int totalIncome
            {
                get { return _totalIncome; }
                set { _totalIncome = value; }
            }
            /// <summary>
            /// Field 10, an int starting at 0. The member name is used as it stands, and the wire
            /// name "leftTotoIncome" must match on both ends.
            /// </summary>
            private int _leftTotoIncome = 0;
            [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"leftTotoIncome", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int leftTotoIncome
            {
                get { return _leftTotoIncome; }
                set { _leftTotoIncome = value; }
            }
            /// <summary>
            /// Repeated field 11 of mineTeam entries. It is created with the object and never
            /// replaced, so it is empty rather than null when no teams are sent, and each decoded
            /// team is appended in order.
            /// </summary>
            private readonly global::System.Collections.Generic.List<c2g.S_GuildTD_AddOrUpdateMine.mineTeam> _teams = new global::System.Collections.Generic.List<c2g.S_GuildTD_AddOrUpdateMine.mineTeam>();
            [global::ProtoBuf.ProtoMember(11, Name=@"teams", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public global::System.Collections.Generic.List<c2g.S_GuildTD_AddOrUpdateMine.mineTeam> teams
            {
                get { return _teams; }
            }
            /// <summary>
            /// Repeated field 12 of 64-bit ids. No packed encoding is requested, so each id is
            /// written with its own tag. For example, three ids produce three tagged varints, and
            /// an empty list writes nothing.
            /// </summary>
            private readonly global::System.Collections.Generic.List<long> _useCards = new global::System.Collections.Generic.List<long>();
            [global::ProtoBuf.ProtoMember(12, Name=@"useCards", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public global::System.Collections.Generic.List<long> useCards
            {
                get { return _useCards; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
        /// <summary>
        /// Nested contract for one team inside mineInfo.teams. It has four scalars, a repeated card
        /// list and an optional guardian message.
        /// </summary>
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"mineTeam")]
        public class mineTeam : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// Field 1, an int starting at 0. Values are not checked against other teams, so
            /// duplicate positions are not rejected here.
            /// </summary>
            private int _position = 0;
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"position", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int position
            {
                get { return _position; }
                set { _position = value; }
            }
            /// <summary>
            /// Field 2, a 64-bit varint starting at 0. A negative value would take ten bytes.
            /// </summary>
            private long _ownerCid = 0;
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"ownerCid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public long ownerCid
            {
                get { return _ownerCid; }
                set { _ownerCid = value; }
            }
            /// <summary>
            /// Field 3, initialised to an empty string rather than null. It keeps that value when
            /// field 3 is absent, unless something assigns null.
            /// </summary>
            private string _ownerName = string.Empty;
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"ownerName", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public string ownerName
            {
                get { return _ownerName; }
                set { _ownerName = value; }
            }
            /// <summary>
            /// Field 4, an int starting at 0 and written as a varint.
            /// </summary>
            private int _ownerTeamLvl = 0;
            [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"ownerTeamLvl", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int ownerTeamLvl
            {
                get { return _ownerTeamLvl; }
                set { _ownerTeamLvl = value; }
            }
            /// <summary>
            /// Repeated field 5 of core.CardInfo.data. It is get-only and pre-created, so decoding
            /// fills it in place and it is empty rather than null when no cards are sent.
            /// </summary>
            private readonly global::System.Collections.Generic.List<core.CardInfo.data> _cards = new global::System.Collections.Generic.List<core.CardInfo.data>();
            [global::ProtoBuf.ProtoMember(5, Name=@"cards", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public global::System.Collections.Generic.List<core.CardInfo.data> cards
            {
                get { return _cards; }
            }
            /// <summary>
            /// Field 6, a nested core.GuardianInfo.data. It is null when the team has no field 6 on
            /// the wire.
            /// </summary>
            private core.GuardianInfo.data _guardian = null;
            [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"guardian", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public core.GuardianInfo.data guardian
            {
                get { return _guardian; }
                set { _guardian = value; }
            }
            /// <summary>
            /// Each of the three nested contracts keeps its own extension store. Unknown fields
            /// read at any level are retained with that object and written back with it.
            /// </summary>
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
