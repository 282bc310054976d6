/*
 * Defines a protobuf message carrying a group number and two winner identifiers, one 64-bit in
 * field 2 and one 32-bit in field 3, all varint encoded.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2g
{
    public class S_JinBiaoSaiNotifyFightResult
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// Group number in field 1, skipped on write when it is 0.
            /// </summary>
            private int _groupNo = default(int);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"groupNo", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int groupNo
            {
                get { return _groupNo; }
                set { _groupNo = value; }
            }
            /// <summary>
            /// Held as long, so values beyond int range survive. Keep the receiving code on long as
            /// well, since narrowing to int would truncate them.
            /// </summary>
            private long _winCid = default(long);
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"winCid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(long))]
            public long winCid
            {
                get { return _winCid; }
                set { _winCid = value; }
            }
            /// <summary>
            /// Only 32 bits, unlike winCid. A 0 here is not serialized and reads back the same as a
            /// missing field.
            /// </summary>
            private int _winSid = default(int);
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"winSid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int winSid
            {
                get { return _winSid; }
                set { _winSid = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
