/*
 * Builds a request that holds a list of core.Puzzle.PuzzleItem objects. Make appends the caller's
 * items to the body's linkedPuzzles and sends the body with 0x17, 0x61 via NetworkPacket.Create.
 * Each item goes out as a length-prefixed sub-message in repeated field 1.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2g
{
    public class C_Puzzle_Link
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// Read-only and created together with the body, so it is never null; protobuf-net adds
            /// decoded items through the getter.
            /// </summary>
            private readonly global::System.Collections.Generic.List<core.Puzzle.PuzzleItem> _linkedPuzzles = new global::System.Collections.Generic.List<core.Puzzle.PuzzleItem>();
            [global::ProtoBuf.ProtoMember(1, Name=@"linkedPuzzles", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public global::System.Collections.Generic.List<core.Puzzle.PuzzleItem> linkedPuzzles
            {
                get { return _linkedPuzzles; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }

    public class make_C1761_Puzzle_Link
    {
        public static NetworkPacket Make(global::System.Collections.Generic.List<core.Puzzle.PuzzleItem> _linkedPuzzles)
        {
            C_Puzzle_Link.data body = new C_Puzzle_Link.data();
            // AddRange copies references, not the items themselves. If the body is serialized
            // after Make returns, later edits to an item show up in what is sent. A null list
            // throws ArgumentNullException.
            body.linkedPuzzles.AddRange(_linkedPuzzles);
            return NetworkPacket.Create(0x17, 0x61, body);
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
