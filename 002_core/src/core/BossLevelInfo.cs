/*
 * Describes one boss level instance as a protobuf-net message under tags 1 to 8: the long sId,
 * attempts, bossGrade, a long expiredTime, hp, a long ownerId, the isShared flag and refId. Every
 * field has a DefaultValue, so zero and false values are not written. Several names also appear in
 * BossLevelInfoForPrize.data; sId and expiredTime share tags with it, but bossGrade, ownerId and
 * refId do not.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace core
{
    public class BossLevelInfo
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private long _sId = default(long);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"sId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(long))]
            public long sId
            {
                get { return _sId; }
                set { _sId = value; }
            }
            private int _attempts = default(int);
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"attempts", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int attempts
            {
                get { return _attempts; }
                set { _attempts = value; }
            }
            private int _bossGrade = default(int);
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"bossGrade", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int bossGrade
            {
                get { return _bossGrade; }
                set { _bossGrade = value; }
            }
            /// <summary>
            /// expiredTime is a long at tag 4, the same tag and type as in
            /// BossLevelInfoForPrize.data. A 0 here means either unset or explicitly 0.
            /// </summary>
            private long _expiredTime = default(long);
            [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"expiredTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(long))]
            public long expiredTime
            {
                get { return _expiredTime; }
                set { _expiredTime = value; }
            }
            /// <summary>
            /// hp is an int while sId, expiredTime and ownerId are longs. An hp beyond int range
            /// cannot be stored, and a negative hp takes ten bytes on the wire.
            /// </summary>
            private int _hp = default(int);
            [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"hp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int hp
            {
                get { return _hp; }
                set { _hp = value; }
            }
            private long _ownerId = default(long);
            [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"ownerId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(long))]
            public long ownerId
            {
                get { return _ownerId; }
                set { _ownerId = value; }
            }
            /// <summary>
            /// isShared uses DataFormat.Default, which for a bool is a varint 0 or 1. So true is
            /// written as key 0x38 followed by 0x01, and false equals the DefaultValue and is
            /// omitted.
            /// </summary>
            private bool _isShared = default(bool);
            [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"isShared", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue(default(bool))]
            public bool isShared
            {
                get { return _isShared; }
                set { _isShared = value; }
            }
            /// <summary>
            /// refId is the last declared tag, 8. It is tag 6 in BossLevelInfoForPrize.data, so
            /// values cannot be copied between the two messages by tag.
            /// </summary>
            private int _refId = default(int);
            [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"refId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int refId
            {
                get { return _refId; }
                set { _refId = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
