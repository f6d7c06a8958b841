/*
 * Works out, from one point on the chart, the row and task under it, the date at that x position,
 * and which part of the task's bar is hit, so a caller can pick a drag action from Type. All work
 * is done once in the constructor; the properties only expose the results, and Type can be
 * overwritten later. Deadline markers are tested first, then the bar's progress handle and edges,
 * then individual bar parts for subtasks or for tasks reflected on a summary or group bar.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using C1.Win.BrateTra;

namespace C1.Win.RenvaLin
{
    internal class HitTestChartInfo
    {
        private Row _row;
        private HitTestChartType _type;
        private BaseTask _task;
        private Rectangle _rc = Rectangle.Empty;
        private Point _pt;
        /// <summary>
        /// Pixel width of the progress fill, measured from the clickable rectangle's left edge. It
        /// is zero unless the point is on the bar.
        /// </summary>
        private int _progressWidth;

        private int _rowIndex;
        /// <summary>
        /// Stays -1 unless a subtask part is hit.
        /// </summary>
        private int _subTaskIndex = -1;

        /// <summary>
        /// Children reflected on a summary or group bar whose part lies under the point.
        /// CurrentReflectedTasks returns this list itself, not a copy.
        /// </summary>
        private List<BaseTask> _currentReflectedTasks = new List<BaseTask>();

        internal HitTestChartInfo(ChartView chart, int x, int y)
        {
            _pt = new Point(x, y);
            _rowIndex = chart.HitTest(x, y).Row;
            // A negative row index means no row, so Row and Task stay null and no bar tests run.
            if (_rowIndex >= 0)
            {
                _row = chart.Rows[_rowIndex];
            }
            if (_row != null)
            {
                // Task is null when the row's data source is not a BaseTask.
                _task = _row.DataSource as BaseTask;
            }
            // With a zero DayWidth, CurrentDate keeps DateTime's default. Otherwise x is shifted
            // into chart coordinates and divided by the day width: x 100, XOffset 0, scroll 0 and
            // DayWidth 20 give BaseDate plus 5 days.
            if (chart.DayWidth != 0.0)
            {
                double x1 = x + chart.XOffset - chart.ScrollPosition.X;
                CurrentDate = chart.BaseDate.AddDays(x1 / chart.DayWidth);
            }
            _progressWidth = 0;
            if (_task != null && !_task.HideBar)
            {
                // The predecessor lookup runs for any task with a visible bar, whatever type is
                // found below.
                Predecessor = chart.LinkData.GetPredecessorAtPoint(_rowIndex, x, y, chart.ScrollPosition);
                if (_task.Deadline != null)
                {
                    int deadlineX = chart.GetDateX(_task.Deadline.Value);
                    deadlineX += chart.ScrollPosition.X;
                    // A deadline hit needs x within 5 pixels of the marker, after the scroll
                    // offset is added. When it matches, the bar tests below are skipped.
                    if (Math.Abs(x - deadlineX) < 6)
                        _type = HitTestChartType.Deadline;
                }

                if (_type == HitTestChartType.Nothing)
                {
                    BarType bt = _task.IdentifyBarType();
                    _rc = chart.GetTaskRect(_row, _task, bt, _task.GetStyle(bt));
                    BarStyle[] barParts;
                    Rectangle[] parts = chart.GetTaskRects(_row, _task, bt, _task.GetStyle(bt), out barParts);
                    int nParts = parts.Length;
                    // A NaN duration fails the >= 0 test, so a task needs both dates or a usable
                    // duration to be bar-tested.
                    if ((_task.Start != null && _task.Finish != null) || _task.Duration >= 0)
                    {
                        Rectangle rcTaskClickable = _rc;
                        // Adds 3 pixels of slack on every side, plus 3 more per side if still
                        // under 15 wide: a 4-pixel bar becomes 10, then 16.
                        rcTaskClickable.Inflate(3, 3);
                        if (rcTaskClickable.Width < 15)     // don't let it get too narrow
                            rcTaskClickable.Inflate(3, 0);
                        List<BaseTask> reflectedTasks = new List<BaseTask>();

                        // Reflected children are collected in OutlineChildren order, so part i
                        // maps to child i-1 below.
                        if (barParts != null)  // group or summary
                        {
                            foreach (BaseTask child in _task.OutlineChildren)
                            {
                                if (child.ReflectOnSummary||child.ReflectOnGroup)
                                {
                                    reflectedTasks.Add(child);
                                }
                            }
                        }

                        if (rcTaskClickable.Contains(_pt))
                        {
                            // N.B. bt may not equal chart.IdentifyBarType(_task) if the
                            // calendar was changed, but we need to allow task resizing in
                            // that case.
                            bool bTask = (bt == BarType.AutoTask
                                        || bt == BarType.ManualTask
                                        || bt == BarType.DurationOnly
                                        || bt == BarType.InactiveDurationOnly
                                        || bt == BarType.InactiveTask);

                            _progressWidth = chart.GetProgressWidth(_row, _task, bt);
                            // The checks run in order: progress handle, right edge, left edge,
                            // move. The x > X + 2 test stops a zero progress from hiding the start
                            // edge. With a clickable X of 100, a width of 80 and progress 0, x 101
                            // gives TaskStart. With progress 40, x 137 gives TaskPercent and x 178
                            // gives TaskFinish.
                            if (bTask && rcTaskClickable.Width > 4 && Math.Abs(x - rcTaskClickable.X - _progressWidth) < 6 && x > rcTaskClickable.X + 2)
                            {
                                _type = HitTestChartType.TaskPercent;
                            }
                            else if (bTask && Math.Abs(x - rcTaskClickable.Right) < 6)  // right edge -> resize task
                            {
                                _type = HitTestChartType.TaskFinish;
                            }
                            else if (bTask && Math.Abs(x - rcTaskClickable.Left) < 6)    // left edge -> change start
                            {
                                _type = HitTestChartType.TaskStart;
                            }
                            else if (!double.IsNaN(_task.Duration))   // move and subtask move/resize
                            {
                                _type = HitTestChartType.TaskMove;
                            }

                            if (_type == HitTestChartType.TaskMove)
                            {
                                // Bar parts are tested only for a move, each with 3 pixels of
                                // slack.
                                for (int i = 0; i < parts.Length; i++)
                                {
                                    Rectangle rcSubtaskClickable = parts[i];
                                    rcSubtaskClickable.Inflate(3, 3);
                                    if (rcSubtaskClickable.Contains(_pt))
                                    {
                                        // With reflected children, part 0 maps to no child and
                                        // part i maps to child i-1. There is no break, so every
                                        // overlapping part adds its child.
                                        if (reflectedTasks.Count > 0)
                                        {
                                            if (i > 0 && i <= reflectedTasks.Count)
                                                _currentReflectedTasks.Add(reflectedTasks[i - 1]);
                                        }
                                        else
                                        {
                                            // Otherwise, near a part's right edge on any part but
                                            // the last, that subtask is resized. A hit elsewhere
                                            // on a part after the first moves it. A hit on part 0
                                            // away from its edge keeps TaskMove and scanning
                                            // continues.
                                            if (bTask && Math.Abs(x - parts[i].Right) < 6 && i < nParts - 1)
                                            {
                                                _type = HitTestChartType.SubtaskFinish;
                                                _rc = parts[i];
                                                _subTaskIndex = i;
                                                break;
                                            }
                                            if (i > 0)
                                            {
                                                _type = HitTestChartType.SubtaskMove;
                                                _rc = parts[i];
                                                _subTaskIndex = i;
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        public Predecessor Predecessor { get; private set; }
        public DateTime CurrentDate { get; private set; }

        public int RowIndex
        {
            get
            {
                return _rowIndex;
            }
        }
        public int SubTaskIndex
        {
            get
            {
                return _subTaskIndex;
            }
        }

        public Row Row
        {
            get
            {
                return _row;
            }
        }

        public HitTestChartType Type
        {
            get
            {
                return _type;
            }
            // The public setter lets callers override the computed classification.
            set
            {
                _type = value;
            }
        }

        public BaseTask Task
        {
            get
            {
                return _task;
            }
        }

        public Rectangle TaskRectangle
        {
            get
            {
                return _rc;
            }
        }

        public int ProgressWidth
        {
            get
            {
                return _progressWidth;
            }
        }

        public Point Point
        {
            get
            {
                return _pt;
            }
        }

        public List<BaseTask> CurrentReflectedTasks
        {
            get
            {
                return _currentReflectedTasks;
            }
        }
    }
}
