/*
 * Defines a protobuf message of two strings, account at tag 1 and password at tag 2, plus a
 * builder that fills a fresh body and wraps it with the byte pair 0xf1, 0x52.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2a
{
    public class C_AccountMoveIn
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private string _account = "";
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"account", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public string account
            {
                get { return _account; }
                set { _account = value; }
            }
            /// <summary>
            /// Starts as "" so an unset password reads as empty rather than null after decoding.
            /// </summary>
            private string _password = "";
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"password", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public string password
            {
                get { return _password; }
                set { _password = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
    public class make_Af152_AccountMoveIn
    {
        /// <summary>
        /// Both parameters are strings, so swapping them compiles and sends the account under tag
        /// 2. Each call builds its own body and keeps nothing.
        /// </summary>
        public static NetworkPacket Make(string _account, string _password)
        {
            C_AccountMoveIn.data body = new C_AccountMoveIn.data();
            body.account = _account;
            body.password = _password;
            return NetworkPacket.Create(0xf1, 0x52, body);
        }
    }
}
