/*
 * Protobuf-net message for S_UpdateOnceRechargeNum holding a single optional int recharge as field
 * 1.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2g
{
    public class S_UpdateOnceRechargeNum
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// Encoded as a TwosComplement varint. A value of 0 equals the default and is omitted,
            /// so the reader also sees 0. A negative value costs ten bytes.
            /// </summary>
            private int _recharge = default(int);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"recharge", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int recharge
            {
                get { return _recharge; }
                set { _recharge = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
