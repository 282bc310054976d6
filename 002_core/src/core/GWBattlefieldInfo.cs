#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace core
{
    public class GWBattlefieldInfo
    {
        /// <summary>
        /// Members are matched on tag numbers. Reordering the declarations leaves the wire format
        /// unchanged, but giving a member a new tag number breaks the reading of payloads written
        /// with the old one.
        /// </summary>
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// With DefaultValue 0, a guildID of 0 is skipped on write and reads back as 0, so 0
            /// and absent look the same. A guildID of 300 is written as key byte 0x08 followed by
            /// the varint bytes 0xAC 0x02.
            /// </summary>
            private long _guildID = default(long);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"guildID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(long))]
            public long guildID
            {
                get { return _guildID; }
                set { _guildID = value; }
            }
            /// <summary>
            /// The list is read-only, so protobuf-net adds decoded members to this existing
            /// instance. Merging a payload into an object that already holds entries appends to
            /// them and does not replace them.
            /// </summary>
            private readonly global::System.Collections.Generic.List<core.ArenaPlayerInfo.data> _memberList = new global::System.Collections.Generic.List<core.ArenaPlayerInfo.data>();
            [global::ProtoBuf.ProtoMember(2, Name=@"memberList", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public global::System.Collections.Generic.List<core.ArenaPlayerInfo.data> memberList
            {
                get { return _memberList; }
            }
            /// <summary>
            /// Each logInfo is written as its own length-delimited sub-message under tag 3, in list
            /// order. An empty list writes nothing.
            /// </summary>
            private readonly global::System.Collections.Generic.List<core.GWBattlefieldInfo.logInfo> _logList = new global::System.Collections.Generic.List<core.GWBattlefieldInfo.logInfo>();
            [global::ProtoBuf.ProtoMember(3, Name=@"logList", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public global::System.Collections.Generic.List<core.GWBattlefieldInfo.logInfo> logList
            {
                get { return _logList; }
            }
            /// <summary>
            /// The three counters use plain varint encoding. A negative value is still accepted,
            /// but it takes ten bytes because TwosComplement sign-extends it to 64 bits.
            /// </summary>
            private int _singleTrialCount = default(int);
            [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"singleTrialCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int singleTrialCount
            {
                get { return _singleTrialCount; }
                set { _singleTrialCount = value; }
            }
            private int _multiTrialCount = default(int);
            [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"multiTrialCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int multiTrialCount
            {
                get { return _multiTrialCount; }
                set { _multiTrialCount = value; }
            }
            private int _pvpCount = default(int);
            [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"pvpCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int pvpCount
            {
                get { return _pvpCount; }
                set { _pvpCount = value; }
            }
            /// <summary>
            /// Holds fields with unknown tag numbers so they survive a read-then-write round trip.
            /// GetExtensionObject creates this store only when createIfMissing is true.
            /// </summary>
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"logInfo")]
        public class logInfo : global::ProtoBuf.IExtensible
        {
            private int _time = 0;
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"time", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int time
            {
                get { return _time; }
                set { _time = value; }
            }
            /// <summary>
            /// Starts as an empty string, not null, so log on a new entry, or on one read from a
            /// payload without tag 2, returns an empty string.
            /// </summary>
            private string _log = string.Empty;
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"log", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public string log
            {
                get { return _log; }
                set { _log = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
