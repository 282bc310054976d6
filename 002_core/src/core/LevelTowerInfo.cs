/*
 * Captures a player's state in a tower run as a protobuf-net message: the current and highest
 * level, a list of buff ids, a used-revive count, a list of card records of type
 * EndlessCardInfo.data, and a next-boss hp value. Scalar fields default to 0 and the lists start
 * empty. Nothing here keeps currentLevel within maxLevel or removes duplicate buff ids.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace core
{
    public class LevelTowerInfo
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private int _currentLevel = 0;
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"currentLevel", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int currentLevel
            {
                get { return _currentLevel; }
                set { _currentLevel = value; }
            }
            private int _maxLevel = 0;
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"maxLevel", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int maxLevel
            {
                get { return _maxLevel; }
                set { _maxLevel = value; }
            }

            /// <summary>
            /// Without IsPacked, each id is written as its own tagged entry, so buffIds [4, 9]
            /// becomes 18 04 18 09. The list instance is never replaced, only filled or cleared.
            /// </summary>
            private readonly global::System.Collections.Generic.List<int> _buffIds = new global::System.Collections.Generic.List<int>();
            [global::ProtoBuf.ProtoMember(3, Name=@"buffIds", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public global::System.Collections.Generic.List<int> buffIds
            {
                get { return _buffIds; }
            }
            private int _usedRevive = 0;
            [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"usedRevive", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int usedRevive
            {
                get { return _usedRevive; }
                set { _usedRevive = value; }
            }
            /// <summary>
            /// Each card is written under tag 2A as a length-prefixed sub-message, encoded by the
            /// rules of EndlessCardInfo.data. The list keeps its order on the wire.
            /// </summary>
            private readonly global::System.Collections.Generic.List<core.EndlessCardInfo.data> _card = new global::System.Collections.Generic.List<core.EndlessCardInfo.data>();
            [global::ProtoBuf.ProtoMember(5, Name=@"card", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public global::System.Collections.Generic.List<core.EndlessCardInfo.data> card
            {
                get { return _card; }
            }
            private int _nextBossHp = 0;
            [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"nextBossHp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int nextBossHp
            {
                get { return _nextBossHp; }
                set { _nextBossHp = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
