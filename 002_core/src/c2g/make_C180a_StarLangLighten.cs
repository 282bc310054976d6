/*
 * Builds the request sent with codes 0x18 and 0x0a from one long sid plus three repeated fields:
 * two lists of long ids and a list of core.UniformItem.data messages. Make sets sid, copies the
 * elements of each non-null argument into the body's own lists, and passes the body to
 * NetworkPacket.Create.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2g
{
    public class C_StarLangLighten
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// Field 1; a sid of 0 equals the DefaultValue and is left out of the serialized
            /// message.
            /// </summary>
            private long _sid = default(long);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"sid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(long))]
            public long sid
            {
                get { return _sid; }
                set { _sid = value; }
            }
            /// <summary>
            /// Getter-only and created with the body, so the list is never null; without IsPacked
            /// each element is written under its own field-2 tag, and an empty list writes nothing.
            /// </summary>
            private readonly global::System.Collections.Generic.List<long> _costCardSids = new global::System.Collections.Generic.List<long>();
            [global::ProtoBuf.ProtoMember(2, Name=@"costCardSids", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public global::System.Collections.Generic.List<long> costCardSids
            {
                get { return _costCardSids; }
            }
            /// <summary>
            /// DataFormat.Default makes each item a length-prefixed nested core.UniformItem.data
            /// under tag 3, kept in list order.
            /// </summary>
            private readonly global::System.Collections.Generic.List<core.UniformItem.data> _itemList = new global::System.Collections.Generic.List<core.UniformItem.data>();
            [global::ProtoBuf.ProtoMember(3, Name=@"itemList", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public global::System.Collections.Generic.List<core.UniformItem.data> itemList
            {
                get { return _itemList; }
            }
            private readonly global::System.Collections.Generic.List<long> _costEquipSids = new global::System.Collections.Generic.List<long>();
            [global::ProtoBuf.ProtoMember(4, Name=@"costEquipSids", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public global::System.Collections.Generic.List<long> costEquipSids
            {
                get { return _costEquipSids; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }

    public class make_C180a_StarLangLighten
    {
        public static NetworkPacket Make(long _sid, global::System.Collections.Generic.List<long> _costCardSids, global::System.Collections.Generic.List<core.UniformItem.data> _itemList, global::System.Collections.Generic.List<long> _costEquipSids)
        {
            C_StarLangLighten.data body = new C_StarLangLighten.data();
            body.sid = _sid;
            // A null argument is skipped rather than throwing, so null and an empty list give the
            // same body; AddRange copies the elements, so adding to or removing from the caller's
            // list afterwards does not change the body.
            if (_costCardSids != null) body.costCardSids.AddRange(_costCardSids);
            if (_itemList != null) body.itemList.AddRange(_itemList);
            if (_costEquipSids != null) body.costEquipSids.AddRange(_costEquipSids);
            return NetworkPacket.Create(0x18, 0x0a, body);
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
