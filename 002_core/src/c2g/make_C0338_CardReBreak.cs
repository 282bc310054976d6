#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2g
{
    public class C_CardReBreak
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private long _sid = default(long);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"sid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(long))]
            public long sid
            {
                get { return _sid; }
                set { _sid = value; }
            }
            /// <summary>
            /// bid is an int written as a plain varint, so a negative value such as -1 takes ten
            /// bytes on the wire. Because of DefaultValue, a bid of 0 is omitted.
            /// </summary>
            private int _bid = default(int);
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"bid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int bid
            {
                get { return _bid; }
                set { _bid = value; }
            }
            /// <summary>
            /// false equals the DefaultValue and is not written, so a reader of this contract
            /// treats a missing field 3 as false. true writes key 0x18 followed by 01.
            /// </summary>
            private bool _isLock = default(bool);
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"isLock", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue(default(bool))]
            public bool isLock
            {
                get { return _isLock; }
                set { _isLock = value; }
            }
            private bool _isHigh = default(bool);
            [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"isHigh", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue(default(bool))]
            public bool isHigh
            {
                get { return _isHigh; }
                set { _isHigh = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
    public class make_C0338_CardReBreak
    {
        public static NetworkPacket Make(long _sid, int _bid, bool _isLock, bool _isHigh)
        {
            // Every property is set explicitly, so the order of these assignments does not matter.
            // The serialized order follows the ProtoMember numbers.
            C_CardReBreak.data body = new C_CardReBreak.data();
            body.sid = _sid;
            body.bid = _bid;
            body.isLock = _isLock;
            body.isHigh = _isHigh;
            return NetworkPacket.Create(0x03, 0x38, body);
        }
    }
}
