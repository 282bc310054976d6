/*
 * Defines the protobuf-net message data with four optional scalars and one repeated field: a
 * GeneralErrorResult res (1), an int damage (2), a bool gotKiller (3), a FightPrize.data list
 * prizeList (4) and an int fightCD (5). Scalars equal to their defaults are not written, and
 * prizeList is emitted as one tagged entry per element, so an empty list adds nothing to the
 * output.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2g
{
    public class S_FightWorldBoss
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
            /// Encoded as a plain varint; a negative damage would occupy ten bytes because of sign
            /// extension, while 300 takes two.
            /// </summary>
            private int _damage = default(int);
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"damage", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int damage
            {
                get { return _damage; }
                set { _damage = value; }
            }
            private bool _gotKiller = default(bool);
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"gotKiller", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue(default(bool))]
            public bool gotKiller
            {
                get { return _gotKiller; }
                set { _gotKiller = value; }
            }
            /// <summary>
            /// Never null; protobuf-net appends decoded prizes to this same list instance, so
            /// reading into an object that already has prizes merges rather than replaces.
            /// </summary>
            private readonly global::System.Collections.Generic.List<core.FightPrize.data> _prizeList = new global::System.Collections.Generic.List<core.FightPrize.data>();
            [global::ProtoBuf.ProtoMember(4, Name=@"prizeList", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public global::System.Collections.Generic.List<core.FightPrize.data> prizeList
            {
                get { return _prizeList; }
            }
            /// <summary>
            /// Same encoding and default rule as damage: 0 is omitted.
            /// </summary>
            private int _fightCD = default(int);
            [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"fightCD", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int fightCD
            {
                get { return _fightCD; }
                set { _fightCD = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
