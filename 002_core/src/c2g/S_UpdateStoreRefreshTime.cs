/*
 * Wraps a single core.StoreRefreshTime.data message as tag 1 of the protobuf-net contract named
 * data.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2g
{
    public class S_UpdateStoreRefreshTime
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// Stays null until it is set or read from the wire. A null value writes no tag 1, so
            /// receivers must handle it being absent.
            /// </summary>
            private core.StoreRefreshTime.data _refreshTime = null;
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"refreshTime", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue(null)]
            public core.StoreRefreshTime.data refreshTime
            {
                get { return _refreshTime; }
                set { _refreshTime = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
