/*
 * Describes one reward entry as a protobuf-net message: three optional int fields plus two
 * repeated lists of UniformItem.data, conditon under tag 4 and rewards under tag 5. The two lists
 * share an element type and are told apart only by their tag numbers. Scalars equal to 0 are not
 * written, and unknown tags are kept in the extension store.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace core
{
    public class SamTradeReward
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private int _aid = default(int);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"aid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int aid
            {
                get { return _aid; }
                set { _aid = value; }
            }
            /// <summary>
            /// useTimes and totalTimes are independent ints; nothing here keeps useTimes within 0
            /// to totalTimes, so any such limit must be applied by the code that sets them.
            /// </summary>
            private int _useTimes = default(int);
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"useTimes", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int useTimes
            {
                get { return _useTimes; }
                set { _useTimes = value; }
            }
            private int _totalTimes = default(int);
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"totalTimes", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int totalTimes
            {
                get { return _totalTimes; }
                set { _totalTimes = value; }
            }
            /// <summary>
            /// Created once and read-only, so deserialization appends each tag 4 entry to this
            /// list; reading into an instance that already holds entries adds to them instead of
            /// replacing them.
            /// </summary>
            private readonly global::System.Collections.Generic.List<core.UniformItem.data> _conditon = new global::System.Collections.Generic.List<core.UniformItem.data>();
            [global::ProtoBuf.ProtoMember(4, Name=@"conditon", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public global::System.Collections.Generic.List<core.UniformItem.data> conditon
            {
                get { return _conditon; }
            }
            /// <summary>
            /// Works like conditon but under tag 5; moving an item between the two lists changes
            /// which tag it is written under, and an empty list writes nothing.
            /// </summary>
            private readonly global::System.Collections.Generic.List<core.UniformItem.data> _rewards = new global::System.Collections.Generic.List<core.UniformItem.data>();
            [global::ProtoBuf.ProtoMember(5, Name=@"rewards", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public global::System.Collections.Generic.List<core.UniformItem.data> rewards
            {
                get { return _rewards; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
