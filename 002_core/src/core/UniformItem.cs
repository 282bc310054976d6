/*
 * Defines the protobuf-net item message that TowerLayerReward.data and VipGiftAward.data embed in
 * their itemList fields: five int32 varints for itemID, count, limit, state and score under fields
 * 1 to 5. Each member defaults to 0 and is omitted at that value, so a small item stays only a few
 * bytes when nested.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace core
{
    public class UniformItem
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private int _itemID = default(int);
            /// <summary>
            /// An item with itemID 3, count 10 and everything else 0 encodes as 08 03 10 0A. As a
            /// list entry it gains a field key and a length byte: 12 04 inside
            /// TowerLayerReward.data and 1A 04 inside VipGiftAward.data.
            /// </summary>
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"itemID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int itemID
            {
                get { return _itemID; }
                set { _itemID = value; }
            }
            private int _count = default(int);
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"count", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int count
            {
                get { return _count; }
                set { _count = value; }
            }
            private int _limit = default(int);
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"limit", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int limit
            {
                get { return _limit; }
                set { _limit = value; }
            }
            private int _state = default(int);
            [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"state", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int state
            {
                get { return _state; }
                set { _state = value; }
            }
            private int _score = default(int);
            [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"score", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int score
            {
                get { return _score; }
                set { _score = value; }
            }
            /// <summary>
            /// Unknown fields read from a peer land here and are written back when the item is
            /// serialized again, including when it is nested in another message.
            /// </summary>
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
