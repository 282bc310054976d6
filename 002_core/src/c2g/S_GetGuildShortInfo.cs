/*
 * Reply holding a single optional guild join record on tag 1 as a protobuf-net message.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2g
{
    public class S_GetGuildShortInfo
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// Null until it is set or decoded. When it is null the field is not written, so a
            /// reader must check for null before use.
            /// </summary>
            private core.GuildJoinInfo.data _guild = null;
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"guild", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public core.GuildJoinInfo.data guild
            {
                get { return _guild; }
                set { _guild = value; }
            }

            /// <summary>
            /// Keeps unknown tags for round trips.
            /// </summary>
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
