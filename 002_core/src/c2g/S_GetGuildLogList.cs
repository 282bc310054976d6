/*
 * Reply carrying a list of guild log entries as one repeated protobuf-net field on tag 1, with a
 * store for unknown tags.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2g
{
    public class S_GetGuildLogList
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// The list is never null and has no setter, so callers Add to it. Decoded entries are
            /// appended in wire order, and an empty list produces no bytes.
            /// </summary>
            private readonly global::System.Collections.Generic.List<core.GuildLogInfo.data> _logList = new global::System.Collections.Generic.List<core.GuildLogInfo.data>();
            [global::ProtoBuf.ProtoMember(1, Name=@"logList", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public global::System.Collections.Generic.List<core.GuildLogInfo.data> logList
            {
                get { return _logList; }
            }

            /// <summary>
            /// Store for unknown tags, created on demand.
            /// </summary>
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
