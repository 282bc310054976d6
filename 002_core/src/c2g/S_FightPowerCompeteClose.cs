/*
 * Describes a protobuf-net message named data with two optional booleans, over at field 1 and
 * isFirstTime at field 2; each is written as a one-byte varint after its tag, and the outer class
 * holds nothing but this nested type.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2g
{
    public class S_FightPowerCompeteClose
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private bool _over = default(bool);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"over", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue(default(bool))]
            public bool over
            {
                get { return _over; }
                set { _over = value; }
            }
            /// <summary>
            /// Both flags default to false and are then left off the wire, so a message with both
            /// false and no extension data has an empty payload.
            /// </summary>
            private bool _isFirstTime = default(bool);
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"isFirstTime", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue(default(bool))]
            public bool isFirstTime
            {
                get { return _isFirstTime; }
                set { _isFirstTime = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
