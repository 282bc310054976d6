/*
 * Carries a trial type id, a prize list, several score and reward counts, and outcome fields in a
 * protobuf-net contract. All scalars default to zero or false and are omitted at that value, while
 * the prize list grows by appending on read. Fields are matched by tag number only.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2g
{
    public class S_CommitTrialFight
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// Zero is both the initial value and the DefaultValue, so an id of 0 never reaches the
            /// wire.
            /// </summary>
            private int _trialTypeId = default(int);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"trialTypeId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int trialTypeId
            {
                get { return _trialTypeId; }
                set { _trialTypeId = value; }
            }
            /// <summary>
            /// Read-only and never null; reading into an instance that already holds prizes appends
            /// to them.
            /// </summary>
            private readonly global::System.Collections.Generic.List<core.FightPrize.data> _prizeList = new global::System.Collections.Generic.List<core.FightPrize.data>();
            [global::ProtoBuf.ProtoMember(2, Name=@"prizeList", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public global::System.Collections.Generic.List<core.FightPrize.data> prizeList
            {
                get { return _prizeList; }
            }
            private int _score = default(int);
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"score", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int score
            {
                get { return _score; }
                set { _score = value; }
            }
            /// <summary>
            /// This field, starReward and totalReward are set independently of one another.
            /// </summary>
            private int _scoreReward = default(int);
            [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"scoreReward", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int scoreReward
            {
                get { return _scoreReward; }
                set { _scoreReward = value; }
            }
            private int _starReward = default(int);
            [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"starReward", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int starReward
            {
                get { return _starReward; }
                set { _starReward = value; }
            }
            /// <summary>
            /// The setter does no arithmetic, so totalReward holds whatever the sender put in it,
            /// not a sum of the two reward fields above.
            /// </summary>
            private int _totalReward = default(int);
            [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"totalReward", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int totalReward
            {
                get { return _totalReward; }
                set { _totalReward = value; }
            }
            /// <summary>
            /// Only tag 7 identifies this field in binary; the Name string matters only to schema
            /// export and to lookups by property name.
            /// </summary>
            private bool _sucess = default(bool);
            [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"sucess", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue(default(bool))]
            public bool sucess
            {
                get { return _sucess; }
                set { _sucess = value; }
            }
            /// <summary>
            /// A plain int at tag 8 (key 0x40) that is omitted at zero.
            /// </summary>
            private int _res = default(int);
            [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"res", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int res
            {
                get { return _res; }
                set { _res = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
