/*
 * Describes one time-limited shop item as a protobuf-net message with nine int fields, numbered 1
 * to 9: uniqueId, goodsType, goodsID, count, moneyType, price, discount, discountType and
 * timeLeft. Every property is a plain store with no checks, and the class computes nothing, so no
 * final price is derived from price and discount here. Fields equal to 0 are omitted on the wire
 * and read back as 0.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace core
{
    public class TimeLimitGoods
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// uniqueId is field 1 and is separate from goodsID. Nothing here enforces that it is
            /// unique.
            /// </summary>
            private int _uniqueId = default(int);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"uniqueId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int uniqueId
            {
                get { return _uniqueId; }
                set { _uniqueId = value; }
            }
            /// <summary>
            /// goodsType and goodsID are separate fields 2 and 3, with key bytes 10 and 18.
            /// </summary>
            private int _goodsType = default(int);
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"goodsType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int goodsType
            {
                get { return _goodsType; }
                set { _goodsType = value; }
            }
            private int _goodsID = default(int);
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"goodsID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int goodsID
            {
                get { return _goodsID; }
                set { _goodsID = value; }
            }
            private int _count = default(int);
            [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"count", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int count
            {
                get { return _count; }
                set { _count = value; }
            }
            /// <summary>
            /// moneyType is a raw int in field 5. It is not tied to any enum in this class.
            /// </summary>
            private int _moneyType = default(int);
            [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"moneyType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int moneyType
            {
                get { return _moneyType; }
                set { _moneyType = value; }
            }
            /// <summary>
            /// price is a signed int written as a varint, so 1000 takes two bytes, E8 07, after key
            /// byte 30. A negative price would take ten.
            /// </summary>
            private int _price = default(int);
            [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"price", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int price
            {
                get { return _price; }
                set { _price = value; }
            }
            /// <summary>
            /// discount and discountType are kept as two raw ints. This class neither applies
            /// discount to price nor checks discountType.
            /// </summary>
            private int _discount = default(int);
            [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"discount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int discount
            {
                get { return _discount; }
                set { _discount = value; }
            }
            private int _discountType = default(int);
            [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"discountType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int discountType
            {
                get { return _discountType; }
                set { _discountType = value; }
            }
            /// <summary>
            /// timeLeft is field 9, with key byte 48. Field numbers up to 15 keep each key in a
            /// single byte.
            /// </summary>
            private int _timeLeft = default(int);
            [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"timeLeft", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int timeLeft
            {
                get { return _timeLeft; }
                set { _timeLeft = value; }
            }
            /// <summary>
            /// Unknown fields read from the input are held here so they survive a read and write
            /// cycle.
            /// </summary>
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
