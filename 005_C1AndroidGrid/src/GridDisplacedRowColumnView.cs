/*
 * Extends a row or column view with displacement state that is set internally: a displacement
 * count, offsets, and an Offset that reads or writes the render translation along the view's own
 * axis, horizontal for a column and vertical for a row.
 */
using Android.Content;
using C1.Android.Core;

namespace C1.Android.Grid
{
    internal class GridDisplacedRowColumnView : GridRowColumnView
    {
        public GridDisplacedRowColumnView(Context context) : base(context)
        {
        }

        public int DisplacementCount
        {
            get;
            internal set;
        }

        public double DisplacementOffset
        {
            get;
            internal set;
        }

        public double? CurrentAbsoluteOffset
        {
            get;
            internal set;
        }

        public double TargetAbsoluteOffset
        {
            get;
            internal set;
        }

        public double Offset
        {
            get
            {
                if (IsColumn)
                {
                    return this.GetRenderTranslateX();
                }

                return this.GetRenderTranslateY();
            }

            set
            {
                if (IsColumn)
                {
                    this.SetRenderTranslateX(value);
                }
                else
                {
                    this.SetRenderTranslateY(value);
                }
            }
        }

        /// <summary>
        /// True when Index plus DisplacementCount falls below the top-left header panel's column
        /// count (columns) or row count (rows); e.g. Index 3, DisplacementCount -2 and 2 header
        /// columns give 1 &lt; 2, true.
        /// </summary>
        public bool TargetFrozen
        {
            get
            {
                if (IsColumn)
                {
                    return Index + DisplacementCount < Grid.TopLeftHeaderPanel.DisplayRange.ColumnsCount;
                }

                return Index + DisplacementCount < Grid.TopLeftHeaderPanel.DisplayRange.RowsCount;
            }
        }
    }
}
