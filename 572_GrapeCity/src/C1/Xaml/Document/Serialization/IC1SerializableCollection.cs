using System.ComponentModel;

namespace C1.Xaml.Document.Serialization
{
    /// <summary>
    /// Declares methods for adding object to serializable collection from <see cref="C1ReaderBase"/>.
    /// </summary>
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public interface IC1SerializableCollection
    {
        /// <summary>
        /// Adds an object to collection from a <see cref="C1ReaderBase"/>.
        /// </summary>
        /// <param name="obj">An object to add to collection.</param>
        void Add(object obj);
    }
}
