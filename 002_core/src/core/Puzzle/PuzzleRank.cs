/*
 * Protobuf-net message for one puzzle ranking entry. It holds a cid as a long, the player and
 * guild names, icon and iconBorder numbers, and a score. All six fields, numbered 1 to 6, are
 * optional, and unknown fields are kept for round trips.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace core.Puzzle
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"PuzzleRank")]
    public class PuzzleRank : global::ProtoBuf.IExtensible
    {
        private long _cid = default(long);
        /// <summary>
        /// cid is a 64-bit varint. Its default is 0, and 0 is left out when writing.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"cid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(long))]
        public long cid
        {
            get { return _cid; }
            set { _cid = value; }
        }
        /// <summary>
        /// Both names start as empty strings rather than null. An empty string equals DefaultValue,
        /// so it is not written and reads back as empty.
        /// </summary>
        private string _playerName = "";
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"playerName", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string playerName
        {
            get { return _playerName; }
            set { _playerName = value; }
        }
        private string _guildName = "";
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"guildName", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string guildName
        {
            get { return _guildName; }
            set { _guildName = value; }
        }
        private int _icon = default(int);
        /// <summary>
        /// icon and iconBorder travel as numbers only. Like the other defaults, 0 is skipped on the
        /// wire.
        /// </summary>
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"icon", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int icon
        {
            get { return _icon; }
            set { _icon = value; }
        }
        private int _iconBorder = default(int);
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"iconBorder", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int iconBorder
        {
            get { return _iconBorder; }
            set { _iconBorder = value; }
        }
        private int _score = default(int);
        /// <summary>
        /// score is a signed int, so a negative score is allowed and costs ten bytes as a varint.
        /// </summary>
        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"score", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int score
        {
            get { return _score; }
            set { _score = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
