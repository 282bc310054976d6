/*
 * Carries one player's arena state as ten flat number fields in a protobuf-net message, with no
 * lists or sub-messages: a long cId and score, an int ranking, two win counts, three today
 * counters and two long complete fields. Every field is optional and starts at 0, so a field left
 * off the wire reads back as 0; only cId has a DefaultValue attribute.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2g
{
    public class S_QueryPlayerArenaInfo
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private long _cId = default(long);
            /// <summary>
            /// A long id written as a plain varint; the DefaultValue attribute lets protobuf-net
            /// skip it when it is 0.
            /// </summary>
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"cId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(long))]
            public long cId
            {
                get { return _cId; }
                set { _cId = value; }
            }
            /// <summary>
            /// A long, unlike ranking and the counters, so it can go past the int range; 5000
            /// encodes as 0x88 0x27 after key byte 0x10.
            /// </summary>
            private long _score = 0;
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"score", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public long score
            {
                get { return _score; }
                set { _score = value; }
            }
            /// <summary>
            /// An int at tag 3; nothing in this message ties it to score.
            /// </summary>
            private int _ranking = 0;
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"ranking", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int ranking
            {
                get { return _ranking; }
                set { _ranking = value; }
            }
            /// <summary>
            /// rowWin and totalWin are separate counters at tags 4 and 5, and nothing here keeps
            /// rowWin at or below totalWin.
            /// </summary>
            private int _rowWin = 0;
            [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"rowWin", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int rowWin
            {
                get { return _rowWin; }
                set { _rowWin = value; }
            }
            private int _totalWin = 0;
            [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"totalWin", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int totalWin
            {
                get { return _totalWin; }
                set { _totalWin = value; }
            }
            /// <summary>
            /// The three today fields at tags 6 to 8 are plain ints; this class only stores them,
            /// so any daily reset is up to the code that fills them.
            /// </summary>
            private int _todayFightCount = 0;
            [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"todayFightCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int todayFightCount
            {
                get { return _todayFightCount; }
                set { _todayFightCount = value; }
            }
            private int _todayResetCDCounts = 0;
            [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"todayResetCDCounts", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int todayResetCDCounts
            {
                get { return _todayResetCDCounts; }
                set { _todayResetCDCounts = value; }
            }
            private int _todayResetFightCountTimes = 0;
            [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"todayResetFightCountTimes", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int todayResetFightCountTimes
            {
                get { return _todayResetFightCountTimes; }
                set { _todayResetFightCountTimes = value; }
            }
            /// <summary>
            /// completeTime and completeRecoverTime are longs at tags 9 and 10; tag 10 takes key
            /// byte 0x50, still a single byte because keys under 128 fit in one varint byte.
            /// </summary>
            private long _completeTime = 0;
            [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"completeTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public long completeTime
            {
                get { return _completeTime; }
                set { _completeTime = value; }
            }
            private long _completeRecoverTime = 0;
            [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"completeRecoverTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public long completeRecoverTime
            {
                get { return _completeRecoverTime; }
                set { _completeRecoverTime = value; }
            }
            /// <summary>
            /// Holds fields with unknown tags, so extra fields from a sender with more tags survive
            /// a read and rewrite.
            /// </summary>
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
