/*
 * Builds the outgoing message that carries one core.ProtoEnum.AppStoreScoreType value as field 1.
 * Make sets it on a new body and hands the body to NetworkPacket.Create with codes 0x10 and 0x51.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2g
{
    public class C_AppStoreScoreSubmit
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private core.ProtoEnum.AppStoreScoreType _type = default(core.ProtoEnum.AppStoreScoreType);
            /// <summary>
            /// The enum is written as its underlying integer in varint form. The DefaultValue is
            /// default(AppStoreScoreType), which is numeric 0, so a type of 0 is omitted and the
            /// receiver reads 0 back.
            /// </summary>
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(core.ProtoEnum.AppStoreScoreType))]
            public core.ProtoEnum.AppStoreScoreType type
            {
                get { return _type; }
                set { _type = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
    public class make_C1051_AppStoreScoreSubmit
    {
        public static NetworkPacket Make(core.ProtoEnum.AppStoreScoreType _type)
        {
            C_AppStoreScoreSubmit.data body = new C_AppStoreScoreSubmit.data();
            body.type = _type;
            return NetworkPacket.Create(0x10, 0x51, body);
        }
    }
}
