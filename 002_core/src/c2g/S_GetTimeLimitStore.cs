/*
 * Reply carrying a list of time-limited goods records as one repeated protobuf-net field on tag 1,
 * with a store for unknown tags.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2g
{
    public class S_GetTimeLimitStore
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// The list is never null and has no setter. Each entry is a length-prefixed
            /// sub-message appended in wire order, and an empty list writes nothing.
            /// </summary>
            private readonly global::System.Collections.Generic.List<core.TimeLimitGoods.data> _goodsList = new global::System.Collections.Generic.List<core.TimeLimitGoods.data>();
            [global::ProtoBuf.ProtoMember(1, Name=@"goodsList", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public global::System.Collections.Generic.List<core.TimeLimitGoods.data> goodsList
            {
                get { return _goodsList; }
            }
            /// <summary>
            /// Keeps unknown tags across a read and re-write.
            /// </summary>
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
