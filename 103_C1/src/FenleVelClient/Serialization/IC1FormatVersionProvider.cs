/*
 * Lets a type report its C1FormatVersion through a single parameterless method, hidden from editor
 * browsing.
 */
using System.ComponentModel;

namespace C1.FenleVelClient.Serialization
{
#pragma warning disable 1591
    [EditorBrowsable(EditorBrowsableState.Never)]
#pragma warning restore 1591
    internal interface IC1FormatVersionProvider
    {
        /// <exclude/>
        [EditorBrowsable(EditorBrowsableState.Never)]
        C1FormatVersion GetFormatVersion();
    }
}
