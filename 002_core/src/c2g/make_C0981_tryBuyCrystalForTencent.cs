/*
 * Builds the client packet 0x09/0x81, which carries eleven protobuf fields: goodsID first, then
 * the same nine strings as the 0x09/0x80 balance message, then an int, money. Because goodsID
 * takes field 1, every shared string sits one number higher than in the 0x80 message, so the two
 * data classes cannot stand in for each other. Make copies its eleven positional parameters in
 * field order into a new body and returns the result of NetworkPacket.Create with the opcode
 * bytes.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2g
{
    public class C_tryBuyCrystalForTencent
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// goodsID is field 1 and an int. A value of 0 equals the DefaultValue and is omitted,
            /// so a request for goods id 0 reaches the receiver as an absent field.
            /// </summary>
            private int _goodsID = default(int);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"goodsID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int goodsID
            {
                get { return _goodsID; }
                set { _goodsID = value; }
            }
            /// <summary>
            /// sessionID is field 2 here but field 1 in the 0x80 message. Likewise, openid is 4
            /// here and 3 there, and appkey is 10 here and 9 there.
            /// </summary>
            private string _sessionID = "";
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"sessionID", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue("")]
            public string sessionID
            {
                get { return _sessionID; }
                set { _sessionID = value; }
            }
            private string _sessionType = "";
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"sessionType", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue("")]
            public string sessionType
            {
                get { return _sessionType; }
                set { _sessionType = value; }
            }
            private string _openid = "";
            [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"openid", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue("")]
            public string openid
            {
                get { return _openid; }
                set { _openid = value; }
            }
            private string _openkey = "";
            [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"openkey", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue("")]
            public string openkey
            {
                get { return _openkey; }
                set { _openkey = value; }
            }
            /// <summary>
            /// Strings are written as UTF-8 text exactly as given; nothing in this class alters
            /// payToken or the other key members.
            /// </summary>
            private string _payToken = "";
            [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"payToken", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue("")]
            public string payToken
            {
                get { return _payToken; }
                set { _payToken = value; }
            }
            private string _pf = "";
            [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"pf", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue("")]
            public string pf
            {
                get { return _pf; }
                set { _pf = value; }
            }
            private string _pfkey = "";
            [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"pfkey", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue("")]
            public string pfkey
            {
                get { return _pfkey; }
                set { _pfkey = value; }
            }
            private string _appid = "";
            [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"appid", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue("")]
            public string appid
            {
                get { return _appid; }
                set { _appid = value; }
            }
            private string _appkey = "";
            [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"appkey", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue("")]
            public string appkey
            {
                get { return _appkey; }
                set { _appkey = value; }
            }
            /// <summary>
            /// money is the last field, 11, written as a varint: 600 takes two bytes, while a
            /// negative amount takes ten. A value of 0 is omitted.
            /// </summary>
            private int _money = default(int);
            [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"money", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int money
            {
                get { return _money; }
                set { _money = value; }
            }
            /// <summary>
            /// Holds unknown fields met while reading; protobuf-net creates it lazily when asked
            /// with createIfMissing true.
            /// </summary>
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }

    public class make_C0981_tryBuyCrystalForTencent
    {
        /// <summary>
        /// No argument is validated or trimmed. The eleven values are stored in the order they
        /// arrive, so the caller must keep goodsID first and money last.
        /// </summary>
        public static NetworkPacket Make(int _goodsID, string _sessionID, string _sessionType, string _openid, string _openkey, string _payToken, string _pf, string _pfkey, string _appid, string _appkey, int _money)
        {
            C_tryBuyCrystalForTencent.data body = new C_tryBuyCrystalForTencent.data();
            body.goodsID = _goodsID;
            body.sessionID = _sessionID;
            body.sessionType = _sessionType;
            body.openid = _openid;
            body.openkey = _openkey;
            body.payToken = _payToken;
            body.pf = _pf;
            body.pfkey = _pfkey;
            body.appid = _appid;
            body.appkey = _appkey;
            body.money = _money;
            // 0x81 sits right after the 0x80 balance request, in the same 0x09 group as the other
            // crystal packets above.
            return NetworkPacket.Create(0x09, 0x81, body);
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
