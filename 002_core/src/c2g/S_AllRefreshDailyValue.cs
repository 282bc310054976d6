/*
 * Declares the protobuf-net contract for S_AllRefreshDailyValue, whose nested data type carries
 * only a repeated list of core.DailyRefreshValue records under field 1.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2g
{
    public class S_AllRefreshDailyValue
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// Never null and not replaceable, so callers fill it in place. Each entry is
            /// serialized as its own length-prefixed field-1 record, in list order.
            /// </summary>
            private readonly global::System.Collections.Generic.List<core.DailyRefreshValue.data> _values = new global::System.Collections.Generic.List<core.DailyRefreshValue.data>();
            [global::ProtoBuf.ProtoMember(1, Name=@"values", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public global::System.Collections.Generic.List<core.DailyRefreshValue.data> values
            {
                get { return _values; }
            }

            /// <summary>
            /// Holds unknown fields seen while reading, so they survive a read-then-write round
            /// trip. It is created lazily by protobuf-net.
            /// </summary>
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
