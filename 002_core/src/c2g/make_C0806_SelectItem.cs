/*
 * Builds the request with header bytes 0x08, 0x06, carrying an item id, a list of int selections
 * and a selection number. Make copies the caller's list into the body's own list and sets the two
 * scalar fields before passing the body to NetworkPacket.Create.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2g
{
    public class C_SelectItem
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private int _itemId = default(int);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"itemId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int itemId
            {
                get { return _itemId; }
                set { _itemId = value; }
            }
            /// <summary>
            /// The list is readonly and has no setter, so it is filled in place. protobuf-net
            /// writes each element under tag 2 with its own tag, since IsPacked is not set, and an
            /// empty list writes nothing.
            /// </summary>
            private readonly global::System.Collections.Generic.List<int> _selectList = new global::System.Collections.Generic.List<int>();
            [global::ProtoBuf.ProtoMember(2, Name=@"selectList", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public global::System.Collections.Generic.List<int> selectList
            {
                get { return _selectList; }
            }
            private int _selectNum = default(int);
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"selectNum", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int selectNum
            {
                get { return _selectNum; }
                set { _selectNum = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }

    public class make_C0806_SelectItem
    {
        public static NetworkPacket Make(int _itemId, global::System.Collections.Generic.List<int> _selectList, int _selectNum)
        {
            C_SelectItem.data body = new C_SelectItem.data();
            body.itemId = _itemId;
            // A null list is skipped, which gives the same empty field as an empty list. AddRange
            // copies the elements, so later edits to the caller's list do not reach this body, and
            // duplicates are kept.
            if (_selectList != null) body.selectList.AddRange(_selectList);
            body.selectNum = _selectNum;
            return NetworkPacket.Create(0x08, 0x06, body);
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
