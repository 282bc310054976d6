/*
 * Declares a protobuf-net message with an enum result code res and three integers, pvpCD, pveCD
 * and winTimes, as fields 1 to 4. Every field is an optional varint whose zero value equals its
 * DefaultValue. An instance with all four fields at zero therefore serializes to an empty message.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2g
{
    public class S_GuildFinals_ChallengeInfo
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private core.ProtoEnum.GeneralErrorResult _res = default(core.ProtoEnum.GeneralErrorResult);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"res", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(core.ProtoEnum.GeneralErrorResult))]
            public core.ProtoEnum.GeneralErrorResult res
            {
                get { return _res; }
                set { _res = value; }
            }
            /// <summary>
            /// This type fixes no unit or range. A value of 0 is omitted and decodes as 0, so the
            /// reader cannot tell zero apart from absent.
            /// </summary>
            private int _pvpCD = default(int);
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"pvpCD", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int pvpCD
            {
                get { return _pvpCD; }
                set { _pvpCD = value; }
            }
            private int _pveCD = default(int);
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"pveCD", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int pveCD
            {
                get { return _pveCD; }
                set { _pveCD = value; }
            }
            /// <summary>
            /// Under TwosComplement, a negative count takes ten bytes. A count of 5 is written as
            /// tag byte 0x20 followed by 0x05.
            /// </summary>
            private int _winTimes = default(int);
            [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"winTimes", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int winTimes
            {
                get { return _winTimes; }
                set { _winTimes = value; }
            }
            /// <summary>
            /// Holds unknown fields from newer senders so they are not lost on re-serialization.
            /// </summary>
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
