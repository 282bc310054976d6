/*
 * Builds a request from a bool and an int. lucky goes in field 1 as a varint 0 or 1, and number
 * goes in field 2 as a varint. Make passes the body with 0x17, 0x41 to NetworkPacket.Create.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2g
{
    public class C_RichRiskDice
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// false is the default, so lucky = false is not written at all. true costs two bytes:
            /// tag 0x08 and value 0x01.
            /// </summary>
            private bool _lucky = default(bool);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"lucky", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue(default(bool))]
            public bool lucky
            {
                get { return _lucky; }
                set { _lucky = value; }
            }
            private int _number = default(int);
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"number", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int number
            {
                get { return _number; }
                set { _number = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }

    public class make_C1741_RichRiskDice
    {
        /// <summary>
        /// Both arguments are copied straight across. With lucky false and number 0, nothing is
        /// serialized in the body at all.
        /// </summary>
        public static NetworkPacket Make(bool _lucky, int _number)
        {
            C_RichRiskDice.data body = new C_RichRiskDice.data();
            body.lucky = _lucky;
            body.number = _number;
            return NetworkPacket.Create(0x17, 0x41, body);
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
