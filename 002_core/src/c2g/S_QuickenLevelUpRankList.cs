/*
 * Defines a protobuf-net message that combines a repeated list of core.ActivityRankPlayer.data
 * entries (tag 1) with a single integer curRank (tag 2). Its tag-1 layout matches
 * S_QueryTreasureHuntRank.data, and unknown fields go to the extension slot.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2g
{
    public class S_QuickenLevelUpRankList
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// Getter-only list that is filled in place during deserialization; its order is the
            /// order in which the entries arrived on the wire.
            /// </summary>
            private readonly global::System.Collections.Generic.List<core.ActivityRankPlayer.data> _rankList = new global::System.Collections.Generic.List<core.ActivityRankPlayer.data>();
            [global::ProtoBuf.ProtoMember(1, Name=@"rankList", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public global::System.Collections.Generic.List<core.ActivityRankPlayer.data> rankList
            {
                get { return _rankList; }
            }
            /// <summary>
            /// Reads 0 when tag 2 is absent, the same as an explicit 0; TwosComplement encoding
            /// means a negative value costs ten bytes.
            /// </summary>
            private int _curRank = default(int);
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"curRank", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int curRank
            {
                get { return _curRank; }
                set { _curRank = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
