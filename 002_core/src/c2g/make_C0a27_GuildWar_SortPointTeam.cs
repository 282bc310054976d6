/*
 * Builds the 0x0a/0x27 request, which carries an int id and an ordered list of long cids. Make
 * copies the caller's cids into the body's own list, then serializes the body through
 * NetworkPacket.Create.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2g
{
    public class C_GuildWar_SortPointTeam
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private int _id = 0;
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int id
            {
                get { return _id; }
                set { _id = value; }
            }
            /// <summary>
            /// Getter-only list. protobuf-net fills it on decode, and because the member is not
            /// marked packed, it writes each cid as a separate tag 2 entry.
            /// </summary>
            private readonly global::System.Collections.Generic.List<long> _cidList = new global::System.Collections.Generic.List<long>();
            [global::ProtoBuf.ProtoMember(2, Name=@"cidList", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public global::System.Collections.Generic.List<long> cidList
            {
                get { return _cidList; }
            }

            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
    public class make_C0a27_GuildWar_SortPointTeam
    {
        public static NetworkPacket Make(int _id, global::System.Collections.Generic.List<long> _cidList)
        {
            C_GuildWar_SortPointTeam.data body = new C_GuildWar_SortPointTeam.data();
            body.id = _id;
            // AddRange copies the values in order, so later changes to the caller's list do not
            // alter this body. A null list throws ArgumentNullException, and an empty one writes
            // no tag 2 at all.
            body.cidList.AddRange(_cidList);
            return NetworkPacket.Create(0x0a, 0x27, body);
        }
    }
}
