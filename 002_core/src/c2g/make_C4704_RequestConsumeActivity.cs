/*
 * Builds the 0x47, 0x04 packet carrying an int id. Make puts the argument into a fresh data body
 * and hands it to NetworkPacket.Create. The file re-enables the disabled warnings at its end.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2g
{
    public class C_RequestConsumeActivity
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private int _id = default(int);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int id
            {
                get { return _id; }
                set { _id = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }

    public class make_C4704_RequestConsumeActivity
    {
        public static NetworkPacket Make(int _id)
        {
            C_RequestConsumeActivity.data body = new C_RequestConsumeActivity.data();
            body.id = _id;
            return NetworkPacket.Create(0x47, 0x04, body);
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
