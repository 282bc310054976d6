/*
 * Sends an int cheerNo in the 0x45, 0x01 packet. Make copies the number into a new data body and
 * hands the body to NetworkPacket.Create, and nothing else is read or stored.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2g
{
    public class C_BuyCheerNo
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private int _cheerNo = 0;
            /// <summary>
            /// There is no range check: zero, negative or large values all pass into the body
            /// unchanged and are varint-encoded under field 1.
            /// </summary>
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"cheerNo", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int cheerNo
            {
                get { return _cheerNo; }
                set { _cheerNo = value; }
            }

            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
    public class make_C4501_BuyCheerNo
    {
        public static NetworkPacket Make(int _cheerNo)
        {
            C_BuyCheerNo.data body = new C_BuyCheerNo.data();
            body.cheerNo = _cheerNo;
            // 0x45, 0x01 matches the 4501 in the class name.
            return NetworkPacket.Create(0x45, 0x01, body);
        }
    }
}
