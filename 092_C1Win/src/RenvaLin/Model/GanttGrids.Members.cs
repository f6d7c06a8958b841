// The members of the Gantt view's grid and chart that the view, its print layout and the zoom dialog call and
// GanttGrid.cs / GanttChartGrid.cs do not declare, written from those callers (RenvaLin.PrivateMethods.cs, TaskModel.cs,
// GanttChartGrid.cs, PrintLayout.cs, ZoomForm.cs, RenvaLin.Handlers.cs) over the grids' own geometry.
using System;
using System.Drawing;
using C1.Win.BrateTra;

namespace C1.Win.RenvaLin
{
	internal partial class GanttGrid
	{
		/// <summary>The task model changed: the rows are bound to it again.</summary>
		internal void f()
		{
			Rebind(true);
		}

		/// <summary>The row of the view's selected task is made current (and shown when asked).</summary>
		internal void UpdateSelectedTaskRow(bool scrollIntoView)
		{
			int row = Row;
			if (row < Rows.Fixed || row >= Rows.Count)
				return;
			if (scrollIntoView)
				ShowCell(row, Math.Max(Col, Cols.Fixed));
		}

		/// <summary>After the chart scrolled on its own: the grid takes the chart's vertical position.</summary>
		internal void EndMultipleUpdates(bool refresh)
		{
			GanttChartGrid chart = OwnerView().Chart;
			if (chart != null && ScrollPosition.Y != chart.ScrollPosition.Y)
				ScrollPosition = new Point(ScrollPosition.X, chart.ScrollPosition.Y);
			if (refresh)
				Invalidate();
		}
	}

	internal partial class GanttChartGrid
	{
		/// <summary>The bounds of a task's bar in the chart's client coordinates.</summary>
		internal Rectangle CalcTaskRectangle(Row row, BaseTask task, BarType type, BarStyle style)
		{
			return GetBarBounds(row, task, type, style);
		}

		/// <summary>The x of a date, unscrolled.</summary>
		internal int CalcPosition(DateTime date)
		{
			return ToX(date);
		}

		/// <summary>The chart's rows take the heights of the grid's rows (and its header the best height when asked).</summary>
		internal void SetRowHeight(bool isHeader)
		{
			RenvaLin view = OwnerView();
			if (view == null)
				return;
			RowCollection gridRows = view.Grid.Rows;
			int n = Math.Min(gridRows.Count, Rows.Count);
			for (int i = Rows.Fixed; i < n; i++)
			{
				if (Rows[i].Height != gridRows[i].HeightDisplay)
					Rows[i].Height = gridRows[i].HeightDisplay;
				Rows[i].Visible = gridRows[i].Visible;
			}
			if (isHeader)
				view.UpdateHeaderRowHeight();
		}

		/// <summary>The height the header needs for the visible tiers.</summary>
		internal int GetBestRowHeight()
		{
			return ComputeHeaderHeight();
		}

		/// <summary>Lays the chart out again for the project's dates.</summary>
		internal void UpdateLayout(bool updatePosition)
		{
			Project project = OwnerView().Project;
			UpdateLayout(project.GetScrollStartDate(), project.GetScrollEndDate(), updatePosition);
		}

		/// <summary>The width in pixels of the chart from one date to another.</summary>
		internal int a(DateTime start, DateTime end)
		{
			return GetPixelSpan(start, end);
		}

		/// <summary>The width in pixels of one unit of the finest visible tier.</summary>
		internal double GetPixelsPerHorizontalUnit()
		{
			ScaleTier tier = OwnerView().Timescale.GetVisibleTier();
			if (tier == null)
				return GetPixelsPerDay();
			return GetPixelsPerDay() * getDaysInUnit(tier.Units, tier.Count);
		}
	}
}
