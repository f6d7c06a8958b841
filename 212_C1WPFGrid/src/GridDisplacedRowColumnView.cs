/*
 * Extends a row or column view with displacement state and a single Offset that moves the view
 * along its own axis through a render translation: X for columns, Y for rows.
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
                if (IsColumn) 
                    return this.GetRenderTranslateX();
                return this.GetRenderTranslateY();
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
            if (IsColumn)
            {
              // Adds DisplacementCount to Index and compares the result with the top-left panel's
              // column count. For example, Index 1, DisplacementCount 2 and 3 columns gives 3 < 3,
              // which is false.
              return Index + DisplacementCount < Grid.TopLeftPanel.DisplayRange.ColumnsCount;
            }
            return Index + DisplacementCount < Grid.TopLeftPanel.DisplayRange.RowsCount;
          }
        }
    }
}
