/*
 * Builds a request with statueType as field 1 and slot as field 2, sent under the byte pair 0x17,
 * 0x18. Make creates the data body, copies both arguments into it, and returns whatever
 * NetworkPacket.Create builds from it.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2g
{
    public class C_QueryStatueNoteList
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private int _statueType = default(int);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"statueType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int statueType
            {
                get { return _statueType; }
                set { _statueType = value; }
            }
            private int _slot = default(int);
            /// <summary>
            /// Both members use TwosComplement, so each is a varint. A slot of 3 encodes as tag
            /// byte 0x10 followed by 0x03, while a slot of -1 takes ten bytes after the tag.
            /// </summary>
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"slot", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int slot
            {
                get { return _slot; }
                set { _slot = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }

    public class make_C1718_QueryStatueNoteList
    {
        public static NetworkPacket Make(int _statueType, int _slot)
        {
            // A new body is created on every call, so bodies built by separate calls never share
            // state.
            C_QueryStatueNoteList.data body = new C_QueryStatueNoteList.data();
            body.statueType = _statueType;
            body.slot = _slot;
            return NetworkPacket.Create(0x17, 0x18, body);
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
