/*
 * Carries one guardianId in a C_SynthesisPet.data body, sent with 0x11, 0xa4 through
 * NetworkPacket.Create.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2g
{
    public class C_SynthesisPet
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private int _guardianId = default(int);
            /// <summary>
            /// This one-field body uses an int under tag 1, where the neighbouring bodies use a
            /// long sid, so a value above int.MaxValue cannot be passed in.
            /// </summary>
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"guardianId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int guardianId
            {
                get { return _guardianId; }
                set { _guardianId = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
    public class make_C11a4_SynthesisPet
    {
        /// <summary>
        /// The caller supplies the id directly; nothing here checks that it is positive or known.
        /// </summary>
        public static NetworkPacket Make(int _guardianId)
        {
            C_SynthesisPet.data body = new C_SynthesisPet.data();
            body.guardianId = _guardianId;
            return NetworkPacket.Create(0x11, 0xa4, body);
        }
    }
}
