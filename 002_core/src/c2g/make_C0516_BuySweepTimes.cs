#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2g
{
    public class C_BuySweepTimes
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// Field 1 is a varint that starts at 0 and has no DefaultValue attribute. A buyTimes
            /// of 2 is written as 08 02.
            /// </summary>
            private int _buyTimes = 0;
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"buyTimes", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int buyTimes
            {
                get { return _buyTimes; }
                set { _buyTimes = value; }
            }

            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
    public class make_C0516_BuySweepTimes
    {
        public static NetworkPacket Make(int _buyTimes)
        {
            // The count is copied unchanged, with no range check before the packet is made.
            C_BuySweepTimes.data body = new C_BuySweepTimes.data();
            body.buyTimes = _buyTimes;
            return NetworkPacket.Create(0x05, 0x16, body);
        }
    }
}
