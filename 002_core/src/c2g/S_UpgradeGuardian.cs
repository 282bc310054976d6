/*
 * Returns the outcome of a guardian upgrade as the protobuf-net contract named data. Six optional
 * varint fields carry the result, a type, the levels before and after, the current exp and
 * critPower, under tags 1 to 6. Any field equal to zero is omitted on write and comes back as zero
 * on read, so a sparse reply still fills every property.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2g
{
    public class S_UpgradeGuardian
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// Defaults to the enum's zero value. That value is never sent, so it is
            /// indistinguishable from a missing tag 1.
            /// </summary>
            private core.ProtoEnum.GeneralErrorResult _result = default(core.ProtoEnum.GeneralErrorResult);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(core.ProtoEnum.GeneralErrorResult))]
            public core.ProtoEnum.GeneralErrorResult result
            {
                get { return _result; }
                set { _result = value; }
            }
            /// <summary>
            /// type is a bare int rather than an enum, so any value is written and read without
            /// range checks. A type of 0 is not sent.
            /// </summary>
            private int _type = default(int);
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int type
            {
                get { return _type; }
                set { _type = value; }
            }
            /// <summary>
            /// preLevel and nowLevel are independent tags 3 and 4. Nothing here ties them together,
            /// so nowLevel may equal or be below preLevel as far as this class is concerned.
            /// </summary>
            private int _preLevel = default(int);
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"preLevel", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int preLevel
            {
                get { return _preLevel; }
                set { _preLevel = value; }
            }
            /// <summary>
            /// A nowLevel of 0 is omitted from the wire, just like preLevel.
            /// </summary>
            private int _nowLevel = default(int);
            [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"nowLevel", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int nowLevel
            {
                get { return _nowLevel; }
                set { _nowLevel = value; }
            }
            /// <summary>
            /// nowExp is an int varint. A negative value would take ten bytes, and 0 is dropped.
            /// </summary>
            private int _nowExp = default(int);
            [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"nowExp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int nowExp
            {
                get { return _nowExp; }
                set { _nowExp = value; }
            }
            /// <summary>
            /// critPower defaults to 0 and is only written when nonzero.
            /// </summary>
            private int _critPower = default(int);
            [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"critPower", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int critPower
            {
                get { return _critPower; }
                set { _critPower = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
