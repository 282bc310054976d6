/*
 * Declares a protobuf-net message with an enum result code res, a long fightID, an int serverId
 * and a long playerId as fields 1 to 4, all optional varints. The same pairing of a long id with
 * an int server id appears in rankPlayer of the arena rank list message.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2g
{
    public class S_GuildFinals_BeginPVPFight
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private core.ProtoEnum.GeneralErrorResult _res = default(core.ProtoEnum.GeneralErrorResult);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"res", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(core.ProtoEnum.GeneralErrorResult))]
            public core.ProtoEnum.GeneralErrorResult res
            {
                get { return _res; }
                set { _res = value; }
            }
            /// <summary>
            /// Encoded as a long varint: an id of 0 is omitted, an id up to 127 fits in a single
            /// byte after tag 0x10, and a negative id costs ten bytes.
            /// </summary>
            private long _fightID = default(long);
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"fightID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(long))]
            public long fightID
            {
                get { return _fightID; }
                set { _fightID = value; }
            }
            private int _serverId = default(int);
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"serverId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int serverId
            {
                get { return _serverId; }
                set { _serverId = value; }
            }
            private long _playerId = default(long);
            /// <summary>
            /// Field 4 uses tag byte 0x20. Like fightID, it is a 64-bit varint, so it can hold
            /// values beyond the int range used by serverId.
            /// </summary>
            [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"playerId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(long))]
            public long playerId
            {
                get { return _playerId; }
                set { _playerId = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
