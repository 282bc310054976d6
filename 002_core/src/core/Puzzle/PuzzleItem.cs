/*
 * Protobuf-net message holding a puzzle item's x and y ints and its PuzzleColor as fields 1 to 3,
 * with unknown fields kept.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace core.Puzzle
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"PuzzleItem")]
    public class PuzzleItem : global::ProtoBuf.IExtensible
    {
        private int _x = default(int);
        /// <summary>
        /// Ints use varint encoding, so a negative value takes ten bytes. A value of 0 matches
        /// DefaultValue, so it is not written and reads back as 0.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"x", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int x
        {
            get { return _x; }
            set { _x = value; }
        }
        private int _y = default(int);
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"y", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int y
        {
            get { return _y; }
            set { _y = value; }
        }
        private core.ProtoEnum.PuzzleColor _color = default(core.ProtoEnum.PuzzleColor);
        /// <summary>
        /// Written as the enum's number. WHITE is 0 and the default, so it is not written.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"color", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(core.ProtoEnum.PuzzleColor))]
        public core.ProtoEnum.PuzzleColor color
        {
            get { return _color; }
            set { _color = value; }
        }
        /// <summary>
        /// Holds fields from the wire that this class does not declare, so they survive a read and
        /// a rewrite. The helper creates the store only when createIfMissing is true.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
