/*
 * Describes one fight review as a protobuf-net message built from the two types in this file. data
 * holds a reference id, a result code, two factionSideInfo values for challenger and defender, and
 * a core.SimpleFightReview.data with damage details. factionSideInfo is its own message with nine
 * fields describing one side. On write, each nested object becomes a length-delimited submessage
 * inside its parent's field. On read, nested objects are created only when their tags appear, so
 * challenger, defender and damageInfo can all be null after deserialization.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace core
{
    public class FightReviewInfo
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private int _refId = default(int);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"refId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int refId
            {
                get { return _refId; }
                set { _refId = value; }
            }
            /// <summary>
            /// result is a raw int code. Zero is the default, so a zero result is left off the wire
            /// and cannot be told apart from an unset one.
            /// </summary>
            private int _result = default(int);
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int result
            {
                get { return _result; }
                set { _result = value; }
            }
            /// <summary>
            /// The default of a class type is null, so a fresh data has no challenger, and a null
            /// challenger is simply not written. Code that reads challenger.name must check for
            /// null first.
            /// </summary>
            private core.FightReviewInfo.factionSideInfo _challenger = default(core.FightReviewInfo.factionSideInfo);
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"challenger", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue(default(core.FightReviewInfo.factionSideInfo))]
            public core.FightReviewInfo.factionSideInfo challenger
            {
                get { return _challenger; }
                set { _challenger = value; }
            }
            /// <summary>
            /// defender shares factionSideInfo with challenger, so any change to that class changes
            /// the wire shape of both sides at once.
            /// </summary>
            private core.FightReviewInfo.factionSideInfo _defender = default(core.FightReviewInfo.factionSideInfo);
            [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"defender", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue(default(core.FightReviewInfo.factionSideInfo))]
            public core.FightReviewInfo.factionSideInfo defender
            {
                get { return _defender; }
                set { _defender = value; }
            }
            /// <summary>
            /// Unlike the two side fields, damageInfo has no DefaultValue attribute, but null still
            /// means tag 5 is absent from the output and the property stays null after reading.
            /// </summary>
            private core.SimpleFightReview.data _damageInfo = null;
            [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"damageInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public core.SimpleFightReview.data damageInfo
            {
                get { return _damageInfo; }
                set { _damageInfo = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
        /// <summary>
        /// data uses this one message type for both challenger and defender. Its field tags form a
        /// tag space of their own, separate from data's.
        /// </summary>
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"factionSideInfo")]
        public class factionSideInfo : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// A 64-bit id at tag 1, written as a varint of up to ten bytes. Zero is omitted.
            /// </summary>
            private long _cid = default(long);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"cid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(long))]
            public long cid
            {
                get { return _cid; }
                set { _cid = value; }
            }
            private string _name = "";
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue("")]
            public string name
            {
                get { return _name; }
                set { _name = value; }
            }
            private int _score = default(int);
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"score", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int score
            {
                get { return _score; }
                set { _score = value; }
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
            private int _vipLv = default(int);
            [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"vipLv", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int vipLv
            {
                get { return _vipLv; }
                set { _vipLv = value; }
            }
            /// <summary>
            /// guildName and name are both strings that default to empty. An empty guild name is
            /// omitted and comes back empty, so absent and blank cannot be told apart.
            /// </summary>
            private string _guildName = "";
            [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"guildName", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue("")]
            public string guildName
            {
                get { return _guildName; }
                set { _guildName = value; }
            }
            private int _serverId = default(int);
            [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"serverId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int serverId
            {
                get { return _serverId; }
                set { _serverId = value; }
            }
            /// <summary>
            /// power is a 32-bit int, so it cannot hold values above 2,147,483,647. A negative
            /// value would be written as a ten-byte varint.
            /// </summary>
            private int _power = default(int);
            [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"power", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int power
            {
                get { return _power; }
                set { _power = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            /// <summary>
            /// Each factionSideInfo keeps its own unknown-field store, separate from the one on the
            /// enclosing data.
            /// </summary>
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
