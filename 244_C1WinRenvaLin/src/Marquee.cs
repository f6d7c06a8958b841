/*
 * Runs an interactive drag on the chart as a transparent overlay control: moving or resizing a
 * task or subtask bar, dragging its progress, or drawing a new task on an empty grid cell.
 * StartDragging records the base dates, percent and rectangle, adds the control to the chart,
 * captures the mouse and shows a drag notification. OnMouseMove recomputes _start, _finish or
 * _percent from the horizontal pointer movement, resizes the overlay, can hand over to link mode,
 * and starts a timer that autoscrolls. Finish removes the overlay and, when the drag was accepted
 * and changed something, runs the command matching the hit type. Moving the pointer more than 10
 * px above or below the row restores the base values, and a drag that ends there is not committed.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.BrateTra;
using C1.Win.RenvaLin.Localization;

namespace C1.Win.RenvaLin {
  [ToolboxItem(false)]
  internal class Marquee : Control {
    private ChartView _chartView;
    private HitTestChartInfo _ht;
    private Point _ptDown;
    private Point _ptDownScrollPos;
    private DragNotificationBase _dn;
    private DragNotificationBase _dnCustom;
    /// <summary>
    /// Largest horizontal movement reached during this drag, in pixels.
    /// </summary>
    private int _maxDelta;
    private double _percent;
    private DateTime _start;
    private DateTime _finish;
    private double _basePercent;
    private DateTime _baseStart;
    private DateTime _baseFinish;
    private Rectangle _baseRc;
    /// <summary>
    /// Pixels cut from the left side by SetBoundsInt; percent mode subtracts them from the width.
    /// </summary>
    private int _cutAmount;
    private Timer _timer;
    /// <summary>
    /// Pixels added to the scroll X on each 100 ms tick: +10 when the pointer is left of the chart,
    /// -10 when it is right of it.
    /// </summary>
    private int _scrollingDelta;
    /// <summary>
    /// True while the pointer is outside the row band; the drag is then shown reverted and Finish
    /// commits nothing.
    /// </summary>
    private bool _absentMode;
    private bool _allowLinkMode;
    private bool _percentMode;
    /// <summary>
    /// Set once a mouse move changes the drag; Finish commits only when it is true.
    /// </summary>
    private bool _modified;

    internal Marquee(ChartView chartView) {
      _chartView = chartView;

      SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
      SetStyle(ControlStyles.SupportsTransparentBackColor, true);
      SetStyle(ControlStyles.ResizeRedraw, true);
      BackColor = Color.Transparent;
      _timer = new Timer();
      _timer.Tick += new EventHandler(Timer_Tick);
      _timer.Interval = 100;
    }
    protected override void Dispose(bool disposing) {
      base.Dispose(disposing);

      if (_timer != null) {
        _timer.Dispose();
        _timer = null;
      }
    }
    /// <summary>
    /// Keeps the left edge no further left than -10000 and shortens the width by the same amount,
    /// so the right edge stays put; e.g. X -10500 and Width 11000 give a cut of 500, X -10000 and
    /// Width 10500.
    /// </summary>
    private void SetBoundsInt(Rectangle rc) {
      _cutAmount = 0;
      if (rc.X < -10000) {
        _cutAmount = -10000 - rc.X;
        rc.X += _cutAmount;
        rc.Width -= _cutAmount;
      }
      Bounds = rc;
    }

    /// <summary>
    /// Summary tasks are ignored. In percent mode the overlay covers the progress part of the bar
    /// at one third of its height; otherwise it is the bar rectangle inflated by 1 px, with the
    /// uninflated rectangle stored as the base.
    /// </summary>
    internal void StartDragging(HitTestChartInfo ht, int x, int y) {
      BaseTask task = ht.Task;

      if (task.Summary) return;

      _ht = ht;

      ChartView chartView = _chartView;

      _absentMode = false;
      _percentMode = ht.Type == HitTestChartType.TaskPercent;

      _ptDown = chartView.PointToScreen(new Point(x, y));

      Point scrollPosition = chartView.ScrollPosition;
      _ptDownScrollPos = scrollPosition;

      _allowLinkMode = false;
      _maxDelta = 0;

      Rectangle rect = ht.TaskRectangle;

      Row row = ht.Row;

      BarType barType = BarType.Undefined;

      if (_percentMode) {
        _percent = task.PercentComplete;
        rect.Width = ht.ProgressWidth;

        // E.g. a bar 15 px high gives h 5, moved down by 5 to sit centred.
        int h = (int)Math.Round((double)rect.Height / 3);
        rect.Y += (rect.Height - h) / 2;
        rect.Height = h;

        _basePercent = _percent;
        _baseRc = rect;
      }

      ScheduleFrom scheduleFrom = task.Project.ScheduleFrom;

      // The pointer date is the chart X (x plus XOffset minus scroll) divided by DayWidth and
      // rounded to the chart's smallest unit. A task without the date it is scheduled from starts
      // here at zero width, with the press point moved to that date's X; otherwise the drag
      // becomes a finish or start edit, clamped so it cannot cross the other end.
      if (ht.Type == HitTestChartType.GridCell) {
        chartView.Cursor = Preset.CreateTaskCursor;

        double x1 = x + chartView.XOffset - scrollPosition.X;
        DateTime time = chartView.BaseDate.AddDays((double)x1 / chartView.DayWidth);

        time = task.RoundToNearestUnit(time, Util.TsToDurationUnits(_chartView.MinUnit));

        if (scheduleFrom == ScheduleFrom.ProjectStartDate && !task.Start.HasValue ||
            scheduleFrom == ScheduleFrom.ProjectFinishDate && !task.Finish.HasValue) {
          _start = _finish = time;
          rect.X = chartView.GetDateX(time) + scrollPosition.X;
          _ptDown.X += rect.X - x;
          rect.Width = 0;
        } else if (scheduleFrom == ScheduleFrom.ProjectStartDate) {
          _finish = time;
          _start = task.Start.Value;
          if (_finish < _start)
            _finish = _start;
          rect.Width = Util.DoubleToInt(time.Subtract(_start).TotalDays * chartView.DayWidth);
          _ht.Type = HitTestChartType.TaskFinish;
        } else {
          _start = time;
          _finish = task.Finish.Value;
          if (_start > _finish) {
            _start = _finish;
          }
          rect.Width = Util.DoubleToInt(_finish.Subtract(time).TotalDays * chartView.DayWidth);
          _ht.Type = HitTestChartType.TaskStart;
        }
      } else {
        // Duration-only bars take their dates from the project start or finish plus the task
        // duration.
        barType = task.IdentifyBarType();
        if (barType == BarType.InactiveDurationOnly || barType == BarType.DurationOnly || barType == BarType.DurationOnlyMilestone) {
          Project project = task.Project;
          if (project.ScheduleFrom == ScheduleFrom.ProjectStartDate) {
            _start = project.GetProjectStartDate();
            _finish = Util.GetFinish(task.Calendar, project.View.Schedule, _start, task.Duration, task.DurationUnits);
          } else {
            _finish = project.GetProjectFinishDate();
            _start = Util.GetStart(task.Calendar, project.View.Schedule, _finish, task.Duration, task.DurationUnits);
          }
        } else {
          // PartDates holds two entries per subtask, start then finish, so subtask 2 uses indices
          // 4 and 5.
          int index = ht.SubTaskIndex * 2;
          if (ht.Type == HitTestChartType.SubtaskMove || ht.Type == HitTestChartType.SubtaskFinish) {
            _start = task.Parts.PartDates[index];
            _finish = task.Parts.PartDates[index + 1];
          } else {
            _start = task.Start.Value;
            _finish = task.Finish.Value;
          }
        }

        // Only moves may turn into linking.
        if (ht.Type == HitTestChartType.TaskMove || ht.Type == HitTestChartType.SubtaskMove) {
          chartView.Cursor = Preset.TaskMovingCursor;
          _allowLinkMode = true;
        }
      }
      // In percent mode _finish is where the completed work ends: the start plus the completed
      // units on the task calendar.
      if (_percentMode)
        _finish = Util.GetFinish(task.Calendar, task.Project.View.Schedule, _start, task.GetCompletedUnits(), task.DurationUnits);
      else {
        _baseRc = rect;
        rect.Inflate(1, 1);
      }

      _baseStart = _start;
      _baseFinish = _finish;
      SetBoundsInt(rect);
      chartView.Controls.Add(this);
      Capture = true;

      string name;

      if (!task.Initialized) {
        name = Strings.GanttView.CreateTask;
      } else {
        name = task.Name.Length > 0 ? task.Name : Strings.GanttView.UnnamedTaskBrief;
        if (barType == BarType.Milestone || barType == BarType.DurationOnlyMilestone)
          name = String.Format(Strings.GanttView.MarqueeMilestoneTitle, name);
        else
          name = String.Format(Strings.GanttView.MarqueeTaskTitle, name);
      }

      // The notification points at the middle of the visible part of the bar, 4 px above the row;
      // e.g. X -20 and Width 100 in a 600 px client give left 0, right 80 and centre 40.
      int left = Math.Max(_baseRc.X, 0);
      int right = Math.Min(_baseRc.Width + _baseRc.X, chartView.ClientRectangle.Width);

      Point ptTarget = new Point((left + right) >> 1, row.Top + _chartView.ScrollPosition.Y - 4);
      bool dragStarted = false;

      // The view's custom notification is tried first; if its StartDrag returns false, a built-in
      // DragNotification is shown as well, and both receive the same bounds and updates.
      if (_chartView.View.DragNotificationControl != null) {
        _dn = _dnCustom = _chartView.View.DragNotificationControl;
        UpdateNotification();
        _dn.Parent = chartView;

        _dn.Visible = true;
        dragStarted = _dn.StartDrag(task);
      }

      if (!dragStarted) {
        _dn = new DragNotification(chartView, name, _percentMode ? BarType.Progress : barType, chartView.PointToScreen(ptTarget));
        UpdateNotification();
        _dn.Parent = chartView;
        _dn.Visible = true;
      }

      Point pt = chartView.PointToScreen(ptTarget);
      Size size = _dn.GetSize();

      // Places the notification's bottom-right corner at the target point.
      _dn.SetBounds(pt.X - size.Width, pt.Y - size.Height, size.Width, size.Height);
      if (_dn != _dnCustom) {
        _dnCustom?.SetBounds(pt.X - size.Width, pt.Y - size.Height, size.Width, size.Height);
      }

      _modified = false;
    }
    /// <summary>
    /// In absent mode the task's stored values are shown instead of the dragged ones; the custom
    /// control is updated separately only when it is not already _dn.
    /// </summary>
    internal void UpdateNotification() {
      if (_dn == null) return;

      if (_percentMode) {
        double percent = _percent;
        DateTime dt = _finish;
        if (_absentMode) {
          percent = _ht.Task.PercentComplete;
          dt = _baseFinish;
        }
        _dn.UpdatePercent(percent, dt);
        if (_dn != _dnCustom) {
          _dnCustom?.UpdatePercent(percent, dt);
        }
      } else {
        BaseTask task = _ht.Task;
        DurationUnits du = task.DurationUnits;
        if (_absentMode) {
          _dn.UpdateDates(task.Start, task.Finish, task.Duration, du);
          if (_dn != _dnCustom) {
            _dnCustom?.UpdateDates(task.Start, task.Finish, task.Duration, du);
          }
        } else {
          double duration = Util.GetDuration(_ht.Task.Calendar, _chartView.View.Schedule, du, _start, _finish);
          _dn.UpdateDates(_start, _finish, duration, du);
          if (_dn != _dnCustom) {
            _dnCustom?.UpdateDates(_start, _finish, duration, du);
          }
        }
      }
    }
    /// <summary>
    /// The body runs only while the overlay is still a child of the chart. Releasing capture can
    /// raise OnMouseCaptureChanged and call this again with false, but by then the Contains check
    /// fails, so nothing is committed twice. A commit needs ok, a change and a pointer inside the
    /// row band.
    /// </summary>
    internal void Finish(bool ok) {
      ChartView chartView = _chartView;

      if (chartView.Controls.Contains(this)) {
        _timer.Enabled = false;
        chartView.Controls.Remove(this);

        Capture = false;

        if (ok && _modified && !_absentMode) {
          if (chartView.DayWidth > 0) {
            // Keeps the chart's ScrollDate in step with the current horizontal scroll; a DayWidth
            // of 0 skips this to avoid dividing by zero.
            chartView.ScrollDate = chartView.BaseDate.AddDays((double)(chartView.XOffset - chartView.ScrollPosition.X) / chartView.DayWidth);
          }

          BaseTask task = _ht.Task;
          Project project = task.Project;
          RenvaLin view = project.View;

          if (_percentMode && !task.Inactive) {
            new ChangeTaskCompleteCommand(view, task, _percent).Execute();
          } else {
            // A new task whose first day has no working time can prompt the user, if the option is
            // on. Cancel returns without creating the task. MakeWorking passes a working-day
            // calendar exception with the default intervals to the create command, and
            // MoveToNextWorking shifts the start to the first working day and lengthens the
            // duration by the skipped days.
            if (_ht.Type == HitTestChartType.GridCell) {
              DateTime finish = _start.AddDays(1);
              CalendarException ce = null;

              if (view.Options.AskAboutNonworkingStart && !_chartView.View.Schedule.ContainsWorkingTime(_start, finish)) {
                int delta = 1;

                // Counts days until one with working time; e.g. a Saturday start with Saturday and
                // Sunday non-working ends at Monday with delta 2.
                while (!view.Schedule.ContainsWorkingTime(finish, finish.AddDays(1))) {
                  finish = finish.AddDays(1);
                  ++delta;
                }

                using (WizMoveTaskForm f = new WizMoveTaskForm(view, _start, finish)) {
                  if (f.ShowDialog() == DialogResult.Cancel)
                    return;

                  if (f.HowToResolve == ResolveStartConflict.MakeWorking) {
                    CalendarException rce = new CalendarException();
                    rce.Name = view.Schedule.CalendarExceptions.GenerateNewCalendarExceptionName();
                    rce.StartDate = _start;
                    rce.Workday = true;
                    rce.Workday = true;
                    view.DefaultWorkingTimes.Interval_1.CopyTo(rce.Interval_1);
                    view.DefaultWorkingTimes.Interval_2.CopyTo(rce.Interval_2);
                    view.DefaultWorkingTimes.Interval_3.CopyTo(rce.Interval_3);
                    view.DefaultWorkingTimes.Interval_4.CopyTo(rce.Interval_4);
                    view.DefaultWorkingTimes.Interval_5.CopyTo(rce.Interval_5);

                    ce = rce;
                  } else if (f.HowToResolve == ResolveStartConflict.MoveToNextWorking) {
                    double duration = Util.GetDuration(task.Calendar, _chartView.View.Schedule, DurationUnits.Days, _start, _finish);
                    _start = finish;
                    _finish = Util.GetFinish(task.Calendar, _chartView.View.Schedule, _start, duration + delta, DurationUnits.Days);
                  }
                }
              }
              new CreateTaskCommand(view, task, _start, _finish, ce).Execute();
            } else if (_ht.Type == HitTestChartType.TaskMove) {
              // A move is committed only if ResolveProjectLimits accepts the new dates.
              if (view.ResolveProjectLimits(task, _start, _finish))
                new MoveTaskCommand(view, task, _start, _finish).Execute();
            } else if (_ht.Type == HitTestChartType.SubtaskMove) {
              new MoveSubTaskCommand(view, task, _start, _finish, _ht.SubTaskIndex).Execute();
            } else if (_ht.Type == HitTestChartType.TaskFinish) {
              new ChangeTaskFinishCommand(view, task, _start, _finish).Execute();
            } else if (_ht.Type == HitTestChartType.SubtaskFinish) {
              new ChangeSubTaskFinishCommand(view, task, _start, _finish, _ht.SubTaskIndex).Execute();
            } else if (_ht.Type == HitTestChartType.TaskStart) {
              new ChangeTaskStartCommand(view, task, _start, _finish).Execute();
            }
          }
        }

        chartView.ResetCursor();
      }

      // Built-in notifications are disposed; the custom one belongs to the view, so it is only
      // hidden and told the drag ended.
      if (_dn != null) {
        if (_dn is DragNotification) {
          _dn.Dispose();
          _dn = null;
        }
        if (_dnCustom != null) {
          _dnCustom.Visible = false;
          _dnCustom.EndDrag(_ht.Task);
          _dnCustom = null;
        }
      }
    }
    protected override void OnMouseMove(MouseEventArgs e) {
      Point pt = MousePosition;

      // Screen X movement since the press; adding the change in scroll position below makes
      // autoscrolling count as movement.
      int delta = pt.X - _ptDown.X;

      ChartView chartView = _chartView;

      Point scrollPosition = chartView.ScrollPosition;
      Point ptt = pt;
      ptt = chartView.PointToClient(ptt);
      ptt.Y -= scrollPosition.Y;

      DurationUnits durationUnits;

      // More than 10 px above or below the row: revert to the base state, stop autoscrolling and
      // wait.
      if (ptt.Y <= _ht.Row.Top - 10 || ptt.Y >= _ht.Row.Bottom + 10) {
        _absentMode = true;
        _timer.Enabled = false;

        _start = _baseStart;
        _finish = _baseFinish;

        Rectangle rc = _baseRc;
        if (_percentMode) {
          _percent = _basePercent;
        } else {
          rc.Inflate(1, 1);
        }

        SetBoundsInt(rc);
        UpdateNotification();
        return;
      }

      _absentMode = false;
      delta += _ptDownScrollPos.X - scrollPosition.X;

      if (Math.Abs(delta) > _maxDelta)
        _maxDelta = Math.Abs(delta);

      durationUnits = Util.TsToDurationUnits(chartView.MinUnit);

      // The progress width is the base width plus delta, kept between 0 and the full bar width; it
      // is turned into days through DayWidth, rounded, and converted to a completed duration,
      // capped at CommonDuration, from which the percent is taken.
      if (_percentMode) {
        if (delta == 0 && _maxDelta == 0)
          return;

        _modified = true;

        Rectangle taskRC = _ht.TaskRectangle;

        int newWidth = Math.Max(0, _baseRc.Width + delta);

        if (newWidth > taskRC.Width)
          newWidth = taskRC.Width;

        Width = newWidth - _cutAmount;
        _percent = 0;

        BaseTask task = _ht.Task;
        if (newWidth > 0 && task.Duration > 0) {
          DateTime time = _baseStart.AddDays(newWidth / chartView.DayWidth);
          _finish = task.RoundToNearestUnit(time, durationUnits);
          if (_finish < _start)
            _finish = _start;
          double duration = Util.GetDuration(task.Calendar, chartView.View.Schedule, task.DurationUnits, _start, _finish);

          if (duration > task.CommonDuration)
            duration = task.CommonDuration;

          _percent = task.GetCompletedPercents(duration);
        }
      } else {

        BaseTask task = _ht.Task;
        // Leaving the row vertically during a move switches to linking if the pointer barely moved
        // sideways (no more than the default row height) or is over another task that can be
        // linked; the drag is discarded first with Finish(false).
        if (_allowLinkMode) {
          if (_chartView.View.DragNotificationControl == null || _chartView.View.DragNotificationControl.AllowLinkMode) {
            Point pt1 = chartView.PointToClient(pt);
            if (pt1.Y <= _ht.Row.Top + scrollPosition.Y || pt1.Y >= _ht.Row.Bottom + scrollPosition.Y) {
              bool tryLinkMode = _maxDelta <= _chartView.Rows.DefaultSize;
              if (!tryLinkMode) {
                HitTestChartInfo ht = new HitTestChartInfo(chartView, pt1.X, pt1.Y);

                if (ht.Type != HitTestChartType.GridCell && ht.Task != task && chartView.CanAddLinkToTask(task, ht.Task, 0))
                  tryLinkMode = true;
              }

              if (tryLinkMode) {
                Finish(false);
                chartView.StartLinkMode(task, _ptDown);
                return;
              }
            }
          }
        }

        if (delta == 0)
          return;

        _modified = true;

        // A subtask keeps its base working duration, and its finish is recomputed from the new
        // start.
        if (_ht.Type == HitTestChartType.SubtaskMove) {
          DateTime startTime = _baseStart.AddDays(delta / chartView.DayWidth);
          startTime = task.RoundToNearestUnit(startTime, durationUnits);

          if (startTime == _start)
            return;
          double duration = Util.GetDuration(task.Calendar, chartView.View.Schedule, task.DurationUnits, _baseStart, _baseFinish);
          _start = startTime;
          _finish = Util.GetFinish(task.Calendar, chartView.View.Schedule, _start, duration, task.DurationUnits);
        } else if (_ht.Type == HitTestChartType.GridCell) {
          DateTime startTime = _baseStart.AddDays(delta / chartView.DayWidth);
          startTime = task.RoundToNearestUnit(startTime, durationUnits);

          // Dragging right from the click extends the finish; dragging left moves the start back
          // while the finish stays at the base finish.
          if (delta > 0) {
            if (_finish == startTime && _start == _baseStart)
              return;
            _start = _baseStart;
            _finish = startTime;
          } else {
            if (_start == startTime && _finish == _baseFinish)
              return;
            _start = startTime;
            _finish = _baseFinish;
          }
        } else if (_ht.Type == HitTestChartType.TaskMove) {
          // Moves anchor the end the project schedules from and recompute the other end from
          // CommonDuration on the task calendar.
          ScheduleFrom scheduleFrom = task.Project.ScheduleFrom;
          double commonDuration = task.CommonDuration;
          if (scheduleFrom == ScheduleFrom.ProjectStartDate) {
            DateTime startTime = _baseStart.AddDays(delta / chartView.DayWidth);
            startTime = task.RoundToNearestUnit(startTime, durationUnits);

            if (startTime == _start)
              return;
            _start = startTime;
            _finish = Util.GetFinish(task.Calendar, chartView.View.Schedule, _start, commonDuration, task.DurationUnits);
          } else {
            DateTime finishTime = _baseFinish.AddDays(delta / chartView.DayWidth);
            finishTime = task.RoundToNearestUnit(finishTime, durationUnits);

            if (finishTime == _finish)
              return;
            _finish = finishTime;
            _start = Util.GetStart(task.Calendar, chartView.View.Schedule, _finish, commonDuration, task.DurationUnits);
          }
        } else if (_ht.Type == HitTestChartType.TaskFinish ||
                  _ht.Type == HitTestChartType.SubtaskFinish) {
          DateTime finishTime = _baseFinish.AddDays(delta / chartView.DayWidth);
          finishTime = task.RoundToNearestUnit(finishTime, durationUnits);

          if (finishTime == _finish)
            return;
          _finish = finishTime;
        } else if (_ht.Type == HitTestChartType.TaskStart) {
          DateTime startTime = _baseStart.AddDays(delta / chartView.DayWidth);
          startTime = task.RoundToNearestUnit(startTime, durationUnits);

          if (startTime == _start)
            return;
          _start = startTime;
        }

        // The overlay is rebuilt from the base rectangle: X shifts by the start change and the
        // width by the duration change; e.g. DayWidth 20 and a start one day later with equal
        // duration give X + 20 and the same width.
        Rectangle rcTask = _baseRc;
        rcTask.X = rcTask.X + Util.DoubleToInt(_start.Subtract(_baseStart).TotalDays * chartView.DayWidth);
        rcTask.Width = rcTask.Width + Util.DoubleToInt((_finish.Subtract(_start).TotalDays - _baseFinish.Subtract(_baseStart).TotalDays) * chartView.DayWidth);

        rcTask.Inflate(1, 1);
        SetBoundsInt(rcTask);
      }

      // Autoscroll while the pointer is outside the chart horizontally.
      pt = chartView.PointToClient(MousePosition);
      Rectangle rect = chartView.ClientRectangle;
      if (pt.X < 0 || pt.X > rect.Right) {
        _scrollingDelta = pt.X < 0 ? 10 : -10;
        _timer.Enabled = true;
      } else {
        _timer.Enabled = false;
      }
      UpdateNotification();
    }
    /// <summary>
    /// The applied delta is read back after scrolling, since it can be smaller at a scroll limit,
    /// and is added to the base rectangle and Left so the overlay stays on the same dates.
    /// </summary>
    private void Timer_Tick(object sender, EventArgs e) {
      if (_timer == null)
        return;
      C1.Win.BrateTra.Util.BaseControls.ScrollableControl c = _chartView;
      Point scrollPosition = c.ScrollPosition;
      int x = scrollPosition.X;
      scrollPosition.X = x + _scrollingDelta;
      c.ScrollPosition = scrollPosition;
      int delta = c.ScrollPosition.X - x;
      _baseRc.X += delta;
      Left += delta;
      UpdateNotification();
    }
    protected override void OnMouseUp(MouseEventArgs e) {
      // Commits first, then raises the task bar click.
      Finish(true);
      _chartView.View.RaiseTaskBarClick(_ht.Task, e);
    }
    protected override void OnMouseCaptureChanged(EventArgs e) {
      // Losing capture in any other way cancels the drag.
      Finish(false);
    }
    protected override void OnPaint(PaintEventArgs e) {
      // A new-task drag outside the row band draws nothing.
      if (_absentMode && !_percentMode && _ht.Type == HitTestChartType.GridCell) {
        return;
      }
      Graphics g = e.Graphics;
      Rectangle rc = ClientRectangle;
      rc.Width -= 1;
      rc.Height -= 1;

      Color color = _chartView.View.MarqueeColor;
      Pen pen;
      if (_percentMode) {
        pen = new Pen(color);
        g.DrawRectangle(pen, rc);
        pen.Dispose();
        using (Brush b = new SolidBrush(Util.LighterColor(color))) {
          g.FillRectangle(b, rc);
        }
      } else {
        pen = new Pen(color);
        pen.DashPattern = new float[] { 1, 1 };
        g.DrawRectangle(pen, rc);
        rc.Inflate(-1, -1);
        g.DrawRectangle(pen, rc);
        rc.Inflate(-1, -1);
        g.DrawRectangle(pen, rc);
        pen.Dispose();
      }
    }
  }
}
