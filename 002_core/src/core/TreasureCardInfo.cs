/*
 * Defines a two-field protobuf-net message, cardID as field 1 and state as field 2, both plain
 * int32 varints, nested as data inside an otherwise empty wrapper class. Extension storage keeps
 * any field numbers this type does not declare, so a read-then-write round trip does not drop
 * them.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace core
{
    public class TreasureCardInfo
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private int _cardID = default(int);
            /// <summary>
            /// DefaultValue(0) lets the serializer skip the field when cardID is 0, so a reader
            /// that gets no field 1 still ends up with 0.
            /// </summary>
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"cardID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int cardID
            {
                get { return _cardID; }
                set { _cardID = value; }
            }
            private int _state = default(int);
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"state", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int state
            {
                get { return _state; }
                set { _state = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
