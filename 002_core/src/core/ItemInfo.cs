/*
 * Defines the protobuf-net message core.ItemInfo.data, a single record with an item id, a count
 * and a gain time, sent as three optional varint fields numbered 1 to 3. Each property starts at
 * zero, and protobuf-net leaves out any field whose value equals its DefaultValue, so a count of 0
 * and a missing count look the same on the wire.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace core
{
    public class ItemInfo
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
            private int _count = default(int);
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"count", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int count
            {
                get { return _count; }
                set { _count = value; }
            }
            /// <summary>
            /// gainTimeS is a 64-bit varint. This type does not fix its unit or its epoch.
            /// </summary>
            private long _gainTimeS = default(long);
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"gainTimeS", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(long))]
            public long gainTimeS
            {
                get { return _gainTimeS; }
                set { _gainTimeS = value; }
            }
            /// <summary>
            /// Stores fields whose numbers this class does not declare, so unknown data survives a
            /// read and write cycle. GetExtensionObject(false) returns null until such data has
            /// been read.
            /// </summary>
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
