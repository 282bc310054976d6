/*
 * Protobuf-net message for S_UpdateGuildLevel, wrapping a single nested core.GuildLevelInfo.data
 * as field 1.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2g
{
    public class S_UpdateGuildLevel
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// No DefaultValue is declared, but a null level is still skipped on write, so the
            /// reader sees null rather than an empty object.
            /// </summary>
            private core.GuildLevelInfo.data _level = null;
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"level", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public core.GuildLevelInfo.data level
            {
                get { return _level; }
                set { _level = value; }
            }

            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
