/*
 * Prop kinds as protobuf enum numbers. Only 13, PROP_GUILD_DONATE, is named, so 0 through 12 have
 * no name here.
 */
namespace core.ProtoEnum
{
  [global::ProtoBuf.ProtoContract(Name=@"PropType")]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1028:EnumStorageShouldBeInt32", Justification="Backwards compatibility")]
  public enum PropType
    {
            [global::ProtoBuf.ProtoEnum(Name=@"PROP_GUILD_DONATE", Value=13)]
      PROP_GUILD_DONATE = 13
    }
}
