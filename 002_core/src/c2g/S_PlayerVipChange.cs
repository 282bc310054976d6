/*
 * Carries a vip level and a vip experience amount as two optional int varints in a protobuf-net
 * message.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2g
{
    public class S_PlayerVipChange
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// Relies on its 0 initializer when tag 1 is absent. A level of 3, for example, is sent
            /// as 0x08 0x03.
            /// </summary>
            private int _vipLevel = 0;
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"vipLevel", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int vipLevel
            {
                get { return _vipLevel; }
                set { _vipLevel = value; }
            }
            /// <summary>
            /// Tag 2 gives header byte 0x10. For example, 200 is sent as 0x10 0xC8 0x01, because
            /// 200 needs two varint bytes.
            /// </summary>
            private int _vipExp = 0;
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"vipExp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int vipExp
            {
                get { return _vipExp; }
                set { _vipExp = value; }
            }

            /// <summary>
            /// Keeps unknown fields across a read and re-write, and is created lazily.
            /// </summary>
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
