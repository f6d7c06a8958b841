using System.ComponentModel;

namespace C1.Xaml.Document.Serialization
{
    /// <summary>
    /// Represents a method that serializes object with unknown type.
    /// </summary>
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public delegate object ReadUnknownObjectDelegate(C1ReaderBase reader, string typeName);
}
