/*
 * Protobuf-net message for S_UpdateFriendSendGiftInfo with two optional int counters,
 * todayTotalSend (field 1) and todayActivity (field 2).
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2g
{
    public class S_UpdateFriendSendGiftInfo
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// Both fields start at 0, which protobuf-net treats as the implicit default. A counter
            /// of 0 is omitted on write, and a reader also gets 0.
            /// </summary>
            private int _todayTotalSend = 0;
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"todayTotalSend", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int todayTotalSend
            {
                get { return _todayTotalSend; }
                set { _todayTotalSend = value; }
            }
            private int _todayActivity = 0;
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"todayActivity", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int todayActivity
            {
                get { return _todayActivity; }
                set { _todayActivity = value; }
            }

            /// <summary>
            /// Holds fields the reader did not recognise. GetExtensionObject creates this store on
            /// first request only when createIfMissing is true.
            /// </summary>
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
