/*
 * Returns whether a wash was accepted as the protobuf-net contract named data. It carries a bool
 * succ and a long sid under tags 1 and 2.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2g
{
    public class S_WashEquipAccept
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// False is the default and is never sent, so an absent tag 1 reads as succ false.
            /// </summary>
            private bool _succ = default(bool);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"succ", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue(default(bool))]
            public bool succ
            {
                get { return _succ; }
                set { _succ = value; }
            }
            /// <summary>
            /// sid is omitted when 0 and encoded as a varint otherwise.
            /// </summary>
            private long _sid = default(long);
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"sid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(long))]
            public long sid
            {
                get { return _sid; }
                set { _sid = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
