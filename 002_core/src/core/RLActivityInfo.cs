/*
 * Defines RLActivityInfo.data, a protobuf-net message of nine optional fields tagged 1 to 9: seven
 * ints plus the two strings state and title. It has no repeated or nested members, so a decoded
 * object is a flat set of values. Any field the sender left at 0 or "" reads back as that default.
 * Unknown tags are kept in the extension object and survive a read-then-write round trip.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace core
{
    public class RLActivityInfo
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private int _beginTime = default(int);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"beginTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int beginTime
            {
                get { return _beginTime; }
                set { _beginTime = value; }
            }
            private int _endTime = default(int);
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"endTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int endTime
            {
                get { return _endTime; }
                set { _endTime = value; }
            }
            /// <summary>
            /// needRecharge uses the TwosComplement varint format like the other ints here. A value
            /// of 0 is not written, so a reader cannot tell 0 apart from a missing field.
            /// </summary>
            private int _needRecharge = default(int);
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"needRecharge", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int needRecharge
            {
                get { return _needRecharge; }
                set { _needRecharge = value; }
            }
            /// <summary>
            /// lotteryRemain, lotteryMax and lotteryUsed are three independent fields. Nothing in
            /// this class keeps them consistent with one another, so any relation between them
            /// depends on whoever fills them in.
            /// </summary>
            private int _lotteryRemain = default(int);
            [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"lotteryRemain", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int lotteryRemain
            {
                get { return _lotteryRemain; }
                set { _lotteryRemain = value; }
            }
            private int _lotteryMax = default(int);
            [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"lotteryMax", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int lotteryMax
            {
                get { return _lotteryMax; }
                set { _lotteryMax = value; }
            }
            private int _lotteryUsed = default(int);
            [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"lotteryUsed", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int lotteryUsed
            {
                get { return _lotteryUsed; }
                set { _lotteryUsed = value; }
            }
            /// <summary>
            /// state is a free-form string rather than an enum, so protobuf-net does no value
            /// checking on it. An empty state is left off the wire and reads back as "".
            /// </summary>
            private string _state = "";
            [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"state", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue("")]
            public string state
            {
                get { return _state; }
                set { _state = value; }
            }
            private string _title = "";
            [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"title", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue("")]
            public string title
            {
                get { return _title; }
                set { _title = value; }
            }
            private int _pondNum = default(int);
            [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"pondNum", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int pondNum
            {
                get { return _pondNum; }
                set { _pondNum = value; }
            }
            /// <summary>
            /// Receives fields whose tags this class does not declare. GetExtensionObject creates
            /// the object on demand only when createIfMissing is true; otherwise it returns
            /// whatever is stored, which may still be null.
            /// </summary>
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
