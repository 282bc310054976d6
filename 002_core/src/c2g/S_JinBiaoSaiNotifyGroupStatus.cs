/*
 * Defines a protobuf message of four integers: group number, status, end time and server time in
 * fields 1 to 4. Each is varint encoded with 0 as the default, and a field holding 0 is left off
 * the wire.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2g
{
    public class S_JinBiaoSaiNotifyGroupStatus
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private int _groupNo = default(int);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"groupNo", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int groupNo
            {
                get { return _groupNo; }
                set { _groupNo = value; }
            }
            /// <summary>
            /// This is field 2, as in the apply reply, while the fetch-reward message puts
            /// newStatus in field 1.
            /// </summary>
            private int _newStatus = default(int);
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"newStatus", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int newStatus
            {
                get { return _newStatus; }
                set { _newStatus = value; }
            }
            /// <summary>
            /// Plain int, not a date type; its unit is decided by whichever side sets it. Any value
            /// beyond int.MaxValue cannot be represented.
            /// </summary>
            private int _endTime = default(int);
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"endTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int endTime
            {
                get { return _endTime; }
                set { _endTime = value; }
            }
            /// <summary>
            /// Carried next to endTime in the same message, so a receiver gets both readings from
            /// one snapshot. A 0 here cannot be told apart from an absent field.
            /// </summary>
            private int _serverTime = default(int);
            [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"serverTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int serverTime
            {
                get { return _serverTime; }
                set { _serverTime = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
