/*
 * Defines the protobuf-net contract S_GuildTDInfo.data. It carries an integer result, a repeated
 * list of mines, two single mines and a count. Every mine member reuses
 * S_GuildTD_AddOrUpdateMine.mineInfo, so a change to that nested type changes the layout of fields
 * 2, 3 and 4 here as well.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2g
{
    public class S_GuildTDInfo
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// A plain int rather than a ProtoEnum type. Field 1 is omitted when 0 and reads back
            /// as 0 when absent.
            /// </summary>
            private int _result = default(int);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int result
            {
                get { return _result; }
                set { _result = value; }
            }
            /// <summary>
            /// Repeated field 2 of mineInfo entries. It is pre-created and get-only, so it is empty
            /// rather than null when no mines are sent.
            /// </summary>
            private readonly global::System.Collections.Generic.List<c2g.S_GuildTD_AddOrUpdateMine.mineInfo> _mineList = new global::System.Collections.Generic.List<c2g.S_GuildTD_AddOrUpdateMine.mineInfo>();
            [global::ProtoBuf.ProtoMember(2, Name=@"mineList", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public global::System.Collections.Generic.List<c2g.S_GuildTD_AddOrUpdateMine.mineInfo> mineList
            {
                get { return _mineList; }
            }
            /// <summary>
            /// Field 3, a single mineInfo kept separate from mineList. It is null unless field 3 is
            /// present.
            /// </summary>
            private c2g.S_GuildTD_AddOrUpdateMine.mineInfo _atkMine = null;
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"atkMine", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public c2g.S_GuildTD_AddOrUpdateMine.mineInfo atkMine
            {
                get { return _atkMine; }
                set { _atkMine = value; }
            }
            /// <summary>
            /// Field 4, another optional mineInfo. It is null when absent, so it needs its own null
            /// check independent of atkMine.
            /// </summary>
            private c2g.S_GuildTD_AddOrUpdateMine.mineInfo _openMine = null;
            [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"openMine", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public c2g.S_GuildTD_AddOrUpdateMine.mineInfo openMine
            {
                get { return _openMine; }
                set { _openMine = value; }
            }
            /// <summary>
            /// Field 5, starting at 0. No DefaultValue attribute is declared on this member, unlike
            /// result.
            /// </summary>
            private int _searchTimes = 0;
            [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"searchTimes", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int searchTimes
            {
                get { return _searchTimes; }
                set { _searchTimes = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
