/*
 * Ladder ranking reply: the current rank and the previous rank, each paired with a list of player
 * profiles. The lists are independent; their lengths need not match, and nothing here links an
 * entry in one to an entry in the other.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2g
{
    public class S_LadderArena_RankList
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// Starts at 0 and has no DefaultValue attribute, and a reader that receives no tag 1
            /// keeps that initial 0.
            /// </summary>
            private int _curRank = 0;
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"curRank", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int curRank
            {
                get { return _curRank; }
                set { _curRank = value; }
            }
            /// <summary>
            /// The previous rank in tag 2, which follows the same initial-zero rule as curRank.
            /// </summary>
            private int _preRank = 0;
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"preRank", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int preRank
            {
                get { return _preRank; }
                set { _preRank = value; }
            }
            /// <summary>
            /// Profiles are decoded in wire order, so any ordering by rank is whatever the sender
            /// used.
            /// </summary>
            private readonly global::System.Collections.Generic.List<core.LadderPlayerInfo.data> _rankList = new global::System.Collections.Generic.List<core.LadderPlayerInfo.data>();
            [global::ProtoBuf.ProtoMember(3, Name=@"rankList", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public global::System.Collections.Generic.List<core.LadderPlayerInfo.data> rankList
            {
                get { return _rankList; }
            }
            /// <summary>
            /// A separate readonly list under tag 4; an empty previous ranking comes back as an
            /// empty list.
            /// </summary>
            private readonly global::System.Collections.Generic.List<core.LadderPlayerInfo.data> _preRankList = new global::System.Collections.Generic.List<core.LadderPlayerInfo.data>();
            [global::ProtoBuf.ProtoMember(4, Name=@"preRankList", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public global::System.Collections.Generic.List<core.LadderPlayerInfo.data> preRankList
            {
                get { return _preRankList; }
            }

            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
