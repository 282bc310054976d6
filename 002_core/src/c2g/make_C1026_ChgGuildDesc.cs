/*
 * Builds the outgoing message that carries a single text field, desc, as protobuf field 1. Make
 * copies its argument into a fresh body and passes it to NetworkPacket.Create with codes 0x10 and
 * 0x26, which match the 1026 in the class name.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2g
{
    public class C_ChgGuildDesc
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// Starts as string.Empty so a new body never returns null; if null is assigned later,
            /// protobuf-net skips the member when writing.
            /// </summary>
            private string _desc = string.Empty;
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"desc", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public string desc
            {
                get { return _desc; }
                set { _desc = value; }
            }

            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
    public class make_C1026_ChgGuildDesc
    {
        public static NetworkPacket Make(string _desc)
        {
            C_ChgGuildDesc.data body = new C_ChgGuildDesc.data();
            body.desc = _desc;
            return NetworkPacket.Create(0x10, 0x26, body);
        }
    }
}
