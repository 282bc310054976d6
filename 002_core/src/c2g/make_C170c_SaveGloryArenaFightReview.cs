/*
 * Builds the 0x17/0x0c request from a fight id, a review object and a list of check entries. Make
 * stores the review reference, copies the check list into the body's own list, and passes the body
 * with the code bytes to NetworkPacket.Create.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2g
{
    public class C_SaveGloryArenaFightReview
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private long _fightID = default(long);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"fightID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(long))]
            public long fightID
            {
                get { return _fightID; }
                set { _fightID = value; }
            }
            /// <summary>
            /// The review is a nested message at tag 2, written with a length prefix. A null review
            /// is skipped when the body is serialized.
            /// </summary>
            private core.FightReviewInfo.data _review = null;
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"review", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue(null)]
            public core.FightReviewInfo.data review
            {
                get { return _review; }
                set { _review = value; }
            }
            /// <summary>
            /// Each check is written as its own tag-3 nested message, so an empty list writes none.
            /// </summary>
            private readonly global::System.Collections.Generic.List<core.FightCheck.data> _checks = new global::System.Collections.Generic.List<core.FightCheck.data>();
            [global::ProtoBuf.ProtoMember(3, Name=@"checks", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public global::System.Collections.Generic.List<core.FightCheck.data> checks
            {
                get { return _checks; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }

    public class make_C170c_SaveGloryArenaFightReview
    {
        public static NetworkPacket Make(long _fightID, core.FightReviewInfo.data _review, global::System.Collections.Generic.List<core.FightCheck.data> _checks)
        {
            C_SaveGloryArenaFightReview.data body = new C_SaveGloryArenaFightReview.data();
            body.fightID = _fightID;
            // The review object itself is stored, not a copy, so the body and the caller share it.
            body.review = _review;
            // A null list gives zero checks. Later edits to the caller's list do not reach the
            // body's list.
            if (_checks != null) body.checks.AddRange(_checks);
            return NetworkPacket.Create(0x17, 0x0c, body);
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
