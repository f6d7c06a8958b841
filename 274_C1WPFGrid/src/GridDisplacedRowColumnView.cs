/*
 * A row or column view that can be shifted along the grid axis by a render translation. It records
 * how many positions and how far it has moved, plus its current and target absolute offsets.
 * TargetFrozen reports whether the shifted position lands inside the frozen top-left area.
 */
using C1.WPF.Core;
using System.Windows;

namespace C1.WPF.Grid
{
    internal class GridDisplacedRowColumnView : GridRowColumnView
    {
        #region Properties
        public int DisplacementCount { get; internal set; }

        public double DisplacementOffset { get; internal set; }

        public double? CurrentAbsoluteOffset { get; internal set; }

        public double TargetAbsoluteOffset { get; internal set; }

        /// <summary>
        /// Reads and writes the render translation on X for a column view and on Y for a row view.
        /// This is the TranslateTransform that the base class assigns in InitializeUI.
        /// </summary>
        public double Offset
        {
            get
            {
                if (IsColumn)
                {
                    return ViewEx.GetRenderTranslateX(this);
                }
                else
                {
                    return ViewEx.GetRenderTranslateY(this);
                }
            }
            set
            {
                if (IsColumn)
                {
                    ViewEx.SetRenderTranslateX(this, value);
                }
                else
                {
                    ViewEx.SetRenderTranslateY(this, value);
                }
            }
        }

        /// <summary>
        /// Adds DisplacementCount to Index and compares the sum with the top-left panel's column or
        /// row count. For example, index 1 displaced by 1 with 3 frozen columns gives 2 &lt; 3, so
        /// the target is frozen.
        /// </summary>
        public bool TargetFrozen
        {
            get
            {
                if (IsColumn)
                {
                    return Index + DisplacementCount < Grid.TopLeftPanel.DisplayRange.ColumnsCount;
                }
                else
                {
                    return Index + DisplacementCount < Grid.TopLeftPanel.DisplayRange.RowsCount;
                }
            }
        }

        #endregion
    }
}
