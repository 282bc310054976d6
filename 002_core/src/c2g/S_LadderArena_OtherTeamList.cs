/*
 * Reply with another player's lineup: a result code and a teamDetail borrowed from the
 * opponent-search reply. Because the type is shared, any change to teamDetail's tags or fields
 * affects both replies.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2g
{
    public class S_LadderArena_OtherTeamList
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// No DefaultValue here, but an unset value is still the enum's zero value.
            /// </summary>
            private core.ProtoEnum.GeneralErrorResult _ret;
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"ret", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public core.ProtoEnum.GeneralErrorResult ret
            {
                get { return _ret; }
                set { _ret = value; }
            }
            /// <summary>
            /// Null when the peer sends only a result code, so it must be checked before its lists
            /// are read.
            /// </summary>
            private c2g.S_LadderArena_BeginSearch.teamDetail _fightInfo = null;
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"fightInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public c2g.S_LadderArena_BeginSearch.teamDetail fightInfo
            {
                get { return _fightInfo; }
                set { _fightInfo = value; }
            }

            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
