/*
 * Protobuf-net message for S_UpdateMail: a long sId (field 1) and a core.ProtoEnum.UpdateMailType
 * res (field 2), both optional.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2g
{
    public class S_UpdateMail
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// An sId of 0 equals the declared default and is not written, so the reader also gets
            /// 0.
            /// </summary>
            private long _sId = default(long);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"sId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(long))]
            public long sId
            {
                get { return _sId; }
                set { _sId = value; }
            }
            /// <summary>
            /// The enum defaults to its zero value and is skipped on write when equal to it. A
            /// reader therefore cannot tell the zero member from an unset res. Under TwosComplement
            /// the enum goes out as its underlying integer in varint form.
            /// </summary>
            private core.ProtoEnum.UpdateMailType _res = default(core.ProtoEnum.UpdateMailType);
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"res", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(core.ProtoEnum.UpdateMailType))]
            public core.ProtoEnum.UpdateMailType res
            {
                get { return _res; }
                set { _res = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
