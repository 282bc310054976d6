/*
 * Holds the resulting amounts of one recycle operation as optional scalars plus ten repeated int
 * lists, serialized by protobuf-net. Every field is optional: zero scalars and empty lists add
 * nothing, so a freshly built, untouched object serializes to zero bytes. The lists come in
 * id/count-named pairs, but the class holds them as separate lists with no length or order check.
 * Keeping index i of an id list aligned with index i of its count list is up to whoever fills
 * them.
 */
#pragma warning disable CS1591, CS0612, CS3021
#region Designer generated code
using ProtoBuf;
using System;
using System.Collections.Generic;
namespace core.RecycleItemInfo
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
    public class data : global::ProtoBuf.IExtensible
    {  
        private int _refId = default(int);
        /// <summary>
        /// Omitted when 0, like every scalar in this class. Decoding a message without field 1
        /// leaves refId at 0.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"refId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int refId
        {
            get { return _refId; }
            set { _refId = value; }
        }
        private int _gold = default(int);
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"gold", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int gold
        {
            get { return _gold; }
            set { _gold = value; }
        }
        private int _soulCrystalCount = default(int);
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"soulCrystalCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int soulCrystalCount
        {
            get { return _soulCrystalCount; }
            set { _soulCrystalCount = value; }
        }
        private int _evolveStoneCount = default(int);
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"evolveStoneCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int evolveStoneCount
        {
            get { return _evolveStoneCount; }
            set { _evolveStoneCount = value; }
        }
        private int _refCount = default(int);
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"refCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int refCount
        {
            get { return _refCount; }
            set { _refCount = value; }
        }
        private int _expDust = default(int);
        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"expDust", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int expDust
        {
            get { return _expDust; }
            set { _expDust = value; }
        }
        /// <summary>
        /// Readonly and built with the object, so it is never null. Decoding appends one element
        /// for each field-7 entry it reads.
        /// </summary>
        private readonly List<int> _runeIdList = new List<int>();
        [global::ProtoBuf.ProtoMember(7, Name=@"runeIdList", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public List<int> runeIdList
        {
            get { return _runeIdList; }
        }

        /// <summary>
        /// If runeIdList holds 5 and 9 but this list holds only 2, the lengths differ and nothing
        /// here objects. Readers that index both lists by the same position must check the lengths
        /// first.
        /// </summary>
        private readonly List<int> _runeCountList = new List<int>();
        [global::ProtoBuf.ProtoMember(8, Name=@"runeCountList", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public List<int> runeCountList
        {
            get { return _runeCountList; }
        }

        private int _equipRefId = default(int);
        [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"equipRefId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int equipRefId
        {
            get { return _equipRefId; }
            set { _equipRefId = value; }
        }
        private readonly List<int> _itemIdList = new List<int>();
        /// <summary>
        /// Elements are not packed, so each is its own tagged entry. Four item ids cost four tag
        /// bytes plus each id's varint bytes.
        /// </summary>
        [global::ProtoBuf.ProtoMember(10, Name=@"itemIdList", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public List<int> itemIdList
        {
            get { return _itemIdList; }
        }

        private readonly List<int> _itemCountList = new List<int>();
        [global::ProtoBuf.ProtoMember(11, Name=@"itemCountList", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public List<int> itemCountList
        {
            get { return _itemCountList; }
        }

        /// <summary>
        /// Despite the name lacking a List suffix, this is a repeated field like the others. It is
        /// written as one field-12 entry per element.
        /// </summary>
        private readonly List<int> _refCardId = new List<int>();
        [global::ProtoBuf.ProtoMember(12, Name=@"refCardId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public List<int> refCardId
        {
            get { return _refCardId; }
        }

        private readonly List<int> _refCardCount = new List<int>();
        [global::ProtoBuf.ProtoMember(13, Name=@"refCardCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public List<int> refCardCount
        {
            get { return _refCardCount; }
        }

        /// <summary>
        /// Equip ids and counts are separate lists, like the rune and item pairs. An empty list
        /// here sends nothing and reads back empty.
        /// </summary>
        private readonly List<int> _refEquipId = new List<int>();
        [global::ProtoBuf.ProtoMember(14, Name=@"refEquipId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public List<int> refEquipId
        {
            get { return _refEquipId; }
        }

        private readonly List<int> _refEquipCount = new List<int>();
        [global::ProtoBuf.ProtoMember(15, Name=@"refEquipCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public List<int> refEquipCount
        {
            get { return _refEquipCount; }
        }

        private int _refBroadBeanCount = default(int);
        /// <summary>
        /// As with fields 17 to 21, the tag (16 &lt;&lt; 3) = 128 spills into a second varint byte.
        /// </summary>
        [global::ProtoBuf.ProtoMember(16, IsRequired = false, Name=@"refBroadBeanCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int refBroadBeanCount
        {
            get { return _refBroadBeanCount; }
            set { _refBroadBeanCount = value; }
        }
        private readonly List<int> _uniformItemIdList = new List<int>();
        /// <summary>
        /// There is no setter, so the list cannot be swapped for another. To reset it, call Clear
        /// on this instance before reuse; otherwise new entries are added after the old ones.
        /// </summary>
        [global::ProtoBuf.ProtoMember(17, Name=@"uniformItemIdList", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public List<int> uniformItemIdList
        {
            get { return _uniformItemIdList; }
        }

        private readonly List<int> _uniformItemCountList = new List<int>();
        [global::ProtoBuf.ProtoMember(18, Name=@"uniformItemCountList", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public List<int> uniformItemCountList
        {
            get { return _uniformItemCountList; }
        }

        private int _lightenCost = default(int);
        /// <summary>
        /// An optional int like the amount fields. A negative cost would be allowed here and would
        /// take ten bytes on the wire.
        /// </summary>
        [global::ProtoBuf.ProtoMember(19, IsRequired = false, Name=@"lightenCost", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int lightenCost
        {
            get { return _lightenCost; }
            set { _lightenCost = value; }
        }
        private int _beastSoulCount = default(int);
        [global::ProtoBuf.ProtoMember(20, IsRequired = false, Name=@"beastSoulCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int beastSoulCount
        {
            get { return _beastSoulCount; }
            set { _beastSoulCount = value; }
        }
        private int _guardianRope = default(int);
        [global::ProtoBuf.ProtoMember(21, IsRequired = false, Name=@"guardianRope", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int guardianRope
        {
            get { return _guardianRope; }
            set { _guardianRope = value; }
        }
        /// <summary>
        /// Holds fields with numbers above 21, or any others not declared here, so they survive
        /// re-serialization.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    
}
#endregion
#pragma warning restore CS1591, CS0612, CS3021
