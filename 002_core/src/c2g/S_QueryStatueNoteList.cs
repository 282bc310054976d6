/*
 * Names one statue slot by an int type code and an int slot number, then lists the note records
 * for it, as a protobuf-net message at tags 1 to 3; both ints default to 0 and are left off the
 * wire at that value.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2g
{
    public class S_QueryStatueNoteList
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private int _eStatueType = default(int);
            /// <summary>
            /// Key byte 0x08; type 4 encodes as 0x08 0x04.
            /// </summary>
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"eStatueType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int eStatueType
            {
                get { return _eStatueType; }
                set { _eStatueType = value; }
            }
            private int _iSlot = default(int);
            /// <summary>
            /// Key byte 0x10; a slot of 0 is skipped, so slot 0 and a missing slot decode alike.
            /// </summary>
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"iSlot", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int iSlot
            {
                get { return _iSlot; }
                set { _iSlot = value; }
            }
            private readonly global::System.Collections.Generic.List<core.DTStatueNote.data> _vNoteList = new global::System.Collections.Generic.List<core.DTStatueNote.data>();
            /// <summary>
            /// Never null; the notes follow both ints on the wire and keep the sender's order.
            /// </summary>
            [global::ProtoBuf.ProtoMember(3, Name=@"vNoteList", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public global::System.Collections.Generic.List<core.DTStatueNote.data> vNoteList
            {
                get { return _vNoteList; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
