/*
 * A message with a result code, the defender's cid and sid, and a fight id, each an optional
 * protobuf field that protobuf-net reads and writes through the nested data class. The outer class
 * has no members of its own and only scopes data. Fields left at their zero default are not
 * written, and unrecognised fields met while reading are kept in the extension object.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2g
{
    public class S_BeginGloryArenaFight
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private core.ProtoEnum.WorldServerResult _result = default(core.ProtoEnum.WorldServerResult);
            /// <summary>
            /// The number 1 in ProtoMember, not the property name, identifies this field on the
            /// wire, so changing it breaks messages exchanged with the other side. TwosComplement
            /// writes the enum's integer as a plain varint, so a result of 3 becomes the bytes 0x08
            /// 0x03.
            /// </summary>
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(core.ProtoEnum.WorldServerResult))]
            public core.ProtoEnum.WorldServerResult result
            {
                get { return _result; }
                set { _result = value; }
            }
            private long _defenderCid = default(long);
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"defenderCid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(long))]
            public long defenderCid
            {
                get { return _defenderCid; }
                set { _defenderCid = value; }
            }
            private int _defenderSid = default(int);
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"defenderSid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int defenderSid
            {
                get { return _defenderSid; }
                set { _defenderSid = value; }
            }
            private long _fightId = default(long);
            /// <summary>
            /// A fightId of 300 goes out as key 0x20 followed by the varint 0xAC 0x02.
            /// </summary>
            [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"fightId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(long))]
            public long fightId
            {
                get { return _fightId; }
                set { _fightId = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
