/*
 * Reply to a ladder opponent search: data carries a result code, a fight ID, the opponent's ladder
 * profile and a teamDetail lineup. teamDetail is its own contract nested here, and the
 * other-team-list reply also uses it, so changing its tags changes both messages. protobuf-net
 * writes opponentInfo and fightInfo as length-delimited sub-messages and fills teamDetail's lists
 * in wire order. When a field is absent, scalars fall back to their defaults and object fields
 * stay null.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2g
{
    public class S_LadderArena_BeginSearch
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private core.ProtoEnum.GeneralErrorResult _ret = default(core.ProtoEnum.GeneralErrorResult);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"ret", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(core.ProtoEnum.GeneralErrorResult))]
            public core.ProtoEnum.GeneralErrorResult ret
            {
                get { return _ret; }
                set { _ret = value; }
            }
            private long _fightID = default(long);
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"fightID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(long))]
            public long fightID
            {
                get { return _fightID; }
                set { _fightID = value; }
            }
            /// <summary>
            /// Null until it is set or received, and an absent tag 3 leaves it null after reading,
            /// so readers must check it before use.
            /// </summary>
            private core.LadderPlayerInfo.data _opponentInfo = null;
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"opponentInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public core.LadderPlayerInfo.data opponentInfo
            {
                get { return _opponentInfo; }
                set { _opponentInfo = value; }
            }
            /// <summary>
            /// The lineup goes out as a length-delimited sub-message under tag 4 and is null when
            /// the peer omits it.
            /// </summary>
            private c2g.S_LadderArena_BeginSearch.teamDetail _fightInfo = null;
            [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"fightInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public c2g.S_LadderArena_BeginSearch.teamDetail fightInfo
            {
                get { return _fightInfo; }
                set { _fightInfo = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
        /// <summary>
        /// Describes one lineup as separate lists of team entries, cards, equipment and camps, plus
        /// a level and a guardian. Nothing in this class ties one list's entries to another's by
        /// index, so any pairing is set by the sender.
        /// </summary>
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"teamDetail")]
        public class teamDetail : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// The list is readonly and has only a getter, so protobuf-net appends decoded items to
            /// the existing instance, and callers add or clear entries instead of assigning a new
            /// list. An empty list writes nothing, and a missing field leaves it empty, never null.
            /// </summary>
            private readonly global::System.Collections.Generic.List<long> _teamList = new global::System.Collections.Generic.List<long>();
            /// <summary>
            /// Without IsPacked, each long gets its own tag-1 key, so three IDs become three
            /// key-plus-varint pairs on the wire.
            /// </summary>
            [global::ProtoBuf.ProtoMember(1, Name=@"teamList", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public global::System.Collections.Generic.List<long> teamList
            {
                get { return _teamList; }
            }
            /// <summary>
            /// Each card is a separate length-delimited sub-message under tag 2, and items come
            /// back in the order they were written.
            /// </summary>
            private readonly global::System.Collections.Generic.List<core.CardInfo.data> _cardList = new global::System.Collections.Generic.List<core.CardInfo.data>();
            [global::ProtoBuf.ProtoMember(2, Name=@"cardList", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public global::System.Collections.Generic.List<core.CardInfo.data> cardList
            {
                get { return _cardList; }
            }
            private readonly global::System.Collections.Generic.List<core.EquipInfo.data> _equipList = new global::System.Collections.Generic.List<core.EquipInfo.data>();
            [global::ProtoBuf.ProtoMember(3, Name=@"equipList", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public global::System.Collections.Generic.List<core.EquipInfo.data> equipList
            {
                get { return _equipList; }
            }
            /// <summary>
            /// Camp values use the same unpacked varint encoding as teamList, so a negative int
            /// also takes ten bytes.
            /// </summary>
            private readonly global::System.Collections.Generic.List<int> _campList = new global::System.Collections.Generic.List<int>();
            [global::ProtoBuf.ProtoMember(4, Name=@"campList", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public global::System.Collections.Generic.List<int> campList
            {
                get { return _campList; }
            }
            /// <summary>
            /// Because of the DefaultValue of 0, this is written only when it is nonzero.
            /// </summary>
            private int _guildPVPLv = default(int);
            [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"guildPVPLv", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int guildPVPLv
            {
                get { return _guildPVPLv; }
                set { _guildPVPLv = value; }
            }
            /// <summary>
            /// Null when no guardian is sent; unlike the lists, this field must be null-checked.
            /// </summary>
            private core.GuardianInfo.data _guardianInfo = null;
            [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"guardianInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public core.GuardianInfo.data guardianInfo
            {
                get { return _guardianInfo; }
                set { _guardianInfo = value; }
            }
            /// <summary>
            /// Keeps tags this contract does not define, so a re-serialized teamDetail still
            /// carries them.
            /// </summary>
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
