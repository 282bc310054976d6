/*
 * Defines core.LadderFightRecordInfo.data, a fight record that embeds two
 * core.LadderPlayerInfo.data messages, attacker and defender, as length-prefixed sub-messages. It
 * also holds a 64-bit fightId, a list of per-round result ints, a round count and a 32-bit save
 * time. Unlike the other types here, its members have no DefaultValue attributes and are
 * initialised with literal 0 or null.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace core
{
    public class LadderFightRecordInfo
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private long _fightId = 0;
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"fightId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public long fightId
            {
                get { return _fightId; }
                set { _fightId = value; }
            }
            /// <summary>
            /// Starts null and stays null when the field is absent from the input. A null value is
            /// not written, so code reading attacker or defender must null-check before touching
            /// nested fields.
            /// </summary>
            private core.LadderPlayerInfo.data _attacker = null;
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"attacker", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public core.LadderPlayerInfo.data attacker
            {
                get { return _attacker; }
                set { _attacker = value; }
            }
            private core.LadderPlayerInfo.data _defender = null;
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"defender", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public core.LadderPlayerInfo.data defender
            {
                get { return _defender; }
                set { _defender = value; }
            }
            /// <summary>
            /// roundAmount is stored separately from roundResult.Count, and nothing keeps them
            /// equal. For example, roundAmount 3 with two results is still a valid message. The
            /// list is readonly and appended to on read.
            /// </summary>
            private readonly global::System.Collections.Generic.List<int> _roundResult = new global::System.Collections.Generic.List<int>();
            [global::ProtoBuf.ProtoMember(4, Name=@"roundResult", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public global::System.Collections.Generic.List<int> roundResult
            {
                get { return _roundResult; }
            }
            private int _roundAmount = 0;
            [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"roundAmount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int roundAmount
            {
                get { return _roundAmount; }
                set { _roundAmount = value; }
            }
            /// <summary>
            /// saveTime is a 32-bit int, while fightId is a 64-bit long.
            /// </summary>
            private int _saveTime = 0;
            [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"saveTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int saveTime
            {
                get { return _saveTime; }
                set { _saveTime = value; }
            }

            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
