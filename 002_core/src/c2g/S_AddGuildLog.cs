/*
 * Declares the protobuf-net contract for S_AddGuildLog, whose nested data type wraps one optional
 * core.GuildLogInfo record named log.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2g
{
    public class S_AddGuildLog
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// Null by default and written only when set, as field 1 with key byte 0x0A plus a
            /// length. On reading, an absent field leaves log null.
            /// </summary>
            private core.GuildLogInfo.data _log = null;
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"log", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public core.GuildLogInfo.data log
            {
                get { return _log; }
                set { _log = value; }
            }

            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
