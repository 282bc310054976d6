/*
 * Tracks one purchasable refresh as a protobuf-net message named data: a type code, how many times
 * it has been bought, and a 64-bit next refresh time. All three start at 0 and are plain get/set
 * properties with no checks.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace core
{
    public class MoneyRefreshData
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private int _type = 0;
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int type
            {
                get { return _type; }
                set { _type = value; }
            }
            /// <summary>
            /// buyTimes is stored as given. Nothing here increments it or resets it when
            /// nextRefreshTime is reached, so callers must do both.
            /// </summary>
            private int _buyTimes = 0;
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"buyTimes", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int buyTimes
            {
                get { return _buyTimes; }
                set { _buyTimes = value; }
            }
            /// <summary>
            /// Stored as a long, so values past the int range fit. Field 3 uses the tag byte 18.
            /// </summary>
            private long _nextRefreshTime = 0;
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"nextRefreshTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public long nextRefreshTime
            {
                get { return _nextRefreshTime; }
                set { _nextRefreshTime = value; }
            }

            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
