/*
 * Builds the request sent with codes 0x17 and 0x72; Make takes no arguments and wraps an empty
 * body with those codes through NetworkPacket.Create.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2g
{
    public class C_TurnDraw_OneDraw
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }

    public class make_C1772_TurnDraw_OneDraw
    {
        /// <summary>
        /// Nothing varies between calls, so every packet from this method has the same codes and an
        /// empty body.
        /// </summary>
        public static NetworkPacket Make()
        {
            C_TurnDraw_OneDraw.data body = new C_TurnDraw_OneDraw.data();
            return NetworkPacket.Create(0x17, 0x72, body);
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
