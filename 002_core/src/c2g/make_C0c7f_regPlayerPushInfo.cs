/*
 * Builds the 0c7f request, which carries three strings, iosToken, gcmToken and extra: Make copies
 * each argument into a new data body and passes it with 0x0c, 0x7f to NetworkPacket.Create. Each
 * is an optional length-prefixed string field, numbered 1 to 3, and each is written or skipped on
 * its own.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2g
{
    public class C_regPlayerPushInfo
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// Each backing string starts equal to its DefaultValue, so fields left unset are not
            /// written.
            /// </summary>
            private string _iosToken = "";
            /// <summary>
            /// Field 1, tag byte 0A, then the UTF-8 length and the bytes.
            /// </summary>
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"iosToken", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue("")]
            public string iosToken
            {
                get { return _iosToken; }
                set { _iosToken = value; }
            }
            private string _gcmToken = "";
            /// <summary>
            /// Field 2 has tag byte 12, so a body holding only a 4-byte ASCII gcmToken encodes as
            /// 12 04 followed by those four bytes.
            /// </summary>
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"gcmToken", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue("")]
            public string gcmToken
            {
                get { return _gcmToken; }
                set { _gcmToken = value; }
            }
            private string _extra = "";
            /// <summary>
            /// Field 3 has tag byte 1A.
            /// </summary>
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"extra", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue("")]
            public string extra
            {
                get { return _extra; }
                set { _extra = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }

    public class make_C0c7f_regPlayerPushInfo
    {
        public static NetworkPacket Make(string _iosToken, string _gcmToken, string _extra)
        {
            C_regPlayerPushInfo.data body = new C_regPlayerPushInfo.data();
            // All three arguments are copied without checks, so callers that have only one kind of
            // token pass the others as they are.
            body.iosToken = _iosToken;
            body.gcmToken = _gcmToken;
            body.extra = _extra;
            return NetworkPacket.Create(0x0c, 0x7f, body);
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
