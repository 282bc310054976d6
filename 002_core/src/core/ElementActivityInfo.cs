/*
 * Carries three repeated int lists at tags 1 to 3, followed by three optional int scalars at tags
 * 4 to 6, for protobuf-net. The lists are readonly and exposed only through getters, so callers
 * fill them with Add or Clear rather than assigning new lists, and the serializer fills them the
 * same way when decoding.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace core
{
    public class ElementActivityInfo
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// No IsPacked is set, so each element is written with its own key: a list of 3, 7, 9
            /// becomes three pairs of key byte 8 and one value byte, six bytes in all, and any
            /// negative entry takes ten bytes under TwosComplement.
            /// </summary>
            private readonly global::System.Collections.Generic.List<int> _easyReward = new global::System.Collections.Generic.List<int>();
            [global::ProtoBuf.ProtoMember(1, Name=@"easyReward", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public global::System.Collections.Generic.List<int> easyReward
            {
                get { return _easyReward; }
            }
            private readonly global::System.Collections.Generic.List<int> _normalReward = new global::System.Collections.Generic.List<int>();
            [global::ProtoBuf.ProtoMember(2, Name=@"normalReward", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public global::System.Collections.Generic.List<int> normalReward
            {
                get { return _normalReward; }
            }
            private readonly global::System.Collections.Generic.List<int> _hardReward = new global::System.Collections.Generic.List<int>();
            [global::ProtoBuf.ProtoMember(3, Name=@"hardReward", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public global::System.Collections.Generic.List<int> hardReward
            {
                get { return _hardReward; }
            }
            /// <summary>
            /// The scalars after the lists keep their own tag numbers, so declaration order has no
            /// effect on the wire; the tag alone ties each value to its property.
            /// </summary>
            private int _type = default(int);
            [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int type
            {
                get { return _type; }
                set { _type = value; }
            }
            private int _activity = default(int);
            [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"activity", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int activity
            {
                get { return _activity; }
                set { _activity = value; }
            }
            private int _challengeTime = default(int);
            [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"challengeTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int challengeTime
            {
                get { return _challengeTime; }
                set { _challengeTime = value; }
            }
            /// <summary>
            /// Holds undeclared fields read from the stream so they can be written back unchanged.
            /// </summary>
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
