/*
 * Protobuf-net message for S_UpdateCrystalGoodsInfo: an int goodsId (field 1), a nested
 * core.CrystalGoodsInfo.data (field 2) and a long serverTime (field 3). All three are optional
 * with zero or null defaults, so only values that differ from their defaults go on the wire.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2g
{
    public class S_UpdateCrystalGoodsInfo
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// TwosComplement encodes the value as a plain varint, so a negative goodsId costs ten
            /// bytes. Zero is the default and is left out.
            /// </summary>
            private int _goodsId = default(int);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"goodsId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int goodsId
            {
                get { return _goodsId; }
                set { _goodsId = value; }
            }
            private core.CrystalGoodsInfo.data _info = null;
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"info", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue(null)]
            public core.CrystalGoodsInfo.data info
            {
                get { return _info; }
                set { _info = value; }
            }
            /// <summary>
            /// A reader sees 0 both when the sender left serverTime at its default and when it was
            /// never sent, so 0 cannot be told apart from absence.
            /// </summary>
            private long _serverTime = default(long);
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"serverTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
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
#pragma warning restore CS1591, CS0612, CS3021
