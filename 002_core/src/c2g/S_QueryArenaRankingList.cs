/*
 * Carries two lists of core.ArenaPlayerInfo.data, current at field 1 and bak at field 2, in one
 * protobuf message. The lists are independent: all current entries are written before all bak
 * entries, and either list can be empty without affecting the other.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2g
{
    public class S_QueryArenaRankingList
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private readonly global::System.Collections.Generic.List<core.ArenaPlayerInfo.data> _current = new global::System.Collections.Generic.List<core.ArenaPlayerInfo.data>();
            [global::ProtoBuf.ProtoMember(1, Name=@"current", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public global::System.Collections.Generic.List<core.ArenaPlayerInfo.data> current
            {
                get { return _current; }
            }
            /// <summary>
            /// Entries of bak use tag 0x12. If a reader receives the two fields interleaved, each
            /// element still lands in the right list by its field number.
            /// </summary>
            private readonly global::System.Collections.Generic.List<core.ArenaPlayerInfo.data> _bak = new global::System.Collections.Generic.List<core.ArenaPlayerInfo.data>();
            [global::ProtoBuf.ProtoMember(2, Name=@"bak", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public global::System.Collections.Generic.List<core.ArenaPlayerInfo.data> bak
            {
                get { return _bak; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
