/*
 * Builds the client packet 0x09/0x79, whose protobuf body holds a single string, orderIDCallBack,
 * as field 1. Make copies its argument in and returns the result of NetworkPacket.Create with the
 * two opcode bytes.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2g
{
    public class C_IosNotifyBuyCrystal
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// Empty by default and matched by the DefaultValue attribute, so an unset or empty
            /// value produces a body with no fields at all, the same bytes as an empty message.
            /// </summary>
            private string _orderIDCallBack = "";
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"orderIDCallBack", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue("")]
            public string orderIDCallBack
            {
                get { return _orderIDCallBack; }
                set { _orderIDCallBack = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }

    public class make_C0979_IosNotifyBuyCrystal
    {
        public static NetworkPacket Make(string _orderIDCallBack)
        {
            C_IosNotifyBuyCrystal.data body = new C_IosNotifyBuyCrystal.data();
            body.orderIDCallBack = _orderIDCallBack;
            return NetworkPacket.Create(0x09, 0x79, body);
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
