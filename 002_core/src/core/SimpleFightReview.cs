/*
 * Stores a summary of one fight as a protobuf-net message: a save time, a list of
 * FightReviewItem.data entries, a fight id, result and type enums, a score delta, and two nested
 * ArenaPlayerInfo.data records for the two sides. These members carry no DefaultValue attribute
 * except saveTime, so whether zeros are omitted depends on the model's implicit-zero-default
 * setting. The nested records start null and stay null when their tags are absent, so readers must
 * check them.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace core
{
    public class SimpleFightReview
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private long _saveTime = default(long);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"saveTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(long))]
            public long saveTime
            {
                get { return _saveTime; }
                set { _saveTime = value; }
            }
            /// <summary>
            /// Read-only and created once, so deserializing appends each tag 2 entry here and
            /// callers add items with Add; an empty list writes nothing.
            /// </summary>
            private readonly global::System.Collections.Generic.List<core.FightReviewItem.data> _items = new global::System.Collections.Generic.List<core.FightReviewItem.data>();
            [global::ProtoBuf.ProtoMember(2, Name=@"items", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public global::System.Collections.Generic.List<core.FightReviewItem.data> items
            {
                get { return _items; }
            }
            private long _fightId = 0;
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"fightId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public long fightId
            {
                get { return _fightId; }
                set { _fightId = value; }
            }
            /// <summary>
            /// result and fightType are written as the varint of their enum's underlying number,
            /// and both start at the enum's zero value.
            /// </summary>
            private core.ProtoEnum.FightResult _result = default(core.ProtoEnum.FightResult);
            [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public core.ProtoEnum.FightResult result
            {
                get { return _result; }
                set { _result = value; }
            }
            private core.ProtoEnum.FightType _fightType = default(core.ProtoEnum.FightType);
            [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"fightType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public core.ProtoEnum.FightType fightType
            {
                get { return _fightType; }
                set { _fightType = value; }
            }
            /// <summary>
            /// scoreDelta may be negative; with two's-complement varint encoding a value such as -5
            /// takes ten bytes on the wire.
            /// </summary>
            private int _scoreDelta = 0;
            [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"scoreDelta", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int scoreDelta
            {
                get { return _scoreDelta; }
                set { _scoreDelta = value; }
            }
            /// <summary>
            /// A null sideInfo is not written, and a message without tag 7 leaves it null; if tag 7
            /// appears more than once, protobuf-net merges the later data into the same object.
            /// </summary>
            private core.ArenaPlayerInfo.data _sideInfo = null;
            [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"sideInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public core.ArenaPlayerInfo.data sideInfo
            {
                get { return _sideInfo; }
                set { _sideInfo = value; }
            }
            /// <summary>
            /// ourInfo follows the same null rule as sideInfo under tag 8; the two share a type and
            /// are told apart only by their tag numbers.
            /// </summary>
            private core.ArenaPlayerInfo.data _ourInfo = null;
            [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"ourInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public core.ArenaPlayerInfo.data ourInfo
            {
                get { return _ourInfo; }
                set { _ourInfo = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
