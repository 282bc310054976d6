/*
 * Builds a request that names one note within a level: levelId as varint field 1 and noteId as
 * varint field 2. Make passes the body with 0x17 and 0x23 to NetworkPacket.Create.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2g
{
    public class C_AgreeLevelNote
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private int _levelId = 0;
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"levelId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int levelId
            {
                get { return _levelId; }
                set { _levelId = value; }
            }
            /// <summary>
            /// A noteId of 7 encodes as tag byte 0x10 followed by 0x07. Values of 128 and above
            /// need two or more varint bytes.
            /// </summary>
            private int _noteId = 0;
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"noteId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int noteId
            {
                get { return _noteId; }
                set { _noteId = value; }
            }

            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
    public class make_C1723_AgreeLevelNote
    {
        public static NetworkPacket Make(int _levelId, int _noteId)
        {
            // Both values are assigned before the body reaches NetworkPacket.Create, and Make
            // keeps no reference to the body afterwards.
            C_AgreeLevelNote.data body = new C_AgreeLevelNote.data();
            body.levelId = _levelId;
            body.noteId = _noteId;
            return NetworkPacket.Create(0x17, 0x23, body);
        }
    }
}
