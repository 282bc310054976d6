/*
 * Defines two protobuf-net messages nested in the GuildLevelInfo wrapper. The first, data, has
 * four int fields, a nested challenger message and a repeated list of mobInfo. The second,
 * mobInfo, is a three-int record used in this file only as the element type of that list.
 * Serialization writes data's tags and recurses into challenger and into each list element,
 * writing each as a length-delimited sub-message. Getters and setters only store values, so
 * callers may fill fields in any order.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace core
{
    public class GuildLevelInfo
    {
        /// <summary>
        /// mobInfo is its own contract, so every element of data.mobList is written as a separate
        /// length-prefixed sub-message under tag 6 of the parent.
        /// </summary>
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"mobInfo")]
        public class mobInfo : global::ProtoBuf.IExtensible
        {
            private int _refreshId = default(int);
            /// <summary>
            /// DefaultValue(default(int)) marks 0 as this member's default. protobuf-net therefore
            /// leaves refreshId off the wire when it is 0, and a reader that finds the tag absent
            /// keeps the 0 from the initializer.
            /// </summary>
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"refreshId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int refreshId
            {
                get { return _refreshId; }
                set { _refreshId = value; }
            }
            private int _curHp = default(int);
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"curHp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int curHp
            {
                get { return _curHp; }
                set { _curHp = value; }
            }
            /// <summary>
            /// curHp and maxHp are set separately, and no check here ties one to the other.
            /// </summary>
            private int _maxHp = default(int);
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"maxHp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int maxHp
            {
                get { return _maxHp; }
                set { _maxHp = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
        /// <summary>
        /// data mixes plain members (no DefaultValue attribute) with a nested message and a list.
        /// Its scalar members rely on their initializers when a tag is missing from the input.
        /// </summary>
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private int _levelId = 0;
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"levelId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int levelId
            {
                get { return _levelId; }
                set { _levelId = value; }
            }
            private int _state = 0;
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"state", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int state
            {
                get { return _state; }
                set { _state = value; }
            }
            private int _progress = 0;
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"progress", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int progress
            {
                get { return _progress; }
                set { _progress = value; }
            }
            private int _remainTime = 0;
            [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"remainTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int remainTime
            {
                get { return _remainTime; }
                set { _remainTime = value; }
            }
            /// <summary>
            /// challenger starts null, and protobuf-net writes nothing for tag 5 while it is null.
            /// A reader that sees the tag builds an ArenaPlayerInfo.data here, so callers must
            /// null-check before use.
            /// </summary>
            private core.ArenaPlayerInfo.data _challenger = null;
            [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"challenger", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public core.ArenaPlayerInfo.data challenger
            {
                get { return _challenger; }
                set { _challenger = value; }
            }
            /// <summary>
            /// The list is readonly and has no setter, so protobuf-net fills it by adding each
            /// decoded mobInfo in wire order. Merging bytes into an object that already holds
            /// entries appends to them rather than replacing them. An empty list writes no tag 6
            /// bytes at all.
            /// </summary>
            private readonly global::System.Collections.Generic.List<core.GuildLevelInfo.mobInfo> _mobList = new global::System.Collections.Generic.List<core.GuildLevelInfo.mobInfo>();
            [global::ProtoBuf.ProtoMember(6, Name=@"mobList", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public global::System.Collections.Generic.List<core.GuildLevelInfo.mobInfo> mobList
            {
                get { return _mobList; }
            }
            /// <summary>
            /// Keeps unknown tags so they survive a read-then-write.
            /// </summary>
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
