/*
 * Returns a sweep outcome as four protobuf-net fields: a flag named sucess, an experience amount,
 * a list of prize records and a sweep amount. The outer class only scopes the nested data
 * contract.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2g
{
    public class S_CleanSweeping
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private bool _sucess = default(bool);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"sucess", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue(default(bool))]
            public bool sucess
            {
                get { return _sucess; }
                set { _sucess = value; }
            }
            /// <summary>
            /// Varint int in field 2; zero is left off the wire, and a negative value would cost
            /// ten bytes.
            /// </summary>
            private int _addExp = default(int);
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"addExp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int addExp
            {
                get { return _addExp; }
                set { _addExp = value; }
            }
            /// <summary>
            /// Repeated field 3 backed by a readonly list that is never null; protobuf-net appends
            /// each decoded prize, so reusing an instance accumulates entries.
            /// </summary>
            private readonly global::System.Collections.Generic.List<core.CleanSweepingPrize.data> _sweepPrizeList = new global::System.Collections.Generic.List<core.CleanSweepingPrize.data>();
            [global::ProtoBuf.ProtoMember(3, Name=@"sweepPrizeList", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public global::System.Collections.Generic.List<core.CleanSweepingPrize.data> sweepPrizeList
            {
                get { return _sweepPrizeList; }
            }
            /// <summary>
            /// Starts at 0 with no DefaultValue attribute, unlike the other scalars; when field 4
            /// is absent on decode it keeps 0.
            /// </summary>
            private int _sweepAmount = 0;
            [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"sweepAmount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int sweepAmount
            {
                get { return _sweepAmount; }
                set { _sweepAmount = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
