/*
 * Result codes for composing items, sent as protobuf enum numbers. Success and
 * ItemCompositeResultSuccess are both 0, so they compare equal and nothing on the wire tells them
 * apart.
 */
namespace core.ProtoEnum
{
  [global::ProtoBuf.ProtoContract(Name=@"ItemCompositeResult")]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1028:EnumStorageShouldBeInt32", Justification="Backwards compatibility")]
  public enum ItemCompositeResult
    {
            [global::ProtoBuf.ProtoEnum(Name=@"Success", Value=0)]
      Success = 0,
            [global::ProtoBuf.ProtoEnum(Name=@"ItemCompositeResultSuccess", Value=0)]
      ItemCompositeResultSuccess = 0,
            [global::ProtoBuf.ProtoEnum(Name=@"ItemCompositeResultFail", Value=1)]
      ItemCompositeResultFail = 1
    }
}
