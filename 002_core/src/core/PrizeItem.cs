/*
 * Declares the protobuf-net contract data in PrizeItem: two ints at tags 1 and 2, each with a
 * plain get/set property. Either int equal to 0 is left out of the serialized bytes, so an
 * instance with both at 0 encodes to an empty message. Unknown tags read from input are kept in
 * the extension object for re-serialization.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace core
{
    public class PrizeItem
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private int _uniformId = default(int);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"uniformId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int uniformId
            {
                get { return _uniformId; }
                set { _uniformId = value; }
            }
            private int _number = default(int);
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"number", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int number
            {
                get { return _number; }
                set { _number = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
