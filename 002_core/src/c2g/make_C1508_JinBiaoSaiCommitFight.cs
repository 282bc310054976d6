/*
 * Builds the 0x15, 0x08 request from three protobuf fields: an enum fightResult (field 1), a
 * repeated list of core.FightCheck.data items (field 2), and a nested core.FightReviewInfo.data
 * (field 3). Make sets the enum, copies the caller's list items into the body's own list, attaches
 * the review object, and passes the body to NetworkPacket.Create.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2g
{
    public class C_JinBiaoSaiCommitFight
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// The enum is written as its underlying integer value. Its default, the zero value,
            /// equals the DefaultValue and is left out.
            /// </summary>
            private core.ProtoEnum.FightResult _fightResult = default(core.ProtoEnum.FightResult);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"fightResult", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(core.ProtoEnum.FightResult))]
            public core.ProtoEnum.FightResult fightResult
            {
                get { return _fightResult; }
                set { _fightResult = value; }
            }
            /// <summary>
            /// Readonly and created with the object, so it is never null. Callers add to it instead
            /// of replacing it, and protobuf-net adds to this same list when reading. An empty list
            /// writes nothing for field 2.
            /// </summary>
            private readonly global::System.Collections.Generic.List<core.FightCheck.data> _checks = new global::System.Collections.Generic.List<core.FightCheck.data>();
            [global::ProtoBuf.ProtoMember(2, Name=@"checks", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public global::System.Collections.Generic.List<core.FightCheck.data> checks
            {
                get { return _checks; }
            }
            /// <summary>
            /// A nested message that is null by default. While it stays null, field 3 is absent
            /// from the encoded bytes.
            /// </summary>
            private core.FightReviewInfo.data _fightReview = null;
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"fightReview", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public core.FightReviewInfo.data fightReview
            {
                get { return _fightReview; }
                set { _fightReview = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }

    public class make_C1508_JinBiaoSaiCommitFight
    {
        /// <summary>
        /// AddRange copies the elements of _checks into the body's list, so later additions to the
        /// caller's list do not reach the packet. A null _checks makes AddRange throw
        /// ArgumentNullException before any packet is created.
        /// </summary>
        public static NetworkPacket Make(core.ProtoEnum.FightResult _fightResult, global::System.Collections.Generic.List<core.FightCheck.data> _checks, core.FightReviewInfo.data _fightReview)
        {
            C_JinBiaoSaiCommitFight.data body = new C_JinBiaoSaiCommitFight.data();
            body.fightResult = _fightResult;
            body.checks.AddRange(_checks);
            body.fightReview = _fightReview;
            return NetworkPacket.Create(0x15, 0x08, body);
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
