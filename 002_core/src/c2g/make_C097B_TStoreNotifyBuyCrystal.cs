/*
 * Builds the client packet 0x09/0x7b from three strings, store, orderID and productId, held as
 * protobuf fields 1 to 3. Its shape matches the 0x09/0x74 message except that the first member is
 * named store instead of OneStore. Make fills each member from the parameter in the same position
 * and returns what NetworkPacket.Create builds from the opcode bytes and body.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2g
{
    public class C_TStoreNotifyBuyCrystal
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// Like every string member here, starts empty and is omitted from the stream while it
            /// equals the empty DefaultValue.
            /// </summary>
            private string _store = "";
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"store", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue("")]
            public string store
            {
                get { return _store; }
                set { _store = value; }
            }
            private string _orderID = "";
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"orderID", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue("")]
            public string orderID
            {
                get { return _orderID; }
                set { _orderID = value; }
            }
            private string _productId = "";
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"productId", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue("")]
            public string productId
            {
                get { return _productId; }
                set { _productId = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }

    public class make_C097B_TStoreNotifyBuyCrystal
    {
        public static NetworkPacket Make(string _store, string _orderID, string _productId)
        {
            C_TStoreNotifyBuyCrystal.data body = new C_TStoreNotifyBuyCrystal.data();
            body.store = _store;
            body.orderID = _orderID;
            body.productId = _productId;
            // 0x7b is 123, one above the 0x7A notice; each purchase notice above has its own
            // second opcode byte.
            return NetworkPacket.Create(0x09, 0x7b, body);
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
