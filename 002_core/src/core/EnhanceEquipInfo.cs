/*
 * Exchanges three optional varint ints at tags 1 to 3 through protobuf-net, all defaulting to 0
 * and omitted from the stream when 0.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace core
{
    public class EnhanceEquipInfo
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// Negative values are legal but cost ten varint bytes under TwosComplement, against
            /// one byte for 0 to 127; for example -1 encodes as ten bytes while 1 encodes as one.
            /// </summary>
            private int _result = default(int);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int result
            {
                get { return _result; }
                set { _result = value; }
            }
            private int _enhanceLevel = default(int);
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"enhanceLevel", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int enhanceLevel
            {
                get { return _enhanceLevel; }
                set { _enhanceLevel = value; }
            }
            /// <summary>
            /// Stored beside the member at tag 2 with no check linking the two; when both are 0
            /// neither is written, so an empty message decodes to both 0.
            /// </summary>
            private int _oldEnhanceLevel = default(int);
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"oldEnhanceLevel", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int oldEnhanceLevel
            {
                get { return _oldEnhanceLevel; }
                set { _oldEnhanceLevel = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
