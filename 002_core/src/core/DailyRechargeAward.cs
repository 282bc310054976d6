/*
 * Declares a protobuf-net message contract, nested as data inside an otherwise empty outer class,
 * holding three optional varint integers and a repeated list of core.UniformItem.data messages.
 * The serializer matches members by tag number rather than property name, so tags 1 to 4 are the
 * wire contract that every reader and writer of these bytes shares.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace core
{
    public class DailyRechargeAward
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// With IsRequired false and a DefaultValue of 0, a 0 here is skipped on write, and a
            /// stream with no tag 1 decodes to 0, so day = 0 costs no bytes.
            /// </summary>
            private int _day = default(int);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"day", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int day
            {
                get { return _day; }
                set { _day = value; }
            }
            private int _recharge = default(int);
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"recharge", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int recharge
            {
                get { return _recharge; }
                set { _recharge = value; }
            }
            private int _status = default(int);
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"status", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int status
            {
                get { return _status; }
                set { _status = value; }
            }
            /// <summary>
            /// Readonly and getter-only, so protobuf-net appends decoded elements into this
            /// existing list: it is never null, an empty list writes nothing, and decoding into a
            /// used instance adds to its items instead of replacing them.
            /// </summary>
            private readonly global::System.Collections.Generic.List<core.UniformItem.data> _itemList = new global::System.Collections.Generic.List<core.UniformItem.data>();
            [global::ProtoBuf.ProtoMember(4, Name=@"itemList", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public global::System.Collections.Generic.List<core.UniformItem.data> itemList
            {
                get { return _itemList; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
