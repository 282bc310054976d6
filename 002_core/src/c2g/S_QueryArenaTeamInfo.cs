/*
 * Describes one arena team as a protobuf message. It holds a success flag, the identifiers cid and
 * serverId, a teamType, a nested core.ArenaPlayerInfo.data, three long lists named battleList,
 * reserveList and cheerList, card and equipment detail lists, a guildPVPLv and a nested
 * core.GuardianInfo.data. Scalar fields are optional with zero or false defaults and are left off
 * the wire when they hold those defaults. Nested messages stay null unless present. The five lists
 * are read-only instances that deserialization fills in place.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2g
{
    public class S_QueryArenaTeamInfo
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// success is sent as a bool varint. False matches the default and is omitted, so a
            /// reader cannot tell an explicit false from an absent field.
            /// </summary>
            private bool _success = default(bool);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"success", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue(default(bool))]
            public bool success
            {
                get { return _success; }
                set { _success = value; }
            }
            /// <summary>
            /// cid is a 64-bit varint without zigzag encoding, so any negative id costs ten bytes
            /// after its 0x10 tag.
            /// </summary>
            private long _cid = default(long);
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"cid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(long))]
            public long cid
            {
                get { return _cid; }
                set { _cid = value; }
            }
            private int _serverId = default(int);
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"serverId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int serverId
            {
                get { return _serverId; }
                set { _serverId = value; }
            }
            private int _teamType = default(int);
            [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"teamType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int teamType
            {
                get { return _teamType; }
                set { _teamType = value; }
            }
            /// <summary>
            /// Unlike the scalars, playerInfo has no DefaultValue attribute. It starts as null and
            /// stays null when field 5 is absent, so callers need a null check before reading into
            /// it.
            /// </summary>
            private core.ArenaPlayerInfo.data _playerInfo = null;
            [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"playerInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public core.ArenaPlayerInfo.data playerInfo
            {
                get { return _playerInfo; }
                set { _playerInfo = value; }
            }
            /// <summary>
            /// The three long lists at fields 6 to 8 are written unpacked, with one tag per
            /// element. A battleList holding two ids becomes 0x30, id, 0x30, id.
            /// </summary>
            private readonly global::System.Collections.Generic.List<long> _battleList = new global::System.Collections.Generic.List<long>();
            [global::ProtoBuf.ProtoMember(6, Name=@"battleList", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public global::System.Collections.Generic.List<long> battleList
            {
                get { return _battleList; }
            }
            private readonly global::System.Collections.Generic.List<long> _reserveList = new global::System.Collections.Generic.List<long>();
            [global::ProtoBuf.ProtoMember(7, Name=@"reserveList", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public global::System.Collections.Generic.List<long> reserveList
            {
                get { return _reserveList; }
            }
            private readonly global::System.Collections.Generic.List<long> _cheerList = new global::System.Collections.Generic.List<long>();
            [global::ProtoBuf.ProtoMember(8, Name=@"cheerList", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public global::System.Collections.Generic.List<long> cheerList
            {
                get { return _cheerList; }
            }
            /// <summary>
            /// Card and equipment records at fields 9 and 10 are length-prefixed sub-messages, with
            /// tags 0x4A and 0x52. Nothing in this class links their entries to the id lists above.
            /// </summary>
            private readonly global::System.Collections.Generic.List<core.CardInfo.data> _cardList = new global::System.Collections.Generic.List<core.CardInfo.data>();
            [global::ProtoBuf.ProtoMember(9, Name=@"cardList", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public global::System.Collections.Generic.List<core.CardInfo.data> cardList
            {
                get { return _cardList; }
            }
            private readonly global::System.Collections.Generic.List<core.EquipInfo.data> _equipList = new global::System.Collections.Generic.List<core.EquipInfo.data>();
            [global::ProtoBuf.ProtoMember(10, Name=@"equipList", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public global::System.Collections.Generic.List<core.EquipInfo.data> equipList
            {
                get { return _equipList; }
            }
            /// <summary>
            /// guildPVPLv is a plain int at field 11 (tag 0x58) and is omitted when it is 0.
            /// </summary>
            private int _guildPVPLv = default(int);
            [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"guildPVPLv", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int guildPVPLv
            {
                get { return _guildPVPLv; }
                set { _guildPVPLv = value; }
            }
            /// <summary>
            /// Field 12 uses tag 0x62. Like playerInfo, guardianInfo is null when it was not
            /// received.
            /// </summary>
            private core.GuardianInfo.data _guardianInfo = null;
            [global::ProtoBuf.ProtoMember(12, IsRequired = false, Name=@"guardianInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public core.GuardianInfo.data guardianInfo
            {
                get { return _guardianInfo; }
                set { _guardianInfo = value; }
            }
            /// <summary>
            /// Unknown fields from a peer with a larger contract survive a read-then-write round
            /// trip through this object.
            /// </summary>
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
