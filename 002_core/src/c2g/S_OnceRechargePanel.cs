/*
 * Carries a panel payload as a protobuf-net contract with two fields: one optional activity info
 * object under tag 1 and a repeated list of award entries under tag 2. The outer class only wraps
 * the nested data class, which protobuf-net writes and fills when reading.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2g
{
    public class S_OnceRechargePanel
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// Stays null until it is set or read from the wire. A null reference is not written,
            /// so a reader that finds no tag 1 keeps info as null.
            /// </summary>
            private core.ORActivityInfo.data _info = null;
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"info", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue(null)]
            public core.ORActivityInfo.data info
            {
                get { return _info; }
                set { _info = value; }
            }
            /// <summary>
            /// Readonly and created up front, so awardList is never null. protobuf-net adds each
            /// decoded entry to this existing list. Each entry is written as a length-prefixed
            /// message behind header byte 0x12 (tag 2, wire type 2), and an empty list writes
            /// nothing.
            /// </summary>
            private readonly global::System.Collections.Generic.List<core.ORActivityAward.data> _awardList = new global::System.Collections.Generic.List<core.ORActivityAward.data>();
            [global::ProtoBuf.ProtoMember(2, Name=@"awardList", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public global::System.Collections.Generic.List<core.ORActivityAward.data> awardList
            {
                get { return _awardList; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
