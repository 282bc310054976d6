/*
 * Builds the 0x16/0x06 request from a list of material ids and one target id. Make copies the list
 * into the body's own readonly list, sets the target id, and passes the body with the code bytes
 * to NetworkPacket.Create.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2g
{
    public class C_UpgradeGem
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// The list is readonly and has only a getter, so protobuf-net appends decoded items to
            /// this instance. The member is not packed, so each id is written as its own tag-1
            /// varint.
            /// </summary>
            private readonly global::System.Collections.Generic.List<long> _stuffSidList = new global::System.Collections.Generic.List<long>();
            [global::ProtoBuf.ProtoMember(1, Name=@"stuffSidList", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public global::System.Collections.Generic.List<long> stuffSidList
            {
                get { return _stuffSidList; }
            }
            private long _goalJewelSid = default(long);
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"goalJewelSid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(long))]
            public long goalJewelSid
            {
                get { return _goalJewelSid; }
                set { _goalJewelSid = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }

    public class make_C1606_UpgradeGem
    {
        public static NetworkPacket Make(global::System.Collections.Generic.List<long> _stuffSidList, long _goalJewelSid)
        {
            C_UpgradeGem.data body = new C_UpgradeGem.data();
            // A null list leaves the body's list empty rather than throwing. Three ids give three
            // repeated tag-1 entries.
            if (_stuffSidList != null) body.stuffSidList.AddRange(_stuffSidList);
            body.goalJewelSid = _goalJewelSid;
            return NetworkPacket.Create(0x16, 0x06, body);
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
