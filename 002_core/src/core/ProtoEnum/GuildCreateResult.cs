/*
 * Declares GuildCreateResult, a two-member protobuf-net enum. SUCCESS is 0, so an unset result
 * reads as SUCCESS, and 1 is the only other value.
 */
namespace core.ProtoEnum
{
  [global::ProtoBuf.ProtoContract(Name=@"GuildCreateResult")]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1028:EnumStorageShouldBeInt32", Justification="Backwards compatibility")]
  public enum GuildCreateResult
    {
            [global::ProtoBuf.ProtoEnum(Name=@"SUCCESS", Value=0)]
      SUCCESS = 0,
            [global::ProtoBuf.ProtoEnum(Name=@"FAILURE_DOCUMENTTAKEN", Value=1)]
      FAILURE_DOCUMENTTAKEN = 1
    }
}
