/*
 * Holds a protobuf-net message pairing an integer layer (field 1) with a repeated list of
 * UniformItem.data messages (field 2). The outer class only scopes the nested data type. Unknown
 * fields met while reading are kept in the extension object, so they survive being written back
 * out.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace core
{
    public class TowerLayerReward
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private int _layer = 0;
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"layer", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int layer
            {
                get { return _layer; }
                set { _layer = value; }
            }
            /// <summary>
            /// The field is readonly and created up front, so itemList is never null, and
            /// deserializing adds each decoded field-2 entry to it. For example, an item with
            /// itemID 3 and count 10 arrives as the bytes 12 04 08 03 10 0A.
            /// </summary>
            private readonly global::System.Collections.Generic.List<core.UniformItem.data> _itemList = new global::System.Collections.Generic.List<core.UniformItem.data>();
            [global::ProtoBuf.ProtoMember(2, Name=@"itemList", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public global::System.Collections.Generic.List<core.UniformItem.data> itemList
            {
                get { return _itemList; }
            }

            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
