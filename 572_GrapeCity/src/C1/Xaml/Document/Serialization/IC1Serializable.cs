using System.ComponentModel;
namespace C1.Xaml.Document.Serialization
{
    /// <summary>
    /// Declares methods for working with serializable <see cref="C1WriterBase"/>.
    /// </summary>
    /// <seealso cref="C1Gadget"/>
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public interface IC1Serializable
    {
        /// <summary>
        /// Serializes the object's properties properties to <see cref="C1WriterBase"/>.
        /// </summary>
        /// <param name="writer">The base serializer.</param>
        void Serialize(C1WriterBase writer);

        /// <summary>
        /// Deserializes object properties from <see cref="C1ReaderBase"/>.
        /// </summary>
        /// <param name="reader">The base deserializer.</param>
        void Deserialize(C1ReaderBase reader);

        /// <summary>
        /// Reads one property from a <see cref="C1ReaderBase"/>.
        /// Called from the C1ReaderBase.Deserialize method.
        /// </summary>
        /// <param name="reader">The reader to read the property from.</param>
        void ReadProp(C1ReaderBase reader);
    }
}
