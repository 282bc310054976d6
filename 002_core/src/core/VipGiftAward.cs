/*
 * Defines a protobuf-net message holding vipLevel and status ints, a repeated list of
 * UniformItem.data items, two prices and a rewardID, under fields 1 to 6. Items go on the wire as
 * length-delimited nested messages, one per entry, between status and price. price and rebatePrice
 * are independent values; nothing here computes one from the other.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace core
{
    public class VipGiftAward
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private int _vipLevel = default(int);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"vipLevel", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int vipLevel
            {
                get { return _vipLevel; }
                set { _vipLevel = value; }
            }
            private int _status = default(int);
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"status", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int status
            {
                get { return _status; }
                set { _status = value; }
            }
            /// <summary>
            /// The field is readonly and created with the object, so itemList is never null.
            /// Callers add to it in place, and deserializing into an existing instance appends the
            /// decoded items.
            /// </summary>
            private readonly global::System.Collections.Generic.List<core.UniformItem.data> _itemList = new global::System.Collections.Generic.List<core.UniformItem.data>();
            /// <summary>
            /// Each item is written under key 1A with its own length. Two items of 4 bytes each
            /// take 1A 04 … 1A 04 …, twelve bytes in all.
            /// </summary>
            [global::ProtoBuf.ProtoMember(3, Name=@"itemList", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public global::System.Collections.Generic.List<core.UniformItem.data> itemList
            {
                get { return _itemList; }
            }
            private int _price = default(int);
            [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"price", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int price
            {
                get { return _price; }
                set { _price = value; }
            }
            private int _rebatePrice = default(int);
            [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"rebatePrice", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int rebatePrice
            {
                get { return _rebatePrice; }
                set { _rebatePrice = value; }
            }
            /// <summary>
            /// rewardID sits last, at field 6. Like the other ints, it is omitted at 0.
            /// </summary>
            private int _rewardID = default(int);
            [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"rewardID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int rewardID
            {
                get { return _rewardID; }
                set { _rewardID = value; }
            }
            /// <summary>
            /// Keeps any fields numbered beyond 1 to 6 that are met during reading.
            /// </summary>
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
