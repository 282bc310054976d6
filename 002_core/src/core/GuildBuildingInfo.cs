/*
 * Holds one guild building entry for protobuf-net: a building type, a reference id and a 64-bit
 * donation total under tags 1 to 3. Any other tags in a payload end up in the extension store.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace core
{
    public class GuildBuildingInfo
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private int _buildingType = 0;
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"buildingType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int buildingType
            {
                get { return _buildingType; }
                set { _buildingType = value; }
            }
            private int _refId = 0;
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"refId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int refId
            {
                get { return _refId; }
                set { _refId = value; }
            }
            /// <summary>
            /// donate is a long, so totals beyond the int range are kept. Its varint size grows
            /// with the value, and 0 reads back the same whether it was written or absent.
            /// </summary>
            private long _donate = 0;
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"donate", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public long donate
            {
                get { return _donate; }
                set { _donate = value; }
            }

            /// <summary>
            /// Stores fields with unknown tags so a read-then-write round trip keeps them.
            /// </summary>
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
