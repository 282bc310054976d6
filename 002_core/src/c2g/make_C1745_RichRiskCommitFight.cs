/*
 * Packs one integer, result, into varint field 1 of a new body. Make passes the body with 0x17,
 * 0x45 to NetworkPacket.Create.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2g
{
    public class C_RichRiskCommitFight
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// A result of 0 matches the default and is omitted, so a body carrying 0 is
            /// byte-for-byte the same as one where result was never set. A result of 1 becomes tag
            /// 0x08 then 0x01.
            /// </summary>
            private int _result = default(int);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int result
            {
                get { return _result; }
                set { _result = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }

    public class make_C1745_RichRiskCommitFight
    {
        /// <summary>
        /// _result is copied in as given; any int, including negatives, is accepted.
        /// </summary>
        public static NetworkPacket Make(int _result)
        {
            C_RichRiskCommitFight.data body = new C_RichRiskCommitFight.data();
            body.result = _result;
            return NetworkPacket.Create(0x17, 0x45, body);
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
