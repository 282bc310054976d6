/*
 * Holds arena progress as a protobuf-net message of seven int fields, numbered 1 to 7: winTotal,
 * remain, status, win, lose, sweepStatus and grade. Each property simply stores what it is given,
 * so a reader sees the sender's values unchanged and 0 for any missing field. Nothing in the class
 * links the counters to each other.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace core
{
    public class TJArenaInfo
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// winTotal in field 1 and win in field 4 are separate counters. Nothing here adds win
            /// or lose into winTotal.
            /// </summary>
            private int _winTotal = default(int);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"winTotal", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int winTotal
            {
                get { return _winTotal; }
                set { _winTotal = value; }
            }
            /// <summary>
            /// remain is stored as sent. A value of 0 is the default and is not written, so it
            /// cannot be told apart from an absent field.
            /// </summary>
            private int _remain = default(int);
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"remain", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int remain
            {
                get { return _remain; }
                set { _remain = value; }
            }
            /// <summary>
            /// status and sweepStatus are separate ints with no enum type in this class. Each is
            /// written only when nonzero.
            /// </summary>
            private int _status = default(int);
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"status", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int status
            {
                get { return _status; }
                set { _status = value; }
            }
            private int _win = default(int);
            [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"win", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int win
            {
                get { return _win; }
                set { _win = value; }
            }
            /// <summary>
            /// lose takes field 5 with key byte 28, so a count of 3 is written as 28 03.
            /// </summary>
            private int _lose = default(int);
            [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"lose", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int lose
            {
                get { return _lose; }
                set { _lose = value; }
            }
            private int _sweepStatus = default(int);
            [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"sweepStatus", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int sweepStatus
            {
                get { return _sweepStatus; }
                set { _sweepStatus = value; }
            }
            /// <summary>
            /// grade is the last field, 7, with key byte 38.
            /// </summary>
            private int _grade = default(int);
            [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"grade", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int grade
            {
                get { return _grade; }
                set { _grade = value; }
            }
            /// <summary>
            /// Fields the sender adds beyond these seven are kept here on reading and written again
            /// on output.
            /// </summary>
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
