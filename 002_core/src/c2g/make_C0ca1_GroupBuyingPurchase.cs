/*
 * Builds the outgoing packet for one purchase request. Make copies the goods id and the count into
 * a fresh protobuf body, then passes that body to NetworkPacket.Create with the byte pair 0x0c,
 * 0xa1. The nested data class is only a wire contract and holds no logic.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2g
{
    public class C_GroupBuyingPurchase
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private int _goodsId = default(int);
            /// <summary>
            /// Tag 1 is what the reader matches on, so renumbering it breaks the exchange. Because
            /// DefaultValue is 0, protobuf-net leaves the field out whenever goodsId is 0.
            /// </summary>
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"goodsId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int goodsId
            {
                get { return _goodsId; }
                set { _goodsId = value; }
            }
            private int _num = default(int);
            /// <summary>
            /// num is written as a plain varint on tag 2, so num 3 costs one value byte while num
            /// -1 costs ten.
            /// </summary>
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"num", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int num
            {
                get { return _num; }
                set { _num = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }

    public class make_C0ca1_GroupBuyingPurchase
    {
        public static NetworkPacket Make(int _goodsId, int _num)
        {
            C_GroupBuyingPurchase.data body = new C_GroupBuyingPurchase.data();
            body.goodsId = _goodsId;
            body.num = _num;
            // 0x0c and 0xa1 together spell the 0ca1 in the class name.
            return NetworkPacket.Create(0x0c, 0xa1, body);
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
