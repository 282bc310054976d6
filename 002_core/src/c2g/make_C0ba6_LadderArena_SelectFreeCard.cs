/*
 * Wraps one integer sid in a protobuf-net message and returns it as a NetworkPacket created with
 * the byte pair 0x0b, 0xa6.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2g
{
    public class C_LadderArena_SelectFreeCard
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// sid has no DefaultValue attribute but still starts at 0. It is encoded as a varint
            /// at tag 1, so an sid of 127 takes one byte and 128 takes two.
            /// </summary>
            private int _sid = 0;
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"sid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int sid
            {
                get { return _sid; }
                set { _sid = value; }
            }

            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
    public class make_C0ba6_LadderArena_SelectFreeCard
    {
        /// <summary>
        /// The argument is copied straight into the body with no range check.
        /// </summary>
        public static NetworkPacket Make(int _sid)
        {
            C_LadderArena_SelectFreeCard.data body = new C_LadderArena_SelectFreeCard.data();
            body.sid = _sid;
            return NetworkPacket.Create(0x0b, 0xa6, body);
        }
    }
}
