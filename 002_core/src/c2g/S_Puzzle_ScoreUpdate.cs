/*
 * Carries three integer scores named blue, red and purple as protobuf varint fields 1 to 3. Each
 * is optional with a zero default, so only nonzero scores take up bytes. A message with all three
 * at zero serializes to zero bytes.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2g
{
    public class S_Puzzle_ScoreUpdate
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private int _blue = default(int);
            /// <summary>
            /// TwosComplement is a plain varint. A blue of 150 encodes as 0x08 0x96 0x01, while a
            /// negative score such as -1 takes ten bytes after the tag.
            /// </summary>
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"blue", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int blue
            {
                get { return _blue; }
                set { _blue = value; }
            }
            private int _red = default(int);
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"red", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int red
            {
                get { return _red; }
                set { _red = value; }
            }
            private int _purple = default(int);
            /// <summary>
            /// Field 3 uses tag byte 0x18. Changing any field number changes the bytes that peers
            /// expect.
            /// </summary>
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"purple", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int purple
            {
                get { return _purple; }
                set { _purple = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
