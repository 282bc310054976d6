#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2g
{
    public class C_CardReBreakEx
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
            private int _bid = default(int);
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"bid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int bid
            {
                get { return _bid; }
                set { _bid = value; }
            }
            /// <summary>
            /// cardRebreakType is a plain int rather than an enum, so any value passes through
            /// unchecked. A value of 2 is written as key 0x18 then 02, and 0 is dropped because of
            /// DefaultValue.
            /// </summary>
            private int _cardRebreakType = default(int);
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"cardRebreakType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int cardRebreakType
            {
                get { return _cardRebreakType; }
                set { _cardRebreakType = value; }
            }
            /// <summary>
            /// Field 4 uses key 0x20, so true writes 20 01 and false writes nothing.
            /// </summary>
            private bool _isLock = default(bool);
            [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"isLock", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue(default(bool))]
            public bool isLock
            {
                get { return _isLock; }
                set { _isLock = value; }
            }
            /// <summary>
            /// Keeps unknown fields found while reading a message, so they survive being written
            /// out again.
            /// </summary>
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
    public class make_C033a_CardReBreakEx
    {
        public static NetworkPacket Make(long _cardSid, int _bid, int _cardRebreakType, bool _isLock)
        {
            // Each call builds a new body, so bodies are never shared between calls.
            C_CardReBreakEx.data body = new C_CardReBreakEx.data();
            body.cardSid = _cardSid;
            body.bid = _bid;
            body.cardRebreakType = _cardRebreakType;
            body.isLock = _isLock;
            return NetworkPacket.Create(0x03, 0x3a, body);
        }
    }
}
