/*
 * Builds packet 0x05/0x25 for a finished boss fight. The body holds the boss sid and id, the
 * damage dealt, a bossHp value and a list of core.FightCheck.data entries. Make fills a new data
 * instance field by field and hands it to NetworkPacket.Create. The list is copied in with
 * AddRange because the checks property has no setter.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2g
{
    public class C_CommitBossFight
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// Field 1 defaults to 0 and is left out of the encoded body when 0, so a sid of 0
            /// can't be told apart from a missing one.
            /// </summary>
            private long _bossSid = default(long);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"bossSid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(long))]
            public long bossSid
            {
                get { return _bossSid; }
                set { _bossSid = value; }
            }
            private int _damage = default(int);
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"damage", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int damage
            {
                get { return _damage; }
                set { _damage = value; }
            }
            /// <summary>
            /// The list is readonly and created with the instance, so checks is never null. Callers
            /// add to it rather than replace it, and protobuf-net fills this same list when
            /// reading. Each entry is written as its own length-delimited field 3 record.
            /// </summary>
            private readonly global::System.Collections.Generic.List<core.FightCheck.data> _checks = new global::System.Collections.Generic.List<core.FightCheck.data>();
            [global::ProtoBuf.ProtoMember(3, Name=@"checks", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public global::System.Collections.Generic.List<core.FightCheck.data> checks
            {
                get { return _checks; }
            }
            /// <summary>
            /// Fields 4 and 5 follow the list by tag number. Tag numbers, not declaration order,
            /// decide the wire layout, so renumbering them changes what the receiver decodes.
            /// </summary>
            private int _bossId = default(int);
            [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"bossId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int bossId
            {
                get { return _bossId; }
                set { _bossId = value; }
            }
            private int _bossHp = default(int);
            [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"bossHp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int bossHp
            {
                get { return _bossHp; }
                set { _bossHp = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
    public class make_C0525_CommitBossFight
    {
        public static NetworkPacket Make(long _bossSid, int _damage, global::System.Collections.Generic.List<core.FightCheck.data> _checks, int _bossId, int _bossHp)
        {
            C_CommitBossFight.data body = new C_CommitBossFight.data();
            body.bossSid = _bossSid;
            body.damage = _damage;
            // AddRange throws ArgumentNullException if _checks is null. An empty list adds
            // nothing, and no field 3 is written.
            body.checks.AddRange(_checks);
            body.bossId = _bossId;
            body.bossHp = _bossHp;
            return NetworkPacket.Create(0x05, 0x25, body);
        }
    }
}
