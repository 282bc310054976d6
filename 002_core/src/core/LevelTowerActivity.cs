/*
 * Describes a tower activity window as a protobuf-net message named data: begin and end times, a
 * multipleCard value and a title. The times here are 32-bit ints, so they cannot exceed
 * 2,147,483,647, and no check keeps endTime after beginTime.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace core
{
    public class LevelTowerActivity
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// TwosComplement writes a negative int as a ten-byte varint. A value such as -1
            /// therefore takes 11 bytes with its tag, while a small positive value takes two.
            /// </summary>
            private int _beginTime = 0;
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"beginTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int beginTime
            {
                get { return _beginTime; }
                set { _beginTime = value; }
            }
            private int _endTime = 0;
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"endTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int endTime
            {
                get { return _endTime; }
                set { _endTime = value; }
            }
            private int _multipleCard = 0;
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"multipleCard", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int multipleCard
            {
                get { return _multipleCard; }
                set { _multipleCard = value; }
            }
            /// <summary>
            /// The title starts as an empty string, so reading a message without field 4 leaves
            /// title as "" rather than null.
            /// </summary>
            private string _title = "";
            [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"title", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public string title
            {
                get { return _title; }
                set { _title = value; }
            }

            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
