/*
 * Holds extra placement state for a row or column view that is shifted out of its normal slot.
 * Offset reads and writes the view's render translation on X for columns and on Y for rows.
 * TargetFrozen checks whether the index shifted by DisplacementCount still falls inside the frozen
 * top-left header range.
 */
using System;
using C1.WPF.Core;

namespace C1.WPF.Grid
{
    internal class GridDisplacedRowColumnView : GridRowColumnView
    {
        public int DisplacementCount { get; internal set; }

        public double DisplacementOffset { get; internal set; }

        public double? CurrentAbsoluteOffset { get; internal set; }

        public double TargetAbsoluteOffset { get; internal set; }

        public double Offset
        {
            get
            {
                return IsColumn ? this.GetRenderTranslateX() : this.GetRenderTranslateY();
            }
            set
            {
                if (IsColumn)
                    this.SetRenderTranslateX(value);
                else
                    this.SetRenderTranslateY(value);
            }
        }

        public bool TargetFrozen
        {
            get
            {
                // Example: Index 1, DisplacementCount 2 and three top-left columns gives 3 < 3,
                // which is false.
                if (IsColumn)
                    return Index + DisplacementCount < Grid.TopLeftHeaderPanel.DisplayRange.ColumnsCount;
                else
                    return Index + DisplacementCount < Grid.TopLeftHeaderPanel.DisplayRange.RowsCount;
            }
        }
    }
}
