/*
 * Bundles a result enum, an int, a bool and a repeated list of nested messages into one
 * protobuf-net contract. The scalars have setters. The list is exposed read-only and filled in
 * place, so the getter always returns the same instance.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2g
{
    public class S_DrawRandomCards
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// The enum's zero value is treated as the default and not written. Any other value
            /// goes out as a varint under field 1.
            /// </summary>
            private core.ProtoEnum.GeneralErrorResult _res = default(core.ProtoEnum.GeneralErrorResult);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"res", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(core.ProtoEnum.GeneralErrorResult))]
            public core.ProtoEnum.GeneralErrorResult res
            {
                get { return _res; }
                set { _res = value; }
            }
            /// <summary>
            /// Encoded as a plain varint, so a negative type takes ten bytes on the wire.
            /// </summary>
            private int _type = default(int);
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int type
            {
                get { return _type; }
                set { _type = value; }
            }
            private bool _once = default(bool);
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"once", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue(default(bool))]
            public bool once
            {
                get { return _once; }
                set { _once = value; }
            }
            /// <summary>
            /// There is no setter, so protobuf-net adds each decoded element to this existing list.
            /// Deserializing into an object that already holds cards appends rather than replaces.
            /// Each element is written as its own field 4 entry with key byte 34, and an empty list
            /// writes nothing.
            /// </summary>
            private readonly global::System.Collections.Generic.List<core.FightPrize.data> _cards = new global::System.Collections.Generic.List<core.FightPrize.data>();
            [global::ProtoBuf.ProtoMember(4, Name=@"cards", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public global::System.Collections.Generic.List<core.FightPrize.data> cards
            {
                get { return _cards; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
