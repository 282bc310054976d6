/*
 * Carries draw state for one card as a protobuf-net message: a 64-bit cardSid, four integer
 * counters and ids, and two lists, awardList of core.UniformItem.data and awardStatus of integers.
 * Both lists are get-only and are filled by the serializer appending to them. The class does not
 * link awardStatus entries to awardList entries, so any pairing by index is up to the code that
 * fills them.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace core
{
    public class FateDrawInfo
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// A long with TwosComplement is written as a varint, so large ids take up to ten
            /// bytes. Zero is omitted.
            /// </summary>
            private long _cardSid = default(long);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"cardSid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(long))]
            public long cardSid
            {
                get { return _cardSid; }
                set { _cardSid = value; }
            }
            private int _drawNum = default(int);
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"drawNum", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int drawNum
            {
                get { return _drawNum; }
                set { _drawNum = value; }
            }
            /// <summary>
            /// drawNum and remainDrawNum are sent separately, and neither is derived from the other
            /// here. Setting one does not change the other.
            /// </summary>
            private int _remainDrawNum = default(int);
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"remainDrawNum", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int remainDrawNum
            {
                get { return _remainDrawNum; }
                set { _remainDrawNum = value; }
            }
            private int _refreshNum = default(int);
            [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"refreshNum", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int refreshNum
            {
                get { return _refreshNum; }
                set { _refreshNum = value; }
            }
            private int _luckCardId = default(int);
            [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"luckCardId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int luckCardId
            {
                get { return _luckCardId; }
                set { _luckCardId = value; }
            }
            /// <summary>
            /// Each award is written as its own length-delimited entry under tag 6 and read back in
            /// the same order. Merging another payload into this object appends rather than
            /// replaces.
            /// </summary>
            private readonly global::System.Collections.Generic.List<core.UniformItem.data> _awardList = new global::System.Collections.Generic.List<core.UniformItem.data>();
            [global::ProtoBuf.ProtoMember(6, Name=@"awardList", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public global::System.Collections.Generic.List<core.UniformItem.data> awardList
            {
                get { return _awardList; }
            }
            /// <summary>
            /// Status codes go under tag 7, one key per value because the field is not packed. An
            /// empty list writes nothing and reads back as empty.
            /// </summary>
            private readonly global::System.Collections.Generic.List<int> _awardStatus = new global::System.Collections.Generic.List<int>();
            [global::ProtoBuf.ProtoMember(7, Name=@"awardStatus", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public global::System.Collections.Generic.List<int> awardStatus
            {
                get { return _awardStatus; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
