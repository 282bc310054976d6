/*
 * Builds the request paired 0x12, 0x29, which lists several mines. Make copies a list of int ids
 * into the repeated tag 1.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2g
{
    public class C_GuildTD_MineInfo
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// Repeated and not packed, so each id is written as its own tag-1 entry. Order and
            /// duplicates pass through unchanged, and an empty list writes no entries at all.
            /// </summary>
            private readonly global::System.Collections.Generic.List<int> _mineIds = new global::System.Collections.Generic.List<int>();
            [global::ProtoBuf.ProtoMember(1, Name=@"mineIds", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public global::System.Collections.Generic.List<int> mineIds
            {
                get { return _mineIds; }
            }

            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
    public class make_C1229_GuildTD_MineInfo
    {
        public static NetworkPacket Make(global::System.Collections.Generic.List<int> _mineIds)
        {
            C_GuildTD_MineInfo.data body = new C_GuildTD_MineInfo.data();
            // Copies the entries, so the caller's list may change afterwards without touching the
            // body. Passing null throws ArgumentNullException.
            body.mineIds.AddRange(_mineIds);
            return NetworkPacket.Create(0x12, 0x29, body);
        }
    }
}
