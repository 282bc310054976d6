/*
 * Declares a protobuf-net message with a GeneralErrorResult code as field 1 and a list of
 * core.GuildBuildingInfo.data entries as field 2. The list is never null because it is created
 * with the object. A zero result code and an empty list both leave nothing on the wire.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2g
{
    public class S_GuildBuildingInfo
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private core.ProtoEnum.GeneralErrorResult _result = default(core.ProtoEnum.GeneralErrorResult);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(core.ProtoEnum.GeneralErrorResult))]
            public core.ProtoEnum.GeneralErrorResult result
            {
                get { return _result; }
                set { _result = value; }
            }
            /// <summary>
            /// Each building is its own length-delimited record with tag byte 0x12. Merging into an
            /// existing instance appends to the entries already present.
            /// </summary>
            private readonly global::System.Collections.Generic.List<core.GuildBuildingInfo.data> _buildingList = new global::System.Collections.Generic.List<core.GuildBuildingInfo.data>();
            [global::ProtoBuf.ProtoMember(2, Name=@"buildingList", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public global::System.Collections.Generic.List<core.GuildBuildingInfo.data> buildingList
            {
                get { return _buildingList; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
