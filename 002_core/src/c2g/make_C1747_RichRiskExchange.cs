/*
 * Sends a single exchangeID as varint field 1 under the byte pair 0x17, 0x47. Make creates the
 * body, sets the id, and returns the packet from NetworkPacket.Create.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2g
{
    public class C_RichRiskExchange
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// An exchangeID of 0 looks the same on the wire as an unset one, because the default 0
            /// is not serialized. An id of 300 encodes as tag 0x08 followed by the varint bytes
            /// 0xAC 0x02.
            /// </summary>
            private int _exchangeID = default(int);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"exchangeID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int exchangeID
            {
                get { return _exchangeID; }
                set { _exchangeID = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }

    public class make_C1747_RichRiskExchange
    {
        public static NetworkPacket Make(int _exchangeID)
        {
            C_RichRiskExchange.data body = new C_RichRiskExchange.data();
            body.exchangeID = _exchangeID;
            return NetworkPacket.Create(0x17, 0x47, body);
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
