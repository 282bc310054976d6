/*
 * Lets a message hand out its extension store, optionally creating it when it is absent.
 */
namespace ProtoBuf
{
    public interface IExtensible
    {
        IExtension GetExtensionObject(bool createIfMissing);
    }
}
