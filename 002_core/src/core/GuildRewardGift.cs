/*
 * Defines a protobuf-net message, nested as data in the GuildRewardGift wrapper. It has five int
 * members, a name string, and two repeated lists of UniformItem.data under tags 6 and 7. The
 * scalar members declare DefaultValue, so zero ints and an empty name are skipped on write and
 * restored from the initializers on read. The lists are readonly and filled in place by the
 * deserializer, one element per length-prefixed entry.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace core
{
    public class GuildRewardGift
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private int _id = default(int);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int id
            {
                get { return _id; }
                set { _id = value; }
            }
            /// <summary>
            /// name declares DefaultValue(""), so an empty name costs no bytes. A non-empty name is
            /// written as key, length prefix, then UTF-8: "abc" becomes key 0x12, from (2 &lt;&lt;
            /// 3) | 2, then length 0x03, then three bytes.
            /// </summary>
            private string _name = "";
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue("")]
            public string name
            {
                get { return _name; }
                set { _name = value; }
            }
            private int _price = default(int);
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"price", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int price
            {
                get { return _price; }
                set { _price = value; }
            }
            private int _vip = default(int);
            [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"vip", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int vip
            {
                get { return _vip; }
                set { _vip = value; }
            }
            private int _status = default(int);
            [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"status", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int status
            {
                get { return _status; }
                set { _status = value; }
            }
            /// <summary>
            /// itemList and shareList hold the same element type but use different tags. Each
            /// element is written with its own key, so three items emit three tag-6 entries. The
            /// tag alone decides which list receives an element on read, so the two lists never
            /// mix.
            /// </summary>
            private readonly global::System.Collections.Generic.List<core.UniformItem.data> _itemList = new global::System.Collections.Generic.List<core.UniformItem.data>();
            [global::ProtoBuf.ProtoMember(6, Name=@"itemList", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public global::System.Collections.Generic.List<core.UniformItem.data> itemList
            {
                get { return _itemList; }
            }
            private readonly global::System.Collections.Generic.List<core.UniformItem.data> _shareList = new global::System.Collections.Generic.List<core.UniformItem.data>();
            [global::ProtoBuf.ProtoMember(7, Name=@"shareList", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public global::System.Collections.Generic.List<core.UniformItem.data> shareList
            {
                get { return _shareList; }
            }
            /// <summary>
            /// stage is declared after the lists but has tag 8. protobuf-net orders its output by
            /// tag number, so the bytes run from 1 to 8 regardless of declaration order.
            /// </summary>
            private int _stage = default(int);
            [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"stage", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int stage
            {
                get { return _stage; }
                set { _stage = value; }
            }
            /// <summary>
            /// Keeps undeclared tags across a read-then-write.
            /// </summary>
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
