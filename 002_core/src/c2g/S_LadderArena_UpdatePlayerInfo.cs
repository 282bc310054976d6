/*
 * Push that replaces the player's ladder profile, carried as a single optional sub-message that is
 * null when omitted.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2g
{
    public class S_LadderArena_UpdatePlayerInfo
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// Null unless tag 1 is present, so receivers must check it before applying it.
            /// </summary>
            private core.LadderPlayerInfo.data _ladderInfo = null;
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"ladderInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public core.LadderPlayerInfo.data ladderInfo
            {
                get { return _ladderInfo; }
                set { _ladderInfo = value; }
            }

            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
