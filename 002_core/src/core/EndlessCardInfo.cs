/*
 * Packs one optional long at tag 1 and two optional ints at tags 2 and 3 into a protobuf-net
 * message, all varint encoded and defaulting to 0.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace core
{
    public class EndlessCardInfo
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// Encoded as a 64-bit varint: 1000 needs two bytes and any negative value takes ten.
            /// Values above int range, such as 5000000000, fit here but would not fit the int
            /// members below.
            /// </summary>
            private long _sId = default(long);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"sId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(long))]
            public long sId
            {
                get { return _sId; }
                set { _sId = value; }
            }
            private int _cardHP = default(int);
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"cardHP", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int cardHP
            {
                get { return _cardHP; }
                set { _cardHP = value; }
            }
            private int _cardRage = default(int);
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"cardRage", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int cardRage
            {
                get { return _cardRage; }
                set { _cardRage = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
