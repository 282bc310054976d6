/*
 * Defines a protobuf-net message that carries one optional core.GuildMemberInfo.data record under
 * tag 1, with an extension slot for unrecognized fields.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2g
{
    public class S_RefreshMemberInfo
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// Null when tag 1 is missing, so a reply may arrive with no member at all, and callers
            /// must check it before use.
            /// </summary>
            private core.GuildMemberInfo.data _member = null;
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"member", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue(null)]
            public core.GuildMemberInfo.data member
            {
                get { return _member; }
                set { _member = value; }
            }
            /// <summary>
            /// Filled on demand by GetExtensionObject below.
            /// </summary>
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
