/*
 * Holds a result enum and an int level as fields 1 and 2 of a protobuf-net contract. Its layout is
 * identical to the endless-entry contract, so either could decode the other's bytes.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2g
{
    public class S_EnterLevelTower
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// Uses the same enum type as the endless contract. Zero is the default and is left off
            /// the wire.
            /// </summary>
            private core.ProtoEnum.EndlessResult _res = default(core.ProtoEnum.EndlessResult);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"res", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(core.ProtoEnum.EndlessResult))]
            public core.ProtoEnum.EndlessResult res
            {
                get { return _res; }
                set { _res = value; }
            }
            /// <summary>
            /// A level of 0 produces no bytes, while level 5 becomes key 16 followed by 05.
            /// </summary>
            private int _level = default(int);
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"level", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int level
            {
                get { return _level; }
                set { _level = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
