/*
 * Carries one player's arena standing as a protobuf-net message. Tags 1 to 11 hold int counters
 * and times: rank, attempts, purchased attempts, resets, cooldown, recovery time, win/loss/draw
 * tallies and two reward counts. Tag 12 is a repeated list of nested defender records. Each scalar
 * is optional with a default of 0, so a zero is omitted when written and restored as 0 when read.
 * A reader therefore cannot tell a sent zero from an absent field. Unknown tags are kept in the
 * extension store.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2g
{
    public class S_GetGloryArenaPlayerInfo
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// Tag 1 is a plain varint, so a rank of 0 and a missing rank look the same after
            /// deserialization.
            /// </summary>
            private int _rank = default(int);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"rank", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int rank
            {
                get { return _rank; }
                set { _rank = value; }
            }
            /// <summary>
            /// Tags 2 to 4 are separate counters. This class checks no relation between them, and
            /// each setter accepts any int, including negatives.
            /// </summary>
            private int _fightTimes = default(int);
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"fightTimes", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int fightTimes
            {
                get { return _fightTimes; }
                set { _fightTimes = value; }
            }
            /// <summary>
            /// Tag 3 is stored as given. A negative value would be encoded as a ten-byte varint.
            /// </summary>
            private int _buyFightTimes = default(int);
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"buyFightTimes", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int buyFightTimes
            {
                get { return _buyFightTimes; }
                set { _buyFightTimes = value; }
            }
            /// <summary>
            /// Tag 4 is written only when it is non-zero, like the other int fields here.
            /// </summary>
            private int _resetCDtimes = default(int);
            [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"resetCDtimes", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int resetCDtimes
            {
                get { return _resetCDtimes; }
                set { _resetCDtimes = value; }
            }
            /// <summary>
            /// Tags 5 and 6 hold times whose unit this class does not fix. The setter stores
            /// whatever value the sender computed.
            /// </summary>
            private int _fightCD = default(int);
            [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"fightCD", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int fightCD
            {
                get { return _fightCD; }
                set { _fightCD = value; }
            }
            private int _fightRecoverTime = default(int);
            [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"fightRecoverTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int fightRecoverTime
            {
                get { return _fightRecoverTime; }
                set { _fightRecoverTime = value; }
            }
            /// <summary>
            /// Tags 7 to 9 are independent tallies and are never summed here. A reader computes any
            /// total itself, e.g. 5 wins + 2 losses + 1 draw = 8 fights.
            /// </summary>
            private int _winTimes = default(int);
            [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"winTimes", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int winTimes
            {
                get { return _winTimes; }
                set { _winTimes = value; }
            }
            private int _lossTimes = default(int);
            [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"lossTimes", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int lossTimes
            {
                get { return _lossTimes; }
                set { _lossTimes = value; }
            }
            private int _drawTimes = default(int);
            [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"drawTimes", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int drawTimes
            {
                get { return _drawTimes; }
                set { _drawTimes = value; }
            }
            /// <summary>
            /// Tags 10 and 11 travel as two separate fields. Nothing in this class derives one from
            /// the other.
            /// </summary>
            private int _curRankRewards = default(int);
            [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"curRankRewards", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int curRankRewards
            {
                get { return _curRankRewards; }
                set { _curRankRewards = value; }
            }
            private int _totalRankRewards = default(int);
            [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"totalRankRewards", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int totalRankRewards
            {
                get { return _totalRankRewards; }
                set { _totalRankRewards = value; }
            }
            /// <summary>
            /// Tag 12 is a repeated field of nested messages. The list is created with the object
            /// and has no setter, so it is never null and callers fill it with Add. Merging further
            /// bytes into an existing instance appends decoded entries to this list rather than
            /// replacing them.
            /// </summary>
            private readonly global::System.Collections.Generic.List<core.RankSystemInfo.data> _defenders = new global::System.Collections.Generic.List<core.RankSystemInfo.data>();
            /// <summary>
            /// DataFormat.Default writes each entry as its own length-prefixed sub-message, and an
            /// empty list writes nothing.
            /// </summary>
            [global::ProtoBuf.ProtoMember(12, Name=@"defenders", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public global::System.Collections.Generic.List<core.RankSystemInfo.data> defenders
            {
                get { return _defenders; }
            }
            /// <summary>
            /// Store for unknown tags, kept across a read and re-write.
            /// </summary>
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
