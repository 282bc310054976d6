/*
 * Builds the request for a fate award list. Make fills three fields of a fresh protobuf body from
 * its arguments and passes the body to NetworkPacket.Create with the bytes 0x0c, 0xad. The
 * argument order matches tag order, so cardSid, refresh and first land on tags 1, 2 and 3.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2g
{
    public class C_RequestFateAwardList
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private long _cardSid = default(long);
            /// <summary>
            /// A long with TwosComplement goes out as a plain varint, so a negative cardSid such as
            /// -1 takes ten bytes. A cardSid of 0 equals the default and is left out.
            /// </summary>
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"cardSid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(long))]
            public long cardSid
            {
                get { return _cardSid; }
                set { _cardSid = value; }
            }
            private bool _refresh = default(bool);
            /// <summary>
            /// Both bools default to false, so only a true value reaches the wire. With both flags
            /// false and cardSid 0, the body is empty.
            /// </summary>
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"refresh", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue(default(bool))]
            public bool refresh
            {
                get { return _refresh; }
                set { _refresh = value; }
            }
            private bool _first = default(bool);
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"first", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue(default(bool))]
            public bool first
            {
                get { return _first; }
                set { _first = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }

    public class make_C0cad_RequestFateAwardList
    {
        /// <summary>
        /// The two bool arguments share a type, so the compiler cannot catch them swapped at a call
        /// site. The order here is refresh, then first.
        /// </summary>
        public static NetworkPacket Make(long _cardSid, bool _refresh, bool _first)
        {
            C_RequestFateAwardList.data body = new C_RequestFateAwardList.data();
            body.cardSid = _cardSid;
            body.refresh = _refresh;
            body.first = _first;
            return NetworkPacket.Create(0x0c, 0xad, body);
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
