/*
 * Builds the 0c98 request, which carries one integer, stage: Make sets it on a new data body and
 * passes the body with 0x0c, 0x98 to NetworkPacket.Create. The body has a single optional varint
 * field numbered 1.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2g
{
    public class C_FetchHuntNumAward
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// Starts at 0, matching DefaultValue, so a stage of 0 is omitted from the stream.
            /// </summary>
            private int _stage = default(int);
            /// <summary>
            /// Field 1 varint: stage 3 encodes as 08 03, and values above 127 need two bytes.
            /// </summary>
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"stage", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int stage
            {
                get { return _stage; }
                set { _stage = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }

    public class make_C0c98_FetchHuntNumAward
    {
        public static NetworkPacket Make(int _stage)
        {
            C_FetchHuntNumAward.data body = new C_FetchHuntNumAward.data();
            // The value is copied as given, with no check on its range.
            body.stage = _stage;
            return NetworkPacket.Create(0x0c, 0x98, body);
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
