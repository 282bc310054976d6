/*
 * Defines a protobuf-net message, nested as data in the HireReward wrapper, with an int id at tag
 * 1, a friendName string at tag 2 and an int rewardNum at tag 3. The properties only store values.
 * Missing tags leave 0 or string.Empty from the initializers.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace core
{
    public class HireReward
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private int _id = 0;
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int id
            {
                get { return _id; }
                set { _id = value; }
            }
            private string _friendName = string.Empty;
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"friendName", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public string friendName
            {
                get { return _friendName; }
                set { _friendName = value; }
            }
            /// <summary>
            /// rewardNum is a signed int encoded without zigzag, so a negative value would take ten
            /// bytes on the wire.
            /// </summary>
            private int _rewardNum = 0;
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"rewardNum", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int rewardNum
            {
                get { return _rewardNum; }
                set { _rewardNum = value; }
            }

            /// <summary>
            /// Holds undeclared tags so they survive a round trip.
            /// </summary>
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
