/*
 * Holds one ranked entry. rank, icon and name are required and always written. cid, fightPower,
 * hisDonate, cardNum and hisDamage are optional and drop out of the message when zero.
 * protobuf-net serializes it. Required and optional fields interleave by number, which fixes only
 * the wire layout, not any ordering rule among the values.
 */
#pragma warning disable CS1591, CS0612, CS3021
#region Designer generated code
using ProtoBuf;
using System;
namespace core.RankSystemInfo
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
    public class data : global::ProtoBuf.IExtensible
    {  
        private int _rank;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"rank", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int rank
        {
            get { return _rank; }
            set { _rank = value; }
        }
        private long _cid = default(long);
        /// <summary>
        /// A 64-bit varint: values above int.MaxValue, such as 3000000000, still fit and take five
        /// bytes after the tag. 0 is omitted, so an entry sent without cid reads back as 0.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"cid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(long))]
        public long cid
        {
            get { return _cid; }
            set { _cid = value; }
        }
        private int _icon;
        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"icon", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int icon
        {
            get { return _icon; }
            set { _icon = value; }
        }
        private string _name;
        /// <summary>
        /// Required string: an empty name is still written, as a tag byte followed by a zero length
        /// byte.
        /// </summary>
        [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string name
        {
            get { return _name; }
            set { _name = value; }
        }
        private int _fightPower = default(int);
        /// <summary>
        /// Optional int: a fightPower of 0 is not sent, so a reader cannot tell a real zero from a
        /// missing value.
        /// </summary>
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"fightPower", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int fightPower
        {
            get { return _fightPower; }
            set { _fightPower = value; }
        }
        private long _hisDonate = default(long);
        /// <summary>
        /// Stored as long, unlike fightPower, so totals past 2147483647 do not overflow the field.
        /// A negative total would still take ten bytes on the wire.
        /// </summary>
        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"hisDonate", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(long))]
        public long hisDonate
        {
            get { return _hisDonate; }
            set { _hisDonate = value; }
        }
        private int _cardNum = default(int);
        [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"cardNum", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int cardNum
        {
            get { return _cardNum; }
            set { _cardNum = value; }
        }
        private long _hisDamage = default(long);
        /// <summary>
        /// Same 64-bit optional encoding as hisDonate. A value of 0 leaves field 8 out entirely.
        /// </summary>
        [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"hisDamage", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(long))]
        public long hisDamage
        {
            get { return _hisDamage; }
            set { _hisDamage = value; }
        }
        /// <summary>
        /// Preserves fields this class does not declare, so a re-sent entry keeps them.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    
}
#endregion
#pragma warning restore CS1591, CS0612, CS3021
