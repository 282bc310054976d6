/*
 * Carries one statue slot entry for protobuf-net with seven optional members numbered 1 to 7: slot
 * number, guild name, server id, vote count, fight power, player name and leader card value. Ints
 * default to 0 and strings to "", and each of these defaults is left out when writing. Unknown
 * fields go to the extension store.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace core
{
    public class DTStatueInfo
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// A slot of 0 is not written on the wire, so a receiver sees it the same as a message
            /// without a slot.
            /// </summary>
            private int _iSlot = default(int);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"iSlot", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int iSlot
            {
                get { return _iSlot; }
                set { _iSlot = value; }
            }
            private string _guildName = "";
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"guildName", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue("")]
            public string guildName
            {
                get { return _guildName; }
                set { _guildName = value; }
            }
            private int _serverId = default(int);
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"serverId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int serverId
            {
                get { return _serverId; }
                set { _serverId = value; }
            }
            /// <summary>
            /// voteNum and fightPower are 32-bit ints and cannot hold values past 2147483647. A
            /// negative value would take ten bytes under TwosComplement.
            /// </summary>
            private int _voteNum = default(int);
            [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"voteNum", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int voteNum
            {
                get { return _voteNum; }
                set { _voteNum = value; }
            }
            private int _fightPower = default(int);
            [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"fightPower", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int fightPower
            {
                get { return _fightPower; }
                set { _fightPower = value; }
            }
            /// <summary>
            /// DTStatueNote has a member of the same name, but the two classes share no code, and
            /// each carries its own copy.
            /// </summary>
            private string _playerName = "";
            [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"playerName", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue("")]
            public string playerName
            {
                get { return _playerName; }
                set { _playerName = value; }
            }
            private int _leaderCard = default(int);
            [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"leaderCard", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int leaderCard
            {
                get { return _leaderCard; }
                set { _leaderCard = value; }
            }
            /// <summary>
            /// Keeps field numbers above 7 so that a decoded statue entry can be re-serialized
            /// intact.
            /// </summary>
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
