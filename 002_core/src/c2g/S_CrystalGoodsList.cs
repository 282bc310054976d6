/*
 * Declares a protobuf-net message pairing a repeated list of core.CrystalGoodsInfo.data entries
 * (field 1) with a 64-bit serverTime (field 2), plus an extension holder for unknown fields.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2g
{
    public class S_CrystalGoodsList
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private readonly global::System.Collections.Generic.List<core.CrystalGoodsInfo.data> _list = new global::System.Collections.Generic.List<core.CrystalGoodsInfo.data>();
            /// <summary>
            /// Decoding appends entries to this getter-only list.
            /// </summary>
            [global::ProtoBuf.ProtoMember(1, Name=@"list", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public global::System.Collections.Generic.List<core.CrystalGoodsInfo.data> list
            {
                get { return _list; }
            }
            private long _serverTime = default(long);
            /// <summary>
            /// Held as a long, so values beyond int range fit. As a TwosComplement varint it costs
            /// more bytes as the value grows, and 0 is not written at all because it equals the
            /// DefaultValue.
            /// </summary>
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"serverTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(long))]
            public long serverTime
            {
                get { return _serverTime; }
                set { _serverTime = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
