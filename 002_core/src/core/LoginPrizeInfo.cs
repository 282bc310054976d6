/*
 * Describes a login-reward campaign as a protobuf-net message named data. It holds an id, a title,
 * a days-left count, an isPickedUp value stored as an int, and three int lists: canPickUp,
 * pickedUp and prizeList. Each scalar has a DefaultValue that matches its initialiser, so
 * protobuf-net treats 0 and "" as defaults. The lists are independent, and nothing here keeps an
 * id out of both canPickUp and pickedUp.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace core
{
    public class LoginPrizeInfo
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private int _id = default(int);
            /// <summary>
            /// DefaultValue(0) matches the field initialiser. If the two ever differed, a value
            /// equal to the DefaultValue could be skipped on write and would read back as the
            /// initialiser instead.
            /// </summary>
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int id
            {
                get { return _id; }
                set { _id = value; }
            }
            private string _title = "";
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"title", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue("")]
            public string title
            {
                get { return _title; }
                set { _title = value; }
            }
            private int _leftDays = default(int);
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"leftDays", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int leftDays
            {
                get { return _leftDays; }
                set { _leftDays = value; }
            }
            /// <summary>
            /// This is an int rather than a bool, so any value, not just 0 or 1, passes through
            /// unchanged.
            /// </summary>
            private int _isPickedUp = default(int);
            [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"isPickedUp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int isPickedUp
            {
                get { return _isPickedUp; }
                set { _isPickedUp = value; }
            }
            /// <summary>
            /// Readonly and getter-only, so deserializing appends to the existing list. Reading
            /// into an instance that already holds entries merges the new ids with them rather than
            /// replacing them. The list [3, 5] goes out as 28 03 28 05.
            /// </summary>
            private readonly global::System.Collections.Generic.List<int> _canPickUp = new global::System.Collections.Generic.List<int>();
            [global::ProtoBuf.ProtoMember(5, Name=@"canPickUp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public global::System.Collections.Generic.List<int> canPickUp
            {
                get { return _canPickUp; }
            }
            private readonly global::System.Collections.Generic.List<int> _pickedUp = new global::System.Collections.Generic.List<int>();
            [global::ProtoBuf.ProtoMember(6, Name=@"pickedUp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public global::System.Collections.Generic.List<int> pickedUp
            {
                get { return _pickedUp; }
            }
            private readonly global::System.Collections.Generic.List<int> _prizeList = new global::System.Collections.Generic.List<int>();
            [global::ProtoBuf.ProtoMember(7, Name=@"prizeList", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public global::System.Collections.Generic.List<int> prizeList
            {
                get { return _prizeList; }
            }
            /// <summary>
            /// Stores fields read from the wire that have no matching member and hands them back on
            /// write.
            /// </summary>
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
