/*
 * Builds the 0x02/0x48 request carrying one int, taskId, which Make copies onto a new body that
 * NetworkPacket.Create wraps.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2g
{
    public class C_PickUpTaskPrize
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private int _taskId = default(int);
            /// <summary>
            /// Field 1 is a varint, so taskId 120 encodes as 0x08 0x78. A value of 0 matches the
            /// DefaultValue and is omitted, and negative values take ten bytes.
            /// </summary>
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"taskId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int taskId
            {
                get { return _taskId; }
                set { _taskId = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }

    public class make_C0248_PickUpTaskPrize
    {
        public static NetworkPacket Make(int _taskId)
        {
            C_PickUpTaskPrize.data body = new C_PickUpTaskPrize.data();
            body.taskId = _taskId;
            // The class name C0248 maps to these ids: 0x02 and 0x48.
            return NetworkPacket.Create(0x02, 0x48, body);
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
