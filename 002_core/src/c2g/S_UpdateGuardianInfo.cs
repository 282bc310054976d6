/*
 * Protobuf-net message for S_UpdateGuardianInfo: a repeated core.GuardianInfo.data list (field 1)
 * and a repeated list of long delSids (field 2). One message can carry both the entries and the
 * ids, in separate fields.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2g
{
    public class S_UpdateGuardianInfo
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// Both lists are readonly and pre-created, so neither is ever null. An empty list
            /// produces no bytes for its field.
            /// </summary>
            private readonly global::System.Collections.Generic.List<core.GuardianInfo.data> _guardianList = new global::System.Collections.Generic.List<core.GuardianInfo.data>();
            [global::ProtoBuf.ProtoMember(1, Name=@"guardianList", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public global::System.Collections.Generic.List<core.GuardianInfo.data> guardianList
            {
                get { return _guardianList; }
            }
            /// <summary>
            /// These longs are sent unpacked as TwosComplement varints, with one tag per id.
            /// </summary>
            private readonly global::System.Collections.Generic.List<long> _delSids = new global::System.Collections.Generic.List<long>();
            [global::ProtoBuf.ProtoMember(2, Name=@"delSids", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public global::System.Collections.Generic.List<long> delSids
            {
                get { return _delSids; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
