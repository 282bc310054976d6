/*
 * Item recycle outcomes as protobuf enum numbers. Three names share 0 for success and can be used
 * interchangeably in comparisons. Only ItemRecycleResult_Fail, at 1, marks failure.
 */
namespace core.ProtoEnum
{
  [global::ProtoBuf.ProtoContract(Name=@"ItemRecycleResult")]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1028:EnumStorageShouldBeInt32", Justification="Backwards compatibility")]
  public enum ItemRecycleResult
    {
            /// <summary>
            /// The three 0 names are equal, so a switch can use only one of them as a case label.
            /// </summary>
            [global::ProtoBuf.ProtoEnum(Name=@"ItemRecycleResult_Success", Value=0)]
      ItemRecycleResult_Success = 0,
            [global::ProtoBuf.ProtoEnum(Name=@"RECYCLE_SUCCESS", Value=0)]
      RECYCLE_SUCCESS = 0,
            [global::ProtoBuf.ProtoEnum(Name=@"SUCCESS", Value=0)]
      SUCCESS = 0,
            [global::ProtoBuf.ProtoEnum(Name=@"ItemRecycleResult_Fail", Value=1)]
      ItemRecycleResult_Fail = 1
    }
}
