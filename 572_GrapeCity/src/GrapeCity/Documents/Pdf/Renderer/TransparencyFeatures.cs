using System;
using System.ComponentModel;

namespace GrapeCity.Documents.Pdf.Renderer
{
    /// <summary>
    /// Contains bit flags to mark pages/content streams that require a backdrop to implement
    /// some of transparency features.
    /// </summary>
    /// <remarks>
    /// <para class="subHeading"><b>Additional information</b></para>
    /// <para>For more details, see Transparency chapter in the PDF Reference.</para>
    /// </remarks>
    [Flags]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public enum TransparencyFeatures
    {
#pragma warning disable CS1591 // Missing XML comment for publicly visible type or member
        /// <summary>
        /// Flag bits that can be combined, for example 1 | 4 = 5 when a stream uses both a blend
        /// mode and a soft mask itself.
        /// </summary>
        None = 0,
        ContentStreamUsesBlendMode = 1,
        /// <summary>
        /// Nested bits describe content reached from this stream rather than the stream itself, so
        /// a renderer can tell whether a backdrop is needed deeper down.
        /// </summary>
        NestedContentStreamsUseBlendMode = 2,
        ContentStreamUsesSoftMask = 4,
        NestedContentStreamUsesSoftMask = 8,
#pragma warning restore CS1591 // Missing XML comment for publicly visible type or member
    }
}
