/*
 * Wraps one core.TJArenaGift.data message as tag 1 of the protobuf-net contract named data.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2g
{
    public class S_UpdateTJArenaGift
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// Null by default. A null gift is simply not serialized, and a reply without tag 1
            /// leaves it null.
            /// </summary>
            private core.TJArenaGift.data _gift = null;
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"gift", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue(null)]
            public core.TJArenaGift.data gift
            {
                get { return _gift; }
                set { _gift = value; }
            }
            /// <summary>
            /// Created only when protobuf-net asks with createIfMissing true. It holds tags this
            /// class does not declare, so they survive a read and a rewrite.
            /// </summary>
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
