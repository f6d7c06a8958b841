using System.ComponentModel;

namespace C1.Xaml.Document.Serialization
{
    /// <summary>
    /// Specifies the type name encoding.
    /// </summary>
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public enum C1TypeNameEncodingMode
    {
        /// <summary>
        /// No encoding.
        /// </summary>
        None,

        /// <summary>
        /// Represents <see cref="System.Type.AssemblyQualifiedName"/>.
        /// </summary>
        FullName,

        /// <summary>
        /// Represents <see cref="System.Type.Assembly"/> name.
        /// </summary>
        AssemblyName
    }
}
