/*
 * Defines the protobuf-net message S_RequireLevelReward.data, whose one field is a repeated list
 * of core.StageAwardInfo.data entries in field 1.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2g
{
    public class S_RequireLevelReward
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// Never null, as it is allocated with the instance and readonly. Decoding adds to it
            /// in wire order, so decoding into an instance that already has entries keeps them.
            /// </summary>
            private readonly global::System.Collections.Generic.List<core.StageAwardInfo.data> _rewardList = new global::System.Collections.Generic.List<core.StageAwardInfo.data>();
            [global::ProtoBuf.ProtoMember(1, Name=@"rewardList", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public global::System.Collections.Generic.List<core.StageAwardInfo.data> rewardList
            {
                get { return _rewardList; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
