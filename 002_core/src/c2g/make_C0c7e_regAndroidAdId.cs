/*
 * Builds the 0c7e request, which carries one string, adId: Make copies the argument into a new
 * data body and passes it with 0x0c, 0x7e to NetworkPacket.Create. The field is a length-prefixed
 * string numbered 1.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2g
{
    public class C_regAndroidAdId
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// Starts equal to its DefaultValue, so a body whose adId is never set writes no field.
            /// </summary>
            private string _adId = "";
            /// <summary>
            /// Wire type 2 gives tag byte 0A, followed by the UTF-8 byte length and then the bytes,
            /// so a 3-character ASCII id takes 5 bytes.
            /// </summary>
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"adId", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue("")]
            public string adId
            {
                get { return _adId; }
                set { _adId = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }

    public class make_C0c7e_regAndroidAdId
    {
        public static NetworkPacket Make(string _adId)
        {
            C_regAndroidAdId.data body = new C_regAndroidAdId.data();
            // The string is passed through unchecked, so a null argument reaches the field as
            // null.
            body.adId = _adId;
            return NetworkPacket.Create(0x0c, 0x7e, body);
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
