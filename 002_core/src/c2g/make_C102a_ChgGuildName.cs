/*
 * Builds the outgoing message carrying one text field, name, as protobuf field 1. Make copies the
 * argument into a new body and hands it to NetworkPacket.Create with codes 0x10 and 0x2a.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2g
{
    public class C_ChgGuildName
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private string _name = string.Empty;
            /// <summary>
            /// DataFormat.Default writes the string as UTF-8 with a length prefix; the empty-string
            /// start value keeps the getter from returning null before anything is set.
            /// </summary>
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public string name
            {
                get { return _name; }
                set { _name = value; }
            }

            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
    public class make_C102a_ChgGuildName
    {
        public static NetworkPacket Make(string _name)
        {
            C_ChgGuildName.data body = new C_ChgGuildName.data();
            body.name = _name;
            return NetworkPacket.Create(0x10, 0x2a, body);
        }
    }
}
