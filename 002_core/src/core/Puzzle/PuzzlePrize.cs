/*
 * Protobuf-net message listing up to three items as id and count pairs. uItemID1 and uItemCount1
 * are fields 1 and 2, the second pair is 3 and 4, and the third is 5 and 6. Each pair is matched
 * only by its suffix, and nothing in the class ties an id to its count.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace core.Puzzle
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"PuzzlePrize")]
    public class PuzzlePrize : global::ProtoBuf.IExtensible
    {
        private int _uItemID1 = default(int);
        /// <summary>
        /// All six fields are optional varints with a default of 0. A field left at 0 is not
        /// written and reads back as 0, so a pair of 0 and 0 costs no bytes.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"uItemID1", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int uItemID1
        {
            get { return _uItemID1; }
            set { _uItemID1 = value; }
        }
        /// <summary>
        /// Counts are signed ints, and TwosComplement encodes a negative count in ten bytes.
        /// </summary>
        private int _uItemCount1 = default(int);
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"uItemCount1", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int uItemCount1
        {
            get { return _uItemCount1; }
            set { _uItemCount1 = value; }
        }
        private int _uItemID2 = default(int);
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"uItemID2", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int uItemID2
        {
            get { return _uItemID2; }
            set { _uItemID2 = value; }
        }
        private int _uItemCount2 = default(int);
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"uItemCount2", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int uItemCount2
        {
            get { return _uItemCount2; }
            set { _uItemCount2 = value; }
        }
        private int _uItemID3 = default(int);
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"uItemID3", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int uItemID3
        {
            get { return _uItemID3; }
            set { _uItemID3 = value; }
        }
        private int _uItemCount3 = default(int);
        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"uItemCount3", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int uItemCount3
        {
            get { return _uItemCount3; }
            set { _uItemCount3 = value; }
        }
        /// <summary>
        /// Keeps fields from the wire that this class does not declare, such as numbers 7 and up,
        /// so rewriting this object does not drop them.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        /// <summary>
        /// Delegates to the library helper, which creates the store on first use only when
        /// createIfMissing is true.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
