using System;
using System.ComponentModel;
using System.Linq;

namespace C1.Xaml.Document.Serialization
{
    /// <summary>
    /// Declares methods for table based serialization.
    /// </summary>
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public interface IC1PropsTable
    {
        /// <summary>
        /// Serializes object propertes to <see cref="C1WriterBase"/>.
        /// </summary>
        /// <param name="writer">The base serializer.</param>
        /// <param name="obj">Object to serialize.</param>
        void Serialize(C1WriterBase writer, IC1Serializable obj);

        /// <summary>
        /// Deserializes object propertes from <see cref="C1ReaderBase"/>.
        /// </summary>
        /// <param name="reader">The base deserializer.</param>
        /// <param name="obj">Object to deserialize.</param>
        void Deserialize(C1ReaderBase reader, IC1Serializable obj);
    }
}
