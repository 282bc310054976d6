/*
 * Builds the request sent with codes 0x17 and 0x66, carrying a PuzzleColor and an int index. Make
 * copies both arguments into a new body and passes it with the codes to NetworkPacket.Create.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2g
{
    public class C_Puzzle_OpenTreasureBox
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// Field 1; an enum under TwosComplement is written as a varint of its underlying
            /// value, and the DefaultValue attribute makes protobuf-net leave it out when it equals
            /// the enum's zero value.
            /// </summary>
            private core.ProtoEnum.PuzzleColor _color = default(core.ProtoEnum.PuzzleColor);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"color", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(core.ProtoEnum.PuzzleColor))]
            public core.ProtoEnum.PuzzleColor color
            {
                get { return _color; }
                set { _color = value; }
            }
            private int _index = default(int);
            /// <summary>
            /// Field 2; an index of 0 is left off the wire, while a negative index such as -1 is
            /// sign-extended and takes ten bytes.
            /// </summary>
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"index", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int index
            {
                get { return _index; }
                set { _index = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }

    public class make_C1766_Puzzle_OpenTreasureBox
    {
        /// <summary>
        /// Neither argument is checked, so any color value and any int, including negatives, are
        /// copied as given.
        /// </summary>
        public static NetworkPacket Make(core.ProtoEnum.PuzzleColor _color, int _index)
        {
            C_Puzzle_OpenTreasureBox.data body = new C_Puzzle_OpenTreasureBox.data();
            body.color = _color;
            body.index = _index;
            return NetworkPacket.Create(0x17, 0x66, body);
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
