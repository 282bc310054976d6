/*
 * Holds a ladder team as two lists of 64-bit ids, battle and reserve, in a protobuf-net message
 * named data. Each list is created once and never replaced; callers and the deserializer fill it
 * in place.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace core
{
    public class LadderTeam
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// The list is getter-only and readonly, so code adds to it or clears it rather than
            /// assigning a new one. Reading into an existing instance appends the decoded ids to
            /// whatever the list already holds.
            /// </summary>
            private readonly global::System.Collections.Generic.List<long> _battle = new global::System.Collections.Generic.List<long>();
            [global::ProtoBuf.ProtoMember(1, Name=@"battle", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public global::System.Collections.Generic.List<long> battle
            {
                get { return _battle; }
            }
            private readonly global::System.Collections.Generic.List<long> _reserve = new global::System.Collections.Generic.List<long>();
            [global::ProtoBuf.ProtoMember(2, Name=@"reserve", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public global::System.Collections.Generic.List<long> reserve
            {
                get { return _reserve; }
            }

            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
