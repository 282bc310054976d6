/*
 * Holds the protobuf-net message types nested under JinBiaoSai: a fight record, a room, a group
 * pairing, a room event, a player card and a reward entry. roomInfo is the container. It owns
 * lists of groupInfo, roomEvent and playerInfo, so one roomInfo message carries a whole room
 * snapshot, and rewardInfo is reused by core.JinBiaoSaiActivity.data. The classes contain no
 * logic. Every field is optional, and a scalar equal to its DefaultValue is omitted on write, so a
 * reader sees 0 or "" for anything the sender left unset. Field numbers, not property names,
 * identify the data on the wire, so renumbering a member breaks exchange with existing senders and
 * stored data.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace core
{
    /// <summary>
    /// The outer class has no members of its own and no ProtoContract attribute. Only the nested
    /// classes are serializable messages, and code refers to them by names such as
    /// JinBiaoSai.roomInfo.
    /// </summary>
    public class JinBiaoSai
    {
        /// <summary>
        /// Summarises one bout: the room it ran in, its creation time, and each side's name and
        /// power as flat fields. Winner and loser carry no cid, so a record cannot be joined back
        /// to roomInfo.players by id. The only link is the name string.
        /// </summary>
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"fightRecordInfo")]
        public class fightRecordInfo : global::ProtoBuf.IExtensible
        {
            private int _roomNo = default(int);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"roomNo", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int roomNo
            {
                get { return _roomNo; }
                set { _roomNo = value; }
            }
            /// <summary>
            /// A 64-bit varint. TwosComplement does not zigzag-encode, so a negative value is still
            /// accepted but takes ten bytes.
            /// </summary>
            private long _createTime = default(long);
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"createTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(long))]
            public long createTime
            {
                get { return _createTime; }
                set { _createTime = value; }
            }
            /// <summary>
            /// A string with DataFormat.Default is written as length-prefixed UTF-8. A null
            /// assigned here is skipped on write, and a newly read instance keeps the ""
            /// initializer when the field is absent.
            /// </summary>
            private string _winName = "";
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"winName", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue("")]
            public string winName
            {
                get { return _winName; }
                set { _winName = value; }
            }
            /// <summary>
            /// Power is a 32-bit int here, matching playerInfo.fightPower. A value above
            /// int.MaxValue cannot be stored in either type.
            /// </summary>
            private int _winPower = default(int);
            [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"winPower", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int winPower
            {
                get { return _winPower; }
                set { _winPower = value; }
            }
            private string _loserName = "";
            [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"loserName", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue("")]
            public string loserName
            {
                get { return _loserName; }
                set { _loserName = value; }
            }
            private int _loserPower = default(int);
            [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"loserPower", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int loserPower
            {
                get { return _loserPower; }
                set { _loserPower = value; }
            }
            /// <summary>
            /// Keeps fields with unknown numbers, such as those sent by a peer with a newer schema,
            /// so a record can be read, changed and re-sent without losing them.
            /// </summary>
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
        /// <summary>
        /// One room snapshot: the room number and current round, plus three repeated child lists.
        /// The type stores groups, events and players side by side and does not check that the cids
        /// in groups appear in players. Any lookup between the lists is left to the reader.
        /// </summary>
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"roomInfo")]
        public class roomInfo : global::ProtoBuf.IExtensible
        {
            private int _roomNo = default(int);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"roomNo", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int roomNo
            {
                get { return _roomNo; }
                set { _roomNo = value; }
            }
            private int _round = default(int);
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"round", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int round
            {
                get { return _round; }
                set { _round = value; }
            }
            /// <summary>
            /// This repeated message field is readonly and has only a getter, so protobuf-net fills
            /// it by calling Add on the existing list. Deserializing into an instance that already
            /// holds groups therefore appends rather than replaces: reading two groups into an
            /// instance with one gives three. An empty list writes nothing and reads back empty,
            /// never null.
            /// </summary>
            private readonly global::System.Collections.Generic.List<core.JinBiaoSai.groupInfo> _groups = new global::System.Collections.Generic.List<core.JinBiaoSai.groupInfo>();
            [global::ProtoBuf.ProtoMember(3, Name=@"groups", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public global::System.Collections.Generic.List<core.JinBiaoSai.groupInfo> groups
            {
                get { return _groups; }
            }
            /// <summary>
            /// Events keep the order in which they were received, because each repeated entry is
            /// appended as it is read. roomEvent has no time field, so list position is the only
            /// ordering information. The same append-on-read rule as groups applies.
            /// </summary>
            private readonly global::System.Collections.Generic.List<core.JinBiaoSai.roomEvent> _events = new global::System.Collections.Generic.List<core.JinBiaoSai.roomEvent>();
            [global::ProtoBuf.ProtoMember(4, Name=@"events", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public global::System.Collections.Generic.List<core.JinBiaoSai.roomEvent> events
            {
                get { return _events; }
            }
            /// <summary>
            /// Follows the same append-on-read rule as groups. Entries that share a cid are not
            /// rejected or merged.
            /// </summary>
            private readonly global::System.Collections.Generic.List<core.JinBiaoSai.playerInfo> _players = new global::System.Collections.Generic.List<core.JinBiaoSai.playerInfo>();
            [global::ProtoBuf.ProtoMember(5, Name=@"players", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public global::System.Collections.Generic.List<core.JinBiaoSai.playerInfo> players
            {
                get { return _players; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
        /// <summary>
        /// One pairing inside a room: the left and right sides, each a 64-bit cid with a 32-bit sid
        /// beside it, a status code, and the winner in the same cid/sid pair shape. Nothing checks
        /// that winCid and winSid match either side.
        /// </summary>
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"groupInfo")]
        public class groupInfo : global::ProtoBuf.IExtensible
        {
            private int _groupNo = default(int);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"groupNo", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int groupNo
            {
                get { return _groupNo; }
                set { _groupNo = value; }
            }
            /// <summary>
            /// status is a bare int code, and its values are not defined in this type. Because 0 is
            /// the default, a status of 0 is never written but still reads back as 0.
            /// </summary>
            private int _status = default(int);
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"status", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int status
            {
                get { return _status; }
                set { _status = value; }
            }
            /// <summary>
            /// Each side is stored as two separate fields. Setting leftCid without leftSid leaves
            /// leftSid at 0, which is then omitted from the output.
            /// </summary>
            private long _leftCid = default(long);
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"leftCid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(long))]
            public long leftCid
            {
                get { return _leftCid; }
                set { _leftCid = value; }
            }
            private int _leftSid = default(int);
            [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"leftSid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int leftSid
            {
                get { return _leftSid; }
                set { _leftSid = value; }
            }
            private long _rightCid = default(long);
            [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"rightCid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(long))]
            public long rightCid
            {
                get { return _rightCid; }
                set { _rightCid = value; }
            }
            private int _rightSid = default(int);
            [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"rightSid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int rightSid
            {
                get { return _rightSid; }
                set { _rightSid = value; }
            }
            /// <summary>
            /// If winCid is left at 0, it is not written. A reader therefore cannot tell an unset
            /// winner apart from a cid of 0, for example while the pairing is still undecided.
            /// </summary>
            private long _winCid = default(long);
            [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"winCid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(long))]
            public long winCid
            {
                get { return _winCid; }
                set { _winCid = value; }
            }
            private int _winSid = default(int);
            [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"winSid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int winSid
            {
                get { return _winSid; }
                set { _winSid = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
        /// <summary>
        /// One entry in a room's event list: a type code, the group it concerns, and the acting
        /// player's cid, server id and name copied inline. An event can therefore be shown without
        /// resolving it against roomInfo.players.
        /// </summary>
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"roomEvent")]
        public class roomEvent : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// type 0 is also the omitted default, so a type-0 event is written with no type field
            /// at all and still reads back as 0.
            /// </summary>
            private int _type = default(int);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int type
            {
                get { return _type; }
                set { _type = value; }
            }
            private int _groupNo = default(int);
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"groupNo", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int groupNo
            {
                get { return _groupNo; }
                set { _groupNo = value; }
            }
            private long _cid = default(long);
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"cid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(long))]
            public long cid
            {
                get { return _cid; }
                set { _cid = value; }
            }
            private int _serverId = default(int);
            [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"serverId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int serverId
            {
                get { return _serverId; }
                set { _serverId = value; }
            }
            /// <summary>
            /// The name is a copy taken when the event was built. Renaming the entry in players
            /// does not change it.
            /// </summary>
            private string _name = "";
            [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue("")]
            public string name
            {
                get { return _name; }
                set { _name = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }

        /// <summary>
        /// Player card for a room. The cid and serverId fields sit beside name, icon, team level
        /// and fight power. Its numbering, cid = 1 and serverId = 2, differs from roomEvent's,
        /// where cid is 3 and serverId is 4. The two types are therefore not wire-compatible, even
        /// though they share property names.
        /// </summary>
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"playerInfo")]
        public class playerInfo : global::ProtoBuf.IExtensible
        {
            private long _cid = default(long);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"cid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(long))]
            public long cid
            {
                get { return _cid; }
                set { _cid = value; }
            }
            private int _serverId = default(int);
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"serverId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int serverId
            {
                get { return _serverId; }
                set { _serverId = value; }
            }
            private string _name = "";
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue("")]
            public string name
            {
                get { return _name; }
                set { _name = value; }
            }
            private int _icon = default(int);
            [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"icon", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int icon
            {
                get { return _icon; }
                set { _icon = value; }
            }
            private int _teamLevel = default(int);
            [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"teamLevel", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int teamLevel
            {
                get { return _teamLevel; }
                set { _teamLevel = value; }
            }
            private int _fightPower = default(int);
            [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"fightPower", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int fightPower
            {
                get { return _fightPower; }
                set { _fightPower = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }

        /// <summary>
        /// Pairs a grade with a rewardId and is the element type of
        /// core.JinBiaoSaiActivity.data.rewards. A list of these can hold repeated grades, because
        /// nothing here removes duplicates or sorts them.
        /// </summary>
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"rewardInfo")]
        public class rewardInfo : global::ProtoBuf.IExtensible
        {
            private int _grade = default(int);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"grade", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int grade
            {
                get { return _grade; }
                set { _grade = value; }
            }
            private int _rewardId = default(int);
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"rewardId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int rewardId
            {
                get { return _rewardId; }
                set { _rewardId = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
