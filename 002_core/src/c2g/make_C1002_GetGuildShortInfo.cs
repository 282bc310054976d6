/*
 * Builds the request for one guild's short info by name. Make sets the name on a new protobuf body
 * and wraps it with NetworkPacket.Create under 0x10, 0x02.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2g
{
    public class C_GetGuildShortInfo
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private string _name = string.Empty;
            /// <summary>
            /// The string goes on the wire under tag 1 as length-prefixed UTF-8.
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
    public class make_C1002_GetGuildShortInfo
    {
        public static NetworkPacket Make(string _name)
        {
            C_GetGuildShortInfo.data body = new C_GetGuildShortInfo.data();
            // The name is passed as given, with no trimming or length check here.
            body.name = _name;
            return NetworkPacket.Create(0x10, 0x02, body);
        }
    }
}
