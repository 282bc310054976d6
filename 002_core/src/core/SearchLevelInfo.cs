/*
 * Holds three protobuf-net message types for a search-level feature: info for overall progress,
 * mobInfo for a single mob's hit points, and levelInfo for one level that holds a list of mobInfo.
 * info also carries a repeated int list of reward ids. The three types share no state; levelInfo
 * embeds mobInfo entries as nested length-delimited messages under its tag 7. Scalars equal to 0
 * or false are left off the wire, so absent and default values read back the same. Each type keeps
 * unknown tags in its own extension store.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace core
{
    public class SearchLevelInfo
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"info")]
        public class info : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// The contract name here is info rather than data, so this message is reached as
            /// SearchLevelInfo.info.
            /// </summary>
            private int _levelPos = default(int);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"levelPos", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int levelPos
            {
                get { return _levelPos; }
                set { _levelPos = value; }
            }
            /// <summary>
            /// curEnergy and sumEnergy are independent ints; nothing in this class keeps curEnergy
            /// at or below sumEnergy or above zero.
            /// </summary>
            private int _curEnergy = default(int);
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"curEnergy", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int curEnergy
            {
                get { return _curEnergy; }
                set { _curEnergy = value; }
            }
            private int _sumEnergy = default(int);
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"sumEnergy", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int sumEnergy
            {
                get { return _sumEnergy; }
                set { _sumEnergy = value; }
            }
            /// <summary>
            /// nowRefID and lastRefID are separate tags 4 and 5 with no link enforced here; both
            /// read back as 0 when absent.
            /// </summary>
            private int _nowRefID = default(int);
            [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"nowRefID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int nowRefID
            {
                get { return _nowRefID; }
                set { _nowRefID = value; }
            }
            private int _lastRefID = default(int);
            [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"lastRefID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int lastRefID
            {
                get { return _lastRefID; }
                set { _lastRefID = value; }
            }
            /// <summary>
            /// A bool is written as a varint 0 or 1, and since false is the default it is never
            /// written, so a message read without tag 6 leaves isFlash false.
            /// </summary>
            private bool _isFlash = default(bool);
            [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"isFlash", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue(default(bool))]
            public bool isFlash
            {
                get { return _isFlash; }
                set { _isFlash = value; }
            }
            /// <summary>
            /// The list is not packed, so each id is written with its own tag 7 key: the ids 5, 9
            /// and 12 take a one-byte key plus a one-byte value each, six bytes in all. Order and
            /// duplicates are kept, and reading appends to this existing instance.
            /// </summary>
            private readonly global::System.Collections.Generic.List<int> _rewardIDs = new global::System.Collections.Generic.List<int>();
            [global::ProtoBuf.ProtoMember(7, Name=@"rewardIDs", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public global::System.Collections.Generic.List<int> rewardIDs
            {
                get { return _rewardIDs; }
            }
            /// <summary>
            /// rewardPos is a separate int under tag 8; nothing here checks it against the length
            /// of rewardIDs.
            /// </summary>
            private int _rewardPos = default(int);
            [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"rewardPos", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int rewardPos
            {
                get { return _rewardPos; }
                set { _rewardPos = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }

        /// <summary>
        /// Carries one mob's refresh id and hit points; levelInfo holds these in its mobs list, and
        /// each one is encoded there as its own nested message.
        /// </summary>
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"mobInfo")]
        public class mobInfo : global::ProtoBuf.IExtensible
        {
            private int _refreshId = default(int);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"refreshId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int refreshId
            {
                get { return _refreshId; }
                set { _refreshId = value; }
            }
            /// <summary>
            /// curHp and maxHp are plain ints with no range check here, so a current value above
            /// the maximum, or a negative one, is stored as given.
            /// </summary>
            private int _curHp = default(int);
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"curHp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int curHp
            {
                get { return _curHp; }
                set { _curHp = value; }
            }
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
        /// Describes one level: its id, its order, two state flags, hit points and the list of
        /// mobInfo entries in it.
        /// </summary>
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"levelInfo")]
        public class levelInfo : global::ProtoBuf.IExtensible
        {
            private int _refId = default(int);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"refId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int refId
            {
                get { return _refId; }
                set { _refId = value; }
            }
            /// <summary>
            /// order is stored as sent; nothing here keeps it unique among levels or sorts by it.
            /// </summary>
            private int _order = default(int);
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"order", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int order
            {
                get { return _order; }
                set { _order = value; }
            }
            /// <summary>
            /// isSearched and isCleared are separate bools, so all four combinations can be stored;
            /// each is written only when true.
            /// </summary>
            private bool _isSearched = default(bool);
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"isSearched", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue(default(bool))]
            public bool isSearched
            {
                get { return _isSearched; }
                set { _isSearched = value; }
            }
            private bool _isCleared = default(bool);
            [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"isCleared", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue(default(bool))]
            public bool isCleared
            {
                get { return _isCleared; }
                set { _isCleared = value; }
            }
            /// <summary>
            /// curHp and totalHp are set independently of the per-mob values in mobs; nothing here
            /// keeps them equal to a sum of those.
            /// </summary>
            private int _curHp = default(int);
            [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"curHp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int curHp
            {
                get { return _curHp; }
                set { _curHp = value; }
            }
            private int _totalHp = default(int);
            [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"totalHp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int totalHp
            {
                get { return _totalHp; }
                set { _totalHp = value; }
            }
            /// <summary>
            /// Each mob is written as a length-delimited nested message under tag 7, and an empty
            /// list writes nothing; reading appends new mobInfo objects to this read-only list.
            /// </summary>
            private readonly global::System.Collections.Generic.List<core.SearchLevelInfo.mobInfo> _mobs = new global::System.Collections.Generic.List<core.SearchLevelInfo.mobInfo>();
            [global::ProtoBuf.ProtoMember(7, Name=@"mobs", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public global::System.Collections.Generic.List<core.SearchLevelInfo.mobInfo> mobs
            {
                get { return _mobs; }
            }
            /// <summary>
            /// Each of the three types keeps its own extension store, so unknown tags read into a
            /// levelInfo stay with that levelInfo and are not shared with its mobs.
            /// </summary>
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
