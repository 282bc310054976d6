/*
 * Ladder overview reply: the player's ladder profile, the season info and the two free-card lists.
 * The profile and season are optional sub-messages that stay null when absent, while the card
 * lists always exist and may be empty. The free-card lists use tags 3 and 4 here; the free-card
 * reply carries the same kind of lists under 2 and 3.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2g
{
    public class S_LadderArena_Info
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// Null unless tag 1 arrives; callers must null-check before reading the profile.
            /// </summary>
            private core.LadderPlayerInfo.data _ladderInfo = null;
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"ladderInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public core.LadderPlayerInfo.data ladderInfo
            {
                get { return _ladderInfo; }
                set { _ladderInfo = value; }
            }
            /// <summary>
            /// Season details as a sub-message under tag 2, null when omitted.
            /// </summary>
            private core.LadderSeasonInfo.data _season = null;
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"season", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public core.LadderSeasonInfo.data season
            {
                get { return _season; }
                set { _season = value; }
            }
            /// <summary>
            /// Readonly list filled in place during deserialization; it is empty, not null, when no
            /// cards are sent.
            /// </summary>
            private readonly global::System.Collections.Generic.List<core.CardInfo.data> _selectFreeCard = new global::System.Collections.Generic.List<core.CardInfo.data>();
            [global::ProtoBuf.ProtoMember(3, Name=@"selectFreeCard", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public global::System.Collections.Generic.List<core.CardInfo.data> selectFreeCard
            {
                get { return _selectFreeCard; }
            }
            /// <summary>
            /// Decoded from its own tag 4, separately from selectFreeCard.
            /// </summary>
            private readonly global::System.Collections.Generic.List<core.CardInfo.data> _nextFreeCard = new global::System.Collections.Generic.List<core.CardInfo.data>();
            [global::ProtoBuf.ProtoMember(4, Name=@"nextFreeCard", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public global::System.Collections.Generic.List<core.CardInfo.data> nextFreeCard
            {
                get { return _nextFreeCard; }
            }

            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
