/*
 * A message body with a result enum at protobuf tag 1 and an integer count at tag 2, serialized by
 * protobuf-net under the contract name "data". Fields whose tags this class does not declare are
 * kept in an extension holder.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2g
{
    public class S_WorldBossInspiring
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private core.ProtoEnum.WorldBossInspiringResult _res = default(core.ProtoEnum.WorldBossInspiringResult);
            /// <summary>
            /// The enum is written as a plain varint. Its DefaultValue matches the initializer, so
            /// an unset result is not written and reads back as the enum's zero value.
            /// </summary>
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"res", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(core.ProtoEnum.WorldBossInspiringResult))]
            public core.ProtoEnum.WorldBossInspiringResult res
            {
                get { return _res; }
                set { _res = value; }
            }
            private int _inspiringTimes = default(int);
            /// <summary>
            /// Tag 2 is also a zero-default varint, so a count of 0 is left off the wire.
            /// </summary>
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"inspiringTimes", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int inspiringTimes
            {
                get { return _inspiringTimes; }
                set { _inspiringTimes = value; }
            }
            /// <summary>
            /// The protobuf-net helper creates this lazily, only when createIfMissing is true.
            /// </summary>
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
