/*
 * Carries one int skill point count as a protobuf-net message under tag 1.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2g
{
    public class S_PlayerSkillPointChange
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// No DefaultValue attribute is given, so the initializer's 0 is the value held when
            /// tag 1 is missing. Positive counts are sent as a varint after header 0x08.
            /// </summary>
            private int _skillPoint = 0;
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"skillPoint", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int skillPoint
            {
                get { return _skillPoint; }
                set { _skillPoint = value; }
            }

            /// <summary>
            /// Stores unread tags so they are written back out, and is created on demand.
            /// </summary>
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
