/*
 * Builds the request paired 0x13, 0x01, which carries one account id string that Make copies into
 * tag 1 of the body.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2g
{
    public class C_FacebookAccountBind
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// Strings are written as length-prefixed UTF-8 under tag 1. The DefaultValue attribute
            /// matches the field's initial value.
            /// </summary>
            private string _facebookID = "";
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"facebookID", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue("")]
            public string facebookID
            {
                get { return _facebookID; }
                set { _facebookID = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
    public class make_C1301_FacebookAccountBind
    {
        /// <summary>
        /// Stores the string as given, with no trimming or length check.
        /// </summary>
        public static NetworkPacket Make(string _facebookID)
        {
            C_FacebookAccountBind.data body = new C_FacebookAccountBind.data();
            body.facebookID = _facebookID;
            return NetworkPacket.Create(0x13, 0x01, body);
        }
    }
}
