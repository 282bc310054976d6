/*
 * Answers with the fields myRank and myScore plus two lists, ranking entries and rank awards, as
 * one protobuf-net message; the numbers sit at tags 1 and 2 and the lists repeat at tags 3 and 4,
 * each read back in the sender's order.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2g
{
    public class S_QueryLevelTowerRankingList
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private int _myRank = 0;
            /// <summary>
            /// A plain varint after key byte 0x08; a rank of 150 encodes as 0x96 0x01.
            /// </summary>
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"myRank", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int myRank
            {
                get { return _myRank; }
                set { _myRank = value; }
            }
            private int _myScore = 0;
            /// <summary>
            /// Key byte 0x10, then the score as a varint.
            /// </summary>
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"myScore", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int myScore
            {
                get { return _myScore; }
                set { _myScore = value; }
            }
            /// <summary>
            /// Never null; its entries are a different record type from the award list at tag 4,
            /// and nothing here makes the two lists match in length.
            /// </summary>
            private readonly global::System.Collections.Generic.List<core.ArenaPlayerInfo.data> _rankList = new global::System.Collections.Generic.List<core.ArenaPlayerInfo.data>();
            [global::ProtoBuf.ProtoMember(3, Name=@"rankList", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public global::System.Collections.Generic.List<core.ArenaPlayerInfo.data> rankList
            {
                get { return _rankList; }
            }
            /// <summary>
            /// Readonly; each award is written after key byte 0x22.
            /// </summary>
            private readonly global::System.Collections.Generic.List<core.RankAward.data> _rewards = new global::System.Collections.Generic.List<core.RankAward.data>();
            [global::ProtoBuf.ProtoMember(4, Name=@"rewards", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public global::System.Collections.Generic.List<core.RankAward.data> rewards
            {
                get { return _rewards; }
            }

            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
