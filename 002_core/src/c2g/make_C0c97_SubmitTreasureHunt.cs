/*
 * Builds the 0c97 request, which carries one integer, type: Make copies it into a new data body
 * and passes the body with 0x0c, 0x97 to NetworkPacket.Create. The contract has a single optional
 * varint field numbered 1.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2g
{
    public class C_SubmitTreasureHunt
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// Initialised to 0 like DefaultValue, so a type of 0 produces an empty payload.
            /// </summary>
            private int _type = default(int);
            /// <summary>
            /// Tag 08 then the varint: type 1 is sent as 08 01.
            /// </summary>
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int type
            {
                get { return _type; }
                set { _type = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }

    public class make_C0c97_SubmitTreasureHunt
    {
        public static NetworkPacket Make(int _type)
        {
            C_SubmitTreasureHunt.data body = new C_SubmitTreasureHunt.data();
            // Any int is accepted unchanged, and negative values take ten bytes on the wire.
            body.type = _type;
            return NetworkPacket.Create(0x0c, 0x97, body);
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
