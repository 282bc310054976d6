/*
 * Defines a protobuf-net message with a boolean success flag (tag 1) and two integers, sceneId
 * (tag 2) and star (tag 3), all optional; unrecognized fields go to the extension slot.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2g
{
    public class S_ReceiveTripleStarAward
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// A missing tag 1 reads as false, which matches the declared default.
            /// </summary>
            private bool _success = default(bool);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"success", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue(default(bool))]
            public bool success
            {
                get { return _success; }
                set { _success = value; }
            }
            /// <summary>
            /// Starts at 0 and stays 0 when tag 2 is absent, so a reply without it reads as scene
            /// 0.
            /// </summary>
            private int _sceneId = 0;
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"sceneId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int sceneId
            {
                get { return _sceneId; }
                set { _sceneId = value; }
            }
            /// <summary>
            /// Follows the same rules as sceneId: it is 0 when tag 3 is absent, and it uses plain
            /// varint encoding, so negative values cost ten bytes.
            /// </summary>
            private int _star = 0;
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"star", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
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
#pragma warning restore CS1591, CS0612, CS3021
