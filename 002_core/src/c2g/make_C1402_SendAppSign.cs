/*
 * Builds the 0x14, 0x02 request with five protobuf fields: uid, a long in field 1, and the strings
 * userName, platform, sign and checkSign in fields 2 to 5. Make copies each argument onto a new
 * data object in field order and then calls NetworkPacket.Create. Nothing here computes, validates
 * or links sign and checkSign; both arrive ready-made from the caller. A member left at its
 * default, 0 or "", is not written to the wire.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2g
{
    public class C_SendAppSign
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// A TwosComplement varint. uid 0 equals the DefaultValue and is left out, and a
            /// negative uid takes ten bytes.
            /// </summary>
            private long _uid = default(long);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"uid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(long))]
            public long uid
            {
                get { return _uid; }
                set { _uid = value; }
            }
            /// <summary>
            /// Each string member starts as "" and declares "" as its DefaultValue. An empty
            /// userName, platform, sign or checkSign therefore produces no bytes at all.
            /// </summary>
            private string _userName = "";
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"userName", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue("")]
            public string userName
            {
                get { return _userName; }
                set { _userName = value; }
            }
            private string _platform = "";
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"platform", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue("")]
            public string platform
            {
                get { return _platform; }
                set { _platform = value; }
            }
            /// <summary>
            /// Field 4 is carried as the caller gives it. The only way the code treats it
            /// differently from any other string is that an empty value is omitted.
            /// </summary>
            private string _sign = "";
            [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"sign", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue("")]
            public string sign
            {
                get { return _sign; }
                set { _sign = value; }
            }
            /// <summary>
            /// Field 5 is assigned after sign. Assignment order has no effect on the encoded order,
            /// which protobuf-net takes from the field numbers.
            /// </summary>
            private string _checkSign = "";
            [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"checkSign", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue("")]
            public string checkSign
            {
                get { return _checkSign; }
                set { _checkSign = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }

    public class make_C1402_SendAppSign
    {
        /// <summary>
        /// Every parameter maps one to one onto the member of the same name. The method does no
        /// checks, so empty strings simply drop out of the message.
        /// </summary>
        public static NetworkPacket Make(long _uid, string _userName, string _platform, string _sign, string _checkSign)
        {
            C_SendAppSign.data body = new C_SendAppSign.data();
            body.uid = _uid;
            body.userName = _userName;
            body.platform = _platform;
            body.sign = _sign;
            body.checkSign = _checkSign;
            return NetworkPacket.Create(0x14, 0x02, body);
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
