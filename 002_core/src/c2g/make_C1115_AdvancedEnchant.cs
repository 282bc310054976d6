/*
 * Produces the packet for an AdvancedEnchant request: a C_AdvancedEnchant.data body holding eqSid,
 * a list of ints and costType, sent through NetworkPacket.Create with 0x11, 0x15. Its fields, tags
 * and formats match the EnchantEquip body exactly, so the second argument is the only thing that
 * tells the two apart.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2g
{
    public class C_AdvancedEnchant
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private long _eqSid = default(long);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"eqSid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(long))]
            public long eqSid
            {
                get { return _eqSid; }
                set { _eqSid = value; }
            }
            /// <summary>
            /// The reference is read-only, so the list can be filled but never swapped; duplicate
            /// values are kept and sent, since List does not filter them.
            /// </summary>
            private readonly global::System.Collections.Generic.List<int> _list = new global::System.Collections.Generic.List<int>();
            /// <summary>
            /// Each element is written separately under tag 2; a negative entry such as -1 takes
            /// ten bytes, because TwosComplement uses plain varints.
            /// </summary>
            [global::ProtoBuf.ProtoMember(2, Name=@"list", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public global::System.Collections.Generic.List<int> list
            {
                get { return _list; }
            }
            private int _costType = default(int);
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"costType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int costType
            {
                get { return _costType; }
                set { _costType = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
    public class make_C1115_AdvancedEnchant
    {
        public static NetworkPacket Make(long _eqSid, global::System.Collections.Generic.List<int> _list, int _costType)
        {
            C_AdvancedEnchant.data body = new C_AdvancedEnchant.data();
            body.eqSid = _eqSid;
            // Keeps the order of _list as given; an empty list is accepted and yields a body with
            // no tag 2 entries.
            body.list.AddRange(_list);
            body.costType = _costType;
            return NetworkPacket.Create(0x11, 0x15, body);
        }
    }
}
