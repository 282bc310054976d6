/*
 * Builds the 0x13, 0x05 request with two protobuf fields: friendIDs, a string in field 1, and
 * count, an int in field 2. Make sets both on a new data object and hands it to
 * NetworkPacket.Create. The code does not tie count to the contents of friendIDs, so the caller
 * must supply a matching value.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2g
{
    public class C_FacebookInviteFriend
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// Starts as the empty string, which is also its DefaultValue. An empty or untouched
            /// friendIDs is therefore not written, and a receiver cannot tell it apart from a
            /// missing field.
            /// </summary>
            private string _friendIDs = "";
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"friendIDs", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue("")]
            public string friendIDs
            {
                get { return _friendIDs; }
                set { _friendIDs = value; }
            }
            /// <summary>
            /// Serialized as a varint when it is nonzero and omitted when it is 0. A count of 3
            /// costs one byte of value after the field tag.
            /// </summary>
            private int _count = default(int);
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"count", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int count
            {
                get { return _count; }
                set { _count = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }

    public class make_C1305_FacebookInviteFriend
    {
        public static NetworkPacket Make(string _friendIDs, int _count)
        {
            C_FacebookInviteFriend.data body = new C_FacebookInviteFriend.data();
            body.friendIDs = _friendIDs;
            body.count = _count;
            return NetworkPacket.Create(0x13, 0x05, body);
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
