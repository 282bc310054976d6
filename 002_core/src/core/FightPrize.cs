/*
 * One prize as a protobuf-net message with three integers: prizeType, amount and prizeID at tags 1
 * to 3. All three default to zero, and zero values are left off the wire.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace core
{
    public class FightPrize
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// Only the raw number is kept, and no enum or range check limits which types can be
            /// set. A zero type is indistinguishable on the wire from an unset one.
            /// </summary>
            private int _prizeType = default(int);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"prizeType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int prizeType
            {
                get { return _prizeType; }
                set { _prizeType = value; }
            }
            private int _amount = default(int);
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"amount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int amount
            {
                get { return _amount; }
                set { _amount = value; }
            }
            /// <summary>
            /// A negative id is still accepted, but TwosComplement writes it as a ten-byte varint
            /// because negative 32-bit values are sign-extended to 64 bits.
            /// </summary>
            private int _prizeID = default(int);
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"prizeID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int prizeID
            {
                get { return _prizeID; }
                set { _prizeID = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
