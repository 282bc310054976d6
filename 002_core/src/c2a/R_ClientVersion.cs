/*
 * Describes a protobuf message of five strings, tagged 1 to 5, read into the nested data class.
 * Each property is an independent field with its own backing store, and nothing checks or relates
 * their values.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2a
{
    public class R_ClientVersion
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// Starting at "" rather than null means a decoded message that lacks the field still
            /// reads as an empty string, so callers need no null check unless they assign null
            /// themselves.
            /// </summary>
            private string _clientVer = "";
            /// <summary>
            /// Default format writes a length-prefixed UTF-8 string: "1.0.2" becomes tag byte 0x0A,
            /// length 5, then five bytes, seven in all.
            /// </summary>
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"clientVer", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public string clientVer
            {
                get { return _clientVer; }
                set { _clientVer = value; }
            }
            private string _assetPath = "";
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"assetPath", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public string assetPath
            {
                get { return _assetPath; }
                set { _assetPath = value; }
            }
            private string _assetversion = "";
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"assetversion", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public string assetversion
            {
                get { return _assetversion; }
                set { _assetversion = value; }
            }
            private string _versionconstant = "";
            [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"versionconstant", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public string versionconstant
            {
                get { return _versionconstant; }
                set { _versionconstant = value; }
            }
            /// <summary>
            /// Tags 1 to 5 are the wire identity of these fields; renumbering one makes old and new
            /// peers read each other's values into the wrong property.
            /// </summary>
            private string _announcement = "";
            [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"announcement", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public string announcement
            {
                get { return _announcement; }
                set { _announcement = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
