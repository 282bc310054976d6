/*
 * Holds a snapshot of twenty draw-related fields, all optional, serialized by protobuf-net. A zero
 * int, a false bool or an empty list is left off the wire and reads back as that same default. A
 * message that sets only crystalFreeDraw = 2 costs just two bytes: tag 24 and value 2. The class
 * keeps no link between its fields. Which open flag or begin/end pair applies to which count or
 * rate is decided wherever the object is filled or read.
 */
#pragma warning disable CS1591, CS0612, CS3021
#region Designer generated code
using ProtoBuf;
using System;
using System.Collections.Generic;
namespace core.RandomCardInfo
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
    public class data : global::ProtoBuf.IExtensible
    {  
        private int _goldFreeDraw = default(int);
        /// <summary>
        /// Because optional ints default to 0, a sender cannot signal an explicit zero that differs
        /// from "not set". Code that reads this field gets 0 in both cases.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"goldFreeDraw", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int goldFreeDraw
        {
            get { return _goldFreeDraw; }
            set { _goldFreeDraw = value; }
        }
        private int _goldFreeDrawRemainTime = default(int);
        /// <summary>
        /// The class only stores this number and never changes it over time. It holds whatever
        /// value was last set or decoded.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"goldFreeDrawRemainTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int goldFreeDrawRemainTime
        {
            get { return _goldFreeDrawRemainTime; }
            set { _goldFreeDrawRemainTime = value; }
        }
        private int _crystalFreeDraw = default(int);
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"crystalFreeDraw", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int crystalFreeDraw
        {
            get { return _crystalFreeDraw; }
            set { _crystalFreeDraw = value; }
        }
        private int _crystalFreeDrawRemainTime = default(int);
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"crystalFreeDrawRemainTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int crystalFreeDrawRemainTime
        {
            get { return _crystalFreeDrawRemainTime; }
            set { _crystalFreeDrawRemainTime = value; }
        }
        private int _nextDrawRareCardTimes = default(int);
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"nextDrawRareCardTimes", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int nextDrawRareCardTimes
        {
            get { return _nextDrawRareCardTimes; }
            set { _nextDrawRareCardTimes = value; }
        }
        private int _crystalDrawCardRate = default(int);
        /// <summary>
        /// Rate fields are plain ints with no range check here. Any scale they use, and any limit
        /// on it, is set by the code that writes them.
        /// </summary>
        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"crystalDrawCardRate", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int crystalDrawCardRate
        {
            get { return _crystalDrawCardRate; }
            set { _crystalDrawCardRate = value; }
        }
        private int _magicDrawCardRate = default(int);
        [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"magicDrawCardRate", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int magicDrawCardRate
        {
            get { return _magicDrawCardRate; }
            set { _magicDrawCardRate = value; }
        }
        private int _magicDrawBeginDate = default(int);
        /// <summary>
        /// The begin and end date fields are independent ints. The class does not require begin to
        /// be less than or equal to end, and it does not tie either one to isMagicDrawOpen.
        /// </summary>
        [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"magicDrawBeginDate", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int magicDrawBeginDate
        {
            get { return _magicDrawBeginDate; }
            set { _magicDrawBeginDate = value; }
        }
        private int _magicDrawEndDate = default(int);
        [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"magicDrawEndDate", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int magicDrawEndDate
        {
            get { return _magicDrawEndDate; }
            set { _magicDrawEndDate = value; }
        }
        private bool _isMagicDrawOpen = default(bool);
        /// <summary>
        /// Bools use DataFormat.Default and encode as a single varint byte 1 when true. False
        /// equals the default and is omitted.
        /// </summary>
        [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"isMagicDrawOpen", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(default(bool))]
        public bool isMagicDrawOpen
        {
            get { return _isMagicDrawOpen; }
            set { _isMagicDrawOpen = value; }
        }
        /// <summary>
        /// Created with the object and exposed without a setter, so it is never null. Decoding
        /// appends each field-11 entry to it, so merging a message into an instance that already
        /// holds cards keeps the old ones and adds the new ones after them.
        /// </summary>
        private readonly List<int> _magicDrawCards = new List<int>();
        [global::ProtoBuf.ProtoMember(11, Name=@"magicDrawCards", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public List<int> magicDrawCards
        {
            get { return _magicDrawCards; }
        }

        private bool _hasFirstTenCrystalDraw = default(bool);
        /// <summary>
        /// Field 12's tag is (12 &lt;&lt; 3) = 96, still one byte. A true value therefore costs two
        /// bytes on the wire.
        /// </summary>
        [global::ProtoBuf.ProtoMember(12, IsRequired = false, Name=@"hasFirstTenCrystalDraw", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(default(bool))]
        public bool hasFirstTenCrystalDraw
        {
            get { return _hasFirstTenCrystalDraw; }
            set { _hasFirstTenCrystalDraw = value; }
        }
        private int _magicDiscount = default(int);
        /// <summary>
        /// Like the other int fields, this is a plain int with no bounds. A negative value would
        /// cost ten varint bytes, since TwosComplement sign-extends it.
        /// </summary>
        [global::ProtoBuf.ProtoMember(13, IsRequired = false, Name=@"magicDiscount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int magicDiscount
        {
            get { return _magicDiscount; }
            set { _magicDiscount = value; }
        }
        private int _elementDrawCardRate = default(int);
        [global::ProtoBuf.ProtoMember(14, IsRequired = false, Name=@"elementDrawCardRate", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int elementDrawCardRate
        {
            get { return _elementDrawCardRate; }
            set { _elementDrawCardRate = value; }
        }
        private int _elementDrawBeginDate = default(int);
        /// <summary>
        /// Field 15 is the last field with a one-byte tag: (15 &lt;&lt; 3) = 120, which is under
        /// 128.
        /// </summary>
        [global::ProtoBuf.ProtoMember(15, IsRequired = false, Name=@"elementDrawBeginDate", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int elementDrawBeginDate
        {
            get { return _elementDrawBeginDate; }
            set { _elementDrawBeginDate = value; }
        }
        private int _elementDrawEndDate = default(int);
        /// <summary>
        /// From field 16 on, the tag (16 &lt;&lt; 3) = 128 no longer fits in seven bits and takes
        /// two bytes. Each of fields 16 to 20 therefore costs one byte more than the fields before
        /// it when set.
        /// </summary>
        [global::ProtoBuf.ProtoMember(16, IsRequired = false, Name=@"elementDrawEndDate", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int elementDrawEndDate
        {
            get { return _elementDrawEndDate; }
            set { _elementDrawEndDate = value; }
        }
        private bool _isElementDrawOpen = default(bool);
        [global::ProtoBuf.ProtoMember(17, IsRequired = false, Name=@"isElementDrawOpen", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(default(bool))]
        public bool isElementDrawOpen
        {
            get { return _isElementDrawOpen; }
            set { _isElementDrawOpen = value; }
        }
        private int _elementType = default(int);
        /// <summary>
        /// Declared as a plain int, not a ProtoEnum type, so any number is accepted and kept as is.
        /// Only code outside this class gives it meaning.
        /// </summary>
        [global::ProtoBuf.ProtoMember(18, IsRequired = false, Name=@"elementType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int elementType
        {
            get { return _elementType; }
            set { _elementType = value; }
        }
        private int _elementFreeDraw = default(int);
        [global::ProtoBuf.ProtoMember(19, IsRequired = false, Name=@"elementFreeDraw", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int elementFreeDraw
        {
            get { return _elementFreeDraw; }
            set { _elementFreeDraw = value; }
        }
        private int _elementFreeDrawRemainTime = default(int);
        /// <summary>
        /// Like the gold and crystal remain-time fields, this only stores the value it is given.
        /// Omitting it on the wire means 0.
        /// </summary>
        [global::ProtoBuf.ProtoMember(20, IsRequired = false, Name=@"elementFreeDrawRemainTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int elementFreeDrawRemainTime
        {
            get { return _elementFreeDrawRemainTime; }
            set { _elementFreeDrawRemainTime = value; }
        }
        /// <summary>
        /// Keeps fields numbered outside 1 to 20 that arrive in a message, so re-serializing does
        /// not lose them. The holder is created only on demand.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    
}
#endregion
#pragma warning restore CS1591, CS0612, CS3021
