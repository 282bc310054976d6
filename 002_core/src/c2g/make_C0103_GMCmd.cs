/*
 * A request body with one string at tag 1, and a factory that copies a caller's string into it
 * before creating packet 0x01/0x03.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2g
{
    public class C_GMCmd
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// Starts as "" so a body built without a value has a non-null string. DefaultValue("")
            /// means an empty string is not written.
            /// </summary>
            private string _cheat = "";
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"cheat", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue("")]
            public string cheat
            {
                get { return _cheat; }
                set { _cheat = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }

    public class make_C0103_GMCmd
    {
        /// <summary>
        /// Assigns the argument directly, so a null argument replaces the "" initializer.
        /// </summary>
        public static NetworkPacket Make(string _cheat)
        {
            C_GMCmd.data body = new C_GMCmd.data();
            body.cheat = _cheat;
            return NetworkPacket.Create(0x01, 0x03, body);
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
