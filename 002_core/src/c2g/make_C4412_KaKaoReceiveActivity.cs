/*
 * Builds the 0x44, 0x12 packet holding one kakaoUserID. The nested data class is a one-field
 * protobuf message, and Make fills it from the argument and returns what NetworkPacket.Create
 * makes of it.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2g
{
    public class C_KaKaoReceiveActivity
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private string _kakaoUserID = string.Empty;
            /// <summary>
            /// DataFormat.Default for a string means a length-prefixed UTF-8 value under field 1.
            /// </summary>
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"kakaoUserID", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public string kakaoUserID
            {
                get { return _kakaoUserID; }
                set { _kakaoUserID = value; }
            }

            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
    public class make_C4412_KaKaoReceiveActivity
    {
        public static NetworkPacket Make(string _kakaoUserID)
        {
            C_KaKaoReceiveActivity.data body = new C_KaKaoReceiveActivity.data();
            body.kakaoUserID = _kakaoUserID;
            // 0x12 is 18 in decimal and matches the 4412 in the class name.
            return NetworkPacket.Create(0x44, 0x12, body);
        }
    }
}
