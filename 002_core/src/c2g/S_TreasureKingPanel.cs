/*
 * Declares c2g.S_TreasureKingPanel.data, a protobuf-net message with one string, three ints and
 * three repeated fields. Two of the lists hold core messages and one holds plain ints. None of the
 * scalar properties carries a DefaultValue attribute, so the field initializers set what a reader
 * keeps when a field is missing. Lists have getters only and are filled in place while reading.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2g
{
    public class S_TreasureKingPanel
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// Setting this to null makes protobuf-net skip field 1 on write. A reader that never
            /// sees field 1 keeps string.Empty from the initializer.
            /// </summary>
            private string _titleName = string.Empty;
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"titleName", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public string titleName
            {
                get { return _titleName; }
                set { _titleName = value; }
            }
            /// <summary>
            /// curScore, maxScore and curGroup start at 0 and have no DefaultValue attribute. When
            /// a field is missing, the initializer value is what remains.
            /// </summary>
            private int _curScore = 0;
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"curScore", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int curScore
            {
                get { return _curScore; }
                set { _curScore = value; }
            }
            private int _maxScore = 0;
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"maxScore", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int maxScore
            {
                get { return _maxScore; }
                set { _maxScore = value; }
            }
            private int _curGroup = 0;
            [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"curGroup", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int curGroup
            {
                get { return _curGroup; }
                set { _curGroup = value; }
            }
            /// <summary>
            /// Field 5 holds length-prefixed core.TreasureCardInfo.data messages. Decoded entries
            /// are appended to this list in wire order.
            /// </summary>
            private readonly global::System.Collections.Generic.List<core.TreasureCardInfo.data> _showCardList = new global::System.Collections.Generic.List<core.TreasureCardInfo.data>();
            [global::ProtoBuf.ProtoMember(5, Name=@"showCardList", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public global::System.Collections.Generic.List<core.TreasureCardInfo.data> showCardList
            {
                get { return _showCardList; }
            }
            /// <summary>
            /// Field 6 is a repeated int without IsPacked, so each entry is written as its own
            /// tagged varint. A reader keeps duplicates and order, and appends to any items already
            /// present.
            /// </summary>
            private readonly global::System.Collections.Generic.List<int> _selectCardList = new global::System.Collections.Generic.List<int>();
            [global::ProtoBuf.ProtoMember(6, Name=@"selectCardList", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public global::System.Collections.Generic.List<int> selectCardList
            {
                get { return _selectCardList; }
            }
            /// <summary>
            /// Field 7 follows the showCardList rule, with core.UniformItem.data elements.
            /// </summary>
            private readonly global::System.Collections.Generic.List<core.UniformItem.data> _rewardList = new global::System.Collections.Generic.List<core.UniformItem.data>();
            [global::ProtoBuf.ProtoMember(7, Name=@"rewardList", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public global::System.Collections.Generic.List<core.UniformItem.data> rewardList
            {
                get { return _rewardList; }
            }

            /// <summary>
            /// Keeps field numbers not declared here, so they survive a read and a rewrite.
            /// </summary>
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
