/*
 * Defines the protobuf-net message data with two repeated FriendInfo.data lists, friendList at
 * field 1 and blackList at field 2, plus two int counters, todayActivity (3) and todayTotalSend
 * (4). The lists share their element type and differ only in field number on the wire.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2g
{
    public class S_FriendList
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// Get-only and never null; decoded entries are appended to the existing list.
            /// </summary>
            private readonly global::System.Collections.Generic.List<core.FriendInfo.data> _friendList = new global::System.Collections.Generic.List<core.FriendInfo.data>();
            [global::ProtoBuf.ProtoMember(1, Name=@"friendList", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public global::System.Collections.Generic.List<core.FriendInfo.data> friendList
            {
                get { return _friendList; }
            }
            private readonly global::System.Collections.Generic.List<core.FriendInfo.data> _blackList = new global::System.Collections.Generic.List<core.FriendInfo.data>();
            [global::ProtoBuf.ProtoMember(2, Name=@"blackList", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public global::System.Collections.Generic.List<core.FriendInfo.data> blackList
            {
                get { return _blackList; }
            }
            /// <summary>
            /// The counters have no DefaultValue attribute, so whether 0 is omitted is governed by
            /// the protobuf-net model's implicit-zero-default setting; either way a missing field
            /// reads back as the initializer 0.
            /// </summary>
            private int _todayActivity = 0;
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"todayActivity", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int todayActivity
            {
                get { return _todayActivity; }
                set { _todayActivity = value; }
            }
            private int _todayTotalSend = 0;
            [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"todayTotalSend", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int todayTotalSend
            {
                get { return _todayTotalSend; }
                set { _todayTotalSend = value; }
            }

            /// <summary>
            /// Holds unknown fields read from the wire.
            /// </summary>
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
