/*
 * Declares EnchantEquip, a protobuf-net enum with two names for the value 1 and no member for 0,
 * which is the type's default.
 */
namespace core.ProtoEnum
{
  [global::ProtoBuf.ProtoContract(Name=@"EnchantEquip")]
  public enum EnchantEquip
    {
            [global::ProtoBuf.ProtoEnum(Name=@"Success", Value=1)]
      Success = 1,
            [global::ProtoBuf.ProtoEnum(Name=@"EnchantEquip_Succussed", Value=1)]
      EnchantEquip_Succussed = 1
    }
}
