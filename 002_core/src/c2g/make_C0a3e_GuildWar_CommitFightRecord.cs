/*
 * Builds the 0x0a/0x3e request carrying fight data: a long fightID, a FightResult enum, an
 * optional nested FightReviewInfo message, and two repeated lists of FightCheck and tdCardInfo
 * entries. Make copies each argument into a fresh body, appending both lists element by element,
 * and serializes the body through NetworkPacket.Create. The file closes by restoring the warnings
 * it disabled.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2g
{
    public class C_GuildWar_CommitFightRecord
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private long _fightID = default(long);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"fightID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(long))]
            public long fightID
            {
                get { return _fightID; }
                set { _fightID = value; }
            }
            /// <summary>
            /// The enum is written as its underlying integer in varint form, and its default, value
            /// 0, is left off the wire.
            /// </summary>
            private core.ProtoEnum.FightResult _result = default(core.ProtoEnum.FightResult);
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(core.ProtoEnum.FightResult))]
            public core.ProtoEnum.FightResult result
            {
                get { return _result; }
                set { _result = value; }
            }
            /// <summary>
            /// Null by default. protobuf-net skips a null message member, so a missing review sends
            /// no tag 3 and decodes as null.
            /// </summary>
            private core.FightReviewInfo.data _fightReview = null;
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"fightReview", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public core.FightReviewInfo.data fightReview
            {
                get { return _fightReview; }
                set { _fightReview = value; }
            }
            /// <summary>
            /// Both lists are getter-only and created with the object, so they are never null.
            /// Callers can only add to them, and each element is written as its own
            /// length-delimited entry.
            /// </summary>
            private readonly global::System.Collections.Generic.List<core.FightCheck.data> _checks = new global::System.Collections.Generic.List<core.FightCheck.data>();
            [global::ProtoBuf.ProtoMember(4, Name=@"checks", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public global::System.Collections.Generic.List<core.FightCheck.data> checks
            {
                get { return _checks; }
            }
            private readonly global::System.Collections.Generic.List<core.TDMineInfo.tdCardInfo> _hpInfoList = new global::System.Collections.Generic.List<core.TDMineInfo.tdCardInfo>();
            [global::ProtoBuf.ProtoMember(5, Name=@"hpInfoList", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public global::System.Collections.Generic.List<core.TDMineInfo.tdCardInfo> hpInfoList
            {
                get { return _hpInfoList; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }

    public class make_C0a3e_GuildWar_CommitFightRecord
    {
        public static NetworkPacket Make(long _fightID, core.ProtoEnum.FightResult _result, core.FightReviewInfo.data _fightReview, global::System.Collections.Generic.List<core.FightCheck.data> _checks, global::System.Collections.Generic.List<core.TDMineInfo.tdCardInfo> _hpInfoList)
        {
            C_GuildWar_CommitFightRecord.data body = new C_GuildWar_CommitFightRecord.data();
            body.fightID = _fightID;
            body.result = _result;
            // Stores the caller's reference rather than a copy; null is allowed and simply omits
            // tag 3.
            body.fightReview = _fightReview;
            // AddRange copies the element references in order. A null list throws
            // ArgumentNullException before any packet is made, so callers must pass an empty list
            // instead.
            body.checks.AddRange(_checks);
            body.hpInfoList.AddRange(_hpInfoList);
            return NetworkPacket.Create(0x0a, 0x3e, body);
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
