/*
 * Describes one entry with six int fields, all required, so every serialized message carries field
 * numbers 1 to 6 even when a value is 0. protobuf-net matches fields by number, not by name.
 * Renaming a property keeps the wire format unchanged, but changing a number in a ProtoMember
 * attribute makes older encoded data land in the wrong property or be skipped.
 */
#pragma warning disable CS1591, CS0612, CS3021
#region Designer generated code
using ProtoBuf;
using System;
namespace core.RSActivityGood
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
    public class data : global::ProtoBuf.IExtensible
    {  
        private int _gid;
        /// <summary>
        /// The tag byte is (1 &lt;&lt; 3) | 0 = 8: the field number is shifted past the three
        /// wire-type bits. Every field here is numbered below 16, so each keeps a one-byte tag.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"gid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int gid
        {
            get { return _gid; }
            set { _gid = value; }
        }
        private int _count;
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"count", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int count
        {
            get { return _count; }
            set { _count = value; }
        }
        private int _rebate;
        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"rebate", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int rebate
        {
            get { return _rebate; }
            set { _rebate = value; }
        }
        private int _price;
        [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"price", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int price
        {
            get { return _price; }
            set { _price = value; }
        }
        private int _money;
        [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name=@"money", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int money
        {
            get { return _money; }
            set { _money = value; }
        }
        private int _discount;
        /// <summary>
        /// No code here relates discount, rebate, price and money to one another. Any rule that
        /// ties them together is left to the code that fills or reads the message.
        /// </summary>
        [global::ProtoBuf.ProtoMember(6, IsRequired = true, Name=@"discount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int discount
        {
            get { return _discount; }
            set { _discount = value; }
        }
        /// <summary>
        /// Stores unrecognised fields from the incoming bytes, so writing this object back out
        /// keeps them instead of dropping them.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    
}
#endregion
#pragma warning restore CS1591, CS0612, CS3021
