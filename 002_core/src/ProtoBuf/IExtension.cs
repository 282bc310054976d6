/*
 * Exposes extension data as streams, with paired begin and end calls for appending (ending with a
 * commit flag) and for querying.
 */
namespace ProtoBuf
{
    public interface IExtension
    {
        System.IO.Stream BeginAppend();
        void EndAppend(System.IO.Stream stream, bool commit);
        System.IO.Stream BeginQuery();
        void EndQuery(System.IO.Stream stream);
        int GetLength();
    }
}
