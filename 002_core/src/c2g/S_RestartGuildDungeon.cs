/*
 * Defines the protobuf-net message S_RestartGuildDungeon.data, whose single field 1 holds a value
 * of the enum core.ProtoEnum.RestartGuildDungeon.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2g
{
    public class S_RestartGuildDungeon
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// The enum type shares its name with this message's outer class but is a separate type
            /// in core.ProtoEnum; its zero member is the default and is not written.
            /// </summary>
            private core.ProtoEnum.RestartGuildDungeon _result = default(core.ProtoEnum.RestartGuildDungeon);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(core.ProtoEnum.RestartGuildDungeon))]
            public core.ProtoEnum.RestartGuildDungeon result
            {
                get { return _result; }
                set { _result = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
