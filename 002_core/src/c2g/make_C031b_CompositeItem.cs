/*
 * Builds the packet that sends a list of int ids named runeIdList and a list of long ids named
 * equipSIdList. Make copies both into a new body and calls NetworkPacket.Create with 0x03, 0x1b.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2g
{
    public class C_CompositeItem
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// Unlike most id lists here, this one holds int. Each entry is still written unpacked
            /// as a tag-1 varint, and a negative int is sign-extended to ten bytes.
            /// </summary>
            private readonly global::System.Collections.Generic.List<int> _runeIdList = new global::System.Collections.Generic.List<int>();
            [global::ProtoBuf.ProtoMember(1, Name=@"runeIdList", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public global::System.Collections.Generic.List<int> runeIdList
            {
                get { return _runeIdList; }
            }
            private readonly global::System.Collections.Generic.List<long> _equipSIdList = new global::System.Collections.Generic.List<long>();
            [global::ProtoBuf.ProtoMember(2, Name=@"equipSIdList", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public global::System.Collections.Generic.List<long> equipSIdList
            {
                get { return _equipSIdList; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
    public class make_C031b_CompositeItem
    {
        public static NetworkPacket Make(global::System.Collections.Generic.List<int> _runeIdList, global::System.Collections.Generic.List<long> _equipSIdList)
        {
            C_CompositeItem.data body = new C_CompositeItem.data();
            // Both arguments must be non-null, because AddRange throws ArgumentNullException on
            // null; an empty list is accepted and sends nothing for that field.
            body.runeIdList.AddRange(_runeIdList);
            body.equipSIdList.AddRange(_equipSIdList);
            return NetworkPacket.Create(0x03, 0x1b, body);
        }
    }
}
