/*
 * Encodes an int at tag 1, a float at tag 2 and an int at tag 3 as a protobuf-net message, which
 * serves as the element type of both lists in EquipInfo.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace core
{
    public class EquipWashAttr
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private int _buffType = default(int);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"buffType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int buffType
            {
                get { return _buffType; }
                set { _buffType = value; }
            }
            /// <summary>
            /// FixedSize makes this a 32-bit float on the wire: key byte 21, from (2 &lt;&lt; 3) |
            /// 5, then exactly four bytes whatever the value, so 0.5 and 1000.25 cost the same. A
            /// value of exactly 0 is omitted because of the DefaultValue.
            /// </summary>
            private float _addition = default(float);
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"addition", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
            [global::System.ComponentModel.DefaultValue(default(float))]
            public float addition
            {
                get { return _addition; }
                set { _addition = value; }
            }
            private int _index = default(int);
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"index", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int index
            {
                get { return _index; }
                set { _index = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
