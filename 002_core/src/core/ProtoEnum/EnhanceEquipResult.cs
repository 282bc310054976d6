/*
 * Declares EnhanceEquipResult, a protobuf-net enum whose two names are both 1, so they compare
 * equal; 0, the default, has no name.
 */
namespace core.ProtoEnum
{
  [global::ProtoBuf.ProtoContract(Name=@"EnhanceEquipResult")]
  public enum EnhanceEquipResult
    {
            [global::ProtoBuf.ProtoEnum(Name=@"ENHANCE_EQUIP_SUCCESS", Value=1)]
      ENHANCE_EQUIP_SUCCESS = 1,
            [global::ProtoBuf.ProtoEnum(Name=@"EnhanceEquipResult_Success", Value=1)]
      EnhanceEquipResult_Success = 1
    }
}
