/*
 * Describes one goods entry as a protobuf-net message with twenty-five members numbered 1 to 25.
 * They are a repeated int list, four strings, and int or long values such as price, quota,
 * purchase count, day counters and event timing. Every scalar is optional and starts at its
 * DefaultValue, so 0 and "" are left out of the output and come back unchanged when absent.
 * Members 1 to 15 fit in one-byte tags, while 16 to 25 need two. The extension store keeps any
 * field numbers this class does not declare.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace core
{
    public class CrystalGoodsInfo
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// The list has no setter and is never null; decoding adds elements to it one at a
            /// time. No IsPacked is set, so each int is written as its own field-1 entry. For
            /// example, the list [2, 5] becomes 0x08 0x02 0x08 0x05, and an empty list writes
            /// nothing.
            /// </summary>
            private readonly global::System.Collections.Generic.List<int> _activitieType = new global::System.Collections.Generic.List<int>();
            /// <summary>
            /// Unlike the scalar members, this one has no IsRequired or DefaultValue, because a
            /// repeated field has no single default to compare against.
            /// </summary>
            [global::ProtoBuf.ProtoMember(1, Name=@"activitieType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public global::System.Collections.Generic.List<int> activitieType
            {
                get { return _activitieType; }
            }
            /// <summary>
            /// A goodsId of 0 is omitted on write, so it reads back the same as a message with no
            /// goods id.
            /// </summary>
            private int _goodsId = default(int);
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"goodsId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int goodsId
            {
                get { return _goodsId; }
                set { _goodsId = value; }
            }
            /// <summary>
            /// activity is a single int separate from the activitieType list at field 1. The two
            /// are carried independently, and the code sets no link between them.
            /// </summary>
            private int _activity = default(int);
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"activity", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int activity
            {
                get { return _activity; }
                set { _activity = value; }
            }
            /// <summary>
            /// Four string members follow at fields 4 to 7. Each begins as "" so unread fields
            /// never produce null, and an empty value is not written.
            /// </summary>
            private string _title = "";
            /// <summary>
            /// The tag byte for this length-delimited field is 0x22 ((4 &lt;&lt; 3) | 2).
            /// </summary>
            [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"title", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue("")]
            public string title
            {
                get { return _title; }
                set { _title = value; }
            }
            private string _activiteName = "";
            [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"activiteName", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue("")]
            public string activiteName
            {
                get { return _activiteName; }
                set { _activiteName = value; }
            }
            private string _activitieContent = "";
            [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"activitieContent", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue("")]
            public string activitieContent
            {
                get { return _activitieContent; }
                set { _activitieContent = value; }
            }
            private string _limitDescription = "";
            [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"limitDescription", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue("")]
            public string limitDescription
            {
                get { return _limitDescription; }
                set { _limitDescription = value; }
            }
            private int _rechargeIcon = default(int);
            [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"rechargeIcon", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int rechargeIcon
            {
                get { return _rechargeIcon; }
                set { _rechargeIcon = value; }
            }
            /// <summary>
            /// amount, price and account are independent ints that the class never derives from
            /// each other. Keeping them consistent is up to whoever fills the message.
            /// </summary>
            private int _amount = default(int);
            [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"amount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int amount
            {
                get { return _amount; }
                set { _amount = value; }
            }
            private int _price = default(int);
            [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"price", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int price
            {
                get { return _price; }
                set { _price = value; }
            }
            private int _account = default(int);
            [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"account", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int account
            {
                get { return _account; }
                set { _account = value; }
            }
            /// <summary>
            /// quota and buyedCount sit side by side but are never compared here. Any count derived
            /// from them, such as 5 - 2 = 3, has to be computed by the caller.
            /// </summary>
            private int _quota = default(int);
            [global::ProtoBuf.ProtoMember(12, IsRequired = false, Name=@"quota", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int quota
            {
                get { return _quota; }
                set { _quota = value; }
            }
            private int _buyedCount = default(int);
            [global::ProtoBuf.ProtoMember(13, IsRequired = false, Name=@"buyedCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int buyedCount
            {
                get { return _buyedCount; }
                set { _buyedCount = value; }
            }
            private int _monthCardType = default(int);
            [global::ProtoBuf.ProtoMember(14, IsRequired = false, Name=@"monthCardType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int monthCardType
            {
                get { return _monthCardType; }
                set { _monthCardType = value; }
            }
            /// <summary>
            /// Field 15 is the last one whose tag fits in one byte: (15 &lt;&lt; 3) | 0 = 120 =
            /// 0x78.
            /// </summary>
            private int _remainDays = default(int);
            [global::ProtoBuf.ProtoMember(15, IsRequired = false, Name=@"remainDays", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int remainDays
            {
                get { return _remainDays; }
                set { _remainDays = value; }
            }
            /// <summary>
            /// From field 16 on, the tag needs two varint bytes: (16 &lt;&lt; 3) | 0 = 128, written
            /// as 0x80 0x01. Any member added with a higher number costs the same extra byte on
            /// every write.
            /// </summary>
            private int _buyAgainRemainDays = default(int);
            [global::ProtoBuf.ProtoMember(16, IsRequired = false, Name=@"buyAgainRemainDays", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int buyAgainRemainDays
            {
                get { return _buyAgainRemainDays; }
                set { _buyAgainRemainDays = value; }
            }
            private int _monthCardRemainDay = default(int);
            [global::ProtoBuf.ProtoMember(17, IsRequired = false, Name=@"monthCardRemainDay", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int monthCardRemainDay
            {
                get { return _monthCardRemainDay; }
                set { _monthCardRemainDay = value; }
            }
            private int _dailyCrystals = default(int);
            [global::ProtoBuf.ProtoMember(18, IsRequired = false, Name=@"dailyCrystals", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int dailyCrystals
            {
                get { return _dailyCrystals; }
                set { _dailyCrystals = value; }
            }
            /// <summary>
            /// eventRemainTime is a 32-bit int, while eventEndTime at field 20 is the only long
            /// member in this message. The class keeps no relation between the two.
            /// </summary>
            private int _eventRemainTime = default(int);
            [global::ProtoBuf.ProtoMember(19, IsRequired = false, Name=@"eventRemainTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int eventRemainTime
            {
                get { return _eventRemainTime; }
                set { _eventRemainTime = value; }
            }
            /// <summary>
            /// The 64-bit type lets this hold values past 2147483647, which the int members cannot.
            /// A value of 0 still counts as unset and is not written.
            /// </summary>
            private long _eventEndTime = default(long);
            [global::ProtoBuf.ProtoMember(20, IsRequired = false, Name=@"eventEndTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(long))]
            public long eventEndTime
            {
                get { return _eventEndTime; }
                set { _eventEndTime = value; }
            }
            private int _eventAddition = default(int);
            [global::ProtoBuf.ProtoMember(21, IsRequired = false, Name=@"eventAddition", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int eventAddition
            {
                get { return _eventAddition; }
                set { _eventAddition = value; }
            }
            private int _doubleCount = default(int);
            [global::ProtoBuf.ProtoMember(22, IsRequired = false, Name=@"doubleCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int doubleCount
            {
                get { return _doubleCount; }
                set { _doubleCount = value; }
            }
            private int _popupGiftID = default(int);
            [global::ProtoBuf.ProtoMember(23, IsRequired = false, Name=@"popupGiftID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int popupGiftID
            {
                get { return _popupGiftID; }
                set { _popupGiftID = value; }
            }
            /// <summary>
            /// exchangeRate is a whole number, and no scaling or division happens in this class.
            /// </summary>
            private int _exchangeRate = default(int);
            [global::ProtoBuf.ProtoMember(24, IsRequired = false, Name=@"exchangeRate", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int exchangeRate
            {
                get { return _exchangeRate; }
                set { _exchangeRate = value; }
            }
            /// <summary>
            /// sortId only travels with the message. Nothing here sorts by it, and equal values are
            /// allowed.
            /// </summary>
            private int _sortId = default(int);
            [global::ProtoBuf.ProtoMember(25, IsRequired = false, Name=@"sortId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int sortId
            {
                get { return _sortId; }
                set { _sortId = value; }
            }
            /// <summary>
            /// Keeps unknown fields so that a decoded entry can be re-serialized without losing
            /// them.
            /// </summary>
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
