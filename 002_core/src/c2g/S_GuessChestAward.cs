/*
 * Declares a protobuf-net message with an integer reason, one optional chestItem as field 2 and a
 * list of further chestItem entries as field 3. chestItem is a nested message of an item id and a
 * count. Both the single entry and each list element travel as length-delimited sub-messages.
 * Unknown fields in either type are kept for re-serialization.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2g
{
    public class S_GuessChestAward
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private int _reason = default(int);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"reason", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int reason
            {
                get { return _reason; }
                set { _reason = value; }
            }
            /// <summary>
            /// Null until set and not written while null. A reader must handle its absence
            /// separately from the others list, which may be empty.
            /// </summary>
            private c2g.S_GuessChestAward.chestItem _obtain = null;
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"obtain", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public c2g.S_GuessChestAward.chestItem obtain
            {
                get { return _obtain; }
                set { _obtain = value; }
            }
            /// <summary>
            /// Getter-only and filled by protobuf-net through the getter, so merging into a
            /// populated instance appends. Three entries produce three separate field-3 records,
            /// each starting with tag byte 0x1A.
            /// </summary>
            private readonly global::System.Collections.Generic.List<c2g.S_GuessChestAward.chestItem> _others = new global::System.Collections.Generic.List<c2g.S_GuessChestAward.chestItem>();
            [global::ProtoBuf.ProtoMember(3, Name=@"others", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public global::System.Collections.Generic.List<c2g.S_GuessChestAward.chestItem> others
            {
                get { return _others; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
        /// <summary>
        /// Field numbers 1 and 2 here belong to chestItem alone and do not collide with the fields
        /// 1 to 3 of data.
        /// </summary>
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"chestItem")]
        public class chestItem : global::ProtoBuf.IExtensible
        {
            private int _itemID = default(int);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"itemID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int itemID
            {
                get { return _itemID; }
                set { _itemID = value; }
            }
            private int _count = default(int);
            /// <summary>
            /// A zero count is omitted and decodes as 0. An entry with both itemID and count at
            /// zero is sent as a zero-length sub-message but still counts as a list element.
            /// </summary>
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"count", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int count
            {
                get { return _count; }
                set { _count = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
