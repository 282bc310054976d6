/*
 * Defines the protobuf-net message S_ResetLevelChallengeCount.data: a
 * core.ProtoEnum.GeneralErrorResult res in field 1 and an int levelId in field 2.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2g
{
    public class S_ResetLevelChallengeCount
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// No initializer and no DefaultValue attribute here, so the field starts at the enum's
            /// zero member by C# default initialization.
            /// </summary>
            private core.ProtoEnum.GeneralErrorResult _res;
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"res", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public core.ProtoEnum.GeneralErrorResult res
            {
                get { return _res; }
                set { _res = value; }
            }
            /// <summary>
            /// Explicitly 0, the same value C# would assign anyway; levelId is written as a varint
            /// under field number 2.
            /// </summary>
            private int _levelId = 0;
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"levelId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int levelId
            {
                get { return _levelId; }
                set { _levelId = value; }
            }

            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
