/*
 * Defines a protobuf-net message carrying one integer, elementLevelID, under tag 1, and a factory
 * that sets it and wraps the body with the code pair 0x05, 0x67.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2g
{
    public class C_QueryElemLevelRank
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private int _elementLevelID = default(int);
            /// <summary>
            /// TwosComplement stores a plain varint: 100 takes one byte, 300 takes two, and any
            /// negative value takes ten, since protobuf sign-extends it to 64 bits.
            /// </summary>
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"elementLevelID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int elementLevelID
            {
                get { return _elementLevelID; }
                set { _elementLevelID = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }

    public class make_C0567_QueryElemLevelRank
    {
        public static NetworkPacket Make(int _elementLevelID)
        {
            C_QueryElemLevelRank.data body = new C_QueryElemLevelRank.data();
            body.elementLevelID = _elementLevelID;
            // The byte 0x67 comes from the digits 0567 in the class name.
            return NetworkPacket.Create(0x05, 0x67, body);
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
