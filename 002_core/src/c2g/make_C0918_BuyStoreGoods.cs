/*
 * Builds the purchase request with header bytes 0x09, 0x18 from four ints: store type, goods
 * index, buy count and unique id. Make copies each argument into the field of the same name on a
 * new C_BuyStoreGoods.data, tags 1 to 4 in order, and passes the body to NetworkPacket.Create.
 * storeType sits at tag 1, as in the other 0x09 requests.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2g
{
    public class C_BuyStoreGoods
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private int _storeType = default(int);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"storeType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int storeType
            {
                get { return _storeType; }
                set { _storeType = value; }
            }
            private int _goodsIdx = default(int);
            /// <summary>
            /// goodsIdx and buyCount are plain ints with no range check here. Any of the four
            /// fields equal to 0 is omitted from the body, so a request with all zeros carries no
            /// field data.
            /// </summary>
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"goodsIdx", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int goodsIdx
            {
                get { return _goodsIdx; }
                set { _goodsIdx = value; }
            }
            private int _buyCount = default(int);
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"buyCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int buyCount
            {
                get { return _buyCount; }
                set { _buyCount = value; }
            }
            private int _uniqueId = default(int);
            /// <summary>
            /// uniqueId is tag 4 and is encoded with tag byte 0x20. A value of 150 takes two varint
            /// bytes, 0x96 0x01.
            /// </summary>
            [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"uniqueId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int uniqueId
            {
                get { return _uniqueId; }
                set { _uniqueId = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
    public class make_C0918_BuyStoreGoods
    {
        public static NetworkPacket Make(int _storeType, int _goodsIdx, int _buyCount, int _uniqueId)
        {
            C_BuyStoreGoods.data body = new C_BuyStoreGoods.data();
            body.storeType = _storeType;
            body.goodsIdx = _goodsIdx;
            body.buyCount = _buyCount;
            body.uniqueId = _uniqueId;
            // 0x18 is hex for decimal 24, matching the 18 in the class name.
            return NetworkPacket.Create(0x09, 0x18, body);
        }
    }
}
