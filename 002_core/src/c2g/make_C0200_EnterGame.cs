/*
 * A request body of nine fields, and a factory with nine matching parameters, one per tag in order
 * 1 to 9, that then creates packet 0x02/0x00. Seven fields are strings that start as "" and are
 * omitted when empty. The id is a long and the server choice is an int, and both are omitted when
 * 0. The factory assigns every field, so the caller supplies all nine values.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2g
{
    public class C_EnterGame
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// Tag 1, a string. A null argument overrides the "" initializer.
            /// </summary>
            private string _username = "";
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"username", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue("")]
            public string username
            {
                get { return _username; }
                set { _username = value; }
            }
            /// <summary>
            /// Tag 2 is a 64-bit varint. Small positive ids take few bytes (300 takes two), while
            /// any negative value takes ten.
            /// </summary>
            private long _uid = default(long);
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"uid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(long))]
            public long uid
            {
                get { return _uid; }
                set { _uid = value; }
            }
            /// <summary>
            /// Tag 3 is a length-delimited string like the other string fields here.
            /// </summary>
            private string _sessionCode = "";
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"sessionCode", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue("")]
            public string sessionCode
            {
                get { return _sessionCode; }
                set { _sessionCode = value; }
            }
            /// <summary>
            /// Tag 4 is stored as given, with no format imposed by this class.
            /// </summary>
            private string _denvo = "";
            [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"denvo", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue("")]
            public string denvo
            {
                get { return _denvo; }
                set { _denvo = value; }
            }
            /// <summary>
            /// Tags 5 to 8 are plain strings whose content this class does not validate.
            /// </summary>
            private string _os = "";
            [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"os", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue("")]
            public string os
            {
                get { return _os; }
                set { _os = value; }
            }
            private string _platform = "";
            [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"platform", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue("")]
            public string platform
            {
                get { return _platform; }
                set { _platform = value; }
            }
            private string _version = "";
            [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"version", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue("")]
            public string version
            {
                get { return _version; }
                set { _version = value; }
            }
            private string _device = "";
            [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"device", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue("")]
            public string device
            {
                get { return _device; }
                set { _device = value; }
            }
            /// <summary>
            /// Tag 9. A value of 0 is the default and is not written, so the receiver cannot tell 0
            /// from an omitted value.
            /// </summary>
            private int _selectServer = default(int);
            [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"selectServer", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int selectServer
            {
                get { return _selectServer; }
                set { _selectServer = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            /// <summary>
            /// Holds unknown tags. A freshly built request has none, so the holder stays null
            /// unless something asks for it.
            /// </summary>
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
    public class make_C0200_EnterGame
    {
        /// <summary>
        /// Parameters three to eight are six strings in a row, so mixing up their order compiles
        /// but places values under the wrong tags.
        /// </summary>
        public static NetworkPacket Make(string _username, long _uid, string _sessionCode, string _denvo, string _os, string _platform, string _version, string _device, int _selectServer)
        {
            C_EnterGame.data body = new C_EnterGame.data();
            body.username = _username;
            body.uid = _uid;
            body.sessionCode = _sessionCode;
            body.denvo = _denvo;
            body.os = _os;
            body.platform = _platform;
            body.version = _version;
            body.device = _device;
            body.selectServer = _selectServer;
            // Codes 0x02 and 0x00 are the first in the 0x02 group and match "0200" in the class
            // name.
            return NetworkPacket.Create(0x02, 0x00, body);
        }
    }
}
