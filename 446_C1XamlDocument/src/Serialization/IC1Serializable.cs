/*
 * Defines the serialization contract for objects written through C1WriterBase and read through
 * C1ReaderBase. It also declares the choices for encoding type names, and a collection that takes
 * items one at a time through Add(object).
 */
using System.ComponentModel;

namespace C1.Xaml.Document.Serialization
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IC1Serializable
    {
        void Serialize(C1WriterBase writer);
        void Deserialize(C1ReaderBase reader);
        void ReadProp(C1ReaderBase reader);
    }
    [EditorBrowsable(EditorBrowsableState.Never)]
    public enum C1TypeNameEncodingMode
    {
        None,
        FullName,
        AssemblyName
    }
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IC1SerializableCollection
    {
        void Add(object obj);
    }
}
