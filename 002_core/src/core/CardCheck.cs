#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace core
{
    public class CardCheck
    {
        /// <summary>
        /// The nested class has the same name as the one in the other card types, "data", so code
        /// outside the namespace tells them apart only through the outer class, as in
        /// CardCheck.data versus CardInfo.data.
        /// </summary>
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// Tag 1 with a 0 default means a zero attack is never written. A receiver therefore
            /// cannot tell zero from absent, and the same holds for every scalar field below.
            /// </summary>
            private int _attack = default(int);
            /// <summary>
            /// The tag number, not the property name or its position, identifies the field on the
            /// wire. Renumbering any member changes how existing bytes are decoded by peers that
            /// use the old numbers.
            /// </summary>
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"attack", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int attack
            {
                get { return _attack; }
                set { _attack = value; }
            }
            private int _defence = default(int);
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"defence", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int defence
            {
                get { return _defence; }
                set { _defence = value; }
            }
            /// <summary>
            /// TwosComplement is the plain varint form. A negative maxHP such as -1 is
            /// sign-extended to 64 bits and costs ten bytes, while a value up to 127 costs one
            /// byte.
            /// </summary>
            private int _maxHP = default(int);
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"maxHP", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int maxHP
            {
                get { return _maxHP; }
                set { _maxHP = value; }
            }
            /// <summary>
            /// Like every stat here, this is a bare int with no scaling applied in this class. Any
            /// unit or ratio it stands for is decided by the code that reads it.
            /// </summary>
            private int _critDmg = default(int);
            [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"critDmg", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int critDmg
            {
                get { return _critDmg; }
                set { _critDmg = value; }
            }
            private int _critLv = default(int);
            [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"critLv", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int critLv
            {
                get { return _critLv; }
                set { _critLv = value; }
            }
            private int _tenaLv = default(int);
            [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"tenaLv", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int tenaLv
            {
                get { return _tenaLv; }
                set { _tenaLv = value; }
            }
            private int _dodgeLv = default(int);
            [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"dodgeLv", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int dodgeLv
            {
                get { return _dodgeLv; }
                set { _dodgeLv = value; }
            }
            private int _hitLv = default(int);
            [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"hitLv", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int hitLv
            {
                get { return _hitLv; }
                set { _hitLv = value; }
            }
            private int _parryLv = default(int);
            [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"parryLv", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int parryLv
            {
                get { return _parryLv; }
                set { _parryLv = value; }
            }
            private int _peneLv = default(int);
            [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"peneLv", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int peneLv
            {
                get { return _peneLv; }
                set { _peneLv = value; }
            }
            private int _finalDmg = default(int);
            [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"finalDmg", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int finalDmg
            {
                get { return _finalDmg; }
                set { _finalDmg = value; }
            }
            private int _finalDef = default(int);
            [global::ProtoBuf.ProtoMember(12, IsRequired = false, Name=@"finalDef", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int finalDef
            {
                get { return _finalDef; }
                set { _finalDef = value; }
            }
            /// <summary>
            /// The level field takes tag 13, which is a different tag number from the level field
            /// in CardInfo.data. The tag numbers of the two messages are independent of each other.
            /// </summary>
            private int _level = default(int);
            [global::ProtoBuf.ProtoMember(13, IsRequired = false, Name=@"level", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int level
            {
                get { return _level; }
                set { _level = value; }
            }
            /// <summary>
            /// refId is an int here, while sId at tag 15 is a long. The two ids can hold different
            /// ranges, and values above int.MaxValue fit only in sId.
            /// </summary>
            private int _refId = default(int);
            [global::ProtoBuf.ProtoMember(14, IsRequired = false, Name=@"refId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int refId
            {
                get { return _refId; }
                set { _refId = value; }
            }
            /// <summary>
            /// Tag 15 is the last tag whose key fits in one byte: (15 &lt;&lt; 3) | 0 = 120, which
            /// is below 128.
            /// </summary>
            private long _sId = default(long);
            [global::ProtoBuf.ProtoMember(15, IsRequired = false, Name=@"sId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(long))]
            public long sId
            {
                get { return _sId; }
                set { _sId = value; }
            }
            /// <summary>
            /// From tag 16 onward each key needs two bytes: (16 &lt;&lt; 3) | 0 = 128, which needs
            /// a second varint byte. Fields 16 to 23 therefore cost one more byte each when they
            /// are sent.
            /// </summary>
            private int _skillLv1 = default(int);
            [global::ProtoBuf.ProtoMember(16, IsRequired = false, Name=@"skillLv1", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int skillLv1
            {
                get { return _skillLv1; }
                set { _skillLv1 = value; }
            }
            private int _skillLv2 = default(int);
            [global::ProtoBuf.ProtoMember(17, IsRequired = false, Name=@"skillLv2", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int skillLv2
            {
                get { return _skillLv2; }
                set { _skillLv2 = value; }
            }
            private int _skillLv3 = default(int);
            [global::ProtoBuf.ProtoMember(18, IsRequired = false, Name=@"skillLv3", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int skillLv3
            {
                get { return _skillLv3; }
                set { _skillLv3 = value; }
            }
            /// <summary>
            /// The four skill levels are separate scalars rather than a list. The count stays fixed
            /// at four unless members are added, and each one is omitted when it is 0.
            /// </summary>
            private int _skillLv4 = default(int);
            [global::ProtoBuf.ProtoMember(19, IsRequired = false, Name=@"skillLv4", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int skillLv4
            {
                get { return _skillLv4; }
                set { _skillLv4 = value; }
            }
            /// <summary>
            /// attackInGame is serialized on its own tag 20. Nothing here derives it from attack at
            /// tag 1, so both must be set by the caller.
            /// </summary>
            private int _attackInGame = default(int);
            [global::ProtoBuf.ProtoMember(20, IsRequired = false, Name=@"attackInGame", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int attackInGame
            {
                get { return _attackInGame; }
                set { _attackInGame = value; }
            }
            private int _maxHPInGame = default(int);
            [global::ProtoBuf.ProtoMember(21, IsRequired = false, Name=@"maxHPInGame", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int maxHPInGame
            {
                get { return _maxHPInGame; }
                set { _maxHPInGame = value; }
            }
            /// <summary>
            /// No code here ties this count to how many of skillLv1 to skillLv4 are nonzero. Any
            /// consistency between them is left to the code that builds the record.
            /// </summary>
            private int _activitySkillCount = default(int);
            [global::ProtoBuf.ProtoMember(22, IsRequired = false, Name=@"activitySkillCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int activitySkillCount
            {
                get { return _activitySkillCount; }
                set { _activitySkillCount = value; }
            }
            private int _allRage = default(int);
            [global::ProtoBuf.ProtoMember(23, IsRequired = false, Name=@"allRage", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int allRage
            {
                get { return _allRage; }
                set { _allRage = value; }
            }
            /// <summary>
            /// This is filled by protobuf-net when it meets unknown tags on read, and it is written
            /// back on serialization. A record that passes through this class keeps fields it does
            /// not declare.
            /// </summary>
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
