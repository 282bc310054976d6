/*
 * Reasons for a money refresh. The only named value is VIP_GIFTBAG at 1, which leaves the default
 * 0 unnamed.
 */
namespace core.ProtoEnum
{
  [global::ProtoBuf.ProtoContract(Name=@"MoneyRefreshType")]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1028:EnumStorageShouldBeInt32", Justification="Backwards compatibility")]
  public enum MoneyRefreshType
    {
            [global::ProtoBuf.ProtoEnum(Name=@"VIP_GIFTBAG", Value=1)]
      VIP_GIFTBAG = 1
    }
}
