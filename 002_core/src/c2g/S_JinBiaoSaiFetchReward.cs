/*
 * Defines a protobuf message with an integer status in field 1 and two repeated integer reward
 * lists in fields 2 and 3. These are numbered differently from the auto-fight detail reply, which
 * carries lists of the same names in fields 3 and 4.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2g
{
    public class S_JinBiaoSaiFetchReward
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// Unlike the apply reply, status here is field 1 and there is no result code. A status
            /// of 0 is not written.
            /// </summary>
            private int _newStatus = default(int);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"newStatus", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int newStatus
            {
                get { return _newStatus; }
                set { _newStatus = value; }
            }
            /// <summary>
            /// Read-only and never null; each element goes out as its own tagged varint. Merging
            /// into an existing instance adds to what the list already holds.
            /// </summary>
            private readonly global::System.Collections.Generic.List<int> _joinReward = new global::System.Collections.Generic.List<int>();
            [global::ProtoBuf.ProtoMember(2, Name=@"joinReward", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public global::System.Collections.Generic.List<int> joinReward
            {
                get { return _joinReward; }
            }
            private readonly global::System.Collections.Generic.List<int> _rankReward = new global::System.Collections.Generic.List<int>();
            [global::ProtoBuf.ProtoMember(3, Name=@"rankReward", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public global::System.Collections.Generic.List<int> rankReward
            {
                get { return _rankReward; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
