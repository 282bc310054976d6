/*
 * Builds a request holding one integer, collectId, as protobuf field 1. Make sets it on a new body
 * and passes the body with codes 0x10 and 0x41 to NetworkPacket.Create.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2g
{
    public class C_FestivalCollectRequest
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private int _collectId = default(int);
            /// <summary>
            /// IsRequired is false and the DefaultValue is zero, so protobuf-net leaves the field
            /// out when collectId is 0. A reader then falls back to 0, which makes Make(0) look the
            /// same on the wire as a body with nothing set.
            /// </summary>
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"collectId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int collectId
            {
                get { return _collectId; }
                set { _collectId = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }

    public class make_C1041_FestivalCollectRequest
    {
        public static NetworkPacket Make(int _collectId)
        {
            C_FestivalCollectRequest.data body = new C_FestivalCollectRequest.data();
            body.collectId = _collectId;
            return NetworkPacket.Create(0x10, 0x41, body);
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
