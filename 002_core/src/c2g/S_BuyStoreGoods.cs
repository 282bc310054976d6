/*
 * A message with a store purchase result, a store type, a unique id and a goods count, each an
 * optional protobuf field handled by protobuf-net through the nested data class. All four default
 * to zero and are omitted when zero, so a reader given an empty message sees the enum's zero value
 * and zeros for the rest. Unknown fields read from the wire are kept in the extension object and
 * written back out.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2g
{
    public class S_BuyStoreGoods
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private core.ProtoEnum.StoreBuyResult _res = default(core.ProtoEnum.StoreBuyResult);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"res", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(core.ProtoEnum.StoreBuyResult))]
            public core.ProtoEnum.StoreBuyResult res
            {
                get { return _res; }
                set { _res = value; }
            }
            /// <summary>
            /// storeType is a plain int rather than an enum, so any integer passes through both
            /// sides unchecked; 3 is written as 0x10 0x03.
            /// </summary>
            private int _storeType = default(int);
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"storeType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int storeType
            {
                get { return _storeType; }
                set { _storeType = value; }
            }
            private int _uniqueId = default(int);
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"uniqueId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int uniqueId
            {
                get { return _uniqueId; }
                set { _uniqueId = value; }
            }
            /// <summary>
            /// A goodsCount of 200 becomes key 0x20 and varint 0xC8 0x01.
            /// </summary>
            private int _goodsCount = default(int);
            [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"goodsCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int goodsCount
            {
                get { return _goodsCount; }
                set { _goodsCount = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
