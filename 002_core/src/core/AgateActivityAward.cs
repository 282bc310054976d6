/*
 * Pairs an award id aid with a price as a two-field protobuf-net message on tags 1 and 2; both are
 * optional ints that default to 0 and are left out of the output when 0.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace core
{
    public class AgateActivityAward
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private int _aid = default(int);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"aid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int aid
            {
                get { return _aid; }
                set { _aid = value; }
            }
            /// <summary>
            /// For example, price = 300 is written as key 0x10 followed by the varint 0xAC 0x02,
            /// because 300 needs two 7-bit groups: low bits 0x2C with the continuation flag set,
            /// then 0x02.
            /// </summary>
            private int _price = default(int);
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"price", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int price
            {
                get { return _price; }
                set { _price = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
