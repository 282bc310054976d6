/*
 * Builds the agate activity buy request. Make copies aid into a new protobuf body and wraps it
 * with NetworkPacket.Create under the bytes 0x0c, 0xf8.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2g
{
    public class C_AgateActivityBuy
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private int _aid = default(int);
            /// <summary>
            /// This body has the same layout as the SamTradeExchange body, an int on tag 1, so only
            /// the second byte, 0xf8 against 0xfa, tells the two requests apart. An aid of 0 is
            /// left off the wire.
            /// </summary>
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"aid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int aid
            {
                get { return _aid; }
                set { _aid = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }

    public class make_C0cf8_AgateActivityBuy
    {
        public static NetworkPacket Make(int _aid)
        {
            C_AgateActivityBuy.data body = new C_AgateActivityBuy.data();
            body.aid = _aid;
            return NetworkPacket.Create(0x0c, 0xf8, body);
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
