/*
 * Describes a message in protobuf fields 1 to 8. It holds a group number, four integer lists named
 * elements, toSelect, dropItem and dropItemCount, a list of core.ElementActivityInfo.data, a list
 * of core.UniformItem.data named toSelectEx, and a useServerConfig flag. The list fields are
 * read-only instances that are filled in place on read. The two scalars are left off the wire at
 * their defaults.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2g
{
    public class S_QueryElemLevelInfo
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// group is an optional varint with tag 0x08, and a value of 0 is not written.
            /// </summary>
            private int _group = default(int);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"group", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int group
            {
                get { return _group; }
                set { _group = value; }
            }
            /// <summary>
            /// Integer lists here are sent unpacked, with one tag per value. An elements list
            /// holding 4 and 7 becomes 0x10 0x04 0x10 0x07.
            /// </summary>
            private readonly global::System.Collections.Generic.List<int> _elements = new global::System.Collections.Generic.List<int>();
            [global::ProtoBuf.ProtoMember(2, Name=@"elements", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public global::System.Collections.Generic.List<int> elements
            {
                get { return _elements; }
            }
            private readonly global::System.Collections.Generic.List<int> _toSelect = new global::System.Collections.Generic.List<int>();
            [global::ProtoBuf.ProtoMember(3, Name=@"toSelect", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public global::System.Collections.Generic.List<int> toSelect
            {
                get { return _toSelect; }
            }
            /// <summary>
            /// dropItem and dropItemCount are two separate lists, and nothing in this class keeps
            /// their lengths equal. A reader that pairs them by index must first check that both
            /// have the same count.
            /// </summary>
            private readonly global::System.Collections.Generic.List<int> _dropItem = new global::System.Collections.Generic.List<int>();
            [global::ProtoBuf.ProtoMember(4, Name=@"dropItem", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public global::System.Collections.Generic.List<int> dropItem
            {
                get { return _dropItem; }
            }
            private readonly global::System.Collections.Generic.List<int> _dropItemCount = new global::System.Collections.Generic.List<int>();
            [global::ProtoBuf.ProtoMember(5, Name=@"dropItemCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public global::System.Collections.Generic.List<int> dropItemCount
            {
                get { return _dropItemCount; }
            }
            /// <summary>
            /// activityInfo entries at field 6 are nested messages, each length-prefixed under tag
            /// 0x32.
            /// </summary>
            private readonly global::System.Collections.Generic.List<core.ElementActivityInfo.data> _activityInfo = new global::System.Collections.Generic.List<core.ElementActivityInfo.data>();
            [global::ProtoBuf.ProtoMember(6, Name=@"activityInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public global::System.Collections.Generic.List<core.ElementActivityInfo.data> activityInfo
            {
                get { return _activityInfo; }
            }
            /// <summary>
            /// toSelectEx at field 7 (tag 0x3A) holds core.UniformItem.data records, separate from
            /// the integer toSelect list at field 3. This class does not tie the two lists
            /// together.
            /// </summary>
            private readonly global::System.Collections.Generic.List<core.UniformItem.data> _toSelectEx = new global::System.Collections.Generic.List<core.UniformItem.data>();
            [global::ProtoBuf.ProtoMember(7, Name=@"toSelectEx", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public global::System.Collections.Generic.List<core.UniformItem.data> toSelectEx
            {
                get { return _toSelectEx; }
            }
            /// <summary>
            /// useServerConfig false is the default and is left out, so only true adds bytes: 0x40
            /// 0x01.
            /// </summary>
            private bool _useServerConfig = default(bool);
            [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"useServerConfig", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue(default(bool))]
            public bool useServerConfig
            {
                get { return _useServerConfig; }
                set { _useServerConfig = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
