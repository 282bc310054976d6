/*
 * Builds the message with two numbers: an int levelId as field 1 and a long mercenarySid as field
 * 2. Make sets both on a new body and passes it with codes 0x10 and 0xb5 to NetworkPacket.Create.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2g
{
    public class C_BeginFightGuildLevel
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private int _levelId = default(int);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"levelId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int levelId
            {
                get { return _levelId; }
                set { _levelId = value; }
            }
            /// <summary>
            /// A long, so values beyond the int range fit; as a varint it can take up to ten bytes.
            /// </summary>
            private long _mercenarySid = default(long);
            /// <summary>
            /// Both members carry a zero DefaultValue, so protobuf-net omits each one that is 0.
            /// For example, Make(7, 0) puts only field 1 on the wire, and the reader's mercenarySid
            /// stays 0.
            /// </summary>
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"mercenarySid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(long))]
            public long mercenarySid
            {
                get { return _mercenarySid; }
                set { _mercenarySid = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
    public class make_C10b5_BeginFightGuildLevel
    {
        public static NetworkPacket Make(int _levelId, long _mercenarySid)
        {
            C_BeginFightGuildLevel.data body = new C_BeginFightGuildLevel.data();
            body.levelId = _levelId;
            body.mercenarySid = _mercenarySid;
            return NetworkPacket.Create(0x10, 0xb5, body);
        }
    }
}
