// What lies under a point of the Gantt chart, written from its callers (GanttChartGrid's mouse handling and
// FindPredecessorTask, TaskMarquee's drags, RenvaLin's split command); no part declares it. It reads the chart's
// own geometry: the row under the point, the row's task and the bounds of its bar parts (GetBarPartBounds), the
// deadline marker, the dependency lines (PredecessorLinkRouter.FindPredecessorAt) and the date under the
// point; from these it tells which part of the bar the point is on and what a drag from there does.
using System;
using System.Collections.Generic;
using System.Drawing;
using C1.Win.BrateTra;

namespace C1.Win.RenvaLin
{
	internal class BarHitInfo
	{
		// how near to a bar's end (in pixels) a press stretches the bar instead of moving it
		const int EdgeWidth = 4;

		readonly GanttChartGrid _chart;
		readonly Row _row;
		readonly BaseTask _task;
		readonly DateTime _date;
		readonly Predecessor _predecessor;
		readonly List<BaseTask> _allBarObjects = new List<BaseTask>();
		readonly int _linkCount;
		GanttDragMode _taskPart = GanttDragMode.None;
		GanttDragMode _dragMode = GanttDragMode.None;
		Rectangle _bounds = Rectangle.Empty;
		int _partIndex = -1;

		public BarHitInfo(GanttChartGrid chart, int x, int y)
		{
			_chart = chart;
			_date = chart.GetOriginDate().AddDays((x - chart.ScrollPosition.X + chart.GetOriginOffset()) / chart.GetPixelsPerDay());

			int rowIndex = chart.HitTest(x, y).Row;
			if (rowIndex < chart.Rows.Fixed || rowIndex >= chart.Rows.Count)
				return;
			_row = chart.Rows[rowIndex];
			_task = _row.DataSource as BaseTask;
			if (_task == null)
				return;

			PredecessorLinkRouter links = chart.GetLinkPainter();
			if (links != null)
			{
				_predecessor = links.FindPredecessorAt(rowIndex, x, y, chart.ScrollPosition);
				_linkCount = _predecessor != null ? 1 : 0;
			}

			// the deadline marker: a small mark at the deadline date
			if (_task.Deadline.HasValue)
			{
				int dx = chart.ToX(_task.Deadline.Value) + chart.ScrollPosition.X;
				if (Math.Abs(x - dx) <= EdgeWidth)
				{
					_taskPart = _dragMode = GanttDragMode.Deadline;
					_bounds = new Rectangle(dx - EdgeWidth, _row.Top + chart.ScrollPosition.Y, 2 * EdgeWidth, _row.HeightDisplay);
					return;
				}
			}

			BarType type = _task.IdentifyBarType();
			Rectangle[] parts = chart.GetBarPartBounds(_row, _task, type, _task.GetStyle(type), false);
			for (int i = 0; i < parts.Length; i++)
			{
				Rectangle r = parts[i];
				r.Offset(chart.ScrollPosition);
				if (r.Width <= 0 || x < r.Left - 1 || x > r.Right + 1 || y < r.Top || y > r.Bottom)
					continue;
				_bounds = r;
				_partIndex = i;
				_allBarObjects.Add(_task);
				bool split = parts.Length > 1;
				int progressX = r.Left + GetProgressWidth();
				if (!split && _task.PercentComplete > 0 && Math.Abs(x - progressX) <= EdgeWidth / 2 && x > r.Left + EdgeWidth)
				{
					_taskPart = GanttDragMode.Complete;
					_dragMode = GanttDragMode.ChangeProgress;
				}
				else if (x >= r.Right - EdgeWidth)
				{
					_taskPart = split ? GanttDragMode.RightPart : GanttDragMode.Part;
					_dragMode = split && i < parts.Length - 1 ? GanttDragMode.StretchPart : GanttDragMode.StretchFinish;
				}
				else if (x <= r.Left + EdgeWidth)
				{
					_taskPart = split ? GanttDragMode.LeftPart : GanttDragMode.Part;
					_dragMode = GanttDragMode.StretchStart;
				}
				else
				{
					_taskPart = split ? GanttDragMode.CentralPart : GanttDragMode.Part;
					_dragMode = split ? GanttDragMode.MovePart : GanttDragMode.MoveTask;
				}
				return;
			}

			// the row of a task without a bar there: a drag creates (schedules) the task's bar
			_dragMode = GanttDragMode.CreateTask;
			_bounds = new Rectangle(x, _row.Top + chart.ScrollPosition.Y, 0, _row.HeightDisplay);
		}

		/// <summary>The row under the point (null outside the rows).</summary>
		public Row Row { get { return _row; } }

		/// <summary>The task of the row under the point.</summary>
		public BaseTask Task { get { return _task; } }

		/// <summary>The date under the point.</summary>
		public DateTime Date { get { return _date; } }

		/// <summary>The dependency whose line is under the point.</summary>
		public Predecessor Predecessor { get { return _predecessor; } }

		/// <summary>How many dependency lines are under the point.</summary>
		public int LinkCount { get { return _linkCount; } }

		/// <summary>The part of the bar under the point (None off the bar).</summary>
		public GanttDragMode TaskPart { get { return _taskPart; } }

		/// <summary>The tasks whose bars are under the point.</summary>
		public IList<BaseTask> AllBarObjects { get { return _allBarObjects; } }

		internal BaseTask GetTask() { return _task; }
		internal Row GetRow() { return _row; }
		internal Rectangle GetBounds() { return _bounds; }
		internal int GetPartIndex() { return _partIndex; }

		/// <summary>What a drag from the point does.</summary>
		internal GanttDragMode GetDragMode() { return _dragMode; }

		internal void SetDragMode(GanttDragMode mode) { _dragMode = mode; }

		/// <summary>The start of the bar (part) under the point, as a date.</summary>
		internal DateTime GetStart()
		{
			return _chart.GetOriginDate().AddDays((_bounds.Left - _chart.ScrollPosition.X + _chart.GetOriginOffset()) / _chart.GetPixelsPerDay());
		}

		/// <summary>The finish of the bar (part) under the point, as a date.</summary>
		internal DateTime GetFinish()
		{
			return _chart.GetOriginDate().AddDays((_bounds.Right - _chart.ScrollPosition.X + _chart.GetOriginOffset()) / _chart.GetPixelsPerDay());
		}

		/// <summary>The width of the completed part of the bar.</summary>
		internal int GetProgressWidth()
		{
			return (int)Math.Round(_bounds.Width * Math.Max(0, Math.Min(1, _task.PercentComplete)));
		}
	}
}
