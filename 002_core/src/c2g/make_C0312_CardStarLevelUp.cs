/*
 * Builds the packet that sends a long sid and a list of long ids named useID. Make fills a new
 * body with both and passes it to NetworkPacket.Create with 0x03, 0x12.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2g
{
    public class C_CardStarLevelUp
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
            /// <summary>
            /// The ids are written unpacked under tag 2 in the order they were added; an empty list
            /// adds nothing to the message.
            /// </summary>
            private readonly global::System.Collections.Generic.List<long> _useID = new global::System.Collections.Generic.List<long>();
            [global::ProtoBuf.ProtoMember(2, Name=@"useID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public global::System.Collections.Generic.List<long> useID
            {
                get { return _useID; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
    public class make_C0312_CardStarLevelUp
    {
        public static NetworkPacket Make(long _sid, global::System.Collections.Generic.List<long> _useID)
        {
            C_CardStarLevelUp.data body = new C_CardStarLevelUp.data();
            body.sid = _sid;
            // Unlike the makers that guard against null, this call throws ArgumentNullException
            // when _useID is null, so callers must pass at least an empty list.
            body.useID.AddRange(_useID);
            return NetworkPacket.Create(0x03, 0x12, body);
        }
    }
}
