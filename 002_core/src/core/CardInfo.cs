#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace core
{
    public class CardInfo
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// sId and cid are both longs in plain varint form. Negative values cost ten bytes
            /// each, and a value of 0 is omitted from the output.
            /// </summary>
            private long _sId = default(long);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"sId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(long))]
            public long sId
            {
                get { return _sId; }
                set { _sId = value; }
            }
            private long _cid = default(long);
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"cid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(long))]
            public long cid
            {
                get { return _cid; }
                set { _cid = value; }
            }
            /// <summary>
            /// exp and level are stored separately. Nothing here recomputes level from exp, so a
            /// caller that changes one must set the other itself.
            /// </summary>
            private int _exp = default(int);
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"exp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int exp
            {
                get { return _exp; }
                set { _exp = value; }
            }
            private int _level = default(int);
            [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"level", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int level
            {
                get { return _level; }
                set { _level = value; }
            }
            private int _power = default(int);
            [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"power", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int power
            {
                get { return _power; }
                set { _power = value; }
            }
            /// <summary>
            /// The four passive levels are fixed scalars on tags 6 to 9, not a list. Adding a fifth
            /// would need a new member with a new tag, while existing tags stay as they are.
            /// </summary>
            private int _passiveSkillLv_1 = default(int);
            [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"passiveSkillLv_1", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int passiveSkillLv_1
            {
                get { return _passiveSkillLv_1; }
                set { _passiveSkillLv_1 = value; }
            }
            private int _passiveSkillLv_2 = default(int);
            [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"passiveSkillLv_2", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int passiveSkillLv_2
            {
                get { return _passiveSkillLv_2; }
                set { _passiveSkillLv_2 = value; }
            }
            private int _passiveSkillLv_3 = default(int);
            [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"passiveSkillLv_3", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int passiveSkillLv_3
            {
                get { return _passiveSkillLv_3; }
                set { _passiveSkillLv_3 = value; }
            }
            private int _passiveSkillLv_4 = default(int);
            [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"passiveSkillLv_4", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int passiveSkillLv_4
            {
                get { return _passiveSkillLv_4; }
                set { _passiveSkillLv_4 = value; }
            }
            private int _leaderSkillLv = default(int);
            [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"leaderSkillLv", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int leaderSkillLv
            {
                get { return _leaderSkillLv; }
                set { _leaderSkillLv = value; }
            }
            private int _activeSkillLv = default(int);
            [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"activeSkillLv", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int activeSkillLv
            {
                get { return _activeSkillLv; }
                set { _activeSkillLv = value; }
            }
            /// <summary>
            /// The five rune fields hold plain ints on tags 12 to 16. rune_5 uses tag 16 and so has
            /// a two-byte key, where rune_1 to rune_4 have one-byte keys.
            /// </summary>
            private int _rune_1 = default(int);
            [global::ProtoBuf.ProtoMember(12, IsRequired = false, Name=@"rune_1", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int rune_1
            {
                get { return _rune_1; }
                set { _rune_1 = value; }
            }
            private int _rune_2 = default(int);
            [global::ProtoBuf.ProtoMember(13, IsRequired = false, Name=@"rune_2", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int rune_2
            {
                get { return _rune_2; }
                set { _rune_2 = value; }
            }
            private int _rune_3 = default(int);
            [global::ProtoBuf.ProtoMember(14, IsRequired = false, Name=@"rune_3", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int rune_3
            {
                get { return _rune_3; }
                set { _rune_3 = value; }
            }
            private int _rune_4 = default(int);
            [global::ProtoBuf.ProtoMember(15, IsRequired = false, Name=@"rune_4", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int rune_4
            {
                get { return _rune_4; }
                set { _rune_4 = value; }
            }
            private int _rune_5 = default(int);
            [global::ProtoBuf.ProtoMember(16, IsRequired = false, Name=@"rune_5", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int rune_5
            {
                get { return _rune_5; }
                set { _rune_5 = value; }
            }
            private int _quality = default(int);
            [global::ProtoBuf.ProtoMember(17, IsRequired = false, Name=@"quality", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int quality
            {
                get { return _quality; }
                set { _quality = value; }
            }
            private int _starLevel = default(int);
            [global::ProtoBuf.ProtoMember(18, IsRequired = false, Name=@"starLevel", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int starLevel
            {
                get { return _starLevel; }
                set { _starLevel = value; }
            }
            /// <summary>
            /// refId uses tag 19 here but tag 14 in CardCheck.data. Each message has its own tag
            /// numbers, so the two cannot be copied by tag.
            /// </summary>
            private int _refId = default(int);
            [global::ProtoBuf.ProtoMember(19, IsRequired = false, Name=@"refId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int refId
            {
                get { return _refId; }
                set { _refId = value; }
            }
            /// <summary>
            /// The readonly, getter-only list means protobuf-net appends decoded entries to
            /// whatever the list already holds. Reusing an instance for a second read doubles its
            /// entries unless it is cleared first.
            /// </summary>
            private readonly global::System.Collections.Generic.List<core.CardBreakInfo.data> _cardBreakInfo = new global::System.Collections.Generic.List<core.CardBreakInfo.data>();
            /// <summary>
            /// DataFormat.Default writes each entry as a length-prefixed sub-message under its own
            /// key: (20 &lt;&lt; 3) | 2 = 162, which takes two bytes. Three break records therefore
            /// add three keyed blocks.
            /// </summary>
            [global::ProtoBuf.ProtoMember(20, Name=@"cardBreakInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public global::System.Collections.Generic.List<core.CardBreakInfo.data> cardBreakInfo
            {
                get { return _cardBreakInfo; }
            }
            /// <summary>
            /// order uses tag 21 even though it appears after the list. The order of members in the
            /// source has no effect on the wire.
            /// </summary>
            private int _order = default(int);
            [global::ProtoBuf.ProtoMember(21, IsRequired = false, Name=@"order", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int order
            {
                get { return _order; }
                set { _order = value; }
            }
            /// <summary>
            /// The default is null, and a null sub-message is left out of the output. If tag 22 is
            /// missing on read the property stays null, so readers must check it before use.
            /// </summary>
            private core.CardGemInfo.data _cardGemInfo = null;
            [global::ProtoBuf.ProtoMember(22, IsRequired = false, Name=@"cardGemInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public core.CardGemInfo.data cardGemInfo
            {
                get { return _cardGemInfo; }
                set { _cardGemInfo = value; }
            }
            /// <summary>
            /// This works the same way as cardGemInfo. It is null unless tag 23 was present, and an
            /// empty but non-null record is still written as a zero-length sub-message.
            /// </summary>
            private core.CardStarLangInfo.data _cardStarLang = null;
            [global::ProtoBuf.ProtoMember(23, IsRequired = false, Name=@"cardStarLang", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public core.CardStarLangInfo.data cardStarLang
            {
                get { return _cardStarLang; }
                set { _cardStarLang = value; }
            }
            /// <summary>
            /// Unknown tags found while reading a card are kept here and written back on
            /// serialization. The nested records keep their own unknown tags in their own extension
            /// fields.
            /// </summary>
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
