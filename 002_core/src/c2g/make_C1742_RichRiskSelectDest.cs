/*
 * Sends a pair of integer coordinates. Make stores x in field 1 and y in field 2 of a new body and
 * wraps it with 0x17, 0x42 through NetworkPacket.Create.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2g
{
    public class C_RichRiskSelectDest
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// Each coordinate is optional with a default of 0, so a 0 is dropped. The point (0, 5)
            /// serializes as just tag 0x10 followed by 0x05.
            /// </summary>
            private int _x = default(int);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"x", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int x
            {
                get { return _x; }
                set { _x = value; }
            }
            private int _y = default(int);
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"y", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int y
            {
                get { return _y; }
                set { _y = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }

    public class make_C1742_RichRiskSelectDest
    {
        /// <summary>
        /// The coordinates are copied with no range applied here. A negative x or y is accepted and
        /// costs ten varint bytes after its tag.
        /// </summary>
        public static NetworkPacket Make(int _x, int _y)
        {
            C_RichRiskSelectDest.data body = new C_RichRiskSelectDest.data();
            body.x = _x;
            body.y = _y;
            return NetworkPacket.Create(0x17, 0x42, body);
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
