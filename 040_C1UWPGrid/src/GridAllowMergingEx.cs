using C1.UWP.Core;
using Windows.Foundation;
using Windows.UI.Core;
using Windows.UI.Input;
using Windows.UI.Text;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Markup;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Imaging;
using Windows.UI.Xaml.Shapes;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.ApplicationModel.DataTransfer;
using VirtualKey = Windows.System.VirtualKey;
using C1.CollectionView;

namespace C1.UWP.Grid
{
    /// <summary>
    /// Maps a GridAllowMerging value to the regions it allows to merge. Each check tests for exact
    /// enum values, so a value that combines flags matches none of these cases unless it equals one
    /// of the listed members.
    /// </summary>
    internal static class GridAllowMergingEx
    {
        #region Methods

        /// <summary>
        /// Determines whether cells merging is enabled.
        /// </summary>
        /// <param name="allowMerging">The <see cref="GridAllowMerging"/> enumeration value.</param>
        /// <returns>
        /// <c>True</c> if cells merging is enabled, otherwise <c>false</c>.
        /// </returns>
        public static bool MergeCells(this GridAllowMerging allowMerging)
        {
            // All covers data cells as well as both header kinds. AllHeaders is left out here, so
            // it never merges data cells.
            return allowMerging == GridAllowMerging.Cells || allowMerging == GridAllowMerging.All;
        }

        /// <summary>
        /// Determines whether column header cells merging is enabled.
        /// </summary>
        /// <param name="allowMerging">The <see cref="GridAllowMerging"/> enumeration value.</param>
        /// <returns>
        /// <c>True</c> if column header cells merging is enabled, otherwise <c>false</c>.
        /// </returns>
        public static bool MergeColumnHeaders(this GridAllowMerging allowMerging)
        {
            // ColumnHeaders, AllHeaders and All enable this. RowHeaders and Cells do not.
            return allowMerging == GridAllowMerging.ColumnHeaders ||
                    allowMerging == GridAllowMerging.AllHeaders ||
                    allowMerging == GridAllowMerging.All;
        }

        /// <summary>
        /// Determines whether row header cells merging is enabled.
        /// </summary>
        /// <param name="allowMerging">The <see cref="GridAllowMerging"/> enumeration value.</param>
        /// <returns>
        /// <c>True</c> if row header cells merging is enabled, otherwise <c>false</c>.
        /// </returns>
        public static bool MergeRowHeaders(this GridAllowMerging allowMerging)
        {
            // Mirrors MergeColumnHeaders for the row side. ColumnHeaders and Cells do not enable
            // row header merging.
            return allowMerging == GridAllowMerging.RowHeaders ||
                    allowMerging == GridAllowMerging.AllHeaders ||
                    allowMerging == GridAllowMerging.All;
        }

        /// <summary>
        /// Determines whether top left cells merging is enabled.
        /// </summary>
        /// <param name="allowMerging">The <see cref="GridAllowMerging"/> enumeration value.</param>
        /// <returns>
        /// <c>True</c> if top left cells merging is enabled, otherwise <c>false</c>.
        /// </returns>
        public static bool MergeTopLeftCells(this GridAllowMerging allowMerging)
        {
            // The top left corner touches both header regions, so it merges only when both are
            // allowed. Only AllHeaders and All satisfy this.
            return allowMerging.MergeColumnHeaders() && allowMerging.MergeRowHeaders();
        }

        #endregion //Methods
    }
}
