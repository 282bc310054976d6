/*
 * Protobuf-net message contract with a boolean in field 1 and three repeated integer lists in
 * fields 2 to 4.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2g
{
    public class S_SweepElemLevel
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// false is the default and is never written, so an absent field 1 reads back as false.
            /// </summary>
            private bool _success = default(bool);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"success", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue(default(bool))]
            public bool success
            {
                get { return _success; }
                set { _success = value; }
            }
            /// <summary>
            /// These repeated ints have no IsPacked, so each element goes out under its own field-2
            /// tag; a list of 3 costs three tags plus three varints.
            /// </summary>
            private readonly global::System.Collections.Generic.List<int> _toSelect = new global::System.Collections.Generic.List<int>();
            [global::ProtoBuf.ProtoMember(2, Name=@"toSelect", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public global::System.Collections.Generic.List<int> toSelect
            {
                get { return _toSelect; }
            }
            /// <summary>
            /// dropItem and dropItemCount are separate fields, and the class does not keep their
            /// lengths equal, so code that pairs them by index has to check both counts.
            /// </summary>
            private readonly global::System.Collections.Generic.List<int> _dropItem = new global::System.Collections.Generic.List<int>();
            [global::ProtoBuf.ProtoMember(3, Name=@"dropItem", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public global::System.Collections.Generic.List<int> dropItem
            {
                get { return _dropItem; }
            }
            /// <summary>
            /// This readonly list is filled in place on deserialize, and merging into an existing
            /// instance appends to its current entries.
            /// </summary>
            private readonly global::System.Collections.Generic.List<int> _dropItemCount = new global::System.Collections.Generic.List<int>();
            [global::ProtoBuf.ProtoMember(4, Name=@"dropItemCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public global::System.Collections.Generic.List<int> dropItemCount
            {
                get { return _dropItemCount; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
