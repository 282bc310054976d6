/*
 * Protobuf-net message for a treasure box: its PuzzleColor, an index and an isOpen value as fields
 * 1 to 3, with unknown fields kept.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace core.Puzzle
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"TreaureBox")]
    public class TreaureBox : global::ProtoBuf.IExtensible
    {
        private core.ProtoEnum.PuzzleColor _color = default(core.ProtoEnum.PuzzleColor);
        /// <summary>
        /// An unset color reads as WHITE, the 0 value, and WHITE is never written.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"color", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(core.ProtoEnum.PuzzleColor))]
        public core.ProtoEnum.PuzzleColor color
        {
            get { return _color; }
            set { _color = value; }
        }
        private int _index = default(int);
        /// <summary>
        /// index defaults to 0, and like the other fields, 0 is not written.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"index", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int index
        {
            get { return _index; }
            set { _index = value; }
        }
        /// <summary>
        /// isOpen is an int, not a bool, so any number passes through. Only 0, the default, is left
        /// off the wire.
        /// </summary>
        private int _isOpen = default(int);
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"isOpen", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int isOpen
        {
            get { return _isOpen; }
            set { _isOpen = value; }
        }
        /// <summary>
        /// Fields from the wire that this class does not declare are stored here.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
