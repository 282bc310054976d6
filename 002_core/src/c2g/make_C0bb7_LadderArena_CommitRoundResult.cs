/*
 * Packs a fightID, a fightRound, a FightResult, an optional nested FightReviewInfo and a list of
 * FightCheck entries into one protobuf-net message, then wraps it in a NetworkPacket created with
 * the byte pair 0x0b, 0xb7. Make sets the fields in declaration order on a fresh body. The three
 * scalar fields are left off the wire while they equal their zero defaults, a null review is left
 * out, and the checks are copied into the body's own list.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2g
{
    public class C_LadderArena_CommitRoundResult
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private int _fightID = default(int);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"fightID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int fightID
            {
                get { return _fightID; }
                set { _fightID = value; }
            }
            private int _fightRound = default(int);
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"fightRound", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int fightRound
            {
                get { return _fightRound; }
                set { _fightRound = value; }
            }
            /// <summary>
            /// result travels as an integer varint at tag 3. Its zero value equals the
            /// DefaultValue, so that value is not written.
            /// </summary>
            private core.ProtoEnum.FightResult _result = default(core.ProtoEnum.FightResult);
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(core.ProtoEnum.FightResult))]
            public core.ProtoEnum.FightResult result
            {
                get { return _result; }
                set { _result = value; }
            }
            /// <summary>
            /// A null review is not serialized at all. A non-null review is written at tag 4 as a
            /// length-prefixed nested message.
            /// </summary>
            private core.FightReviewInfo.data _fightReview = null;
            [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"fightReview", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public core.FightReviewInfo.data fightReview
            {
                get { return _fightReview; }
                set { _fightReview = value; }
            }
            /// <summary>
            /// This readonly list is filled in place. Each check becomes a separate tag 5 entry,
            /// kept in list order.
            /// </summary>
            private readonly global::System.Collections.Generic.List<core.FightCheck.data> _checks = new global::System.Collections.Generic.List<core.FightCheck.data>();
            [global::ProtoBuf.ProtoMember(5, Name=@"checks", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public global::System.Collections.Generic.List<core.FightCheck.data> checks
            {
                get { return _checks; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }

    public class make_C0bb7_LadderArena_CommitRoundResult
    {
        public static NetworkPacket Make(int _fightID, int _fightRound, core.ProtoEnum.FightResult _result, core.FightReviewInfo.data _fightReview, global::System.Collections.Generic.List<core.FightCheck.data> _checks)
        {
            C_LadderArena_CommitRoundResult.data body = new C_LadderArena_CommitRoundResult.data();
            body.fightID = _fightID;
            body.fightRound = _fightRound;
            body.result = _result;
            body.fightReview = _fightReview;
            // AddRange throws ArgumentNullException if _checks is null. Because this runs after
            // the other fields are set, the partly filled body is discarded and no packet is
            // produced.
            body.checks.AddRange(_checks);
            return NetworkPacket.Create(0x0b, 0xb7, body);
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
