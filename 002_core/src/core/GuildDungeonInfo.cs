/*
 * Holds one guild dungeon's state for protobuf-net serialization: a reference id, a state code, a
 * progress value, a daily refresh count, a remaining time and a boss-kill count, all 32-bit
 * varints under tags 1 to 6. Unknown tags are held in the extension store so they survive a round
 * trip.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace core
{
    public class GuildDungeonInfo
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// Only refId carries a DefaultValue attribute; the other fields start at 0 by
            /// initializer. A missing field reads as 0 in every case.
            /// </summary>
            private int _refId = default(int);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"refId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int refId
            {
                get { return _refId; }
                set { _refId = value; }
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
            /// <summary>
            /// todayRefreshTimes and killBossTimes are plain stored counters. Nothing in this class
            /// resets them, increments them or checks them against a limit.
            /// </summary>
            private int _todayRefreshTimes = 0;
            [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"todayRefreshTimes", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int todayRefreshTimes
            {
                get { return _todayRefreshTimes; }
                set { _todayRefreshTimes = value; }
            }
            /// <summary>
            /// remainTime accepts any int. A negative value is encoded in ten bytes under
            /// TwosComplement, while 0 reads back the same as an absent field.
            /// </summary>
            private int _remainTime = 0;
            [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"remainTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int remainTime
            {
                get { return _remainTime; }
                set { _remainTime = value; }
            }
            private int _killBossTimes = 0;
            [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"killBossTimes", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int killBossTimes
            {
                get { return _killBossTimes; }
                set { _killBossTimes = value; }
            }
            /// <summary>
            /// Lazily created store for unknown fields, returned only when requested with
            /// createIfMissing true or once it already exists.
            /// </summary>
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
