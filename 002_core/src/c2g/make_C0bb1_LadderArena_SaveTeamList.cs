/*
 * Sends a list of LadderTeam entries as a repeated field of nested protobuf-net messages, inside a
 * NetworkPacket created with the byte pair 0x0b, 0xb1. Make copies the caller's entries into the
 * body's own list rather than keeping the caller's list.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2g
{
    public class C_LadderArena_SaveTeamList
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// The list is readonly and has no setter, so both protobuf-net and Make fill it in
            /// place. Each entry is written as its own length-prefixed item at tag 1, and an empty
            /// list writes nothing.
            /// </summary>
            private readonly global::System.Collections.Generic.List<core.LadderTeam.data> _teamList = new global::System.Collections.Generic.List<core.LadderTeam.data>();
            [global::ProtoBuf.ProtoMember(1, Name=@"teamList", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public global::System.Collections.Generic.List<core.LadderTeam.data> teamList
            {
                get { return _teamList; }
            }

            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
    public class make_C0bb1_LadderArena_SaveTeamList
    {
        public static NetworkPacket Make(global::System.Collections.Generic.List<core.LadderTeam.data> _teamList)
        {
            C_LadderArena_SaveTeamList.data body = new C_LadderArena_SaveTeamList.data();
            // AddRange throws ArgumentNullException when _teamList is null, so no packet is
            // returned in that case.
            body.teamList.AddRange(_teamList);
            return NetworkPacket.Create(0x0b, 0xb1, body);
        }
    }
}
