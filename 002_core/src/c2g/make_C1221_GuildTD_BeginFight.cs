/*
 * Builds the request paired 0x12, 0x21, with a long id, a mine id and a second long id in tags 1
 * to 3. Each member also carries a DefaultValue attribute, and the three suppressed warnings are
 * restored after the namespace.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2g
{
    public class C_GuildTD_BeginFight
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// DefaultValue(default(long)) tells protobuf-net the default is 0. A 0 here is left
            /// out of the output, and a reader falls back to 0 as well.
            /// </summary>
            private long _cid = default(long);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"cid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(long))]
            public long cid
            {
                get { return _cid; }
                set { _cid = value; }
            }
            private int _mineId = default(int);
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"mineId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int mineId
            {
                get { return _mineId; }
                set { _mineId = value; }
            }
            /// <summary>
            /// The same rule applies: passing 0 writes no tag 3, so a 0 id and an absent one look
            /// the same to the receiver.
            /// </summary>
            private long _mercenarySid = default(long);
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"mercenarySid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(long))]
            public long mercenarySid
            {
                get { return _mercenarySid; }
                set { _mercenarySid = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }

    public class make_C1221_GuildTD_BeginFight
    {
        /// <summary>
        /// Two long parameters flank the int one, so swapping cid and mercenarySid still compiles
        /// and sends the ids in the wrong tags.
        /// </summary>
        public static NetworkPacket Make(long _cid, int _mineId, long _mercenarySid)
        {
            C_GuildTD_BeginFight.data body = new C_GuildTD_BeginFight.data();
            body.cid = _cid;
            body.mineId = _mineId;
            body.mercenarySid = _mercenarySid;
            return NetworkPacket.Create(0x12, 0x21, body);
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
