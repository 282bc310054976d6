/*
 * Builds packet 0x05/0x51 for a trial fight. The body holds the type and difficulty, a result
 * code, time used, a score and a list of core.FightCheck.data checks. Make fills a new data
 * instance, copies the checks with AddRange because that property has no setter, and hands the
 * body to NetworkPacket.Create.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2g
{
    public class C_CommitTrialFight
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// This field is spelled trailType, while the entry request uses trialLevelType. The
            /// two messages are separate contracts, so only tag numbers matter on the wire.
            /// </summary>
            private int _trailType = default(int);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"trailType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int trailType
            {
                get { return _trailType; }
                set { _trailType = value; }
            }
            private int _trailDiffculty = default(int);
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"trailDiffculty", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int trailDiffculty
            {
                get { return _trailDiffculty; }
                set { _trailDiffculty = value; }
            }
            /// <summary>
            /// Fields 3 to 5 are plain ints that default to 0. A zero result, time or score is not
            /// written, so the receiver reads 0 whether it was sent or absent.
            /// </summary>
            private int _result = default(int);
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int result
            {
                get { return _result; }
                set { _result = value; }
            }
            private int _useTime = default(int);
            [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"useTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int useTime
            {
                get { return _useTime; }
                set { _useTime = value; }
            }
            private int _score = default(int);
            [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"score", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int score
            {
                get { return _score; }
                set { _score = value; }
            }
            /// <summary>
            /// The list is readonly and created with the object, so it is never null, and
            /// protobuf-net reads entries into this same list. Each check is written as a separate
            /// length-delimited field 6 record.
            /// </summary>
            private readonly global::System.Collections.Generic.List<core.FightCheck.data> _checks = new global::System.Collections.Generic.List<core.FightCheck.data>();
            [global::ProtoBuf.ProtoMember(6, Name=@"checks", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public global::System.Collections.Generic.List<core.FightCheck.data> checks
            {
                get { return _checks; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
    public class make_C0551_CommitTrialFight
    {
        /// <summary>
        /// _checks must not be null, because AddRange throws on null. An empty list simply writes
        /// no field 6.
        /// </summary>
        public static NetworkPacket Make(int _trailType, int _trailDiffculty, int _result, int _useTime, int _score, global::System.Collections.Generic.List<core.FightCheck.data> _checks)
        {
            C_CommitTrialFight.data body = new C_CommitTrialFight.data();
            body.trailType = _trailType;
            body.trailDiffculty = _trailDiffculty;
            body.result = _result;
            body.useTime = _useTime;
            body.score = _score;
            // Adds the caller's FightCheck objects by reference, not copies of them.
            body.checks.AddRange(_checks);
            return NetworkPacket.Create(0x05, 0x51, body);
        }
    }
}
