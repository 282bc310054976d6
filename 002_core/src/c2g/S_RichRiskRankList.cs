/*
 * Declares a protobuf-net message with an optional activity info record, the rank and score
 * integers, a repeated rankList of player entries and a repeated rewards list, all in the nested
 * data class. The lists are filled in place during reading, and zero integers and a null info are
 * left off the wire.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2g
{
    public class S_RichRiskRankList
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// info stays null until a field-1 sub-message is read. DefaultValue(null) changes
            /// nothing on the wire, because a null reference is not written anyway.
            /// </summary>
            private core.RichRisk.ActivityInfo _info = null;
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"info", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue(null)]
            public core.RichRisk.ActivityInfo info
            {
                get { return _info; }
                set { _info = value; }
            }
            /// <summary>
            /// A rank of 0 is skipped like any defaulted integer, so a reader gets 0 both when the
            /// sender set it and when the sender did not.
            /// </summary>
            private int _rank = default(int);
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"rank", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int rank
            {
                get { return _rank; }
                set { _rank = value; }
            }
            private int _score = default(int);
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"score", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int score
            {
                get { return _score; }
                set { _score = value; }
            }
            /// <summary>
            /// rankList keeps the element order of the wire, one field-4 sub-message per entry;
            /// this type neither sorts nor limits it.
            /// </summary>
            private readonly global::System.Collections.Generic.List<core.ActivityRankPlayer.data> _rankList = new global::System.Collections.Generic.List<core.ActivityRankPlayer.data>();
            [global::ProtoBuf.ProtoMember(4, Name=@"rankList", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public global::System.Collections.Generic.List<core.ActivityRankPlayer.data> rankList
            {
                get { return _rankList; }
            }
            /// <summary>
            /// rewards is independent of rankList, and neither count is checked against the other.
            /// </summary>
            private readonly global::System.Collections.Generic.List<core.RankAward.data> _rewards = new global::System.Collections.Generic.List<core.RankAward.data>();
            [global::ProtoBuf.ProtoMember(5, Name=@"rewards", DataFormat = global::ProtoBuf.DataFormat.Default)]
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
#pragma warning restore CS1591, CS0612, CS3021
