/*
 * Bundles two separate tower records and a list of per-layer rewards into one protobuf-net
 * message; the records are single sub-messages at tags 1 and 2 and may each be null, while the
 * reward list repeats at tag 3 and is never null.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2g
{
    public class S_QueryLevelTowerInfo
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// Null until set or read from the wire; nothing is written while it is null.
            /// </summary>
            private core.LevelTowerActivity.data _towerInfo = null;
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"towerInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public core.LevelTowerActivity.data towerInfo
            {
                get { return _towerInfo; }
                set { _towerInfo = value; }
            }
            /// <summary>
            /// A different record type from towerInfo, kept at its own tag so that each can be sent
            /// or left out on its own.
            /// </summary>
            private core.LevelTowerInfo.data _progress = null;
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"progress", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public core.LevelTowerInfo.data progress
            {
                get { return _progress; }
                set { _progress = value; }
            }
            /// <summary>
            /// Readonly list, filled in place.
            /// </summary>
            private readonly global::System.Collections.Generic.List<core.TowerLayerReward.data> _layerRewards = new global::System.Collections.Generic.List<core.TowerLayerReward.data>();
            [global::ProtoBuf.ProtoMember(3, Name=@"layerRewards", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public global::System.Collections.Generic.List<core.TowerLayerReward.data> layerRewards
            {
                get { return _layerRewards; }
            }

            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
