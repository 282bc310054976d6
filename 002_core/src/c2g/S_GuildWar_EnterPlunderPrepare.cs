/*
 * Defines the protobuf-net reply body for S_GuildWar_EnterPlunderPrepare: a GeneralErrorResult
 * named ret, an int id, a defender team, a repeated tdCardInfo list and a repeated list of
 * core.GWFinalMatchInfo.guildInfo. It reuses the plunderTeam contract declared in
 * S_GuildWar_BeginPlunderFight. The id and team fields sit at other numbers than in that reply, so
 * encoders and decoders must follow each message's own numbering.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2g
{
    public class S_GuildWar_EnterPlunderPrepare
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// An optional varint under key byte 8, skipped when it equals the zero DefaultValue.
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
            /// Field 2 with key byte 16, where the BeginPlunderFight reply puts its id at field 3.
            /// </summary>
            private int _id = default(int);
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int id
            {
                get { return _id; }
                set { _id = value; }
            }
            /// <summary>
            /// A plunderTeam sub-message at field 3 with key byte 26. It is null until set or
            /// decoded, so check it before reading its lists.
            /// </summary>
            private c2g.S_GuildWar_BeginPlunderFight.plunderTeam _defender = null;
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"defender", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public c2g.S_GuildWar_BeginPlunderFight.plunderTeam defender
            {
                get { return _defender; }
                set { _defender = value; }
            }
            /// <summary>
            /// Field 4 with key byte 34, the same number and type the BeginPlunderFight reply uses
            /// for cardHpList. The list is readonly and never null.
            /// </summary>
            private readonly global::System.Collections.Generic.List<core.TDMineInfo.tdCardInfo> _cardHpList = new global::System.Collections.Generic.List<core.TDMineInfo.tdCardInfo>();
            [global::ProtoBuf.ProtoMember(4, Name=@"cardHpList", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public global::System.Collections.Generic.List<core.TDMineInfo.tdCardInfo> cardHpList
            {
                get { return _cardHpList; }
            }
            /// <summary>
            /// A readonly list of core.GWFinalMatchInfo.guildInfo at field 5 with key byte 42.
            /// Decoding appends entries in wire order, and an empty list sends nothing.
            /// </summary>
            private readonly global::System.Collections.Generic.List<core.GWFinalMatchInfo.guildInfo> _guildList = new global::System.Collections.Generic.List<core.GWFinalMatchInfo.guildInfo>();
            [global::ProtoBuf.ProtoMember(5, Name=@"guildList", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public global::System.Collections.Generic.List<core.GWFinalMatchInfo.guildInfo> guildList
            {
                get { return _guildList; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
