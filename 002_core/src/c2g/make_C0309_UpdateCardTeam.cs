/*
 * Builds the packet that sends a type code plus three lists of long ids named battle, reserve and
 * cheer. Make copies each supplied list into the body's own list and then calls
 * NetworkPacket.Create with 0x03, 0x09. This is one of the few makers here that accept null lists.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2g
{
    public class C_UpdateCardTeam
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private int _type = default(int);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int type
            {
                get { return _type; }
                set { _type = value; }
            }
            /// <summary>
            /// The list is readonly and created with the object, so it is never null, and callers
            /// fill it in place rather than replacing it. It has no IsPacked, so each element is
            /// written as its own tag-1-style field with tag 2, and an empty list writes nothing at
            /// all.
            /// </summary>
            private readonly global::System.Collections.Generic.List<long> _battle = new global::System.Collections.Generic.List<long>();
            [global::ProtoBuf.ProtoMember(2, Name=@"battle", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public global::System.Collections.Generic.List<long> battle
            {
                get { return _battle; }
            }
            private readonly global::System.Collections.Generic.List<long> _reserve = new global::System.Collections.Generic.List<long>();
            [global::ProtoBuf.ProtoMember(3, Name=@"reserve", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public global::System.Collections.Generic.List<long> reserve
            {
                get { return _reserve; }
            }
            private readonly global::System.Collections.Generic.List<long> _cheer = new global::System.Collections.Generic.List<long>();
            [global::ProtoBuf.ProtoMember(4, Name=@"cheer", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public global::System.Collections.Generic.List<long> cheer
            {
                get { return _cheer; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
    public class make_C0309_UpdateCardTeam
    {
        public static NetworkPacket Make(int _type, global::System.Collections.Generic.List<long> _battle, global::System.Collections.Generic.List<long> _reserve, global::System.Collections.Generic.List<long> _cheer)
        {
            C_UpdateCardTeam.data body = new C_UpdateCardTeam.data();
            body.type = _type;
            // A null argument is skipped and leaves the field empty, which encodes the same as an
            // empty list. AddRange copies the elements, so later changes to the caller's list
            // don't reach the body.
            if (_battle != null) body.battle.AddRange(_battle);
            if (_reserve != null) body.reserve.AddRange(_reserve);
            if (_cheer != null) body.cheer.AddRange(_cheer);
            return NetworkPacket.Create(0x03, 0x09, body);
        }
    }
}
