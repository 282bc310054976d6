/*
 * Builds packet 0x05/0x36, whose body is a single bool, isFight, at protobuf field 1. Make sets
 * the flag on a new data instance and passes it with the header pair to NetworkPacket.Create.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2g
{
    public class C_FriendFightNum
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private bool _isFight = default(bool);
            /// <summary>
            /// DataFormat.Default writes a bool as a varint 1 or 0. Since false is the declared
            /// default, a false flag is left out entirely and the receiver reads false.
            /// </summary>
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"isFight", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue(default(bool))]
            public bool isFight
            {
                get { return _isFight; }
                set { _isFight = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
    public class make_C0536_FriendFightNum
    {
        public static NetworkPacket Make(bool _isFight)
        {
            C_FriendFightNum.data body = new C_FriendFightNum.data();
            body.isFight = _isFight;
            return NetworkPacket.Create(0x05, 0x36, body);
        }
    }
}
