/*
 * Describes a level-progress snapshot: a repeated list of core.LevelProgress.data entries under
 * tag 1 and three sweep-related scalars under tags 2 to 4, all mapped for protobuf-net. Unlike
 * most sibling contracts here, the scalars carry no DefaultValue attribute; their initialisers
 * alone give 0 and false as starting values.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2g
{
    public class S_LevelProgressList
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// Readonly and created with the object, so it is never null; protobuf-net adds decoded
            /// entries into it, and an absent tag 1 leaves it empty. With no setter, callers fill
            /// it through the getter.
            /// </summary>
            private readonly global::System.Collections.Generic.List<core.LevelProgress.data> _progressList = new global::System.Collections.Generic.List<core.LevelProgress.data>();
            [global::ProtoBuf.ProtoMember(1, Name=@"progressList", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public global::System.Collections.Generic.List<core.LevelProgress.data> progressList
            {
                get { return _progressList; }
            }
            /// <summary>
            /// Stays 0 when tag 2 is missing from the incoming bytes.
            /// </summary>
            private int _sweepAmount = 0;
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"sweepAmount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int sweepAmount
            {
                get { return _sweepAmount; }
                set { _sweepAmount = value; }
            }
            private int _freeSweepAmount = 0;
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"freeSweepAmount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int freeSweepAmount
            {
                get { return _freeSweepAmount; }
                set { _freeSweepAmount = value; }
            }
            /// <summary>
            /// Carried independently of the two counters; nothing in this class ties its value to
            /// sweepAmount or freeSweepAmount.
            /// </summary>
            private bool _unlimitedSweep = false;
            [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"unlimitedSweep", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public bool unlimitedSweep
            {
                get { return _unlimitedSweep; }
                set { _unlimitedSweep = value; }
            }

            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
