#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace core
{
    public class CardBreakInfo
    {
        /// <summary>
        /// The contract name "data" is the message name protobuf-net uses when it describes the
        /// schema. The Serializable attribute also lets the .NET runtime serializers handle the
        /// type.
        /// </summary>
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// TwosComplement writes this long as a plain varint. A small positive id takes one or
            /// two bytes, but any negative value takes ten.
            /// </summary>
            private long _cardSid = default(long);
            /// <summary>
            /// IsRequired is false and the DefaultValue is 0, so protobuf-net omits the field
            /// whenever it equals 0. A reader then gets the same 0 whether the sender set 0 or
            /// never set the field.
            /// </summary>
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"cardSid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(long))]
            public long cardSid
            {
                get { return _cardSid; }
                set { _cardSid = value; }
            }
            private int _bId = default(int);
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"bId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int bId
            {
                get { return _bId; }
                set { _bId = value; }
            }
            private int _proId = default(int);
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"proId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int proId
            {
                get { return _proId; }
                set { _proId = value; }
            }
            private int _proQuality = default(int);
            [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"proQuality", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int proQuality
            {
                get { return _proQuality; }
                set { _proQuality = value; }
            }
            private int _breakType = default(int);
            [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"breakType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int breakType
            {
                get { return _breakType; }
                set { _breakType = value; }
            }
            private int _breakPro = default(int);
            [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"breakPro", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int breakPro
            {
                get { return _breakPro; }
                set { _breakPro = value; }
            }
            private int _proValue = default(int);
            [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"proValue", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int proValue
            {
                get { return _proValue; }
                set { _proValue = value; }
            }
            /// <summary>
            /// Stores any fields whose tags this class does not declare. protobuf-net fills it on
            /// read and writes it back on serialization, so unknown data survives a read-then-write
            /// round trip.
            /// </summary>
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
