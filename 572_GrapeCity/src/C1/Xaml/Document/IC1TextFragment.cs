/*
 * Declares the text operations of a render fragment: testing for text, finding the nearest text
 * position to a page point, searching, building document ranges and word ranges, and adding text
 * to a selection builder. Most members take an IC1TextMeasurementContext to measure text.
 */
using System.ComponentModel;
using Windows.Foundation;
using C1.Xaml.Document.Util;

namespace C1.Xaml.Document
{
    /// <summary>
    /// Provides text related operations of a fragment.
    /// </summary>
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    internal interface IC1TextFragment
    {
        /// <summary>
        /// Gets the fragment.
        /// </summary>
        RenderFragment Fragment { get; }

        bool HasText(IC1TextMeasurementContext tmc);

        BeldaTorTextPosition GetNearestTextPosition(IC1TextMeasurementContext tmc, Point ptPage, double xOffs, double yOffs);

        /// <summary>
        /// Each match is reported through callback. The meaning of the returned object is left to
        /// the implementation.
        /// </summary>
        object FindText(IC1TextMeasurementContext tmc, C1FindTextParams findTextParams, FindTextCallback callback);

        BeldaTorRange GetDocumentRange(BeldaTorTextPosition start, BeldaTorTextPosition end, IC1TextMeasurementContext tmc);

        BeldaTorRange GetWordDocumentRange(BeldaTorTextPosition position, IC1TextMeasurementContext tmc);

        /// <summary>
        /// SelectAllText and SelectText return nothing; they only write into the given builder.
        /// </summary>
        void SelectAllText(IC1TextSelectionBuilder selectionBuilder);

        void SelectText(IC1TextSelectionBuilder selectionBuilder);
    }
}
