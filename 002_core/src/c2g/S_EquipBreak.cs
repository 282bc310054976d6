/*
 * Defines a protobuf-net message whose nested data class carries an ItemRecycleResult code in tag
 * 1 and an optional RecycleItemInfo payload in tag 2. The outer class only scopes the nested type,
 * and serializers work on data directly.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2g
{
    public class S_EquipBreak
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// Starts at the enum's zero member, which is also the declared DefaultValue, so
            /// protobuf-net omits tag 1 while it holds zero and a reader that finds no tag 1 gets
            /// zero back.
            /// </summary>
            private core.ProtoEnum.ItemRecycleResult _result = default(core.ProtoEnum.ItemRecycleResult);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(core.ProtoEnum.ItemRecycleResult))]
            public core.ProtoEnum.ItemRecycleResult result
            {
                get { return _result; }
                set { _result = value; }
            }
            /// <summary>
            /// Stays null when tag 2 is absent from the stream, so callers must null-check before
            /// reading it.
            /// </summary>
            private core.RecycleItemInfo.data _recycleItem = null;
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"recycleItem", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public core.RecycleItemInfo.data recycleItem
            {
                get { return _recycleItem; }
                set { _recycleItem = value; }
            }
            /// <summary>
            /// Created on demand to keep fields with unknown tags, so they are written back out on
            /// re-serialization.
            /// </summary>
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
