using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace C1.Win.BrateTra
{
    /// <summary>Provides data for the <see cref="BrateTraBase.SearchApplying"/> event.</summary>
    public class SearchApplyingEventArgs : CancelEventArgs
    {
        /// <summary>Called by designer Verbs only</summary>
		/// <param name="text">The custom search text.</param>
		/// <param name="highlight">Should the search string be highlighted in found cells.</param>
		/// <param name="filter">Should search filter be applied to rows.</param>
		/// <param name="onlyVisibleColumns">Scan only columns that are in the scrolled area.</param>
		/// <param name="onlyVisibleRows">Scan only rows that are in the scrolled area.</param>
        [Obsolete("Call constructor with HighlightMode argument instead.")]
        public SearchApplyingEventArgs(string text, bool highlight, bool filter, bool onlyVisibleColumns, bool onlyVisibleRows)
            : this(
            text, highlight ? SearchHighlightMode.AllCells : SearchHighlightMode.None,
            filter, onlyVisibleColumns, onlyVisibleRows)
        {

        }

        /// <summary>Called by designer Verbs only</summary>
        /// <param name="text">The custom search text.</param>
        /// <param name="highlightMode">The search highlight mode.</param>
        /// <param name="filter">Should search filter be applied to rows.</param>
        /// <param name="onlyVisibleColumns">Scan only columns that are in the scrolled area.</param>
        /// <param name="onlyVisibleRows">Scan only rows that are in the scrolled area.</param>
        public SearchApplyingEventArgs(string text, SearchHighlightMode highlightMode, bool filter, bool onlyVisibleColumns, bool onlyVisibleRows)
        {
            // Highlight, the obsolete bool property, is true when HighlightMode is other than None;
            // prefer HighlightMode.
            Text = text;
            HighlightMode = highlightMode;
#pragma warning disable CS0618
            Highlight = highlightMode != SearchHighlightMode.None;
#pragma warning restore CS0618
            Filter = filter;
            OnlyVisibleColumns = onlyVisibleColumns;
            OnlyVisibleRows = onlyVisibleRows;
        }

        /// <summary>Gets the custom search text.</summary>
        public string Text { get; }

        /// <summary>Gets a value indicating whether the search string should be highlighted in found cells.</summary>
        [Obsolete("Use HighlightMode instead.")]
        public bool Highlight { get; }

        /// <summary>Gets the mode of highlight.</summary>
        public SearchHighlightMode HighlightMode { get; }

        /// <summary>Gets a value indicating whether the search filter should be applied to rows.</summary>
        public bool Filter { get; }

        /// <summary>Gets a value indicating whether only columns that are in the scrolled area should be scanned.</summary>
        public bool OnlyVisibleColumns { get; }

        /// <summary>Gets a value indicating whether only rows that are in the scrolled area should be scanned.</summary>
        public bool OnlyVisibleRows { get; }
    }
}
