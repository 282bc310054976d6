/*
 * Builds the 0c10 request, which carries one activity number: Make sets activityId on a new data
 * body and passes the body with 0x0c, 0x10 to NetworkPacket.Create. The contract has a single
 * varint field numbered 1.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2g
{
    public class C_OpenActivityPanel
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// The initial 0 matches DefaultValue, so protobuf-net leaves the field out for a 0
            /// activityId.
            /// </summary>
            private int _activityId = default(int);
            /// <summary>
            /// Tag byte is 08 (field 1, varint), so activityId 12 is sent as 08 0C.
            /// </summary>
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"activityId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int activityId
            {
                get { return _activityId; }
                set { _activityId = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }

    public class make_C0c10_OpenActivityPanel
    {
        public static NetworkPacket Make(int _activityId)
        {
            C_OpenActivityPanel.data body = new C_OpenActivityPanel.data();
            // No range check is made here, so any int, including a negative one, is encoded.
            body.activityId = _activityId;
            return NetworkPacket.Create(0x0c, 0x10, body);
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
