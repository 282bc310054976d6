/*
 * Builds the request packet for a crystal draw. Make sets one flag on a new protobuf body and
 * wraps it with NetworkPacket.Create under the byte pair 0x0c, 0xab.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2g
{
    public class C_CrystalDraw
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private bool _isTen = default(bool);
            /// <summary>
            /// The default is false, so protobuf-net writes tag 1 only when isTen is true. A false
            /// flag gives an empty body, which a reader using the same contract reads back as
            /// false.
            /// </summary>
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"isTen", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue(default(bool))]
            public bool isTen
            {
                get { return _isTen; }
                set { _isTen = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }

    public class make_C0cab_CrystalDraw
    {
        public static NetworkPacket Make(bool _isTen)
        {
            C_CrystalDraw.data body = new C_CrystalDraw.data();
            body.isTen = _isTen;
            return NetworkPacket.Create(0x0c, 0xab, body);
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
