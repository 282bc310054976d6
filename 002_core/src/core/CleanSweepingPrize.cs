/*
 * Carries one sweeping result as a protobuf-net message. It holds an int index at field 1 and a
 * repeated list of FightPrize.data sub-messages at field 2. Unrecognized fields are kept in the
 * extension store.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace core
{
    public class CleanSweepingPrize
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private int _sweepingIndex = default(int);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"sweepingIndex", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int sweepingIndex
            {
                get { return _sweepingIndex; }
                set { _sweepingIndex = value; }
            }
            /// <summary>
            /// The list is created once and has no setter, so protobuf-net fills it by adding each
            /// decoded element. Merging into an existing instance appends to what the list already
            /// holds. Each prize is written as its own length-delimited entry with tag 0x12, and an
            /// empty list writes nothing.
            /// </summary>
            private readonly global::System.Collections.Generic.List<core.FightPrize.data> _prizeList = new global::System.Collections.Generic.List<core.FightPrize.data>();
            [global::ProtoBuf.ProtoMember(2, Name=@"prizeList", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public global::System.Collections.Generic.List<core.FightPrize.data> prizeList
            {
                get { return _prizeList; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
