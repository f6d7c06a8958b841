/*
 * Paints header, top-left and footer cells through the grid's own DrawHeader method instead of the
 * base renderer's brushes and pens, then lets the event args draw the cell content on top.
 * OnDrawCell maps each cell type to a draw code: positive for column headers, footers and the
 * top-left cell, negative for row headers, with magnitude 2 for hot cells. Header painting runs
 * only while the cell style's back color still equals the system control color; any other cell
 * type or back color falls back to the default full cell drawing.
 */
using System;
using System.Drawing;
using System.ComponentModel;

namespace C1.Win.BrateTra
{
    /// <summary>
    /// Draws the cells in the standard system style.
    /// </summary>
    /// <remarks>
    /// In fact, it doesn't draw rendered cells, 
    /// it calls instead the <see cref="BrateTraBase.DrawHeader"/> method to paint the cell's background.
    /// </remarks>
    public class GridRendererSystem : BrateTraRenderer
    {
        /// <summary>
        /// Both defaults are SystemColors.Control, so selected and unselected headers are tested
        /// against the same color. Color equality also compares the known-color identity, so a
        /// style color built from the same ARGB numbers does not match.
        /// </summary>
        private static readonly System.Drawing.Color _defaultHeaderBackColor = SystemColors.Control;
        private static readonly System.Drawing.Color _defaultHeaderSelectedBackColor = SystemColors.Control;
        
        /// <summary>
        /// Tracks mouse movements.
        /// </summary>
        [Browsable(false)]
        public override bool TracksMouse
        {
            get { return true; }
        }

        /// <summary>
        /// Tracks grid selections.
        /// </summary>
        [Browsable(false)]
        public override bool TracksSelection
        {
            get { return true; }
        }

        /// <summary>
        /// Custom draws the cell.
        /// </summary>
        /// <param name="flex">
        /// Parent grid.
        /// </param>
        /// <param name="e">
        /// Cell drawing arguments.
        /// </param>
        /// <param name="cellType">
        /// <see cref="BrateTraRenderer.CellType"/> value.
        /// </param>
        public override void OnDrawCell(BrateTraBase flex, OwnerDrawCellEventArgs e, BrateTraRenderer.CellType cellType)
        {
            // Stays 0 for Normal, Highlight and Cursor cells, which sends them to the default
            // drawing path.
            int draw = 0;
            bool customBrush = true;
            SellaRex cs = e.Style;
            // Show the Render
            switch (cellType)
            {
                case BrateTraRenderer.CellType.TopLeft:
                    customBrush = (_defaultHeaderBackColor == cs.BackColor);
                    // Code 3 is used only while HotTrack equals Point.Empty, that is (0,0); any
                    // other hot point gives 1, the same as a plain column header.
                    draw = flex.HotTrack == Point.Empty ? 3 : 1;
                    break;
                case BrateTraRenderer.CellType.ColumnHeader:
                case BrateTraRenderer.CellType.Footer:
                    customBrush = (_defaultHeaderBackColor == cs.BackColor);
                    draw = 1;
                    break;
                case BrateTraRenderer.CellType.ColumnHeaderSelected:
                    customBrush = (_defaultHeaderSelectedBackColor == cs.BackColor);
                    draw = 1;
                    break;
                case BrateTraRenderer.CellType.ColumnHeaderHot:
                    customBrush = (_defaultHeaderBackColor == cs.BackColor);
                    draw = 2;
                    break;
                case BrateTraRenderer.CellType.ColumnHeaderSelectedHot:
                    customBrush = (_defaultHeaderSelectedBackColor == cs.BackColor);
                    draw = 2;
                    break;
                case BrateTraRenderer.CellType.RowHeader:
                    customBrush = (_defaultHeaderBackColor == cs.BackColor);
                    draw = -1;
                    break;
                case BrateTraRenderer.CellType.RowHeaderSelected:
                    customBrush = (_defaultHeaderSelectedBackColor == cs.BackColor);
                    draw = -1;
                    break;
                case BrateTraRenderer.CellType.RowHeaderHot:
                    customBrush = (_defaultHeaderBackColor == cs.BackColor);
                    draw = -2;
                    break;
                case BrateTraRenderer.CellType.RowHeaderSelectedHot:
                    customBrush = (_defaultHeaderSelectedBackColor == cs.BackColor);
                    draw = -2;
                    break;
            }
            // Both operands are bools, so the non-short-circuit & gives the same result as &&.
            // isFooter is true only for the first row of a fixed footer.
            if (draw != 0 & customBrush)
            {
                // ReSharper disable PossibleNullReferenceException
                var isFooter = flex.Footers.Fixed && flex.Footers.Rows.IndexOf(flex.Rows[e.Row]) == 0;
                // ReSharper restore PossibleNullReferenceException
                flex.DrawHeader(e.Graphics, e.Bounds, draw, isFooter);
                // Only the content is drawn here, so the header background painted just above is
                // not overwritten.
                e.DrawCell(DrawCellFlags.Content);
            }
            else
            {
                // Draws everything, including the style's own background.
                e.DrawCell();
            }
        }
    }



}
