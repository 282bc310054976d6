/*
 * Builds the 0x02/0x1a request, which carries three protobuf fields: an int group and two strings,
 * finishList and triggerList. Make copies its arguments onto a new data object in field order and
 * hands it to NetworkPacket.Create. The strings are passed through as given, with no parsing or
 * validation.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2g
{
    public class C_SaveClientGuide
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private int _group = default(int);
            /// <summary>
            /// Field 1 is a plain varint. Because DefaultValue is 0, protobuf-net leaves it out
            /// when group is 0, so a 0 and an absent field look the same on the wire.
            /// </summary>
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"group", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int group
            {
                get { return _group; }
                set { _group = value; }
            }
            /// <summary>
            /// Field 2 is length-delimited with tag byte 0x12. A value equal to the declared
            /// default "" is omitted, so an empty list string is not sent at all.
            /// </summary>
            private string _finishList = "";
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"finishList", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue("")]
            public string finishList
            {
                get { return _finishList; }
                set { _finishList = value; }
            }
            private string _triggerList = "";
            /// <summary>
            /// Field 3 uses tag byte 0x1A. For example, "ab" encodes as 0x1A 0x02 followed by its
            /// two UTF-8 bytes.
            /// </summary>
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"triggerList", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue("")]
            public string triggerList
            {
                get { return _triggerList; }
                set { _triggerList = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }

    public class make_C021a_SaveClientGuide
    {
        public static NetworkPacket Make(int _group, string _finishList, string _triggerList)
        {
            C_SaveClientGuide.data body = new C_SaveClientGuide.data();
            body.group = _group;
            body.finishList = _finishList;
            body.triggerList = _triggerList;
            return NetworkPacket.Create(0x02, 0x1a, body);
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
