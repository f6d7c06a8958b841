using System.ComponentModel;

namespace C1.Xaml.Document.Util
{
    /// <summary>
    /// Font format.
    /// </summary>
    /// <exclude/>
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public enum EmbeddedFontFormat
    {
        /// <summary>
        /// TrueType format.
        /// </summary>
        TrueType,
        /// <summary>
        /// Standard Compact Font Format (CFF) data format.
        /// </summary>
        CFF
    }
}
