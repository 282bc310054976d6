/*
 * Declares c2g.S_TreasureHuntPanel.data, a protobuf-net message with eleven numbered fields: eight
 * ints, one string and two repeated lists of core award messages. protobuf-net reads and writes
 * each property by its ProtoMember number, so the numbers form the wire contract and the property
 * names do not. Instances share no state, and there is no required call order. The pt constant
 * belongs to the outer class and is never serialized.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2g
{
    public class S_TreasureHuntPanel
    {
        /// <summary>
        /// A const field with no ProtoMember attribute, so protobuf-net never writes it. It stays
        /// with the type and is not part of the message bytes.
        /// </summary>
        public const int pt = 0x95;

        /// <summary>
        /// Fields are matched on the wire by the number in each ProtoMember. Renaming a property is
        /// harmless, but renumbering or reusing a number breaks payloads that already exist.
        /// </summary>
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// This is optional field 1. Its DefaultValue matches the initial 0, so a 0 is not
            /// written, and a reader that finds the field missing keeps 0. TwosComplement writes a
            /// plain varint, so a negative value takes ten bytes.
            /// </summary>
            private int _beginTime = default(int);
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
            /// <summary>
            /// DefaultValue("") means an empty title is skipped on write. A missing field 3 reads
            /// back as the empty string, not null.
            /// </summary>
            private string _title = "";
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"title", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue("")]
            public string title
            {
                get { return _title; }
                set { _title = value; }
            }
            /// <summary>
            /// Fields 4 to 8 and field 11 follow the beginTime rule: a zero is never sent, so a
            /// reader cannot tell an explicit zero from a missing value.
            /// </summary>
            private int _freeNum = default(int);
            [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"freeNum", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int freeNum
            {
                get { return _freeNum; }
                set { _freeNum = value; }
            }
            private int _limitNum = default(int);
            [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"limitNum", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int limitNum
            {
                get { return _limitNum; }
                set { _limitNum = value; }
            }
            private int _huntNum = default(int);
            [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"huntNum", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int huntNum
            {
                get { return _huntNum; }
                set { _huntNum = value; }
            }
            private int _onceCost = default(int);
            [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"onceCost", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int onceCost
            {
                get { return _onceCost; }
                set { _onceCost = value; }
            }
            private int _tenCost = default(int);
            [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"tenCost", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int tenCost
            {
                get { return _tenCost; }
                set { _tenCost = value; }
            }
            /// <summary>
            /// Field 9 has only a getter. protobuf-net adds each decoded element to this same list,
            /// so reading into an object that already holds items appends to them. An empty list
            /// writes nothing.
            /// </summary>
            private readonly global::System.Collections.Generic.List<core.HuntNumAward.data> _numAwards = new global::System.Collections.Generic.List<core.HuntNumAward.data>();
            [global::ProtoBuf.ProtoMember(9, Name=@"numAwards", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public global::System.Collections.Generic.List<core.HuntNumAward.data> numAwards
            {
                get { return _numAwards; }
            }
            /// <summary>
            /// Field 10 follows the numAwards rule. Each element goes out as its own
            /// length-prefixed core.RankAward.data message.
            /// </summary>
            private readonly global::System.Collections.Generic.List<core.RankAward.data> _rankAwards = new global::System.Collections.Generic.List<core.RankAward.data>();
            [global::ProtoBuf.ProtoMember(10, Name=@"rankAwards", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public global::System.Collections.Generic.List<core.RankAward.data> rankAwards
            {
                get { return _rankAwards; }
            }
            private int _maxStage = default(int);
            [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"maxStage", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int maxStage
            {
                get { return _maxStage; }
                set { _maxStage = value; }
            }
            /// <summary>
            /// Holds fields whose numbers this contract does not declare, so a message that is read
            /// and then written again keeps them.
            /// </summary>
            private global::ProtoBuf.IExtension extensionObject;
            /// <summary>
            /// protobuf-net calls this member. When createIfMissing is false it may return null;
            /// when it is true, the extension object is created and stored on first use.
            /// </summary>
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
