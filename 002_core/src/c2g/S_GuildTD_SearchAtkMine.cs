/*
 * Defines the protobuf-net reply body for S_GuildTD_SearchAtkMine: an optional GeneralErrorResult,
 * an optional mineInfo sub-message and an int searchTimes, in fields 1 to 3. The first two fields
 * have the same numbers and types as in the SearchOpenMine and Help_AskMineInfo replies, and only
 * searchTimes is particular to this message.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2g
{
    public class S_GuildTD_SearchAtkMine
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private core.ProtoEnum.GeneralErrorResult _result = default(core.ProtoEnum.GeneralErrorResult);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(core.ProtoEnum.GeneralErrorResult))]
            public core.ProtoEnum.GeneralErrorResult result
            {
                get { return _result; }
                set { _result = value; }
            }
            /// <summary>
            /// Uses the mineInfo class nested in S_GuildTD_AddOrUpdateMine. It is null until set,
            /// not written while null, and null again after decoding a reply that lacks it.
            /// </summary>
            private c2g.S_GuildTD_AddOrUpdateMine.mineInfo _info = null;
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"info", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public c2g.S_GuildTD_AddOrUpdateMine.mineInfo info
            {
                get { return _info; }
                set { _info = value; }
            }
            /// <summary>
            /// Unlike result, it has no DefaultValue attribute. The backing field is initialised to
            /// 0, so a new message reports 0 until searchTimes is assigned or decoded; on the wire
            /// it uses key byte 24.
            /// </summary>
            private int _searchTimes = 0;
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"searchTimes", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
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
