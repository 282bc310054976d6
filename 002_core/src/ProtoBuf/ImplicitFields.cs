/*
 * Chooses which members are serialized without explicit attributes: none, public members, or all
 * fields.
 */
namespace ProtoBuf
{
    public enum ImplicitFields
    {
        None = 0,
        AllPublic = 1,
        AllFields = 2
    }
}
