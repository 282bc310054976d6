/*
 * Builds the outgoing message holding one string, appName, as field 1. Make copies the argument
 * into a new body and passes it with codes 0x11 and 0x03 to NetworkPacket.Create.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2g
{
    public class C_PlayerCheat
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private string _appName = "";
            /// <summary>
            /// Because the DefaultValue is the empty string, an empty appName equals the declared
            /// default and is omitted, and the receiver reads back an empty string; a null value is
            /// skipped as well.
            /// </summary>
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"appName", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue("")]
            public string appName
            {
                get { return _appName; }
                set { _appName = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }

    public class make_C1103_PlayerCheat
    {
        public static NetworkPacket Make(string _appName)
        {
            C_PlayerCheat.data body = new C_PlayerCheat.data();
            body.appName = _appName;
            return NetworkPacket.Create(0x11, 0x03, body);
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
