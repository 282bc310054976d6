/*
 * Carries a status record as a protobuf-net message with tags 1 to 7: four integer counters, two
 * lists of core.UniformItem.data, and one more counter. The serializer sets the scalar properties
 * directly. The two lists are get-only and are filled by adding elements to the instances created
 * here. Values are matched by tag number when read, so the declaration order of the members does
 * not define the wire layout.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace core
{
    public class FCStatus
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private int _collectId = default(int);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"collectId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int collectId
            {
                get { return _collectId; }
                set { _collectId = value; }
            }
            private int _status = default(int);
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"status", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int status
            {
                get { return _status; }
                set { _status = value; }
            }
            /// <summary>
            /// times and maxTimes travel as independent numbers. Nothing here keeps times within
            /// maxTimes, so any range check belongs to the code that uses them.
            /// </summary>
            private int _times = default(int);
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"times", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int times
            {
                get { return _times; }
                set { _times = value; }
            }
            private int _maxTimes = default(int);
            [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"maxTimes", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int maxTimes
            {
                get { return _maxTimes; }
                set { _maxTimes = value; }
            }
            /// <summary>
            /// The list is readonly and has no setter, so deserializing appends decoded items to
            /// it. Merging a second payload into the same object adds to the existing items rather
            /// than replacing them. Each element is its own length-delimited entry under tag 5, and
            /// an empty list writes nothing.
            /// </summary>
            private readonly global::System.Collections.Generic.List<core.UniformItem.data> _needItems = new global::System.Collections.Generic.List<core.UniformItem.data>();
            [global::ProtoBuf.ProtoMember(5, Name=@"needItems", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public global::System.Collections.Generic.List<core.UniformItem.data> needItems
            {
                get { return _needItems; }
            }
            private readonly global::System.Collections.Generic.List<core.UniformItem.data> _itemList = new global::System.Collections.Generic.List<core.UniformItem.data>();
            [global::ProtoBuf.ProtoMember(6, Name=@"itemList", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public global::System.Collections.Generic.List<core.UniformItem.data> itemList
            {
                get { return _itemList; }
            }
            /// <summary>
            /// remainTimes follows the two list tags at tag 7. A new field needs a fresh tag
            /// number, because reusing 1 to 7 would make existing payloads decode into the wrong
            /// property.
            /// </summary>
            private int _remainTimes = default(int);
            [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"remainTimes", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int remainTimes
            {
                get { return _remainTimes; }
                set { _remainTimes = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
