using System;

namespace C1.WPF.Grid
{
    /// <summary>
    /// Base class for classes responsible for calculating merged cell ranges.
    /// </summary>
    public class GridMergeManagerBase
    {
        /// <summary>
        /// Gets the <see cref="GridBase"/> where the <see cref="GridMergeManagerBase"/> is being used.
        /// </summary>
        public GridBase Grid { get; internal set; }

        /// <summary>
        /// Converts a grid-wide range to one local to a cell type, asks the virtual overload for
        /// the merge, then converts back so callers stay in panel coordinates.
        /// </summary>
        internal GridCellsPanelRange GetMergedRange(GridCellsPanelRange range)
        {
            // The virtual overload needs a concrete cell type, so this assumes the conversion
            // always yields one; a null type would throw on Value.
            var (cellType, localRange) = this.Grid.CellFactory.ConvertToPanelRange(range);
            return this.Grid.CellFactory.ConvertToGlobalRange(cellType, GetMergedRange(cellType.Value, localRange));
        }

        /// <summary>
        /// Returns the cell range (relative to the specified cell type) merged with other ranges
        /// (depending on the implementation of the particular <see cref="GridMergeManagerBase"/>).
        /// </summary>
        /// <param name="cellType">
        /// Type of the cell <paramref name="range"/> refers to.
        /// </param>
        /// <param name="range">
        /// Original range of cells.
        /// </param>
        /// <remarks>
        /// The returned cell range must always include the original <paramref name="range"/>.
        /// 
        /// The method must return cell range relative to the specified <paramref name="cellType"/>.
        /// </remarks>
        public virtual GridCellRange GetMergedRange(GridCellType cellType, GridCellRange range)
        {
            // The base implementation merges nothing, which trivially keeps the rule that the
            // result contains the input range.
            return range;
        }
    }
}
