/*
 * Builds the client request for donating to a guild building. Make fills a protobuf-net contract
 * with a building type, a donation type and a list of items, then passes it to
 * NetworkPacket.Create with the pair 0x12, 0x01, the same digits that appear in the class name.
 * The nested data class only fixes the message shape. A reader of the bytes matches the tag
 * numbers 1 to 3 on its members, not the property names, so those numbers have to stay as they
 * are.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2g
{
    public class C_GuildBuilding_Donate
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
            private int _donateType = 0;
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"donateType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int donateType
            {
                get { return _donateType; }
                set { _donateType = value; }
            }
            /// <summary>
            /// Get-only and created with the object, so Make and protobuf-net both add to this one
            /// list rather than replace it. When the list is empty, nothing is written for tag 3.
            /// </summary>
            private readonly global::System.Collections.Generic.List<core.UniformItem.data> _items = new global::System.Collections.Generic.List<core.UniformItem.data>();
            [global::ProtoBuf.ProtoMember(3, Name=@"items", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public global::System.Collections.Generic.List<core.UniformItem.data> items
            {
                get { return _items; }
            }

            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
    public class make_C1201_GuildBuilding_Donate
    {
        public static NetworkPacket Make(int _buildingType, int _donateType, global::System.Collections.Generic.List<core.UniformItem.data> _items)
        {
            C_GuildBuilding_Donate.data body = new C_GuildBuilding_Donate.data();
            body.buildingType = _buildingType;
            body.donateType = _donateType;
            // AddRange copies the caller's entries into the body's own list, so later changes to
            // the caller's list do not reach the body. Passing null throws ArgumentNullException.
            body.items.AddRange(_items);
            return NetworkPacket.Create(0x12, 0x01, body);
        }
    }
}
