/*
 * Returns a batch of stronghold records under field 1. It reuses the strongHold type declared in
 * S_GuildWar_UpdateStrongHoldInfo, so a full list and a single update share one layout.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2g
{
    public class S_GuildWar_QueryAllStrongHoldList
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// Each element is a nested message written as its own length-prefixed field 1 entry.
            /// Decoding appends into this one list instance.
            /// </summary>
            private readonly global::System.Collections.Generic.List<c2g.S_GuildWar_UpdateStrongHoldInfo.strongHold> _strongHoldList = new global::System.Collections.Generic.List<c2g.S_GuildWar_UpdateStrongHoldInfo.strongHold>();
            [global::ProtoBuf.ProtoMember(1, Name=@"strongHoldList", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public global::System.Collections.Generic.List<c2g.S_GuildWar_UpdateStrongHoldInfo.strongHold> strongHoldList
            {
                get { return _strongHoldList; }
            }

            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
