/*
 * Carries a protobuf-net message about a world boss across fields 1 to 19: its reference id, three
 * long time values, a dead flag, hit points, grade, element, killer name, weekly and daily hero
 * ids with their damage multiples, a live-day count and a server time. The time values, hit points
 * and server time are 64-bit varints; the other numbers are int32 varints, isBossDead is a bool
 * and bossKiller is a UTF-8 string. Every member has a default and is omitted at that value, and
 * unknown fields pass through the extension object.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace core
{
    public class WorldBossInfo
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// A refId of 5 with every other field at its default encodes as just 08 05.
            /// </summary>
            private int _refId = default(int);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"refId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int refId
            {
                get { return _refId; }
                set { _refId = value; }
            }
            /// <summary>
            /// The three time members are long, so values beyond int range survive. Each costs one
            /// key byte plus one to ten varint bytes; for example, 1000 here is 10 E8 07.
            /// </summary>
            private long _reviveTimeSec = default(long);
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"reviveTimeSec", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(long))]
            public long reviveTimeSec
            {
                get { return _reviveTimeSec; }
                set { _reviveTimeSec = value; }
            }
            private long _fightBeginTimeSec = default(long);
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"fightBeginTimeSec", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(long))]
            public long fightBeginTimeSec
            {
                get { return _fightBeginTimeSec; }
                set { _fightBeginTimeSec = value; }
            }
            /// <summary>
            /// Nothing here ties closeFightTimeSec to fightBeginTimeSec; any ordering between the
            /// two is left to the code that sets them.
            /// </summary>
            private long _closeFightTimeSec = default(long);
            [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"closeFightTimeSec", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(long))]
            public long closeFightTimeSec
            {
                get { return _closeFightTimeSec; }
                set { _closeFightTimeSec = value; }
            }
            /// <summary>
            /// isBossDead and bossHp are separate fields, and setting one does not update the
            /// other.
            /// </summary>
            private bool _isBossDead = default(bool);
            [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"isBossDead", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue(default(bool))]
            public bool isBossDead
            {
                get { return _isBossDead; }
                set { _isBossDead = value; }
            }
            /// <summary>
            /// bossHp is a long, so hit points above 2147483647 fit. A negative value would take
            /// ten varint bytes.
            /// </summary>
            private long _bossHp = default(long);
            [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"bossHp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(long))]
            public long bossHp
            {
                get { return _bossHp; }
                set { _bossHp = value; }
            }
            /// <summary>
            /// bossGrade and elementType are plain ints with no range check here; any int,
            /// including a negative one, is accepted and sent.
            /// </summary>
            private int _bossGrade = default(int);
            [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"bossGrade", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int bossGrade
            {
                get { return _bossGrade; }
                set { _bossGrade = value; }
            }
            private int _elementType = default(int);
            [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"elementType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int elementType
            {
                get { return _elementType; }
                set { _elementType = value; }
            }
            /// <summary>
            /// Defaults to "", so bossKiller is non-null when no killer name was sent.
            /// </summary>
            private string _bossKiller = "";
            [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"bossKiller", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue("")]
            public string bossKiller
            {
                get { return _bossKiller; }
                set { _bossKiller = value; }
            }
            /// <summary>
            /// The hero block reuses the names from TrialHeroInfo.data but not its numbering. Here
            /// the four ids take fields 10 to 13 and the four multiples take 14 to 17, while there
            /// they alternate over 1 to 8.
            /// </summary>
            private int _weeklyHeroRefId = default(int);
            [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"weeklyHeroRefId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int weeklyHeroRefId
            {
                get { return _weeklyHeroRefId; }
                set { _weeklyHeroRefId = value; }
            }
            /// <summary>
            /// The three daily ids occupy consecutive fields 11, 12 and 13. A message with only
            /// dailyHeroRefId_2 = 4 set encodes as 60 04.
            /// </summary>
            private int _dailyHeroRefId_1 = default(int);
            [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"dailyHeroRefId_1", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int dailyHeroRefId_1
            {
                get { return _dailyHeroRefId_1; }
                set { _dailyHeroRefId_1 = value; }
            }
            private int _dailyHeroRefId_2 = default(int);
            [global::ProtoBuf.ProtoMember(12, IsRequired = false, Name=@"dailyHeroRefId_2", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int dailyHeroRefId_2
            {
                get { return _dailyHeroRefId_2; }
                set { _dailyHeroRefId_2 = value; }
            }
            private int _dailyHeroRefId_3 = default(int);
            [global::ProtoBuf.ProtoMember(13, IsRequired = false, Name=@"dailyHeroRefId_3", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int dailyHeroRefId_3
            {
                get { return _dailyHeroRefId_3; }
                set { _dailyHeroRefId_3 = value; }
            }
            private int _weeklyHeroDmgMultiple = default(int);
            [global::ProtoBuf.ProtoMember(14, IsRequired = false, Name=@"weeklyHeroDmgMultiple", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int weeklyHeroDmgMultiple
            {
                get { return _weeklyHeroDmgMultiple; }
                set { _weeklyHeroDmgMultiple = value; }
            }
            /// <summary>
            /// dailyHeroDmgMultiple_1 is field 15, the highest number whose key fits in one byte
            /// (0x78). From field 16 on, keys take two bytes.
            /// </summary>
            private int _dailyHeroDmgMultiple_1 = default(int);
            [global::ProtoBuf.ProtoMember(15, IsRequired = false, Name=@"dailyHeroDmgMultiple_1", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int dailyHeroDmgMultiple_1
            {
                get { return _dailyHeroDmgMultiple_1; }
                set { _dailyHeroDmgMultiple_1 = value; }
            }
            /// <summary>
            /// Field 16 with wire type 0 gives key 128, written 80 01, so a multiple of 3 here
            /// costs 80 01 03.
            /// </summary>
            private int _dailyHeroDmgMultiple_2 = default(int);
            [global::ProtoBuf.ProtoMember(16, IsRequired = false, Name=@"dailyHeroDmgMultiple_2", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int dailyHeroDmgMultiple_2
            {
                get { return _dailyHeroDmgMultiple_2; }
                set { _dailyHeroDmgMultiple_2 = value; }
            }
            /// <summary>
            /// Field 17 gives key 136, written 88 01.
            /// </summary>
            private int _dailyHeroDmgMultiple_3 = default(int);
            [global::ProtoBuf.ProtoMember(17, IsRequired = false, Name=@"dailyHeroDmgMultiple_3", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int dailyHeroDmgMultiple_3
            {
                get { return _dailyHeroDmgMultiple_3; }
                set { _dailyHeroDmgMultiple_3 = value; }
            }
            /// <summary>
            /// liveDays is field 18 with key 90 01. Like the other ints, it is left out at 0.
            /// </summary>
            private int _liveDays = default(int);
            [global::ProtoBuf.ProtoMember(18, IsRequired = false, Name=@"liveDays", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int liveDays
            {
                get { return _liveDays; }
                set { _liveDays = value; }
            }
            /// <summary>
            /// serverTime is a long sent under field 19 (key 98 01). The code here does not compare
            /// it with the boss time members.
            /// </summary>
            private long _serverTime = default(long);
            [global::ProtoBuf.ProtoMember(19, IsRequired = false, Name=@"serverTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(long))]
            public long serverTime
            {
                get { return _serverTime; }
                set { _serverTime = value; }
            }
            /// <summary>
            /// Keeps fields numbered 20 and above, or any other unknown number, read from a peer so
            /// that they are written back unchanged.
            /// </summary>
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
