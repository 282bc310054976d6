/*
 * Builds the client packet 0x09/0x74, which carries three strings, OneStore, orderID and
 * productId, as protobuf fields 1, 2 and 3. Make fills a new data object in parameter order and
 * hands it with the opcode bytes to NetworkPacket.Create. Because all three parameters are
 * strings, only the call site decides which value lands in which field.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2g
{
    public class C_NotifyBuyCrystal
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private string _OneStore = "";
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"OneStore", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue("")]
            public string OneStore
            {
                get { return _OneStore; }
                set { _OneStore = value; }
            }
            private string _orderID = "";
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"orderID", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue("")]
            public string orderID
            {
                get { return _orderID; }
                set { _orderID = value; }
            }
            /// <summary>
            /// productId is field 3 here but field 1 in the C097A message, so the two bodies cannot
            /// be read with each other's class even though they share member names.
            /// </summary>
            private string _productId = "";
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"productId", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue("")]
            public string productId
            {
                get { return _productId; }
                set { _productId = value; }
            }
            /// <summary>
            /// Keeps unknown fields met during deserialization. protobuf-net creates it on the
            /// first GetExtensionObject call with createIfMissing true, and it stays null before
            /// that.
            /// </summary>
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }

    public class make_C0974_NotifyBuyCrystal
    {
        public static NetworkPacket Make(string _OneStore, string _orderID, string _productId)
        {
            C_NotifyBuyCrystal.data body = new C_NotifyBuyCrystal.data();
            body.OneStore = _OneStore;
            body.orderID = _orderID;
            body.productId = _productId;
            return NetworkPacket.Create(0x09, 0x74, body);
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
