/*
 * Describes one arena defender as a protobuf-net message: cid, grade, score, the name string, an
 * icon number and teamLevel, in fields 1 to 6. Every member is optional. A field equal to its zero
 * or empty default is not written, and a missing field reads back as that default. The outer
 * TJArenaDefender class only scopes the nested data type.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace core
{
    public class TJArenaDefender
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// cid is a long, so it carries values beyond 32 bits. Like every field here, it is
            /// omitted when it equals its zero default.
            /// </summary>
            private long _cid = default(long);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"cid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(long))]
            public long cid
            {
                get { return _cid; }
                set { _cid = value; }
            }
            /// <summary>
            /// grade and score are separate ints. This class does not derive one from the other.
            /// </summary>
            private int _grade = default(int);
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"grade", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int grade
            {
                get { return _grade; }
                set { _grade = value; }
            }
            private int _score = default(int);
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"score", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int score
            {
                get { return _score; }
                set { _score = value; }
            }
            /// <summary>
            /// name defaults to the empty string and is encoded as length-delimited UTF-8 under key
            /// byte 22. The setter stores whatever it is given, without checks.
            /// </summary>
            private string _name = "";
            [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue("")]
            public string name
            {
                get { return _name; }
                set { _name = value; }
            }
            /// <summary>
            /// icon is stored as an int in field 5 under key byte 28.
            /// </summary>
            private int _icon = default(int);
            [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"icon", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int icon
            {
                get { return _icon; }
                set { _icon = value; }
            }
            /// <summary>
            /// teamLevel is field 6. With TwosComplement, a level up to 127 fits in one byte after
            /// the key byte 30.
            /// </summary>
            private int _teamLevel = default(int);
            [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"teamLevel", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int teamLevel
            {
                get { return _teamLevel; }
                set { _teamLevel = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
