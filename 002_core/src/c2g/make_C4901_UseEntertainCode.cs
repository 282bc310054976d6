/*
 * Sends a code string in the 0x49, 0x01 packet. Make copies the argument into a new data body and
 * calls NetworkPacket.Create, and the file restores the suppressed warnings at the end.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2g
{
    public class C_UseEntertainCode
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private string _code = "";
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"code", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue("")]
            public string code
            {
                get { return _code; }
                set { _code = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }

    public class make_C4901_UseEntertainCode
    {
        public static NetworkPacket Make(string _code)
        {
            C_UseEntertainCode.data body = new C_UseEntertainCode.data();
            // The code goes out as given, with no trimming or format check here.
            body.code = _code;
            return NetworkPacket.Create(0x49, 0x01, body);
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
