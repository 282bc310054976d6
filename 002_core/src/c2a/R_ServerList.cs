/*
 * Holds a repeated list of ServerInfo messages under tag 1 and a single string under tag 2. The
 * list is created with the object and filled in place during decode.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2a
{
    public class R_ServerList
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// Readonly with only a getter, so protobuf-net appends decoded entries to this
            /// existing list. Each element is written as its own tag-1 record, and an empty list
            /// writes nothing.
            /// </summary>
            private readonly global::System.Collections.Generic.List<core.ServerInfo.data> _servers = new global::System.Collections.Generic.List<core.ServerInfo.data>();
            [global::ProtoBuf.ProtoMember(1, Name=@"servers", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public global::System.Collections.Generic.List<core.ServerInfo.data> servers
            {
                get { return _servers; }
            }
            private string _recommendServerIDs = "";
            /// <summary>
            /// With DefaultValue(""), an empty string counts as the default and is left off the
            /// wire.
            /// </summary>
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"recommendServerIDs", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue("")]
            public string recommendServerIDs
            {
                get { return _recommendServerIDs; }
                set { _recommendServerIDs = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
