/*
 * Builds the request to buy an investment fund of a given kind. Make stores the Investment_Type in
 * a new protobuf body and sends it through NetworkPacket.Create with the bytes 0x0c, 0xb8.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2g
{
    public class C_BuyNewInvestmentFund
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private Investment_Type _type = default(Investment_Type);
            /// <summary>
            /// default(Investment_Type) is the enum's zero value. A type whose value is 0 is
            /// therefore not written to tag 1, and a reader using the same contract gets that zero
            /// value back.
            /// </summary>
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(Investment_Type))]
            public Investment_Type type
            {
                get { return _type; }
                set { _type = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }

    public class make_C0cb8_BuyNewInvestmentFund
    {
        public static NetworkPacket Make(Investment_Type _type)
        {
            C_BuyNewInvestmentFund.data body = new C_BuyNewInvestmentFund.data();
            body.type = _type;
            return NetworkPacket.Create(0x0c, 0xb8, body);
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
