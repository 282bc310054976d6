/*
 * Carries one ranking view in a protobuf-net contract: a type, a time window, a title, the
 * caller's rank and score, and lists of ranked players and rank awards. The two lists fill by
 * appending as their elements arrive, and the scalars fall back to zero or the empty string when
 * absent.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2g
{
    public class S_CompetitionInfo
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// Zero is the default, so a type of 0 is not written and reads back the same as an
            /// absent tag 1.
            /// </summary>
            private int _type = default(int);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int type
            {
                get { return _type; }
                set { _type = value; }
            }
            /// <summary>
            /// Held as a 32-bit int like endTime. Nothing here checks that endTime comes after
            /// beginTime.
            /// </summary>
            private int _beginTime = default(int);
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"beginTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int beginTime
            {
                get { return _beginTime; }
                set { _beginTime = value; }
            }
            private int _endTime = default(int);
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"endTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int endTime
            {
                get { return _endTime; }
                set { _endTime = value; }
            }
            /// <summary>
            /// Starts as the empty string, matching DefaultValue, so an empty title is not sent; a
            /// null is skipped as well and reads back as empty.
            /// </summary>
            private string _title = "";
            [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"title", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue("")]
            public string title
            {
                get { return _title; }
                set { _title = value; }
            }
            private int _myRank = default(int);
            [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"myRank", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int myRank
            {
                get { return _myRank; }
                set { _myRank = value; }
            }
            /// <summary>
            /// Tag 6 repeats one nested record per player in the order written, and the reader
            /// appends them in that order.
            /// </summary>
            private readonly global::System.Collections.Generic.List<core.ActivityRankPlayer.data> _rankList = new global::System.Collections.Generic.List<core.ActivityRankPlayer.data>();
            [global::ProtoBuf.ProtoMember(6, Name=@"rankList", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public global::System.Collections.Generic.List<core.ActivityRankPlayer.data> rankList
            {
                get { return _rankList; }
            }
            /// <summary>
            /// Independent of rankList; nothing here ties awards to players by index or count.
            /// </summary>
            private readonly global::System.Collections.Generic.List<core.RankAward.data> _rewardList = new global::System.Collections.Generic.List<core.RankAward.data>();
            [global::ProtoBuf.ProtoMember(7, Name=@"rewardList", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public global::System.Collections.Generic.List<core.RankAward.data> rewardList
            {
                get { return _rewardList; }
            }
            /// <summary>
            /// A 64-bit field at tag 8 (key 0x40). Negative scores still take ten bytes, the same
            /// as a negative int.
            /// </summary>
            private long _myScore = default(long);
            [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"myScore", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(long))]
            public long myScore
            {
                get { return _myScore; }
                set { _myScore = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
