/*
 * Declares the protobuf-net messages for RichRisk, of which NodeInfo is the composite one. A
 * NodeInfo places a node by x and y, tags it with a RichRiskNodeType and an eventId, links onward
 * through a list of Node coordinate pairs, and may carry an Avatar and a list of Exchange offers.
 * Exchange in turn embeds up to three core.UniformItem.data sub-messages, while ActivityInfo
 * stands apart with its long time window and rankLimit. Nested messages are written as
 * length-delimited copies, so each NodeInfo holds its own Avatar and goods rather than references
 * shared with other nodes.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace core
{
    public class RichRisk
    {
        /// <summary>
        /// Carries the activity window and rankLimit at tags 1 to 3. No other message in this file
        /// refers to it.
        /// </summary>
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"ActivityInfo")]
        public class ActivityInfo : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// These times are 64-bit, unlike the int times in QLActivityInfo.data and
            /// RLActivityInfo.data. Both widths use the same varint wire form, so changing a field
            /// between int and long keeps old data readable only for values that fit in 32 bits.
            /// </summary>
            private long _beginTime = default(long);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"beginTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(long))]
            public long beginTime
            {
                get { return _beginTime; }
                set { _beginTime = value; }
            }
            private long _endTime = default(long);
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"endTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(long))]
            public long endTime
            {
                get { return _endTime; }
                set { _endTime = value; }
            }
            private int _rankLimit = default(int);
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"rankLimit", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int rankLimit
            {
                get { return _rankLimit; }
                set { _rankLimit = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }

        /// <summary>
        /// Holds only coordinates, and NodeInfo.nextList stores these instead of whole NodeInfo
        /// messages. Following a link therefore means finding the NodeInfo whose x and y match. A
        /// Node with both fields at 0 encodes to zero bytes, but inside a repeated list it is still
        /// written as an empty entry.
        /// </summary>
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"Node")]
        public class Node : global::ProtoBuf.IExtensible
        {
            private int _x = default(int);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"x", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int x
            {
                get { return _x; }
                set { _x = value; }
            }
            private int _y = default(int);
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"y", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int y
            {
                get { return _y; }
                set { _y = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }

        /// <summary>
        /// cid is a 64-bit varint and refid a 32-bit one. A score of 0 is not written, so a decoded
        /// Avatar shows 0 whether the score was sent as 0 or not sent at all.
        /// </summary>
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"Avatar")]
        public class Avatar : global::ProtoBuf.IExtensible
        {
            private long _cid = default(long);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"cid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(long))]
            public long cid
            {
                get { return _cid; }
                set { _cid = value; }
            }
            private int _refid = default(int);
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"refid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int refid
            {
                get { return _refid; }
                set { _refid = value; }
            }
            /// <summary>
            /// A bool with DataFormat.Default is a 0 or 1 varint. false matches the declared
            /// default and is left out, so it reads back as false when absent.
            /// </summary>
            private bool _isAlive = default(bool);
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"isAlive", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue(default(bool))]
            public bool isAlive
            {
                get { return _isAlive; }
                set { _isAlive = value; }
            }
            private int _score = default(int);
            [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"score", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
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

        /// <summary>
        /// condition, rewardItem and rewardScore are each a nested core.UniformItem.data and start
        /// as null. Any of them missing on the wire stays null after decoding and must be checked
        /// before use.
        /// </summary>
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"Exchange")]
        public class Exchange : global::ProtoBuf.IExtensible
        {
            private int _exchangeID = default(int);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"exchangeID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int exchangeID
            {
                get { return _exchangeID; }
                set { _exchangeID = value; }
            }
            /// <summary>
            /// Message-typed members carry no DefaultValue attribute. protobuf-net skips them when
            /// null and otherwise writes them as length-delimited sub-messages.
            /// </summary>
            private core.UniformItem.data _condition = null;
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"condition", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public core.UniformItem.data condition
            {
                get { return _condition; }
                set { _condition = value; }
            }
            private core.UniformItem.data _rewardItem = null;
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"rewardItem", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public core.UniformItem.data rewardItem
            {
                get { return _rewardItem; }
                set { _rewardItem = value; }
            }
            private core.UniformItem.data _rewardScore = null;
            [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"rewardScore", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public core.UniformItem.data rewardScore
            {
                get { return _rewardScore; }
                set { _rewardScore = value; }
            }
            /// <summary>
            /// surplus is a plain int with no lower bound enforced here; a value of 0 is left out
            /// when writing.
            /// </summary>
            private int _surplus = default(int);
            [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"surplus", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int surplus
            {
                get { return _surplus; }
                set { _surplus = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }

        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"NodeInfo")]
        public class NodeInfo : global::ProtoBuf.IExtensible
        {
            private int _x = default(int);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"x", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int x
            {
                get { return _x; }
                set { _x = value; }
            }
            private int _y = default(int);
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"y", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int y
            {
                get { return _y; }
                set { _y = value; }
            }
            /// <summary>
            /// The enum is written as its numeric value in a varint. default(RichRiskNodeType) is
            /// the numeric 0, which is left out on write, so a node whose type has that zero value
            /// looks the same as one with no type sent.
            /// </summary>
            private core.ProtoEnum.RichRiskNodeType _type = default(core.ProtoEnum.RichRiskNodeType);
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(core.ProtoEnum.RichRiskNodeType))]
            public core.ProtoEnum.RichRiskNodeType type
            {
                get { return _type; }
                set { _type = value; }
            }
            private int _eventId = default(int);
            [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"eventId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int eventId
            {
                get { return _eventId; }
                set { _eventId = value; }
            }
            /// <summary>
            /// Outgoing links stored as Node x,y pairs. The list is getter-only and filled in
            /// place, so wire order and any duplicates are kept as sent. Decoding into an existing
            /// NodeInfo appends to the links already present.
            /// </summary>
            private readonly global::System.Collections.Generic.List<core.RichRisk.Node> _nextList = new global::System.Collections.Generic.List<core.RichRisk.Node>();
            [global::ProtoBuf.ProtoMember(5, Name=@"nextList", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public global::System.Collections.Generic.List<core.RichRisk.Node> nextList
            {
                get { return _nextList; }
            }
            /// <summary>
            /// Optional avatar at tag 6. It is null when tag 6 is absent, and a null avatar writes
            /// nothing.
            /// </summary>
            private core.RichRisk.Avatar _avatar = null;
            [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"avatar", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public core.RichRisk.Avatar avatar
            {
                get { return _avatar; }
                set { _avatar = value; }
            }
            /// <summary>
            /// Exchange offers at tag 7, each a full sub-message with its own nested items. An
            /// empty list writes nothing and reads back as an empty list, not null.
            /// </summary>
            private readonly global::System.Collections.Generic.List<core.RichRisk.Exchange> _goods = new global::System.Collections.Generic.List<core.RichRisk.Exchange>();
            [global::ProtoBuf.ProtoMember(7, Name=@"goods", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public global::System.Collections.Generic.List<core.RichRisk.Exchange> goods
            {
                get { return _goods; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
