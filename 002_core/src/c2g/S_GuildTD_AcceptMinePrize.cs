/*
 * Defines the protobuf-net contract S_GuildTD_AcceptMinePrize.data: an integer result in field 1,
 * a repeated list of core.UniformItem.data prizes in field 2, and a mine identifier in field 3.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2g
{
    public class S_GuildTD_AcceptMinePrize
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// An int status, not a ProtoEnum. Because of DefaultValue, 0 is never written, and a
            /// missing field 1 decodes as 0.
            /// </summary>
            private int _result = default(int);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int result
            {
                get { return _result; }
                set { _result = value; }
            }
            /// <summary>
            /// Pre-created and get-only. Decoding appends one core.UniformItem.data per field 2
            /// entry, and an empty list means no field 2 entries were sent.
            /// </summary>
            private readonly global::System.Collections.Generic.List<core.UniformItem.data> _prize = new global::System.Collections.Generic.List<core.UniformItem.data>();
            [global::ProtoBuf.ProtoMember(2, Name=@"prize", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public global::System.Collections.Generic.List<core.UniformItem.data> prize
            {
                get { return _prize; }
            }
            /// <summary>
            /// Field 3, initialised to 0. It is a varint, so small positive ids take one or two
            /// bytes and negative ones take ten.
            /// </summary>
            private int _mineId = 0;
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"mineId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int mineId
            {
                get { return _mineId; }
                set { _mineId = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
