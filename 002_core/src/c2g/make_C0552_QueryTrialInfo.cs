/*
 * Builds packet 0x05/0x52, named for querying trial info, with one int, trialTypeId, at protobuf
 * field 1. Make sets it on a new data instance and passes the body to NetworkPacket.Create.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2g
{
    public class C_QueryTrialInfo
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// Unlike the other fields in this group, this one starts from a literal 0 and has no
            /// DefaultValue attribute on its property.
            /// </summary>
            private int _trialTypeId = 0;
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"trialTypeId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int trialTypeId
            {
                get { return _trialTypeId; }
                set { _trialTypeId = value; }
            }

            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
    public class make_C0552_QueryTrialInfo
    {
        public static NetworkPacket Make(int _trialTypeId)
        {
            C_QueryTrialInfo.data body = new C_QueryTrialInfo.data();
            body.trialTypeId = _trialTypeId;
            return NetworkPacket.Create(0x05, 0x52, body);
        }
    }
}
