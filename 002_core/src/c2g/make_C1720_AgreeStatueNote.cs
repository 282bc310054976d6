/*
 * Builds a request from three integers, eStatueType, iSlot and iNoteID, written as varint fields 1
 * to 3. Make passes the body to NetworkPacket.Create with 0x17 and 0x20. The second byte is
 * hexadecimal, so 0x20 is 32 in decimal; the class name repeats the hex digits, not a decimal
 * value.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2g
{
    public class C_AgreeStatueNote
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private int _eStatueType = default(int);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"eStatueType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int eStatueType
            {
                get { return _eStatueType; }
                set { _eStatueType = value; }
            }
            private int _iSlot = default(int);
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"iSlot", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int iSlot
            {
                get { return _iSlot; }
                set { _iSlot = value; }
            }
            /// <summary>
            /// Each member is optional with a default of 0, so any of the three that is 0 is
            /// dropped from the bytes. With eStatueType 1, iSlot 0 and iNoteID 5, only field 1
            /// (0x08 0x01) and field 3 (0x18 0x05) are written.
            /// </summary>
            private int _iNoteID = default(int);
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"iNoteID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int iNoteID
            {
                get { return _iNoteID; }
                set { _iNoteID = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
    public class make_C1720_AgreeStatueNote
    {
        /// <summary>
        /// The parameter order eStatueType, iSlot, iNoteID follows the field numbers 1, 2, 3. All
        /// three are plain ints, so a call that passes them in the wrong order still compiles.
        /// </summary>
        public static NetworkPacket Make(int _eStatueType, int _iSlot, int _iNoteID)
        {
            C_AgreeStatueNote.data body = new C_AgreeStatueNote.data();
            body.eStatueType = _eStatueType;
            body.iSlot = _iSlot;
            body.iNoteID = _iNoteID;
            return NetworkPacket.Create(0x17, 0x20, body);
        }
    }
}
