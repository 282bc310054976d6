/*
 * Carries two int counters and a repeated list of puzzle prize entries as a protobuf-net message
 * under tags 1, 2 and 3. Each counter equal to 0 matches its DefaultValue and is not written, so a
 * reader sees 0 for it. The prize list is readonly and never null.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2g
{
    public class S_Puzzle_GetPrizeLogList
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// Header 0x08 plus a varint. For example, 5 becomes 0x08 0x05, and a negative number
            /// takes ten bytes.
            /// </summary>
            private int _lastLinkNum = default(int);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"lastLinkNum", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int lastLinkNum
            {
                get { return _lastLinkNum; }
                set { _lastLinkNum = value; }
            }
            /// <summary>
            /// Tag 2 gives header 0x10. For example, a score of 150 becomes 0x10 0x96 0x01, since
            /// 150 needs two varint bytes.
            /// </summary>
            private int _lastScore = default(int);
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"lastScore", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int lastScore
            {
                get { return _lastScore; }
                set { _lastScore = value; }
            }
            /// <summary>
            /// Each prize is an embedded message prefixed by its length behind header byte 0x1A
            /// (tag 3, wire type 2). Reading into a filled instance appends to the entries already
            /// there.
            /// </summary>
            private readonly global::System.Collections.Generic.List<core.Puzzle.PuzzlePrize> _prizes = new global::System.Collections.Generic.List<core.Puzzle.PuzzlePrize>();
            [global::ProtoBuf.ProtoMember(3, Name=@"prizes", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public global::System.Collections.Generic.List<core.Puzzle.PuzzlePrize> prizes
            {
                get { return _prizes; }
            }
            /// <summary>
            /// Holds unknown fields for round-tripping, and is created lazily.
            /// </summary>
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
