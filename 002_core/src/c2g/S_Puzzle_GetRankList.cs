/*
 * Carries a list of puzzle rank entries as a protobuf-net message, with each entry one occurrence
 * of repeated tag 1.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2g
{
    public class S_Puzzle_GetRankList
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// Never null. Each rank is written as a length-prefixed embedded message after header
            /// 0x0A, in list order. An empty list writes nothing, and merging appends.
            /// </summary>
            private readonly global::System.Collections.Generic.List<core.Puzzle.PuzzleRank> _ranks = new global::System.Collections.Generic.List<core.Puzzle.PuzzleRank>();
            [global::ProtoBuf.ProtoMember(1, Name=@"ranks", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public global::System.Collections.Generic.List<core.Puzzle.PuzzleRank> ranks
            {
                get { return _ranks; }
            }
            /// <summary>
            /// Keeps fields with unknown tags for re-writing, and is created on demand.
            /// </summary>
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
