/*
 * Maps four optional int members to protobuf tags 1 to 4, each varint encoded with a default of 0.
 * Because 0 values are omitted, an instance with all four at 0 serializes to zero bytes, and
 * decoding zero bytes gives back the same all-zero object.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace core
{
    public class DoubleActivityInfo
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// The key for tag 1 with varint wire type is (1 &lt;&lt; 3) | 0 = 8, so a value of 5
            /// costs two bytes, the key plus one value byte.
            /// </summary>
            private int _elementLvOpen = default(int);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"elementLvOpen", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int elementLvOpen
            {
                get { return _elementLvOpen; }
                set { _elementLvOpen = value; }
            }
            private int _endlessLvOpen = default(int);
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"endlessLvOpen", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int endlessLvOpen
            {
                get { return _endlessLvOpen; }
                set { _endlessLvOpen = value; }
            }
            private int _goldChestOpen = default(int);
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"goldChestOpen", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int goldChestOpen
            {
                get { return _goldChestOpen; }
                set { _goldChestOpen = value; }
            }
            private int _tjarenaOpen = default(int);
            [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"tjarenaOpen", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int tjarenaOpen
            {
                get { return _tjarenaOpen; }
                set { _tjarenaOpen = value; }
            }
            /// <summary>
            /// Keeps fields the contract does not declare so they survive a read and rewrite.
            /// GetExtensionObject creates the backing store only when createIfMissing is true and
            /// none exists yet; with false it returns whatever is stored, which may be null.
            /// </summary>
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
