/*
 * Declares a protobuf-net message that carries a single core.ProtoEnum.GuildCreateResult value in
 * field 1 and keeps unknown incoming fields in the extension object.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2g
{
    public class S_CreateGuild
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private core.ProtoEnum.GuildCreateResult _reason = default(core.ProtoEnum.GuildCreateResult);
            /// <summary>
            /// TwosComplement writes the enum as a plain varint. The DefaultValue attribute matches
            /// the field initializer, so a reason equal to the enum's default is left off the wire
            /// and reads back as that default.
            /// </summary>
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"reason", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(core.ProtoEnum.GuildCreateResult))]
            public core.ProtoEnum.GuildCreateResult reason
            {
                get { return _reason; }
                set { _reason = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
