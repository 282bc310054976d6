#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2g
{
    public class C_ReceiveTripleStarAward
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// Both fields start at 0 and have no DefaultValue attribute. sceneId is field 1 and
            /// star is field 2, so sceneId 12 with star 3 comes out as 08 0C 10 03.
            /// </summary>
            private int _sceneId = 0;
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"sceneId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int sceneId
            {
                get { return _sceneId; }
                set { _sceneId = value; }
            }
            private int _star = 0;
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"star", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int star
            {
                get { return _star; }
                set { _star = value; }
            }

            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
    public class make_C0511_ReceiveTripleStarAward
    {
        public static NetworkPacket Make(int _sceneId, int _star)
        {
            // Only the two ints are copied, and the star value is not checked here.
            C_ReceiveTripleStarAward.data body = new C_ReceiveTripleStarAward.data();
            body.sceneId = _sceneId;
            body.star = _star;
            return NetworkPacket.Create(0x05, 0x11, body);
        }
    }
}
