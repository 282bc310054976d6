/*
 * Defines the protobuf-net message S_RequestJoinGuild.data, carrying a
 * core.ProtoEnum.GuildJoinResult in field 1 and a long guildID in field 2.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2g
{
    public class S_RequestJoinGuild
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// Omitted on write when equal to the enum's zero member, which is also what a reader
            /// gets when field 1 is missing.
            /// </summary>
            private core.ProtoEnum.GuildJoinResult _result = default(core.ProtoEnum.GuildJoinResult);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(core.ProtoEnum.GuildJoinResult))]
            public core.ProtoEnum.GuildJoinResult result
            {
                get { return _result; }
                set { _result = value; }
            }
            /// <summary>
            /// A 64-bit varint: small ids cost few bytes, but with TwosComplement any negative id
            /// takes ten bytes. A value of 0 is skipped and reads back as 0.
            /// </summary>
            private long _guildID = default(long);
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"guildID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(long))]
            public long guildID
            {
                get { return _guildID; }
                set { _guildID = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
