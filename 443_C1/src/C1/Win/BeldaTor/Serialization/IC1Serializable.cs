// Written from the callers (443's C1XmlWriter, C1XmlNodeReader, Parameter, Border, ImageAlign, CornerRadius,
// EllipsePartShape; 078's C1LinkTarget, C1Hyperlink, DictionaryItem): the serialization contracts of the document
// library; each serializable object writes and reads its properties through a props table.
using System.ComponentModel;

namespace C1.Win.BeldaTor.Serialization
{
    /// <summary>An object that writes itself through a writer and reads itself back through a reader.</summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IC1Serializable
    {
        void Serialize(C1WriterBase writer);
        void Deserialize(C1ReaderBase reader);
        /// <summary>Reads a property its props table does not know.</summary>
        void ReadProp(C1ReaderBase reader);
    }

    /// <summary>The table of an object type's serialized properties.</summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IC1PropsTable
    {
        void Serialize(C1WriterBase writer, IC1Serializable obj);
        void Deserialize(C1ReaderBase reader, IC1Serializable obj);
    }

    /// <summary>How a written object's type is named: not at all, by full name, or with its assembly.</summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public enum C1TypeNameEncodingMode
    {
        None,
        FullName,
        AssemblyName,
    }

    /// <summary>A collection that takes the items a reader reads in its own way.</summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IC1SerializableCollection
    {
        void Add(object obj);
    }

    /// <summary>Reads an object whose type the reader cannot resolve; <paramref name="typeName"/> is the name found.</summary>
    public delegate object ReadUnknownObjectDelegate(C1ReaderBase reader, string typeName);
}
