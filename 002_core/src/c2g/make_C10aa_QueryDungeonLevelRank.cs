/*
 * Builds a request carrying one integer, levelId, as protobuf field 1. Make copies it into a new
 * body and passes it with codes 0x10 and 0xaa to NetworkPacket.Create.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2g
{
    public class C_QueryDungeonLevelRank
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private int _levelId = 0;
            /// <summary>
            /// Field number 1 is what identifies levelId on the wire, so renaming the property
            /// leaves the encoding unchanged, but changing the number does not.
            /// </summary>
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"levelId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int levelId
            {
                get { return _levelId; }
                set { _levelId = value; }
            }

            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
    public class make_C10aa_QueryDungeonLevelRank
    {
        public static NetworkPacket Make(int _levelId)
        {
            C_QueryDungeonLevelRank.data body = new C_QueryDungeonLevelRank.data();
            body.levelId = _levelId;
            return NetworkPacket.Create(0x10, 0xaa, body);
        }
    }
}
