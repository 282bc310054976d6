/*
 * Carries selection choices, item drops, scores and a flag in a protobuf-net contract. The four
 * lists are read-only and only grow during deserialization, so reading into an existing instance
 * adds to what it already holds.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2g
{
    public class S_CommitElemLevel
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// Repeated ints without IsPacked, so each element carries its own key. For example,
            /// [5, 7] is written as 08 05 08 07.
            /// </summary>
            private readonly global::System.Collections.Generic.List<int> _toSelect = new global::System.Collections.Generic.List<int>();
            [global::ProtoBuf.ProtoMember(1, Name=@"toSelect", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public global::System.Collections.Generic.List<int> toSelect
            {
                get { return _toSelect; }
            }
            /// <summary>
            /// Shares the tag-per-element encoding of toSelect; an empty list writes no bytes and
            /// reads back empty.
            /// </summary>
            private readonly global::System.Collections.Generic.List<int> _dropItem = new global::System.Collections.Generic.List<int>();
            [global::ProtoBuf.ProtoMember(2, Name=@"dropItem", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public global::System.Collections.Generic.List<int> dropItem
            {
                get { return _dropItem; }
            }
            /// <summary>
            /// Kept as a separate list from dropItem. Nothing in this class ties the two lengths
            /// together, so any pairing by index rests on the code that fills and reads them.
            /// </summary>
            private readonly global::System.Collections.Generic.List<int> _dropItemCount = new global::System.Collections.Generic.List<int>();
            [global::ProtoBuf.ProtoMember(3, Name=@"dropItemCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public global::System.Collections.Generic.List<int> dropItemCount
            {
                get { return _dropItemCount; }
            }
            /// <summary>
            /// At zero this and score are omitted; negative values take ten bytes under
            /// TwosComplement.
            /// </summary>
            private int _teamExp = default(int);
            [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"teamExp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int teamExp
            {
                get { return _teamExp; }
                set { _teamExp = value; }
            }
            private int _score = default(int);
            [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"score", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int score
            {
                get { return _score; }
                set { _score = value; }
            }
            private bool _success = default(bool);
            [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"success", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue(default(bool))]
            public bool success
            {
                get { return _success; }
                set { _success = value; }
            }
            /// <summary>
            /// Tag 7 holds nested UniformItem messages, each written as key 0x3A, then a length,
            /// then its bytes.
            /// </summary>
            private readonly global::System.Collections.Generic.List<core.UniformItem.data> _toSelectEx = new global::System.Collections.Generic.List<core.UniformItem.data>();
            [global::ProtoBuf.ProtoMember(7, Name=@"toSelectEx", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public global::System.Collections.Generic.List<core.UniformItem.data> toSelectEx
            {
                get { return _toSelectEx; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
