/*
 * Defines a protobuf-net message carrying one integer and a list of integers, and a static factory
 * that copies caller values into a fresh instance and hands it to NetworkPacket.Create under the
 * code pair 0x05, 0x53.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2g
{
    public class C_PickUpTrialScorePrize
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private int _trialTypeId = 0;
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"trialTypeId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int trialTypeId
            {
                get { return _trialTypeId; }
                set { _trialTypeId = value; }
            }
            /// <summary>
            /// The list is read-only and created here, so callers and protobuf-net fill it in
            /// place; without IsPacked each entry goes out as its own tagged field.
            /// </summary>
            private readonly global::System.Collections.Generic.List<int> _trialScoreId = new global::System.Collections.Generic.List<int>();
            [global::ProtoBuf.ProtoMember(2, Name=@"trialScoreId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public global::System.Collections.Generic.List<int> trialScoreId
            {
                get { return _trialScoreId; }
            }

            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
    public class make_C0553_PickUpTrialScorePrize
    {
        public static NetworkPacket Make(int _trialTypeId, global::System.Collections.Generic.List<int> _trialScoreId)
        {
            C_PickUpTrialScorePrize.data body = new C_PickUpTrialScorePrize.data();
            body.trialTypeId = _trialTypeId;
            // AddRange copies the caller's entries, so later edits to that list do not reach the
            // body; a null list throws ArgumentNullException.
            body.trialScoreId.AddRange(_trialScoreId);
            return NetworkPacket.Create(0x05, 0x53, body);
        }
    }
}
