/*
 * Defines core.KRPopupGift.data: a start and end time, an image URL string, two repeated int lists
 * (giftID and buyTimes) and a single buyLimit. Its times are 32-bit ints, unlike the 64-bit times
 * in JinBiaoSaiActivity.data. Scalars equal to their DefaultValue are omitted, and the lists are
 * readonly, filled by appending on read.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace core
{
    public class KRPopupGift
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// A 32-bit int, so a time value above int.MaxValue cannot be held. endTime has the
            /// same limit.
            /// </summary>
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
            /// A plain string. No format is checked, and "" is both the initializer and the omitted
            /// default.
            /// </summary>
            private string _imageURL = "";
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"imageURL", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue("")]
            public string imageURL
            {
                get { return _imageURL; }
                set { _imageURL = value; }
            }
            /// <summary>
            /// Repeated ints without IsPacked are written unpacked, one tag plus one varint per
            /// element. giftID and buyTimes are separate lists, and nothing keeps their lengths
            /// equal. For example, giftID [101, 102] with buyTimes [1] leaves index 1 without a
            /// count, so pairing them by index needs a bounds check.
            /// </summary>
            private readonly global::System.Collections.Generic.List<int> _giftID = new global::System.Collections.Generic.List<int>();
            [global::ProtoBuf.ProtoMember(4, Name=@"giftID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public global::System.Collections.Generic.List<int> giftID
            {
                get { return _giftID; }
            }
            private readonly global::System.Collections.Generic.List<int> _buyTimes = new global::System.Collections.Generic.List<int>();
            [global::ProtoBuf.ProtoMember(5, Name=@"buyTimes", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public global::System.Collections.Generic.List<int> buyTimes
            {
                get { return _buyTimes; }
            }
            /// <summary>
            /// A single value stored apart from the buyTimes entries. The type never compares them.
            /// </summary>
            private int _buyLimit = default(int);
            [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"buyLimit", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int buyLimit
            {
                get { return _buyLimit; }
                set { _buyLimit = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
