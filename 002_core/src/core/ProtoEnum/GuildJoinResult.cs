/*
 * Declares GuildJoinResult, a protobuf-net enum of three distinct values, 0 to 2. SUCCESS is 0, so
 * it is also the default, and the two FAILURE names are the only non-zero values.
 */
namespace core.ProtoEnum
{
  [global::ProtoBuf.ProtoContract(Name=@"GuildJoinResult")]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1028:EnumStorageShouldBeInt32", Justification="Backwards compatibility")]
  public enum GuildJoinResult
    {
            [global::ProtoBuf.ProtoEnum(Name=@"SUCCESS", Value=0)]
      SUCCESS = 0,
            [global::ProtoBuf.ProtoEnum(Name=@"FAILURE_DOCUMENTTAKEN", Value=1)]
      FAILURE_DOCUMENTTAKEN = 1,
            [global::ProtoBuf.ProtoEnum(Name=@"FAILURE_ALREADYJOIN", Value=2)]
      FAILURE_ALREADYJOIN = 2
    }
}
