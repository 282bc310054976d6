/*
 * Defines a protobuf-net message that pairs an integer refreshCount (tag 1) with a repeated list
 * of core.ArenaPlayerInfo.data defenders (tag 2); unrecognized fields go to the extension slot.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2g
{
    public class S_RefreshArenaDefenders
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// 0 both initially and when tag 1 is absent; 0 is the declared default, so that value
            /// is not written.
            /// </summary>
            private int _refreshCount = default(int);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"refreshCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int refreshCount
            {
                get { return _refreshCount; }
                set { _refreshCount = value; }
            }
            /// <summary>
            /// Allocated up front and getter-only, so deserialization appends each tag-2 entry in
            /// wire order; a reply with no entries leaves it empty, not null.
            /// </summary>
            private readonly global::System.Collections.Generic.List<core.ArenaPlayerInfo.data> _defenders = new global::System.Collections.Generic.List<core.ArenaPlayerInfo.data>();
            [global::ProtoBuf.ProtoMember(2, Name=@"defenders", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public global::System.Collections.Generic.List<core.ArenaPlayerInfo.data> defenders
            {
                get { return _defenders; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
