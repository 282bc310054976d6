/*
 * Declares a protobuf-net message holding two ranking lists of rankPlayer entries as fields 1 and
 * 2, an optional single rankPlayer as field 3, and two integer counters as fields 4 and 5.
 * rankPlayer is itself a nested message with an id, server id, rank, name, icon, power and level.
 * The two lists and field 3 are therefore encoded as length-delimited sub-messages. Unknown fields
 * in either type are kept by their extension buffers.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2g
{
    public class S_GloryArenaRankList
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// The list is created once and exposed without a setter, so protobuf-net fills it
            /// through the getter. Deserializing into an instance that already holds entries
            /// appends to them rather than replacing them. Each element is written as its own
            /// field-1 record with tag byte 0x0A, and an empty list writes nothing.
            /// </summary>
            private readonly global::System.Collections.Generic.List<c2g.S_GloryArenaRankList.rankPlayer> _curRankList = new global::System.Collections.Generic.List<c2g.S_GloryArenaRankList.rankPlayer>();
            [global::ProtoBuf.ProtoMember(1, Name=@"curRankList", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public global::System.Collections.Generic.List<c2g.S_GloryArenaRankList.rankPlayer> curRankList
            {
                get { return _curRankList; }
            }
            /// <summary>
            /// Follows the same pattern as the current list but under field 2, with tag byte 0x12.
            /// The two lists are independent and may differ in length.
            /// </summary>
            private readonly global::System.Collections.Generic.List<c2g.S_GloryArenaRankList.rankPlayer> _preRankList = new global::System.Collections.Generic.List<c2g.S_GloryArenaRankList.rankPlayer>();
            [global::ProtoBuf.ProtoMember(2, Name=@"preRankList", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public global::System.Collections.Generic.List<c2g.S_GloryArenaRankList.rankPlayer> preRankList
            {
                get { return _preRankList; }
            }
            /// <summary>
            /// Null by default and not written while null, so a reader receives null whenever the
            /// sender left it unset. Callers must check it before reading its members.
            /// </summary>
            private c2g.S_GloryArenaRankList.rankPlayer _investPlayer = null;
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"investPlayer", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public c2g.S_GloryArenaRankList.rankPlayer investPlayer
            {
                get { return _investPlayer; }
                set { _investPlayer = value; }
            }
            private int _investReward = default(int);
            /// <summary>
            /// Zero equals the DefaultValue and is omitted. A negative value under TwosComplement
            /// encoding is written as a ten-byte varint.
            /// </summary>
            [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"investReward", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int investReward
            {
                get { return _investReward; }
                set { _investReward = value; }
            }
            private int _likeTimes = default(int);
            [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"likeTimes", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int likeTimes
            {
                get { return _likeTimes; }
                set { _likeTimes = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
        /// <summary>
        /// Nested entry type shared by both lists and the single field-3 entry. Its field numbers 1
        /// to 7 are scoped to this contract and do not clash with those of data.
        /// </summary>
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"rankPlayer")]
        public class rankPlayer : global::ProtoBuf.IExtensible
        {
            private long _cid = default(long);
            /// <summary>
            /// Encoded as a long varint: ids from 1 to 127 take one byte after the tag, and larger
            /// ones take more, up to ten bytes.
            /// </summary>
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
            private int _rank = default(int);
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"rank", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int rank
            {
                get { return _rank; }
                set { _rank = value; }
            }
            /// <summary>
            /// Starts as the empty string, which also matches the DefaultValue. An unset name is
            /// therefore omitted on the wire and reads back as empty rather than null.
            /// </summary>
            private string _name = "";
            [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue("")]
            public string name
            {
                get { return _name; }
                set { _name = value; }
            }
            private int _icon = default(int);
            [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"icon", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int icon
            {
                get { return _icon; }
                set { _icon = value; }
            }
            private int _fightPower = default(int);
            [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"fightPower", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int fightPower
            {
                get { return _fightPower; }
                set { _fightPower = value; }
            }
            private int _teamLevel = default(int);
            [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"teamLevel", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int teamLevel
            {
                get { return _teamLevel; }
                set { _teamLevel = value; }
            }
            /// <summary>
            /// Holds fields from the stream whose numbers this contract does not declare.
            /// GetExtensionObject creates it lazily, only when asked with createIfMissing true.
            /// </summary>
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
