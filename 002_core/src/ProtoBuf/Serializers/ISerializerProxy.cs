/*
 * Exposes an underlying serializer through one read-only property.
 */
namespace ProtoBuf.Serializers
{
    internal interface ISerializerProxy
    {
        IProtoSerializer Serializer { get; }
    }
}
