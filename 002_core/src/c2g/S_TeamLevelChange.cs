/*
 * Protobuf-net message contract of six independent integers in fields 1 to 6, each a varint that
 * is omitted when 0.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2g
{
    public class S_TeamLevelChange
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// lvl is field 1 while oldLvl is field 2, and nothing derives one from the other, so a
            /// receiver computing a difference uses both as sent.
            /// </summary>
            private int _lvl = default(int);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"lvl", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int lvl
            {
                get { return _lvl; }
                set { _lvl = value; }
            }
            /// <summary>
            /// A missing field 2 reads as 0, so with lvl 5 and oldLvl absent, lvl minus oldLvl
            /// gives 5.
            /// </summary>
            private int _oldLvl = default(int);
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"oldLvl", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int oldLvl
            {
                get { return _oldLvl; }
                set { _oldLvl = value; }
            }
            /// <summary>
            /// oldExp and exp are independent fields 3 and 4, and no check keeps either within a
            /// range.
            /// </summary>
            private int _oldExp = default(int);
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"oldExp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int oldExp
            {
                get { return _oldExp; }
                set { _oldExp = value; }
            }
            /// <summary>
            /// Field 4; as with every int here, 0 is never serialized.
            /// </summary>
            private int _exp = default(int);
            [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"exp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int exp
            {
                get { return _exp; }
                set { _exp = value; }
            }
            /// <summary>
            /// Field 5, read and written like the others. Code must use the exact casing
            /// OldActivity, since C# names are case-sensitive.
            /// </summary>
            private int _OldActivity = default(int);
            [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"OldActivity", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int OldActivity
            {
                get { return _OldActivity; }
                set { _OldActivity = value; }
            }
            /// <summary>
            /// Field 6, activity, is distinct from field 5, and a value of 0 in either is left off
            /// the wire.
            /// </summary>
            private int _activity = default(int);
            [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"activity", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int activity
            {
                get { return _activity; }
                set { _activity = value; }
            }
            /// <summary>
            /// Retains undeclared field numbers so they are written back out if this message is
            /// serialized again.
            /// </summary>
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
