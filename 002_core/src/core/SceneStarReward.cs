/*
 * Pairs a scene id with a star value as a protobuf-net message with two optional int32 fields
 * under tags 1 and 2. Unknown tags are kept in the extension store and written back out.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace core
{
    public class SceneStarReward
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// Unlike the sibling contracts, these fields carry no DefaultValue attribute, so
            /// whether a 0 is left off the wire depends on the protobuf-net model's
            /// implicit-zero-default setting.
            /// </summary>
            private int _sceneId = 0;
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"sceneId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int sceneId
            {
                get { return _sceneId; }
                set { _sceneId = value; }
            }
            private int _star = 0;
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"star", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int star
            {
                get { return _star; }
                set { _star = value; }
            }

            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
