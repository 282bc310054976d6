/*
 * Builds a request that carries a list of integer ids. Make copies every element of the caller's
 * list into the body's own idList and sends the body with 0x17, 0x48 through NetworkPacket.Create.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2g
{
    public class C_ReceiveDailyReward
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// The list is created along with the object and has no setter, so it is never null,
            /// and protobuf-net fills it through the getter when reading. IsPacked is not set, so
            /// each id is written as its own field-1 entry; [3, 5] becomes 0x08 0x03 0x08 0x05.
            /// </summary>
            private readonly global::System.Collections.Generic.List<int> _idList = new global::System.Collections.Generic.List<int>();
            [global::ProtoBuf.ProtoMember(1, Name=@"idList", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public global::System.Collections.Generic.List<int> idList
            {
                get { return _idList; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }

    public class make_C1748_ReceiveDailyReward
    {
        public static NetworkPacket Make(global::System.Collections.Generic.List<int> _idList)
        {
            C_ReceiveDailyReward.data body = new C_ReceiveDailyReward.data();
            // AddRange copies the int values, so later changes to the caller's list do not reach
            // the body. A null argument throws ArgumentNullException, and an empty list yields a
            // body with no field 1.
            body.idList.AddRange(_idList);
            return NetworkPacket.Create(0x17, 0x48, body);
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
