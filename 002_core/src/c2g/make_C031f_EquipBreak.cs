/*
 * Builds the packet that sends one list of long ids, eqSIdList. Make copies the list into a new
 * body and passes it to NetworkPacket.Create with 0x03, 0x1f.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2g
{
    public class C_EquipBreak
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private readonly global::System.Collections.Generic.List<long> _eqSIdList = new global::System.Collections.Generic.List<long>();
            [global::ProtoBuf.ProtoMember(1, Name=@"eqSIdList", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public global::System.Collections.Generic.List<long> eqSIdList
            {
                get { return _eqSIdList; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
    public class make_C031f_EquipBreak
    {
        public static NetworkPacket Make(global::System.Collections.Generic.List<long> _eqSIdList)
        {
            C_EquipBreak.data body = new C_EquipBreak.data();
            // A null _eqSIdList throws ArgumentNullException here. An empty list yields an empty
            // body, and duplicate ids are sent unchanged.
            body.eqSIdList.AddRange(_eqSIdList);
            return NetworkPacket.Create(0x03, 0x1f, body);
        }
    }
}
