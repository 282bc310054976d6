/*
 * Holds one guardian's state for protobuf-net serialization: a 64-bit instance id, a 64-bit card
 * id, a guardian type id, three level values, a status code, experience and a name, under tags 1
 * to 9. Every field declares a DefaultValue equal to its initial value, so fields left at 0 or at
 * an empty name are omitted from the written message and restored to those values when read.
 * Unknown fields in a payload are kept in the extension store and written back out.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace core
{
    public class GuardianInfo
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// sid and cardId are 64-bit varints under tags 1 and 2. Large ids stay compact only
            /// while small; an id near the long range takes up to ten bytes.
            /// </summary>
            private long _sid = default(long);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"sid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(long))]
            public long sid
            {
                get { return _sid; }
                set { _sid = value; }
            }
            private long _cardId = default(long);
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"cardId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(long))]
            public long cardId
            {
                get { return _cardId; }
                set { _cardId = value; }
            }
            private int _guardianId = default(int);
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"guardianId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int guardianId
            {
                get { return _guardianId; }
                set { _guardianId = value; }
            }
            private int _level = default(int);
            [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"level", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int level
            {
                get { return _level; }
                set { _level = value; }
            }
            /// <summary>
            /// level, growLevel and tameLevel are three independent ints. Nothing in this type ties
            /// them together or bounds them, and each is omitted on write while it equals 0.
            /// </summary>
            private int _growLevel = default(int);
            [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"growLevel", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int growLevel
            {
                get { return _growLevel; }
                set { _growLevel = value; }
            }
            private int _tameLevel = default(int);
            [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"tameLevel", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int tameLevel
            {
                get { return _tameLevel; }
                set { _tameLevel = value; }
            }
            /// <summary>
            /// status is a bare int with no range check. A value of 0 cannot be distinguished from
            /// a missing field after reading.
            /// </summary>
            private int _status = default(int);
            [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"status", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int status
            {
                get { return _status; }
                set { _status = value; }
            }
            private int _exp = default(int);
            [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"exp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int exp
            {
                get { return _exp; }
                set { _exp = value; }
            }
            /// <summary>
            /// name has DefaultValue(""), so an empty name is left out of the written message. A
            /// reader of a payload without tag 9 keeps the initial empty string, not null.
            /// </summary>
            private string _name = "";
            [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue("")]
            public string name
            {
                get { return _name; }
                set { _name = value; }
            }
            /// <summary>
            /// Preserves fields with tags this class does not declare, so newer payloads pass
            /// through without losing them.
            /// </summary>
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
