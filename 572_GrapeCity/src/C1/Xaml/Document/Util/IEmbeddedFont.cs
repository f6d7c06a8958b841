using System.ComponentModel;

namespace C1.Xaml.Document.Util
{
    /// <summary>
    /// Embedded font contract.
    /// </summary>
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public interface IEmbeddedFont
    {
        /// <summary>
        /// Embbeded font data buffer.
        /// </summary>
        byte[] Data { get; }

        /// <summary>
        /// Embedded font format.
        /// </summary>
        EmbeddedFontFormat Format { get; }
    }
}
