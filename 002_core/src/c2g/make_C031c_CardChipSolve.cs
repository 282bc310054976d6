/*
 * Builds the packet that sends two int lists, chipIds and chipCounts. Make copies both into a new
 * body and calls NetworkPacket.Create with 0x03, 0x1c. Nothing here checks that the two lists have
 * the same length.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2g
{
    public class C_CardChipSolve
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private readonly global::System.Collections.Generic.List<int> _chipIds = new global::System.Collections.Generic.List<int>();
            [global::ProtoBuf.ProtoMember(1, Name=@"chipIds", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public global::System.Collections.Generic.List<int> chipIds
            {
                get { return _chipIds; }
            }
            /// <summary>
            /// The counts go under tag 2 as separate entries in insertion order, so a receiver can
            /// only line them up with the tag-1 ids by position.
            /// </summary>
            private readonly global::System.Collections.Generic.List<int> _chipCounts = new global::System.Collections.Generic.List<int>();
            [global::ProtoBuf.ProtoMember(2, Name=@"chipCounts", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public global::System.Collections.Generic.List<int> chipCounts
            {
                get { return _chipCounts; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
    public class make_C031c_CardChipSolve
    {
        public static NetworkPacket Make(global::System.Collections.Generic.List<int> _chipIds, global::System.Collections.Generic.List<int> _chipCounts)
        {
            C_CardChipSolve.data body = new C_CardChipSolve.data();
            // Both lists must be non-null, since AddRange throws on null. Copying keeps the body
            // independent of later edits to the arguments.
            body.chipIds.AddRange(_chipIds);
            body.chipCounts.AddRange(_chipCounts);
            return NetworkPacket.Create(0x03, 0x1c, body);
        }
    }
}
