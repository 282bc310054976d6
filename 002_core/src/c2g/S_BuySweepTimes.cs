/*
 * A message with a general result code, two sweep amounts and an unlimited-sweep flag, serialized
 * by protobuf-net through the nested data class. None of its members carry a DefaultValue
 * attribute. Their fields start at zero or false, through their initializers or, for res, the
 * enum's default.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2g
{
    public class S_BuySweepTimes
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// With no initializer, this field of a class starts at the enum's zero value.
            /// </summary>
            private core.ProtoEnum.GeneralErrorResult _res;
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"res", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public core.ProtoEnum.GeneralErrorResult res
            {
                get { return _res; }
                set { _res = value; }
            }
            private int _sweepAmount = 0;
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"sweepAmount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int sweepAmount
            {
                get { return _sweepAmount; }
                set { _sweepAmount = value; }
            }
            /// <summary>
            /// freeSweepAmount is field 3 and sweepAmount is field 2, both varints, so 12 here goes
            /// out as 0x18 0x0C.
            /// </summary>
            private int _freeSweepAmount = 0;
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"freeSweepAmount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int freeSweepAmount
            {
                get { return _freeSweepAmount; }
                set { _freeSweepAmount = value; }
            }
            /// <summary>
            /// A bool uses DataFormat.Default and is written as a varint 0 or 1, so true here is
            /// 0x20 0x01.
            /// </summary>
            private bool _unlimitedSweep = false;
            [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"unlimitedSweep", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public bool unlimitedSweep
            {
                get { return _unlimitedSweep; }
                set { _unlimitedSweep = value; }
            }

            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
