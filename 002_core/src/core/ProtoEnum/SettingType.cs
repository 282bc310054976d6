/*
 * Which purchase limit a setting applies to, numbered 1 to 3 for cards, equipment and gems. 0 has
 * no name.
 */
namespace core.ProtoEnum
{
  [global::ProtoBuf.ProtoContract(Name=@"SettingType")]
  public enum SettingType
    {
            [global::ProtoBuf.ProtoEnum(Name=@"BuyMyCardLimit", Value=1)]
      BuyMyCardLimit = 1,
            [global::ProtoBuf.ProtoEnum(Name=@"BuyMyEquipLimit", Value=2)]
      BuyMyEquipLimit = 2,
            [global::ProtoBuf.ProtoEnum(Name=@"BuyMyGemLimit", Value=3)]
      BuyMyGemLimit = 3,
    }
}
