/*
 * Serializes and deserializes an IC1Serializable object through the given writer or reader, from
 * outside the object itself.
 */
using System.ComponentModel;

namespace C1.Xaml.Document.Serialization
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IC1PropsTable
    {
        void Serialize(C1WriterBase writer, IC1Serializable obj);
        void Deserialize(C1ReaderBase reader, IC1Serializable obj);
    }
}
