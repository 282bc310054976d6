/*
 * Builds the packet that sends a long sid, a list of further long ids and an int dustCount. Make
 * copies all three into a new body and calls NetworkPacket.Create with 0x03, 0x11. A zero sid or
 * zero dustCount is left off the wire because of their DefaultValue attributes.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2g
{
    public class C_CardRankUp
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private long _sid = default(long);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"sid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(long))]
            public long sid
            {
                get { return _sid; }
                set { _sid = value; }
            }
            private readonly global::System.Collections.Generic.List<long> _sidList = new global::System.Collections.Generic.List<long>();
            /// <summary>
            /// This is a repeated, unpacked field: every id becomes its own tag-2 entry in list
            /// order, and duplicates are sent as they are.
            /// </summary>
            [global::ProtoBuf.ProtoMember(2, Name=@"sidList", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public global::System.Collections.Generic.List<long> sidList
            {
                get { return _sidList; }
            }
            private int _dustCount = default(int);
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"dustCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int dustCount
            {
                get { return _dustCount; }
                set { _dustCount = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
    public class make_C0311_CardRankUp
    {
        public static NetworkPacket Make(long _sid, global::System.Collections.Generic.List<long> _sidList, int _dustCount)
        {
            C_CardRankUp.data body = new C_CardRankUp.data();
            body.sid = _sid;
            // There is no null check here, so a null _sidList makes AddRange throw
            // ArgumentNullException; pass an empty list to send no ids.
            body.sidList.AddRange(_sidList);
            body.dustCount = _dustCount;
            return NetworkPacket.Create(0x03, 0x11, body);
        }
    }
}
