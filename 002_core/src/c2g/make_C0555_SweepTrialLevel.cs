/*
 * Defines a protobuf-net message of two integers, field tags 1 and 2, and a static factory that
 * sets both from its arguments and passes the body to NetworkPacket.Create with the pair 0x05,
 * 0x55.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2g
{
    public class C_SweepTrialLevel
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private int _trialTypeId = 0;
            /// <summary>
            /// TwosComplement writes the value as a plain varint, so a negative number costs ten
            /// bytes on the wire; tag 1 must stay as is for the reader to map the field.
            /// </summary>
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"trialTypeId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int trialTypeId
            {
                get { return _trialTypeId; }
                set { _trialTypeId = value; }
            }
            private int _difficulty = 0;
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"difficulty", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int difficulty
            {
                get { return _difficulty; }
                set { _difficulty = value; }
            }

            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
    public class make_C0555_SweepTrialLevel
    {
        public static NetworkPacket Make(int _trialTypeId, int _difficulty)
        {
            C_SweepTrialLevel.data body = new C_SweepTrialLevel.data();
            body.trialTypeId = _trialTypeId;
            body.difficulty = _difficulty;
            // The hex bytes repeat the digits in the class name: 0555 splits into 0x05 and 0x55.
            return NetworkPacket.Create(0x05, 0x55, body);
        }
    }
}
