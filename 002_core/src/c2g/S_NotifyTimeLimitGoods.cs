/*
 * Carries one time-limited goods entry as four optional ints under tags 1 to 4: uniqueId, goodsId,
 * goodsCount and timeLeft. All use plain varint encoding with zero as the default, so zero fields
 * are left out on write and restored as zero on read. The class only holds the values; it neither
 * counts down timeLeft nor checks that the count is positive.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2g
{
    public class S_NotifyTimeLimitGoods
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// uniqueId and goodsId are separate fields under tags 1 and 2, and swapping those tags
            /// would silently exchange the two values for older readers.
            /// </summary>
            private int _uniqueId = default(int);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"uniqueId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int uniqueId
            {
                get { return _uniqueId; }
                set { _uniqueId = value; }
            }
            private int _goodsId = default(int);
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"goodsId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int goodsId
            {
                get { return _goodsId; }
                set { _goodsId = value; }
            }
            private int _goodsCount = default(int);
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"goodsCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int goodsCount
            {
                get { return _goodsCount; }
                set { _goodsCount = value; }
            }
            /// <summary>
            /// This class does not fix the unit of timeLeft. Example: 300 encodes as key 0x20
            /// followed by the varint bytes 0xAC 0x02.
            /// </summary>
            private int _timeLeft = default(int);
            [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"timeLeft", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int timeLeft
            {
                get { return _timeLeft; }
                set { _timeLeft = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
