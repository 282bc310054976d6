/*
 * Declares the protobuf-net contract for S_AddJoinRequest, whose nested data type carries one
 * optional core.GuildRequestInfo record as field 1.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2g
{
    public class S_AddJoinRequest
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// Null until assigned and omitted from the wire while null. When present, it is a
            /// length-prefixed sub-message, and several field-1 records on input are merged.
            /// </summary>
            private core.GuildRequestInfo.data _request = null;
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"request", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public core.GuildRequestInfo.data request
            {
                get { return _request; }
                set { _request = value; }
            }

            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
