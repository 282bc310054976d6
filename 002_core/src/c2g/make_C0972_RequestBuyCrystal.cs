/*
 * Builds the client purchase request 0x09/0x72 from five values. The data class is a protobuf-net
 * contract whose members 1 to 5 map one-to-one onto Make's parameters in the same order. Because
 * goodsId, activity and amount share the int type, a caller who swaps them gets no compile error.
 * Make sets every member and passes the body with the two opcode bytes to NetworkPacket.Create.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2g
{
    public class C_RequestBuyCrystal
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private int _goodsId = default(int);
            /// <summary>
            /// TwosComplement writes the int as a plain varint: 5 takes one byte, but any negative
            /// value such as -1 takes ten. A value of 0 equals the DefaultValue, so the field is
            /// left out entirely.
            /// </summary>
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"goodsId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int goodsId
            {
                get { return _goodsId; }
                set { _goodsId = value; }
            }
            /// <summary>
            /// Empty by default, so an empty appID is not written and field 2 is absent from the
            /// stream.
            /// </summary>
            private string _appID = "";
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"appID", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue("")]
            public string appID
            {
                get { return _appID; }
                set { _appID = value; }
            }
            private string _zoneID = "";
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"zoneID", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue("")]
            public string zoneID
            {
                get { return _zoneID; }
                set { _zoneID = value; }
            }
            private int _activity = default(int);
            [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"activity", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int activity
            {
                get { return _activity; }
                set { _activity = value; }
            }
            private int _amount = default(int);
            [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"amount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int amount
            {
                get { return _amount; }
                set { _amount = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }

    public class make_C0972_RequestBuyCrystal
    {
        /// <summary>
        /// No argument is checked; each one is stored unchanged, including null strings and zero or
        /// negative ints.
        /// </summary>
        public static NetworkPacket Make(int _goodsId, string _appID, string _zoneID, int _activity, int _amount)
        {
            C_RequestBuyCrystal.data body = new C_RequestBuyCrystal.data();
            body.goodsId = _goodsId;
            body.appID = _appID;
            body.zoneID = _zoneID;
            body.activity = _activity;
            body.amount = _amount;
            return NetworkPacket.Create(0x09, 0x72, body);
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
