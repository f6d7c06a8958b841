/*
 * Works out the layout figures for printing a RenvaLin view. The constructor takes the date range
 * from PrintInfo and, when Timescale.b() returns a tier, stretches the range to at least two of
 * that tier's spans. It then decides whether a chart column is included, counts the grid columns
 * to print, and counts rows up to the last initialized task. GetColumnWidth gives each printed
 * column's width and treats the final column as the chart when one is present. Other print code
 * reads these figures, or overrides them, through the Get/Set pairs.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using C1.Win.BrateTra;

namespace C1.Win.RenvaLin.Printing
{
    internal class PrintLayout
    {
        private PrintInfo _printInfo;
        private RenvaLin _ganttView;
        private int _rowCount;
        private int _columnCount;
        private DateTime _startDate;
        private DateTime _endDate;
        private bool _hasChart;
        private int _visibleRowCount;

        internal RenvaLin GetGanttView()
        {
            return this._ganttView;
        }

        public int GetRowCount()
        {
            return this._rowCount;
        }

        public void SetRowCount(int value)
        {
            this._rowCount = value;
        }

        public int GetColumnCount()
        {
            return this._columnCount;
        }

        public void SetColumnCount(int value)
        {
            this._columnCount = value;
        }

        public DateTime GetStartDate()
        {
            return this._startDate;
        }

        public void SetStartDate(DateTime value)
        {
            this._startDate = value;
        }

        public DateTime GetEndDate()
        {
            return this._endDate;
        }

        public void SetEndDate(DateTime value)
        {
            this._endDate = value;
        }

        public int GetVisibleRowCount()
        {
            return this._visibleRowCount;
        }

        public void SetVisibleRowCount(int value)
        {
            this._visibleRowCount = value;
        }

        public bool HasChart()
        {
            return this._hasChart;
        }

        public PrintLayout(RenvaLin ganttView, PrintInfo printInfo)
        {
            this._startDate = printInfo.StartDate;
            this._endDate = printInfo.EndDate;
            this._ganttView = ganttView;
            this._printInfo = printInfo;
            _ = ganttView.Chart;
            ScaleTier tier = ganttView.Timescale.b();
            if (tier != null)
            {
                TimeSpan unitSpan = GanttHelpers.ToTimeSpan(tier.Units, tier.Count);
                TimeSpan range = this._endDate - this._startDate;
                // If ToTimeSpan yields 7 days, minDays is 14 and a 3-day print range is stretched
                // to run from the start plus 14 days.
                double minDays = unitSpan.TotalDays * 2.0;
                if (range.TotalDays < minDays)
                {
                    this._endDate = this._startDate.AddDays(minDays);
                    this._endDate = GanttHelpers.ClampToDateRange(this._endDate);
                    // If the clamped end equals DateTime.MaxValue, the start is moved back by
                    // minDays so the range still covers minDays.
                    if (this._endDate == DateTime.MaxValue)
                    {
                        this._startDate = this._endDate.AddDays(-minDays);
                    }
                }
            }
            // The chart is printed only when it is visible and the final range has positive
            // length.
            this._hasChart = ganttView.ChartVisible & (this._endDate - this._startDate).Ticks > 0;
            this._columnCount = ganttView.Grid.Cols.Count;
            if (!printInfo.PrintAllGridColumns)
            {
                this._columnCount = Math.Min(this._columnCount, printInfo.NumberOfFirstColumns);
            }
            // The chart takes one extra column after the grid columns, and GetColumnWidth relies
            // on this by treating index ColumnCount - 1 as the chart.
            if (this._hasChart)
            {
                this._columnCount++;
            }
            int rowCount = 0;
            RowCollection rows = ganttView.Grid.Rows;
            // Scans upward for the last visible row whose DataSource is an initialized BaseTask;
            // rows below it are left out. rowCount becomes that index plus one, or 0 if no such
            // row exists.
            for (int i = rows.Count - 1; i >= 0; i--)
            {
                if (rows[i].Visible)
                {
                    BaseTask task = rows[i].DataSource as BaseTask;
                    if (task != null && task.Initialized)
                    {
                        rowCount = i + 1;
                        break;
                    }
                }
            }
            // Hidden rows above the cutoff still count in RowCount but are subtracted for
            // VisibleRowCount. For example, a cutoff at index 9 with rows 2 and 5 hidden gives
            // RowCount 10 and VisibleRowCount 8.
            int hiddenCount = 0;
            for (int i = 0; i < rowCount; i++)
            {
                if (!rows[i].Visible)
                {
                    hiddenCount++;
                }
            }
            this.SetVisibleRowCount(rowCount - hiddenCount);
            this.SetRowCount(rowCount);
        }

        /// <summary>
        /// Grid columns use WidthDisplay, except the grid's final column, whose width comes from
        /// its cell rectangle in row 0. The chart column, which is last when present, gets its
        /// width from Chart.a over the print date range.
        /// </summary>
        internal int GetColumnWidth(int index)
        {
            if (index < this.GetColumnCount() - 1 || !this._hasChart)
            {
                C1.Win.BrateTra.ColumnCollection cols = this._ganttView.Grid.Cols;
                C1.Win.BrateTra.Column col = cols[index];
                if (index == cols.Count - 1)
                {
                    return this._ganttView.Grid.GetCellRect(0, index).Width;
                }
                return col.WidthDisplay;
            }
            return this._ganttView.Chart.a(this._startDate, this._endDate);
        }
    }
}
