/*
 * Builds a packet with one long, defenderCId, at tag 1, created with the pair 0x06, 0x72.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2g
{
    public class C_BeginTJArenaFight
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private long _defenderCId = default(long);
            /// <summary>
            /// Encoded as a varint. A value of 0 matches DefaultValue and is not written, so
            /// Make(0) produces an empty body.
            /// </summary>
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"defenderCId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(long))]
            public long defenderCId
            {
                get { return _defenderCId; }
                set { _defenderCId = value; }
            }
            /// <summary>
            /// Holds unknown fields; protobuf-net reaches it through GetExtensionObject.
            /// </summary>
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
    public class make_C0672_BeginTJArenaFight
    {
        /// <summary>
        /// The argument is copied as it is, and any long is accepted, negative values included.
        /// </summary>
        public static NetworkPacket Make(long _defenderCId)
        {
            C_BeginTJArenaFight.data body = new C_BeginTJArenaFight.data();
            body.defenderCId = _defenderCId;
            return NetworkPacket.Create(0x06, 0x72, body);
        }
    }
}
