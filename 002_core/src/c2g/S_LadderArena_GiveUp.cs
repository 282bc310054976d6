/*
 * Reply after giving up a ladder fight, with the same ten-field layout as the round-result reply:
 * a result code, fightResult, before-and-after rank, score and progress, the season win count and
 * the win rate. Every scalar is optional with a zero DefaultValue, so zeros are omitted on write
 * and restored as 0 on read. Code that handles both replies can rely on matching tag numbers but
 * not on a shared type, since these are distinct classes.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2g
{
    public class S_LadderArena_GiveUp
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// Result code in tag 1, sent as the enum's integer value.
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
            /// Stored as decoded; no validation or mapping to a fixed set of outcomes happens here.
            /// </summary>
            private int _fightResult = default(int);
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"fightResult", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int fightResult
            {
                get { return _fightResult; }
                set { _fightResult = value; }
            }
            /// <summary>
            /// A receiver can derive the rank change from this pair; with rankBefore 5 and rankNow
            /// 7, the rank number rose by 2.
            /// </summary>
            private int _rankBefore = default(int);
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"rankBefore", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int rankBefore
            {
                get { return _rankBefore; }
                set { _rankBefore = value; }
            }
            /// <summary>
            /// Left off the wire when it is 0, so an unranked or unset rank and an explicit 0 look
            /// alike.
            /// </summary>
            private int _rankNow = default(int);
            [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"rankNow", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int rankNow
            {
                get { return _rankNow; }
                set { _rankNow = value; }
            }
            /// <summary>
            /// The score pair sits in tags 5 and 6; any int is accepted, including negatives, which
            /// encode as ten bytes.
            /// </summary>
            private int _scoreBefore = default(int);
            [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"scoreBefore", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int scoreBefore
            {
                get { return _scoreBefore; }
                set { _scoreBefore = value; }
            }
            private int _scoreNow = default(int);
            [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"scoreNow", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int scoreNow
            {
                get { return _scoreNow; }
                set { _scoreNow = value; }
            }
            /// <summary>
            /// The progress pair uses tags 7 and 8 with the same zero-omission rule as the other
            /// scalars.
            /// </summary>
            private int _progressBefore = default(int);
            [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"progressBefore", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int progressBefore
            {
                get { return _progressBefore; }
                set { _progressBefore = value; }
            }
            private int _progressNow = default(int);
            [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"progressNow", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int progressNow
            {
                get { return _progressNow; }
                set { _progressNow = value; }
            }
            /// <summary>
            /// Season win count in tag 9; the class does not check it against other fields.
            /// </summary>
            private int _seasonWin = default(int);
            [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"seasonWin", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int seasonWin
            {
                get { return _seasonWin; }
                set { _seasonWin = value; }
            }
            /// <summary>
            /// An int, so no fractional rate fits; whatever scale the sender uses passes through
            /// unchanged.
            /// </summary>
            private int _winRate = default(int);
            [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"winRate", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int winRate
            {
                get { return _winRate; }
                set { _winRate = value; }
            }
            /// <summary>
            /// Holds unknown tags so they survive a round trip through this class.
            /// </summary>
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
