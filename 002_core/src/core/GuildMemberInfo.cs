/*
 * Defines a protobuf-net message, nested as data in the GuildMemberInfo wrapper, with fifteen
 * optional fields tagged 1 to 15. It has three long, ten int, one string and one bool member.
 * Every tag fits a one-byte field key: tag 15 with wire type 0 gives (15 << 3) | 0 = 120, below
 * 128, while a tag 16 member would need a two-byte key. Properties only store values, and unset
 * members decode from their initializers. Tags this class does not declare are kept in the
 * extension object.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace core
{
    public class GuildMemberInfo
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// cid is a 64-bit varint, and each output byte carries seven bits. For example,
            /// 10,000,000,000 fits in 34 bits, so it needs five bytes after the key.
            /// </summary>
            private long _cid = 0;
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"cid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public long cid
            {
                get { return _cid; }
                set { _cid = value; }
            }
            private string _name = string.Empty;
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public string name
            {
                get { return _name; }
                set { _name = value; }
            }
            private int _icon = 0;
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"icon", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int icon
            {
                get { return _icon; }
                set { _icon = value; }
            }
            private int _borderId = 0;
            [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"borderId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int borderId
            {
                get { return _borderId; }
                set { _borderId = value; }
            }
            private int _teamLevel = 0;
            [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"teamLevel", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int teamLevel
            {
                get { return _teamLevel; }
                set { _teamLevel = value; }
            }
            private int _vipLevel = 0;
            [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"vipLevel", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int vipLevel
            {
                get { return _vipLevel; }
                set { _vipLevel = value; }
            }
            private int _fightPower = 0;
            [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"fightPower", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int fightPower
            {
                get { return _fightPower; }
                set { _fightPower = value; }
            }
            private int _job = 0;
            [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"job", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int job
            {
                get { return _job; }
                set { _job = value; }
            }
            /// <summary>
            /// isOnline and lastOnlineTime are set independently, and nothing here keeps them
            /// consistent.
            /// </summary>
            private bool _isOnline = false;
            [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"isOnline", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public bool isOnline
            {
                get { return _isOnline; }
                set { _isOnline = value; }
            }
            /// <summary>
            /// Non-negative ints such as this one encode in one to five bytes: 127 takes one byte
            /// and 128 takes two.
            /// </summary>
            private int _lastOnlineTime = 0;
            [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"lastOnlineTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int lastOnlineTime
            {
                get { return _lastOnlineTime; }
                set { _lastOnlineTime = value; }
            }
            /// <summary>
            /// todayDonate and recentDonate are long while leftDonate is int. Moving a value from
            /// either long into leftDonate needs an explicit cast, which truncates anything above
            /// int.MaxValue.
            /// </summary>
            private long _todayDonate = 0;
            [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"todayDonate", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public long todayDonate
            {
                get { return _todayDonate; }
                set { _todayDonate = value; }
            }
            private long _recentDonate = 0;
            [global::ProtoBuf.ProtoMember(12, IsRequired = false, Name=@"recentDonate", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public long recentDonate
            {
                get { return _recentDonate; }
                set { _recentDonate = value; }
            }
            private int _leftDonate = 0;
            [global::ProtoBuf.ProtoMember(13, IsRequired = false, Name=@"leftDonate", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int leftDonate
            {
                get { return _leftDonate; }
                set { _leftDonate = value; }
            }
            private int _joinTime = 0;
            [global::ProtoBuf.ProtoMember(14, IsRequired = false, Name=@"joinTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int joinTime
            {
                get { return _joinTime; }
                set { _joinTime = value; }
            }
            /// <summary>
            /// todayJoinWarCount at tag 15 is the highest tag in this message, so it is the last
            /// member that still gets a one-byte key.
            /// </summary>
            private int _todayJoinWarCount = 0;
            [global::ProtoBuf.ProtoMember(15, IsRequired = false, Name=@"todayJoinWarCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int todayJoinWarCount
            {
                get { return _todayJoinWarCount; }
                set { _todayJoinWarCount = value; }
            }

            /// <summary>
            /// Holds undeclared tags so a read-then-write keeps them.
            /// </summary>
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
