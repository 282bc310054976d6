/*
 * Combines a result enum, a list of nested attribute messages and a long id in one protobuf-net
 * contract. Peers match on the field numbers 1, 2 and 3. Renaming members leaves the wire format
 * unchanged, but renumbering breaks compatibility.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2g
{
    public class S_EnchantEquip
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// The enum's zero value matches the DefaultValue and is skipped, so a reader cannot
            /// tell an explicit zero result from an absent one.
            /// </summary>
            private core.ProtoEnum.EnchantEquip _result = default(core.ProtoEnum.EnchantEquip);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(core.ProtoEnum.EnchantEquip))]
            public core.ProtoEnum.EnchantEquip result
            {
                get { return _result; }
                set { _result = value; }
            }
            /// <summary>
            /// A read-only list that is filled in place during deserialization. An empty list
            /// writes nothing.
            /// </summary>
            private readonly global::System.Collections.Generic.List<core.EquipWashAttr.data> _attrs = new global::System.Collections.Generic.List<core.EquipWashAttr.data>();
            [global::ProtoBuf.ProtoMember(2, Name=@"attrs", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public global::System.Collections.Generic.List<core.EquipWashAttr.data> attrs
            {
                get { return _attrs; }
            }
            /// <summary>
            /// Encoded as a long varint: a positive id of 300 costs two bytes, while a negative one
            /// costs ten.
            /// </summary>
            private long _sid = default(long);
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"sid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(long))]
            public long sid
            {
                get { return _sid; }
                set { _sid = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
