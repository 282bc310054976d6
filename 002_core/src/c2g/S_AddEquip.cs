/*
 * Declares the protobuf-net contract for S_AddEquip, whose nested data type carries a single
 * optional core.EquipInfo record as newEquip.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2g
{
    public class S_AddEquip
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// Holds a reference rather than a copy, so changes made to the assigned EquipInfo
            /// before serializing show up in the output. Null is simply not written.
            /// </summary>
            private core.EquipInfo.data _newEquip = null;
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"newEquip", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public core.EquipInfo.data newEquip
            {
                get { return _newEquip; }
                set { _newEquip = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
