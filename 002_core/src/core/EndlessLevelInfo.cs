/*
 * Models a protobuf-net message with fourteen members: ten optional ints, two optional bools and
 * two repeated int lists at tags 11 and 12. Tags run 1 to 14 in declaration order, and since none
 * exceeds 15, each key fits in one byte. Scalars default to 0 or false and are omitted at that
 * value, while the readonly lists are appended to on decode.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace core
{
    public class EndlessLevelInfo
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// A bool at tag 1 written as varint 0 or 1; false is omitted, so a decoded false
            /// cannot be told apart from a sender that never set it.
            /// </summary>
            private bool _waitSweepReward = default(bool);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"waitSweepReward", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue(default(bool))]
            public bool waitSweepReward
            {
                get { return _waitSweepReward; }
                set { _waitSweepReward = value; }
            }
            /// <summary>
            /// The tag 2 key is (2 &lt;&lt; 3) | 0 = 16. A value of 200 exceeds 127 and so needs
            /// two varint bytes, three bytes in total for this member.
            /// </summary>
            private int _currentLevel = default(int);
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"currentLevel", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int currentLevel
            {
                get { return _currentLevel; }
                set { _currentLevel = value; }
            }
            private int _beginSweepLevel = default(int);
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"beginSweepLevel", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int beginSweepLevel
            {
                get { return _beginSweepLevel; }
                set { _beginSweepLevel = value; }
            }
            private int _resetCount = default(int);
            [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"resetCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int resetCount
            {
                get { return _resetCount; }
                set { _resetCount = value; }
            }
            private int _level = default(int);
            [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"level", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int level
            {
                get { return _level; }
                set { _level = value; }
            }
            private int _rank = default(int);
            [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"rank", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int rank
            {
                get { return _rank; }
                set { _rank = value; }
            }
            private int _currentSweepLevel = default(int);
            [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"currentSweepLevel", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int currentSweepLevel
            {
                get { return _currentSweepLevel; }
                set { _currentSweepLevel = value; }
            }
            /// <summary>
            /// A second bool at tag 8, separate from the one at tag 1; nothing in this class keeps
            /// the two consistent with each other or with the integer members around them.
            /// </summary>
            private bool _sweepStatus = default(bool);
            [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"sweepStatus", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue(default(bool))]
            public bool sweepStatus
            {
                get { return _sweepStatus; }
                set { _sweepStatus = value; }
            }
            private int _sweepRemainTime = default(int);
            [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"sweepRemainTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int sweepRemainTime
            {
                get { return _sweepRemainTime; }
                set { _sweepRemainTime = value; }
            }
            /// <summary>
            /// Declared as int rather than bool, so any integer round-trips here; values other than
            /// 0 and 1 are kept as sent rather than being collapsed.
            /// </summary>
            private int _isDead = default(int);
            [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"isDead", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int isDead
            {
                get { return _isDead; }
                set { _isDead = value; }
            }
            /// <summary>
            /// Repeated and unpacked, so each entry carries its own key byte 88 for tag 11 with
            /// varint wire type. Decoding into an instance that already holds entries appends to
            /// them, so a reused object needs Clear first.
            /// </summary>
            private readonly global::System.Collections.Generic.List<int> _stars = new global::System.Collections.Generic.List<int>();
            [global::ProtoBuf.ProtoMember(11, Name=@"stars", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public global::System.Collections.Generic.List<int> stars
            {
                get { return _stars; }
            }
            /// <summary>
            /// Same repeated layout as the list at tag 11, under key byte 96 for tag 12; entries
            /// keep the order in which they were written.
            /// </summary>
            private readonly global::System.Collections.Generic.List<int> _buffIds = new global::System.Collections.Generic.List<int>();
            [global::ProtoBuf.ProtoMember(12, Name=@"buffIds", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public global::System.Collections.Generic.List<int> buffIds
            {
                get { return _buffIds; }
            }
            private int _useTime = default(int);
            [global::ProtoBuf.ProtoMember(13, IsRequired = false, Name=@"useTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int useTime
            {
                get { return _useTime; }
                set { _useTime = value; }
            }
            /// <summary>
            /// The tag 14 key is (14 &lt;&lt; 3) | 0 = 112, still a single byte; a member given tag
            /// 16 or higher would need a two-byte key.
            /// </summary>
            private int _endSweepLevel = default(int);
            [global::ProtoBuf.ProtoMember(14, IsRequired = false, Name=@"endSweepLevel", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int endSweepLevel
            {
                get { return _endSweepLevel; }
                set { _endSweepLevel = value; }
            }
            /// <summary>
            /// Keeps any undeclared tags read from the stream so that rewriting this object does
            /// not drop them.
            /// </summary>
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
