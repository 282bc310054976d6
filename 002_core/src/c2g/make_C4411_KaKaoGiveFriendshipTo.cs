/*
 * Creates the 0x44, 0x11 packet from a list of kakaoIDs strings. Make copies the caller's list
 * into the body's readonly list and hands the body to NetworkPacket.Create.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2g
{
    public class C_KaKaoGiveFriendshipTo
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private readonly global::System.Collections.Generic.List<string> _kakaoIDs = new global::System.Collections.Generic.List<string>();
            /// <summary>
            /// This is repeated field 1: each id is written as its own length-prefixed string
            /// entry, and an empty list writes nothing.
            /// </summary>
            [global::ProtoBuf.ProtoMember(1, Name=@"kakaoIDs", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public global::System.Collections.Generic.List<string> kakaoIDs
            {
                get { return _kakaoIDs; }
            }

            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
    public class make_C4411_KaKaoGiveFriendshipTo
    {
        public static NetworkPacket Make(global::System.Collections.Generic.List<string> _kakaoIDs)
        {
            C_KaKaoGiveFriendshipTo.data body = new C_KaKaoGiveFriendshipTo.data();
            // Passing null here throws from AddRange before any packet is built.
            body.kakaoIDs.AddRange(_kakaoIDs);
            return NetworkPacket.Create(0x44, 0x11, body);
        }
    }
}
