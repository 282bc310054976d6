/*
 * Defines a protobuf-net message, nested as data in the IPActivityInfo wrapper, with seven int
 * members at tags 1 to 7 and a title string at tag 8. Every member declares a DefaultValue
 * matching its initializer. Zero ints and an empty title are therefore left out on write and come
 * back from the initializers on read. Properties only store values, with no cross-field checks.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace core
{
    public class IPActivityInfo
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// isBuyFund is an int, not a bool, so any int value round-trips. Code that tests it as
            /// a flag has to decide how values other than 0 and 1 are treated.
            /// </summary>
            private int _isBuyFund = default(int);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"isBuyFund", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int isBuyFund
            {
                get { return _isBuyFund; }
                set { _isBuyFund = value; }
            }
            private int _vipLimit = default(int);
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"vipLimit", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int vipLimit
            {
                get { return _vipLimit; }
                set { _vipLimit = value; }
            }
            private int _fundPrice = default(int);
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"fundPrice", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int fundPrice
            {
                get { return _fundPrice; }
                set { _fundPrice = value; }
            }
            /// <summary>
            /// incomeTotal and fetchedTotal are set independently, and nothing here keeps
            /// fetchedTotal at or below incomeTotal. A difference computed from them can go
            /// negative: 100 - 150 gives -50.
            /// </summary>
            private int _incomeTotal = default(int);
            [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"incomeTotal", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int incomeTotal
            {
                get { return _incomeTotal; }
                set { _incomeTotal = value; }
            }
            private int _fetchedTotal = default(int);
            [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"fetchedTotal", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int fetchedTotal
            {
                get { return _fetchedTotal; }
                set { _fetchedTotal = value; }
            }
            /// <summary>
            /// beginTime and endTime are plain ints with no ordering check between them.
            /// </summary>
            private int _beginTime = default(int);
            [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"beginTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int beginTime
            {
                get { return _beginTime; }
                set { _beginTime = value; }
            }
            private int _endTime = default(int);
            [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"endTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int endTime
            {
                get { return _endTime; }
                set { _endTime = value; }
            }
            /// <summary>
            /// A non-empty title is written under key byte 0x42, from (8 &lt;&lt; 3) | 2, followed
            /// by its length and UTF-8 bytes.
            /// </summary>
            private string _title = "";
            [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"title", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue("")]
            public string title
            {
                get { return _title; }
                set { _title = value; }
            }
            /// <summary>
            /// Holds undeclared tags so a read-then-write keeps them.
            /// </summary>
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
