/*
 * Pushes a single chat entry inside a protobuf-net message, where the list notify carries many.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2g
{
    public class S_ChatNotify
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// Null unless field 1 is present on the wire; a null entry is skipped when encoding,
            /// leaving an empty message.
            /// </summary>
            private core.ChatInfo.data _chatInfo = null;
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"chatInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public core.ChatInfo.data chatInfo
            {
                get { return _chatInfo; }
                set { _chatInfo = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
