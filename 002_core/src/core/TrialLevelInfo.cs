/*
 * Describes a protobuf-net message for one trial level: a type id, an open flag, score and damage
 * values, usage counters and a repeated list of prize statuses, under fields 1 to 7. Scalars are
 * int32 varints except open, which is a bool varint. The list is the only member without a setter.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace core
{
    public class TrialLevelInfo
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private int _trialTypeId = 0;
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"trialTypeId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int trialTypeId
            {
                get { return _trialTypeId; }
                set { _trialTypeId = value; }
            }
            private bool _open = false;
            /// <summary>
            /// The bool is sent as varint 0 or 1 under key 10, so open = true encodes as 10 01.
            /// </summary>
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"open", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public bool open
            {
                get { return _open; }
                set { _open = value; }
            }
            private int _totalScore = 0;
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"totalScore", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int totalScore
            {
                get { return _totalScore; }
                set { _totalScore = value; }
            }
            /// <summary>
            /// The field is readonly and created with the object, so prizeStatusList is never null
            /// and callers fill it in place. Reading a message appends to whatever the list already
            /// holds.
            /// </summary>
            private readonly global::System.Collections.Generic.List<int> _prizeStatusList = new global::System.Collections.Generic.List<int>();
            /// <summary>
            /// Without IsPacked, each element gets its own key 0x20, so the list [1, 0, 2] is
            /// written as 20 01 20 00 20 02 rather than as one length-prefixed block.
            /// </summary>
            [global::ProtoBuf.ProtoMember(4, Name=@"prizeStatusList", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public global::System.Collections.Generic.List<int> prizeStatusList
            {
                get { return _prizeStatusList; }
            }
            private int _maxDamage = 0;
            [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"maxDamage", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int maxDamage
            {
                get { return _maxDamage; }
                set { _maxDamage = value; }
            }
            private int _usedTimes = 0;
            [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"usedTimes", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int usedTimes
            {
                get { return _usedTimes; }
                set { _usedTimes = value; }
            }
            private int _totalTimes = 0;
            [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"totalTimes", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int totalTimes
            {
                get { return _totalTimes; }
                set { _totalTimes = value; }
            }

            /// <summary>
            /// Holds fields numbered outside 1 to 7 that arrive while reading, so they are written
            /// back out unchanged.
            /// </summary>
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
