#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2g
{
    public class C_CardReBreakComplete
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private long _cardSid = default(long);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"cardSid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(long))]
            public long cardSid
            {
                get { return _cardSid; }
                set { _cardSid = value; }
            }
            /// <summary>
            /// bid is an int. A bid of 5 is written as key 0x10 and the byte 05. A negative bid
            /// takes ten bytes because TwosComplement does not use zigzag encoding.
            /// </summary>
            private int _bid = default(int);
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"bid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int bid
            {
                get { return _bid; }
                set { _bid = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
    public class make_C0339_CardReBreakComplete
    {
        public static NetworkPacket Make(long _cardSid, int _bid)
        {
            // Each call builds a new body, so bodies are never shared between calls.
            C_CardReBreakComplete.data body = new C_CardReBreakComplete.data();
            body.cardSid = _cardSid;
            body.bid = _bid;
            return NetworkPacket.Create(0x03, 0x39, body);
        }
    }
}
