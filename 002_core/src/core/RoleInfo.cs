/*
 * Defines RoleInfo.data, a flat protobuf-net message of twenty-two optional fields with tags 1 to
 * 22. It holds a long id, a string name, a long initCardSid at tag 20 and nineteen ints. There are
 * no nested or repeated members. Any field at its default of 0 or "" is left off the wire, which
 * keeps a sparse record small but means a reader cannot tell a zero count from one the sender
 * never set.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace core
{
    public class RoleInfo
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// id is a 64-bit varint. A negative id takes ten bytes, and an id of 0 cannot be told
            /// apart from one that was not sent.
            /// </summary>
            private long _id = default(long);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(long))]
            public long id
            {
                get { return _id; }
                set { _id = value; }
            }
            /// <summary>
            /// name starts as "", so an unsent name reads as an empty string. Leaving it as ""
            /// writes nothing for tag 2.
            /// </summary>
            private string _name = "";
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue("")]
            public string name
            {
                get { return _name; }
                set { _name = value; }
            }
            /// <summary>
            /// teamLevel and exp are independent fields. Nothing here ties exp to a level or caps
            /// it, and both are 32-bit, so values beyond int.MaxValue cannot be carried.
            /// </summary>
            private int _teamLevel = default(int);
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"teamLevel", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int teamLevel
            {
                get { return _teamLevel; }
                set { _teamLevel = value; }
            }
            private int _exp = default(int);
            [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"exp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int exp
            {
                get { return _exp; }
                set { _exp = value; }
            }
            /// <summary>
            /// iconId and borderId are plain int identifiers. Whether they resolve to anything is
            /// not checked here, and a value of 0 is left off the wire.
            /// </summary>
            private int _iconId = default(int);
            [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"iconId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int iconId
            {
                get { return _iconId; }
                set { _iconId = value; }
            }
            private int _borderId = default(int);
            [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"borderId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int borderId
            {
                get { return _borderId; }
                set { _borderId = value; }
            }
            /// <summary>
            /// money and the following ints up to evolveStone are signed 32-bit values encoded as
            /// varints. The type allows a negative count, which costs ten bytes, and a count of 0
            /// is left out entirely. For example, 300 takes two varint bytes after its one-byte
            /// key.
            /// </summary>
            private int _money = default(int);
            [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"money", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int money
            {
                get { return _money; }
                set { _money = value; }
            }
            private int _crystal = default(int);
            [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"crystal", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int crystal
            {
                get { return _crystal; }
                set { _crystal = value; }
            }
            private int _activity = default(int);
            [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"activity", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int activity
            {
                get { return _activity; }
                set { _activity = value; }
            }
            /// <summary>
            /// tdActivity at tag 10 is a separate field from activity at tag 9; this class does not
            /// derive one from the other.
            /// </summary>
            private int _tdActivity = default(int);
            [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"tdActivity", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int tdActivity
            {
                get { return _tdActivity; }
                set { _tdActivity = value; }
            }
            private int _soulStone = default(int);
            [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"soulStone", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int soulStone
            {
                get { return _soulStone; }
                set { _soulStone = value; }
            }
            private int _petSoul = default(int);
            [global::ProtoBuf.ProtoMember(12, IsRequired = false, Name=@"petSoul", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int petSoul
            {
                get { return _petSoul; }
                set { _petSoul = value; }
            }
            private int _dreamCoins = default(int);
            [global::ProtoBuf.ProtoMember(13, IsRequired = false, Name=@"dreamCoins", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int dreamCoins
            {
                get { return _dreamCoins; }
                set { _dreamCoins = value; }
            }
            private int _expDust = default(int);
            [global::ProtoBuf.ProtoMember(14, IsRequired = false, Name=@"expDust", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int expDust
            {
                get { return _expDust; }
                set { _expDust = value; }
            }
            private int _skillPoint = default(int);
            [global::ProtoBuf.ProtoMember(15, IsRequired = false, Name=@"skillPoint", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int skillPoint
            {
                get { return _skillPoint; }
                set { _skillPoint = value; }
            }
            /// <summary>
            /// From tag 16 onward, each field key needs two bytes instead of one, since tag 16
            /// shifted left by three gives 128, which no longer fits in a single varint byte. So
            /// friendPoint and every field after it costs one extra byte when written.
            /// </summary>
            private int _friendPoint = default(int);
            [global::ProtoBuf.ProtoMember(16, IsRequired = false, Name=@"friendPoint", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int friendPoint
            {
                get { return _friendPoint; }
                set { _friendPoint = value; }
            }
            private int _flameGold = default(int);
            [global::ProtoBuf.ProtoMember(17, IsRequired = false, Name=@"flameGold", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int flameGold
            {
                get { return _flameGold; }
                set { _flameGold = value; }
            }
            private int _fame = default(int);
            [global::ProtoBuf.ProtoMember(18, IsRequired = false, Name=@"fame", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int fame
            {
                get { return _fame; }
                set { _fame = value; }
            }
            private int _evolveStone = default(int);
            [global::ProtoBuf.ProtoMember(19, IsRequired = false, Name=@"evolveStone", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int evolveStone
            {
                get { return _evolveStone; }
                set { _evolveStone = value; }
            }
            /// <summary>
            /// initCardSid is the second long in the message. Like id it is a varint, so a positive
            /// value up to long.MaxValue takes at most nine bytes and a negative one takes ten.
            /// </summary>
            private long _initCardSid = default(long);
            [global::ProtoBuf.ProtoMember(20, IsRequired = false, Name=@"initCardSid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(long))]
            public long initCardSid
            {
                get { return _initCardSid; }
                set { _initCardSid = value; }
            }
            /// <summary>
            /// vipLevel is an unbounded int here; this type enforces no range, and a value of 0 is
            /// left out on write.
            /// </summary>
            private int _vipLevel = default(int);
            [global::ProtoBuf.ProtoMember(21, IsRequired = false, Name=@"vipLevel", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int vipLevel
            {
                get { return _vipLevel; }
                set { _vipLevel = value; }
            }
            /// <summary>
            /// guardian at tag 22 is the highest tag declared. New fields need tags above 22 so
            /// existing data keeps decoding, because a reused tag would be read into the wrong
            /// member.
            /// </summary>
            private int _guardian = default(int);
            [global::ProtoBuf.ProtoMember(22, IsRequired = false, Name=@"guardian", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int guardian
            {
                get { return _guardian; }
                set { _guardian = value; }
            }
            /// <summary>
            /// Holds any fields with tags outside 1 to 22 met while reading, so a sender's extra
            /// fields survive a decode and re-encode through this class.
            /// </summary>
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
