/*
 * Builds the request paired 0x12, 0x22, which reports a finished fight. Make copies five scalar
 * values into tags 1 to 5, appends two lists into tags 6 and 7, and stores two nested messages in
 * tags 8 and 9, following the order of its parameters. The scalars carry DefaultValue attributes,
 * so zeros are left out. Lists and nested messages are written only when they hold something, and
 * the suppressed warnings are restored after the namespace.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2g
{
    public class C_GuildTD_CommitFightResult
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
            private long _cid = default(long);
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"cid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(long))]
            public long cid
            {
                get { return _cid; }
                set { _cid = value; }
            }
            private int _mineId = default(int);
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"mineId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int mineId
            {
                get { return _mineId; }
                set { _mineId = value; }
            }
            /// <summary>
            /// The enum is written as its underlying integer with TwosComplement.
            /// default(FightResult) is the value 0, and that value is left out of the output.
            /// </summary>
            private core.ProtoEnum.FightResult _fightResult = default(core.ProtoEnum.FightResult);
            [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"fightResult", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(core.ProtoEnum.FightResult))]
            public core.ProtoEnum.FightResult fightResult
            {
                get { return _fightResult; }
                set { _fightResult = value; }
            }
            private long _mercenarySID = default(long);
            [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"mercenarySID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(long))]
            public long mercenarySID
            {
                get { return _mercenarySID; }
                set { _mercenarySID = value; }
            }
            /// <summary>
            /// Repeated longs, not packed, so each copied card id gets its own tag-6 entry in list
            /// order.
            /// </summary>
            private readonly global::System.Collections.Generic.List<long> _copyCardList = new global::System.Collections.Generic.List<long>();
            [global::ProtoBuf.ProtoMember(6, Name=@"copyCardList", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public global::System.Collections.Generic.List<long> copyCardList
            {
                get { return _copyCardList; }
            }
            /// <summary>
            /// Each check is written as a length-delimited nested message under tag 7. An empty
            /// list writes nothing.
            /// </summary>
            private readonly global::System.Collections.Generic.List<core.FightCheck.data> _checks = new global::System.Collections.Generic.List<core.FightCheck.data>();
            [global::ProtoBuf.ProtoMember(7, Name=@"checks", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public global::System.Collections.Generic.List<core.FightCheck.data> checks
            {
                get { return _checks; }
            }
            /// <summary>
            /// Starts null. A null nested message is not written, so the receiver sees tag 8 as
            /// absent.
            /// </summary>
            private core.TDMineInfo.tdCardList _cardHpList = null;
            [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"cardHpList", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public core.TDMineInfo.tdCardList cardHpList
            {
                get { return _cardHpList; }
                set { _cardHpList = value; }
            }
            /// <summary>
            /// Works like the tag-8 member: null leaves tag 9 out of the output.
            /// </summary>
            private core.FightReviewInfo.data _fightReview = null;
            [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"fightReview", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public core.FightReviewInfo.data fightReview
            {
                get { return _fightReview; }
                set { _fightReview = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }

    public class make_C1222_GuildTD_CommitFightResult
    {
        /// <summary>
        /// The nine parameters are in tag order. The three long ids at positions 1, 2 and 5 share a
        /// type, so mixing them up still compiles.
        /// </summary>
        public static NetworkPacket Make(long _fightID, long _cid, int _mineId, core.ProtoEnum.FightResult _fightResult, long _mercenarySID, global::System.Collections.Generic.List<long> _copyCardList, global::System.Collections.Generic.List<core.FightCheck.data> _checks, core.TDMineInfo.tdCardList _cardHpList, core.FightReviewInfo.data _fightReview)
        {
            C_GuildTD_CommitFightResult.data body = new C_GuildTD_CommitFightResult.data();
            body.fightID = _fightID;
            body.cid = _cid;
            body.mineId = _mineId;
            body.fightResult = _fightResult;
            body.mercenarySID = _mercenarySID;
            // Both lists are copied entry by entry into the body's own lists. A null argument for
            // either one throws ArgumentNullException before NetworkPacket.Create is reached.
            body.copyCardList.AddRange(_copyCardList);
            body.checks.AddRange(_checks);
            // These two are stored as references, not copies, so the body shares the caller's
            // objects. Null is accepted and leaves the field out.
            body.cardHpList = _cardHpList;
            body.fightReview = _fightReview;
            return NetworkPacket.Create(0x12, 0x22, body);
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
