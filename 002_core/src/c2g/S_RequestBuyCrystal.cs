/*
 * Defines the protobuf-net message S_RequestBuyCrystal.data with three optional fields: int res in
 * field 1, int goodsId in field 2 and string orderId in field 3. Values equal to their defaults, 0
 * or "", are skipped on write. A message carrying only res=5 therefore puts just field 1 on the
 * wire.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2g
{
    public class S_RequestBuyCrystal
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// res is a plain int, not an enum, so any numeric code passes through unchecked; its
            /// meaning is left to the code that reads it.
            /// </summary>
            private int _res = default(int);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"res", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int res
            {
                get { return _res; }
                set { _res = value; }
            }
            private int _goodsId = default(int);
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"goodsId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int goodsId
            {
                get { return _goodsId; }
                set { _goodsId = value; }
            }
            /// <summary>
            /// Encoded as length-prefixed UTF-8; initialised to "" so the getter does not return
            /// null for a fresh message or for a decoded one that lacks field 3.
            /// </summary>
            private string _orderId = "";
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"orderId", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue("")]
            public string orderId
            {
                get { return _orderId; }
                set { _orderId = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
