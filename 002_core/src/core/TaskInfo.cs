/*
 * Reports a task's state as a protobuf-net message with three fields: taskId, completeCount, and
 * whether the task has been picked up. Any field left at its default is omitted on the wire.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace core
{
    public class TaskInfo
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// taskId is field 1 with key byte 08. An id of 0 is not written.
            /// </summary>
            private int _taskId = default(int);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"taskId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int taskId
            {
                get { return _taskId; }
                set { _taskId = value; }
            }
            /// <summary>
            /// completeCount is a plain int with no bound here. A count of 2 is written as 10 02.
            /// </summary>
            private int _completeCount = default(int);
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"completeCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int completeCount
            {
                get { return _completeCount; }
                set { _completeCount = value; }
            }
            /// <summary>
            /// isPickUp is a bool in field 3, written as varint 0 or 1. False equals the default
            /// and is omitted, so a reader that gets no field 3 sees false.
            /// </summary>
            private bool _isPickUp = default(bool);
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"isPickUp", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue(default(bool))]
            public bool isPickUp
            {
                get { return _isPickUp; }
                set { _isPickUp = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
