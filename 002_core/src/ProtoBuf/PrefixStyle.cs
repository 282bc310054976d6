/*
 * Lists length-prefix encodings: none, base-128 varint, or fixed 32-bit in either byte order.
 */
namespace ProtoBuf
{
    public enum PrefixStyle
    {
        None = 0,
        Base128 = 1,
        Fixed32 = 2,
        Fixed32BigEndian = 3
    }
}
