/*
 * Kinds of item composition on the wire. Rune is 1, so this enum's default value, 0, has no name.
 */
namespace core.ProtoEnum
{
  [global::ProtoBuf.ProtoContract(Name=@"ItemCompositeType")]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1028:EnumStorageShouldBeInt32", Justification="Backwards compatibility")]
  public enum ItemCompositeType
    {
            [global::ProtoBuf.ProtoEnum(Name=@"Rune", Value=1)]
      Rune = 1
    }
}
