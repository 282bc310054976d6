/*
 * Defines the protobuf-net body nested in S_GuildTD_QueryDefenceRecordDetail. It carries one
 * optional core.FightReviewInfo.data sub-message in field 1 and no result code.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2g
{
    public class S_GuildTD_QueryDefenceRecordDetail
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// Starts null and is written only when set, as a length-delimited record with key byte
            /// 10. A reply without it decodes to null, so callers check before use.
            /// </summary>
            private core.FightReviewInfo.data _fightDetail = null;
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"fightDetail", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public core.FightReviewInfo.data fightDetail
            {
                get { return _fightDetail; }
                set { _fightDetail = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
