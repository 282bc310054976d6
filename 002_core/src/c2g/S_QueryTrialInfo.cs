/*
 * Defines a protobuf-net message that pairs a repeated list of core.TrialLevelInfo.data records
 * (tag 1) with one optional core.TrialHeroInfo.data record (tag 2); fields it does not recognize
 * are kept through the extension slot.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2g
{
    public class S_QueryTrialInfo
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// Read-only and created up front, so deserialization appends into it and an absent tag
            /// leaves it empty rather than null.
            /// </summary>
            private readonly global::System.Collections.Generic.List<core.TrialLevelInfo.data> _trialList = new global::System.Collections.Generic.List<core.TrialLevelInfo.data>();
            [global::ProtoBuf.ProtoMember(1, Name=@"trialList", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public global::System.Collections.Generic.List<core.TrialLevelInfo.data> trialList
            {
                get { return _trialList; }
            }
            /// <summary>
            /// Stays null when tag 2 is missing from the input, so readers must check it before
            /// use.
            /// </summary>
            private core.TrialHeroInfo.data _heroInfo = null;
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"heroInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public core.TrialHeroInfo.data heroInfo
            {
                get { return _heroInfo; }
                set { _heroInfo = value; }
            }

            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
