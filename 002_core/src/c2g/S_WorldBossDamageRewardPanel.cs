/*
 * Carries a damage total and a repeated list of core.WorldBossRewardStatus.data messages under
 * tags 1 and 2 of the protobuf-net contract named data.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2g
{
    public class S_WorldBossDamageRewardPanel
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// damage is an int varint. A value of 0 is not written, so a missing tag 1 reads as 0.
            /// </summary>
            private int _damage = default(int);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"damage", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int damage
            {
                get { return _damage; }
                set { _damage = value; }
            }
            /// <summary>
            /// Readonly with no setter, so protobuf-net appends each decoded status here. Each
            /// element is written as its own tag-2 entry, and an empty list writes nothing.
            /// </summary>
            private readonly global::System.Collections.Generic.List<core.WorldBossRewardStatus.data> _status = new global::System.Collections.Generic.List<core.WorldBossRewardStatus.data>();
            [global::ProtoBuf.ProtoMember(2, Name=@"status", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public global::System.Collections.Generic.List<core.WorldBossRewardStatus.data> status
            {
                get { return _status; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
