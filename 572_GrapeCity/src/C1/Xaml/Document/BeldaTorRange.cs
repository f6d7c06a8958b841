using System.ComponentModel;
using C1.Silverlight.Document;

namespace C1.Xaml.Document
{
    /// <summary>
    /// Represents a block of document content.
    /// </summary>
    /// <remarks>
    /// <para>
    /// A range is a contiguous area in a document represented by its start
    /// and end positions.
    /// </para>
    /// </remarks>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract class BeldaTorRange
    {
        /// <summary>
        /// Gets the part of the range that belongs to the specified fragment.
        /// </summary>
        /// <returns>The part of the range within the fragment.</returns>
        public abstract object GetFragmentRange(RenderFragment fragment);

        /// <summary>
        /// Gets the text in the range.
        /// </summary>
        /// <returns>The text in the range.</returns>
        public abstract string GetText();

        /// <summary>
        /// Gets the range endpoints.
        /// </summary>
        /// <param name="start">Start position.</param>
        /// <param name="end">End position.</param>
        public abstract void GetPositions(out BeldaTorTextPosition start, out BeldaTorTextPosition end);
    }
}
