/*
 * Pushes a batch of chat entries as one repeated field of a protobuf-net message nested in an
 * empty outer class.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2g
{
    public class S_ChatListNotify
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// No setter: protobuf-net appends each decoded entry to this pre-built list, which is
            /// never null and may be empty.
            /// </summary>
            private readonly global::System.Collections.Generic.List<core.ChatInfo.data> _chatInfo = new global::System.Collections.Generic.List<core.ChatInfo.data>();
            [global::ProtoBuf.ProtoMember(1, Name=@"chatInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public global::System.Collections.Generic.List<core.ChatInfo.data> chatInfo
            {
                get { return _chatInfo; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
