/*
 * Builds the client packet 0x09/0x70, which carries one string, platformName, in a protobuf
 * message. Make copies its argument into a fresh data object and passes it with the two opcode
 * bytes to NetworkPacket.Create, returning whatever that produces.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2g
{
    public class C_CrystalGoodsList
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// Starts as the empty string, matching the DefaultValue below, so protobuf-net writes
            /// field 1 only when a non-empty name is set.
            /// </summary>
            private string _platformName = "";
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"platformName", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue("")]
            public string platformName
            {
                get { return _platformName; }
                set { _platformName = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
    public class make_C0970_CrystalGoodsList
    {
        public static NetworkPacket Make(string _platformName)
        {
            C_CrystalGoodsList.data body = new C_CrystalGoodsList.data();
            body.platformName = _platformName;
            return NetworkPacket.Create(0x09, 0x70, body);
        }
    }
}
