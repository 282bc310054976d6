/*
 * Builds the packet that sends eight lists in a single message: long ids for cards and equipment,
 * and then three pairs of int lists for card, equip and guardian chip ids and counts. Make copies
 * each argument into the body's list of the same name and passes the body to NetworkPacket.Create
 * with 0x03, 0x23. Every list is a repeated, unpacked field, tagged 1 to 8 in declaration order.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2g
{
    public class C_CardBatchSolve
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// Like every list in this class, this one is created with the object and only ever
            /// appended to, so serialization never meets a null list. An empty list adds nothing to
            /// the message.
            /// </summary>
            private readonly global::System.Collections.Generic.List<long> _cardSIDs = new global::System.Collections.Generic.List<long>();
            [global::ProtoBuf.ProtoMember(1, Name=@"cardSIDs", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public global::System.Collections.Generic.List<long> cardSIDs
            {
                get { return _cardSIDs; }
            }
            private readonly global::System.Collections.Generic.List<long> _equipSIDs = new global::System.Collections.Generic.List<long>();
            [global::ProtoBuf.ProtoMember(2, Name=@"equipSIDs", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public global::System.Collections.Generic.List<long> equipSIDs
            {
                get { return _equipSIDs; }
            }
            /// <summary>
            /// The chip ids and chip counts form separate fields, tagged 3 and 4 here and 5 to 8
            /// below. No code here ties their lengths together, so any pairing by index is left to
            /// whatever reads the message.
            /// </summary>
            private readonly global::System.Collections.Generic.List<int> _cardChipIds = new global::System.Collections.Generic.List<int>();
            [global::ProtoBuf.ProtoMember(3, Name=@"cardChipIds", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public global::System.Collections.Generic.List<int> cardChipIds
            {
                get { return _cardChipIds; }
            }
            private readonly global::System.Collections.Generic.List<int> _cardChipCounts = new global::System.Collections.Generic.List<int>();
            [global::ProtoBuf.ProtoMember(4, Name=@"cardChipCounts", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public global::System.Collections.Generic.List<int> cardChipCounts
            {
                get { return _cardChipCounts; }
            }
            private readonly global::System.Collections.Generic.List<int> _equipChipIds = new global::System.Collections.Generic.List<int>();
            [global::ProtoBuf.ProtoMember(5, Name=@"equipChipIds", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public global::System.Collections.Generic.List<int> equipChipIds
            {
                get { return _equipChipIds; }
            }
            private readonly global::System.Collections.Generic.List<int> _equipChipCounts = new global::System.Collections.Generic.List<int>();
            [global::ProtoBuf.ProtoMember(6, Name=@"equipChipCounts", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public global::System.Collections.Generic.List<int> equipChipCounts
            {
                get { return _equipChipCounts; }
            }
            private readonly global::System.Collections.Generic.List<int> _guardianChipIds = new global::System.Collections.Generic.List<int>();
            [global::ProtoBuf.ProtoMember(7, Name=@"guardianChipIds", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public global::System.Collections.Generic.List<int> guardianChipIds
            {
                get { return _guardianChipIds; }
            }
            private readonly global::System.Collections.Generic.List<int> _guardianChipCounts = new global::System.Collections.Generic.List<int>();
            [global::ProtoBuf.ProtoMember(8, Name=@"guardianChipCounts", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public global::System.Collections.Generic.List<int> guardianChipCounts
            {
                get { return _guardianChipCounts; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
    public class make_C0323_CardBatchSolve
    {
        /// <summary>
        /// All eight arguments are required: there are no null guards, so a null list stops Make
        /// with an ArgumentNullException before any packet is created. Callers with nothing to send
        /// for a field must pass an empty list.
        /// </summary>
        public static NetworkPacket Make(global::System.Collections.Generic.List<long> _cardSIDs, global::System.Collections.Generic.List<long> _equipSIDs, global::System.Collections.Generic.List<int> _cardChipIds, global::System.Collections.Generic.List<int> _cardChipCounts, global::System.Collections.Generic.List<int> _equipChipIds, global::System.Collections.Generic.List<int> _equipChipCounts, global::System.Collections.Generic.List<int> _guardianChipIds, global::System.Collections.Generic.List<int> _guardianChipCounts)
        {
            C_CardBatchSolve.data body = new C_CardBatchSolve.data();
            // Each AddRange copies elements in order, so the body keeps its own snapshot even if
            // the caller's lists change afterwards.
            body.cardSIDs.AddRange(_cardSIDs);
            body.equipSIDs.AddRange(_equipSIDs);
            body.cardChipIds.AddRange(_cardChipIds);
            body.cardChipCounts.AddRange(_cardChipCounts);
            body.equipChipIds.AddRange(_equipChipIds);
            body.equipChipCounts.AddRange(_equipChipCounts);
            body.guardianChipIds.AddRange(_guardianChipIds);
            body.guardianChipCounts.AddRange(_guardianChipCounts);
            // The body is handed over only after all eight lists are filled, so the packet always
            // reflects every argument.
            return NetworkPacket.Create(0x03, 0x23, body);
        }
    }
}
