/*
 * Carries one mail entry as a protobuf-net message named data. It holds a 64-bit sId and a mailId;
 * text fields for type, title, sender and body; a list of string args; send and pick-up times; a
 * pick-up limit; a read-remaining time; a prize id; and two int lists for item ids and counts.
 * Every scalar starts at its DefaultValue, so a mail that arrives with only some fields set reads
 * the rest as 0 or "". The class only holds data: no member here checks the times against each
 * other or pairs the two item lists.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace core
{
    public class MailInfo
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// The class has two ids: sId is 64-bit and mailId is 32-bit. Neither is checked for
            /// uniqueness here.
            /// </summary>
            private long _sId = default(long);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"sId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(long))]
            public long sId
            {
                get { return _sId; }
                set { _sId = value; }
            }
            private int _mailId = default(int);
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"mailId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int mailId
            {
                get { return _mailId; }
                set { _mailId = value; }
            }
            /// <summary>
            /// mailType is free text, not an enum, so any string, including "", is accepted and
            /// kept as sent.
            /// </summary>
            private string _mailType = "";
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"mailType", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue("")]
            public string mailType
            {
                get { return _mailType; }
                set { _mailType = value; }
            }
            private string _title = "";
            [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"title", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue("")]
            public string title
            {
                get { return _title; }
                set { _title = value; }
            }
            private string _senderName = "";
            [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"senderName", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue("")]
            public string senderName
            {
                get { return _senderName; }
                set { _senderName = value; }
            }
            private string _messageContent = "";
            [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"messageContent", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue("")]
            public string messageContent
            {
                get { return _messageContent; }
                set { _messageContent = value; }
            }
            /// <summary>
            /// Each arg is written as its own length-prefixed string under tag 3A. The order is
            /// kept, and duplicates and empty strings stay as separate entries.
            /// </summary>
            private readonly global::System.Collections.Generic.List<string> _args = new global::System.Collections.Generic.List<string>();
            [global::ProtoBuf.ProtoMember(7, Name=@"args", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public global::System.Collections.Generic.List<string> args
            {
                get { return _args; }
            }
            /// <summary>
            /// sendTime and pickUpTime are 64-bit, while pickUpTimeLimit and readRemainTime below
            /// are 32-bit. A caller filling a 32-bit field from a larger value has to narrow it
            /// first.
            /// </summary>
            private long _sendTime = default(long);
            [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"sendTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(long))]
            public long sendTime
            {
                get { return _sendTime; }
                set { _sendTime = value; }
            }
            private long _pickUpTime = default(long);
            [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"pickUpTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(long))]
            public long pickUpTime
            {
                get { return _pickUpTime; }
                set { _pickUpTime = value; }
            }
            /// <summary>
            /// Field 10 uses the tag byte 50. Every field in this message is numbered 15 or lower,
            /// so each tag fits in one byte; a field numbered 16 or higher would need two.
            /// </summary>
            private int _pickUpTimeLimit = default(int);
            [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"pickUpTimeLimit", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int pickUpTimeLimit
            {
                get { return _pickUpTimeLimit; }
                set { _pickUpTimeLimit = value; }
            }
            private int _readRemainTime = default(int);
            [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"readRemainTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int readRemainTime
            {
                get { return _readRemainTime; }
                set { _readRemainTime = value; }
            }
            private int _prizeId = default(int);
            [global::ProtoBuf.ProtoMember(12, IsRequired = false, Name=@"prizeId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int prizeId
            {
                get { return _prizeId; }
                set { _prizeId = value; }
            }
            /// <summary>
            /// Without IsPacked, each id is tagged separately, so [5, 7] becomes 68 05 68 07. The
            /// list instance is fixed, and reads append to it.
            /// </summary>
            private readonly global::System.Collections.Generic.List<int> _itemIdList = new global::System.Collections.Generic.List<int>();
            [global::ProtoBuf.ProtoMember(13, Name=@"itemIdList", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public global::System.Collections.Generic.List<int> itemIdList
            {
                get { return _itemIdList; }
            }
            /// <summary>
            /// This list has no link to itemIdList. If counts are matched to ids by index, the code
            /// that fills the two lists must keep their lengths equal and their order aligned.
            /// </summary>
            private readonly global::System.Collections.Generic.List<int> _itemCountList = new global::System.Collections.Generic.List<int>();
            [global::ProtoBuf.ProtoMember(14, Name=@"itemCountList", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public global::System.Collections.Generic.List<int> itemCountList
            {
                get { return _itemCountList; }
            }
            /// <summary>
            /// Holds any fields whose numbers are not declared above, so a read followed by a
            /// re-write keeps them.
            /// </summary>
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
