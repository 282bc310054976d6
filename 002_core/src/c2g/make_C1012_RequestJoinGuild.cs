/*
 * Builds the request to join a guild. Make puts the guild id into a new protobuf body and hands it
 * to NetworkPacket.Create under 0x10, 0x12.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2g
{
    public class C_RequestJoinGuild
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private long _guildID = 0;
            /// <summary>
            /// guildID is a 64-bit field on tag 1 that TwosComplement writes as a plain varint. A
            /// positive id up to 2^63-1 takes at most nine bytes, and any negative id takes ten.
            /// </summary>
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"guildID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public long guildID
            {
                get { return _guildID; }
                set { _guildID = value; }
            }

            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
    public class make_C1012_RequestJoinGuild
    {
        public static NetworkPacket Make(long _guildID)
        {
            C_RequestJoinGuild.data body = new C_RequestJoinGuild.data();
            body.guildID = _guildID;
            return NetworkPacket.Create(0x10, 0x12, body);
        }
    }
}
