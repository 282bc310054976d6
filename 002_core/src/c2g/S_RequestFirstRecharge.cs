/*
 * Defines the protobuf-net message S_RequestFirstRecharge.data: an int firstRecharge in field 1
 * and a repeated list of core.UniformItem.data in field 2.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2g
{
    public class S_RequestFirstRecharge
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// Varint-encoded and omitted when 0, so a reader cannot tell an explicit 0 from an
            /// absent field.
            /// </summary>
            private int _firstRecharge = default(int);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"firstRecharge", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int firstRecharge
            {
                get { return _firstRecharge; }
                set { _firstRecharge = value; }
            }
            /// <summary>
            /// Readonly with no setter: callers fill reward through Add, and protobuf-net appends
            /// into this same instance when decoding. Each element is written as its own field-2
            /// entry, so three items give three entries and an empty list gives none.
            /// </summary>
            private readonly global::System.Collections.Generic.List<core.UniformItem.data> _reward = new global::System.Collections.Generic.List<core.UniformItem.data>();
            [global::ProtoBuf.ProtoMember(2, Name=@"reward", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public global::System.Collections.Generic.List<core.UniformItem.data> reward
            {
                get { return _reward; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
