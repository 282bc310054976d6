/*
 * Lists reward items as a repeated field of UniformItem records.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2g
{
    public class S_GuildWorshipRewardInfo
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// Each item is its own length-delimited entry with tag 0x0A (1 &lt;&lt; 3 | 2). With
            /// no items and no unknown fields, the encoded message is zero bytes long.
            /// </summary>
            private readonly global::System.Collections.Generic.List<core.UniformItem.data> _items = new global::System.Collections.Generic.List<core.UniformItem.data>();
            [global::ProtoBuf.ProtoMember(1, Name=@"items", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public global::System.Collections.Generic.List<core.UniformItem.data> items
            {
                get { return _items; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
