/*
 * Defines two protobuf-net contracts for S_GuildWar_BeginPlunderFight. The data reply holds a
 * status code, a long fightId, an int id, per-card tdCardInfo entries and one plunderTeam. The
 * plunderTeam message groups player, card, equipment and guardian records together with three long
 * lists. plunderTeam is also the type of the defender field in the S_GuildWar_EnterPlunderPrepare
 * reply, so changing its field numbers or types changes both messages. Field numbers restart at 1
 * inside each contract.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2g
{
    public class S_GuildWar_BeginPlunderFight
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// Named ret here, not result as in the TD replies. It is an optional varint under key
            /// byte 8 that is skipped when it equals the zero DefaultValue.
            /// </summary>
            private core.ProtoEnum.GeneralErrorResult _ret = default(core.ProtoEnum.GeneralErrorResult);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"ret", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(core.ProtoEnum.GeneralErrorResult))]
            public core.ProtoEnum.GeneralErrorResult ret
            {
                get { return _ret; }
                set { _ret = value; }
            }
            /// <summary>
            /// A 64-bit varint under key byte 16. 0 is the DefaultValue and is not sent, and a
            /// negative value would take ten bytes.
            /// </summary>
            private long _fightId = default(long);
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"fightId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(long))]
            public long fightId
            {
                get { return _fightId; }
                set { _fightId = value; }
            }
            /// <summary>
            /// An int varint under key byte 24, omitted at 0. The EnterPlunderPrepare reply puts
            /// its id at field 2, so the number differs between the two messages.
            /// </summary>
            private int _id = default(int);
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int id
            {
                get { return _id; }
                set { _id = value; }
            }
            /// <summary>
            /// Readonly and never null. Each core.TDMineInfo.tdCardInfo is a length-delimited
            /// record with key byte 34, and the EnterPlunderPrepare reply also uses field 4 for a
            /// list of this type.
            /// </summary>
            private readonly global::System.Collections.Generic.List<core.TDMineInfo.tdCardInfo> _cardHpList = new global::System.Collections.Generic.List<core.TDMineInfo.tdCardInfo>();
            [global::ProtoBuf.ProtoMember(4, Name=@"cardHpList", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public global::System.Collections.Generic.List<core.TDMineInfo.tdCardInfo> cardHpList
            {
                get { return _cardHpList; }
            }
            /// <summary>
            /// Null until assigned. When set, it is written as a nested message with key byte 42,
            /// and a reply without it decodes to null.
            /// </summary>
            private c2g.S_GuildWar_BeginPlunderFight.plunderTeam _teamInfo = null;
            [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"teamInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public c2g.S_GuildWar_BeginPlunderFight.plunderTeam teamInfo
            {
                get { return _teamInfo; }
                set { _teamInfo = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
        /// <summary>
        /// The contract is named plunderTeam on the wire. Each of its lists is created with the
        /// instance and exposed through a get-only property, so callers fill them with Add rather
        /// than assigning new lists.
        /// </summary>
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"plunderTeam")]
        public class plunderTeam : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// An optional core.ArenaPlayerInfo.data sub-message with key byte 10; it reads back
            /// null when absent.
            /// </summary>
            private core.ArenaPlayerInfo.data _playerInfo = null;
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"playerInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public core.ArenaPlayerInfo.data playerInfo
            {
                get { return _playerInfo; }
                set { _playerInfo = value; }
            }
            /// <summary>
            /// Not packed, so every long is its own key byte 16 plus a varint, and three entries
            /// cost three keys. reserveList and cheerList below follow the same rule with key bytes
            /// 24 and 32.
            /// </summary>
            private readonly global::System.Collections.Generic.List<long> _battleList = new global::System.Collections.Generic.List<long>();
            [global::ProtoBuf.ProtoMember(2, Name=@"battleList", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public global::System.Collections.Generic.List<long> battleList
            {
                get { return _battleList; }
            }
            private readonly global::System.Collections.Generic.List<long> _reserveList = new global::System.Collections.Generic.List<long>();
            [global::ProtoBuf.ProtoMember(3, Name=@"reserveList", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public global::System.Collections.Generic.List<long> reserveList
            {
                get { return _reserveList; }
            }
            private readonly global::System.Collections.Generic.List<long> _cheerList = new global::System.Collections.Generic.List<long>();
            [global::ProtoBuf.ProtoMember(4, Name=@"cheerList", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public global::System.Collections.Generic.List<long> cheerList
            {
                get { return _cheerList; }
            }
            /// <summary>
            /// Length-delimited core.CardInfo.data entries under key byte 42, appended in wire
            /// order during decoding.
            /// </summary>
            private readonly global::System.Collections.Generic.List<core.CardInfo.data> _cardList = new global::System.Collections.Generic.List<core.CardInfo.data>();
            [global::ProtoBuf.ProtoMember(5, Name=@"cardList", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public global::System.Collections.Generic.List<core.CardInfo.data> cardList
            {
                get { return _cardList; }
            }
            /// <summary>
            /// core.EquipInfo.data entries under key byte 50, with the same repeated handling as
            /// cardList.
            /// </summary>
            private readonly global::System.Collections.Generic.List<core.EquipInfo.data> _equipList = new global::System.Collections.Generic.List<core.EquipInfo.data>();
            [global::ProtoBuf.ProtoMember(6, Name=@"equipList", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public global::System.Collections.Generic.List<core.EquipInfo.data> equipList
            {
                get { return _equipList; }
            }
            /// <summary>
            /// An optional int under key byte 56; 0 equals the DefaultValue and is not written.
            /// </summary>
            private int _guildPVPLv = default(int);
            [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"guildPVPLv", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int guildPVPLv
            {
                get { return _guildPVPLv; }
                set { _guildPVPLv = value; }
            }
            /// <summary>
            /// An optional core.GuardianInfo.data under key byte 66; null means the sub-message is
            /// absent from the wire.
            /// </summary>
            private core.GuardianInfo.data _guardianInfo = null;
            [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"guardianInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public core.GuardianInfo.data guardianInfo
            {
                get { return _guardianInfo; }
                set { _guardianInfo = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
