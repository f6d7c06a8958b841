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
    /// Maps a GridAllowMerging value to the regions it allows to merge. Each check tests the
    /// relevant flag, so combined values count too.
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
            // All covers data cells as well as both header kinds. AllHeaders lacks the Cells flag,
            // so it never merges data cells.
            return (allowMerging & GridAllowMerging.Cells) != 0;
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
            // Any value with the ColumnHeaders flag enables this. RowHeaders and Cells do not.
            return (allowMerging & GridAllowMerging.ColumnHeaders) != 0;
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
            return (allowMerging & GridAllowMerging.RowHeaders) != 0;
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
