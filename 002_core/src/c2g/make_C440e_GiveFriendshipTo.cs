/*
 * Builds the 0x44, 0x0e packet carrying a list of cids. Make copies the caller's ids into the
 * body's own list before NetworkPacket.Create.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2g
{
    public class C_GiveFriendshipTo
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// The list is readonly and exposed only through a getter, so callers and protobuf-net
            /// add to it rather than replace it.
            /// </summary>
            private readonly global::System.Collections.Generic.List<long> _cids = new global::System.Collections.Generic.List<long>();
            [global::ProtoBuf.ProtoMember(1, Name=@"cids", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public global::System.Collections.Generic.List<long> cids
            {
                get { return _cids; }
            }

            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
    public class make_C440e_GiveFriendshipTo
    {
        public static NetworkPacket Make(global::System.Collections.Generic.List<long> _cids)
        {
            C_GiveFriendshipTo.data body = new C_GiveFriendshipTo.data();
            // AddRange copies the ids, so later edits to the caller's list do not change the body.
            // A null list throws ArgumentNullException, and an empty one sends no cids.
            body.cids.AddRange(_cids);
            return NetworkPacket.Create(0x44, 0x0e, body);
        }
    }
}
