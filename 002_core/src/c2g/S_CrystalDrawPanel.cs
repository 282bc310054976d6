/*
 * Declares a protobuf-net message of ten fields, numbered 1 through 10 in this order: the ints
 * beginTime and endTime, the string title, the ints freeDrawNum, onceCrystalConsume and
 * tenCrystalConsume, a repeated core.DrawItem.data list, the int pond, the string lastWinner and a
 * repeated core.CrystalDrawAwarded.data list. Scalars equal to their defaults (0 or an empty
 * string) are skipped on write and come back from the initializers on read. The two lists are
 * filled in place.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2g
{
    public class S_CrystalDrawPanel
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private int _beginTime = default(int);
            /// <summary>
            /// Stored as a 32-bit int, unlike the long serverTime in S_CrystalGoodsList, so any
            /// value placed here must fit int range.
            /// </summary>
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"beginTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int beginTime
            {
                get { return _beginTime; }
                set { _beginTime = value; }
            }
            private int _endTime = default(int);
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"endTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int endTime
            {
                get { return _endTime; }
                set { _endTime = value; }
            }
            private string _title = "";
            /// <summary>
            /// The string starts as "" and DefaultValue("") matches it. An empty title is therefore
            /// not written, and an absent one reads as empty rather than null.
            /// </summary>
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"title", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue("")]
            public string title
            {
                get { return _title; }
                set { _title = value; }
            }
            private int _freeDrawNum = default(int);
            [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"freeDrawNum", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int freeDrawNum
            {
                get { return _freeDrawNum; }
                set { _freeDrawNum = value; }
            }
            private int _onceCrystalConsume = default(int);
            [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"onceCrystalConsume", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int onceCrystalConsume
            {
                get { return _onceCrystalConsume; }
                set { _onceCrystalConsume = value; }
            }
            private int _tenCrystalConsume = default(int);
            /// <summary>
            /// onceCrystalConsume and tenCrystalConsume are separate fields 5 and 6, and nothing in
            /// this class derives one from the other.
            /// </summary>
            [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"tenCrystalConsume", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int tenCrystalConsume
            {
                get { return _tenCrystalConsume; }
                set { _tenCrystalConsume = value; }
            }
            private readonly global::System.Collections.Generic.List<core.DrawItem.data> _drawItemList = new global::System.Collections.Generic.List<core.DrawItem.data>();
            /// <summary>
            /// Each core.DrawItem.data is written as a length-delimited nested message under field
            /// 7, in list order; decoding appends to this same list instance.
            /// </summary>
            [global::ProtoBuf.ProtoMember(7, Name=@"drawItemList", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public global::System.Collections.Generic.List<core.DrawItem.data> drawItemList
            {
                get { return _drawItemList; }
            }
            private int _pond = default(int);
            /// <summary>
            /// A pond of 0 cannot be told apart on the wire from an absent pond, since both decode
            /// to the initializer's 0.
            /// </summary>
            [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"pond", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int pond
            {
                get { return _pond; }
                set { _pond = value; }
            }
            private string _lastWinner = "";
            /// <summary>
            /// Follows the same empty-string default rule as title: an empty lastWinner is omitted,
            /// and an absent one decodes as "".
            /// </summary>
            [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"lastWinner", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue("")]
            public string lastWinner
            {
                get { return _lastWinner; }
                set { _lastWinner = value; }
            }
            private readonly global::System.Collections.Generic.List<core.CrystalDrawAwarded.data> _awardedList = new global::System.Collections.Generic.List<core.CrystalDrawAwarded.data>();
            /// <summary>
            /// Field 10 is a repeated nested message like field 7; if nothing is decoded for it,
            /// the list stays empty.
            /// </summary>
            [global::ProtoBuf.ProtoMember(10, Name=@"awardedList", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public global::System.Collections.Generic.List<core.CrystalDrawAwarded.data> awardedList
            {
                get { return _awardedList; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            /// <summary>
            /// Returns the extension holder that keeps fields this contract does not define, so
            /// they survive a decode and re-encode. Passing false when no holder exists yields null
            /// instead of allocating one.
            /// </summary>
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
