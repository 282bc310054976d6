/*
 * Reply bundling a guild record, the member record and a remaining-time int into one protobuf-net
 * message. Both nested records start as null and are written as length-prefixed sub-messages only
 * when set. A reader gets null for any record the sender left out and must check before use.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2g
{
    public class S_GetGuildInfo
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// Tag 1. It stays null unless it is assigned or present in the decoded bytes.
            /// </summary>
            private core.GuildInfo.data _guild = null;
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"guild", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public core.GuildInfo.data guild
            {
                get { return _guild; }
                set { _guild = value; }
            }
            /// <summary>
            /// Tag 2. It has the same null rule as guild, and the two records are set
            /// independently.
            /// </summary>
            private core.GuildMemberInfo.data _member = null;
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"member", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public core.GuildMemberInfo.data member
            {
                get { return _member; }
                set { _member = value; }
            }
            /// <summary>
            /// Tag 3 has no DefaultValue attribute, so whether a zero is written depends on
            /// protobuf-net's implicit-zero rule for the model in use.
            /// </summary>
            private int _surplusTime = 0;
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"surplusTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int surplusTime
            {
                get { return _surplusTime; }
                set { _surplusTime = value; }
            }

            /// <summary>
            /// Store for unknown tags.
            /// </summary>
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
