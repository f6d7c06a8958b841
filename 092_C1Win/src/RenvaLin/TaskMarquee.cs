/*
 * Transparent child control laid over the Gantt chart that follows a task bar while the mouse
 * creates, moves, stretches or changes the progress of a bar. BeginDrag records the original dates
 * and bounds, adds the marquee to the grid, captures the mouse and shows a DeadlineLabel.
 * OnMouseMove turns horizontal pixel movement into new start and finish dates rounded to the
 * chart's base unit, and it reverts to the original values while the pointer is more than 10
 * pixels outside the bar's row. Dragging past the grid's edges starts a timer that scrolls the
 * grid. EndDrag runs on mouse-up, on capture loss or when a link drag takes over, and only
 * mouse-up applies the change through a command chosen by drag mode.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.BrateTra;

namespace C1.Win.RenvaLin
{
	/// <summary>
	/// Represents the outline drawn over the chart while a task bar is created, moved, stretched
	/// or its progress is changed with the mouse.
	/// </summary>
	[ToolboxItem(false)]
	internal class TaskMarquee : Control
	{
		private GanttChartGrid chart;
		private BarHitInfo hitInfo;
		private Point startScreenPoint;
		private Point startScrollPosition;
		private DeadlineLabel label;
		/// <summary>
		/// Largest absolute horizontal movement seen during this drag, used to tell a small wobble
		/// from a real move before switching to a link drag.
		/// </summary>
		private int maxOffset;
		private double percentComplete;
		private DateTime start;
		private DateTime finish;
		/// <summary>
		/// The original* fields hold the state taken at BeginDrag; moving out of the row restores
		/// these values and every move is measured from them.
		/// </summary>
		private double originalPercent;
		private DateTime originalStart;
		private DateTime originalFinish;
		/// <summary>
		/// Bar rectangle before the one-pixel inflation; OnScrollTimerTick shifts it so it stays
		/// over the same dates.
		/// </summary>
		private Rectangle originalBounds;
		/// <summary>
		/// Pixels cut from the left edge by SetMarqueeBounds, subtracted again when progress mode
		/// sets the width directly.
		/// </summary>
		private int boundsOffset;
		private Timer scrollTimer;
		private int scrollStep;
		private bool outOfRow;
		private bool canLink;
		private bool isProgress;
		/// <summary>
		/// Set once the pointer actually moves; EndDrag applies nothing while it is false.
		/// </summary>
		private bool changed;

		internal TaskMarquee(GanttChartGrid chart)
		{
			this.chart = chart;
			SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
			SetStyle(ControlStyles.SupportsTransparentBackColor, true);
			SetStyle(ControlStyles.ResizeRedraw, true);
			BackColor = Color.Transparent;
			scrollTimer = new Timer();
			scrollTimer.Tick += new EventHandler(OnScrollTimerTick);
			// Auto-scroll runs every 100 ms while the pointer is outside the grid horizontally.
			scrollTimer.Interval = 100;
		}

		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
			if (scrollTimer != null)
			{
				scrollTimer.Dispose();
				scrollTimer = null;
			}
		}

		private void SetMarqueeBounds(Rectangle bounds)
		{
			boundsOffset = 0;
			// Left edges beyond -10000 are clamped and the width shrinks by the same amount, so
			// the right edge stays put; X = -10500 with width 12000 becomes X = -10000 with width
			// 11500 and boundsOffset 500.
			if (bounds.X < -10000)
			{
				boundsOffset = -10000 - bounds.X;
				bounds.X += boundsOffset;
				bounds.Width -= boundsOffset;
			}
			Bounds = bounds;
		}

		/// <summary>
		/// Must be called once per drag before mouse events reach the marquee, because every other
		/// member reads the hit info and original values set here.
		/// </summary>
		internal void BeginDrag(BarHitInfo hit, int x, int y)
		{
			hitInfo = hit;
			GanttChartGrid grid = chart;
			outOfRow = false;
			isProgress = hit.GetDragMode() == GanttDragMode.ChangeProgress;
			startScreenPoint = grid.PointToScreen(new Point(x, y));
			Point scrollPosition = grid.ScrollPosition;
			startScrollPosition = scrollPosition;
			canLink = false;
			maxOffset = 0;
			BaseTask task = hit.GetTask();
			Rectangle bounds = hit.GetBounds();
			Row row = hit.GetRow();
			BarType barType = BarType.Undefined;
			ScheduleFrom scheduleFrom;
			string title;
			int left, right;
			Point labelPoint;
			if (isProgress)
			{
				percentComplete = task.PercentComplete;
				// Progress mode tracks only the completed part of the bar, drawn at a third of the
				// bar's height and centered; a bar 18 pixels high gives a 6-pixel strip moved down
				// 6 pixels.
				bounds.Width = hit.GetProgressWidth();
				int height = (int)Math.Round(bounds.Height / 3d);
				bounds.Y += (bounds.Height - height) / 2;
				bounds.Height = height;
				originalPercent = percentComplete;
				originalBounds = bounds;
			}
			scheduleFrom = task.Project.ScheduleFrom;
			if (hit.GetDragMode() == GanttDragMode.CreateTask)
			{
				grid.Cursor = GanttResources.CreateTaskCursor;
				// Converts the click x into a date: pixels from the chart origin, corrected for
				// scrolling, divided by pixels per day, then rounded to the chart's base unit.
				double offset = x + grid.GetOriginOffset() - scrollPosition.X;
				DateTime date = grid.GetOriginDate().AddDays(offset / grid.GetPixelsPerDay());
				date = task.RoundToNearestUnit(date, GanttHelpers.ToDurationUnits(chart.GetBaseUnits()));
				// When the task lacks the date its project schedules from, a zero-width bar is
				// created at the snapped date, and the start point is moved by the same amount so
				// later deltas are measured from the snapped x.
				if (scheduleFrom == ScheduleFrom.ProjectStartDate && !task.Start.HasValue || scheduleFrom == ScheduleFrom.ProjectFinishDate && !task.Finish.HasValue)
				{
					start = date;
					finish = date;
					bounds.X = grid.ToX(date) + scrollPosition.X;
					startScreenPoint.X += bounds.X - x;
					bounds.Width = 0;
				}
				else if (scheduleFrom == ScheduleFrom.ProjectStartDate)
				{
					// With a start date already set, creating the task becomes a StretchFinish
					// drag that keeps the start and does not let the finish come before it.
					finish = date;
					start = task.Start.Value;
					if (finish < start)
					{
						finish = start;
					}
					bounds.Width = GanttHelpers.RoundToInt(date.Subtract(start).TotalDays * grid.GetPixelsPerDay());
					hitInfo.SetDragMode(GanttDragMode.StretchFinish);
				}
				else
				{
					// When scheduling from the finish, the finish stays fixed and the drag becomes
					// StretchStart.
					start = date;
					finish = task.Finish.Value;
					if (start > finish)
					{
						start = finish;
					}
					bounds.Width = GanttHelpers.RoundToInt(finish.Subtract(date).TotalDays * grid.GetPixelsPerDay());
					hitInfo.SetDragMode(GanttDragMode.StretchStart);
				}
			}
			else
			{
				barType = task.IdentifyBarType();
				// Duration-only bars have no stored dates, so they are anchored at the project
				// start or finish and the other end comes from the task's working duration.
				if (barType == BarType.DurationOnly || barType == BarType.DurationOnlyMilestone)
				{
					Project project = task.Project;
					if (project.ScheduleFrom == ScheduleFrom.ProjectStartDate)
					{
						start = project.GetProjectStart();
						finish = GanttHelpers.SubtractWorkingDuration(task.Calendar, project.View.Schedule, start, task.Duration, task.DurationUnits);
					}
					else
					{
						finish = project.GetProjectFinish();
						start = GanttHelpers.AddWorkingDuration(task.Calendar, project.View.Schedule, finish, task.Duration, task.DurationUnits);
					}
				}
				else
				{
					// PartDates holds start and finish pairs, so part n starts at index 2n and
					// ends at 2n+1.
					int partIndex = hit.GetPartIndex() * 2;
					if (hit.GetDragMode() == GanttDragMode.MovePart || hit.GetDragMode() == GanttDragMode.StretchPart)
					{
						start = task.Parts.PartDates[partIndex];
						finish = task.Parts.PartDates[partIndex + 1];
					}
					else
					{
						start = task.Start.Value;
						finish = task.Finish.Value;
					}
				}
				if (hit.GetDragMode() == GanttDragMode.MoveTask || hit.GetDragMode() == GanttDragMode.MovePart)
				{
					grid.Cursor = GanttResources.TaskMovingCursor;
					// Only whole-task and part moves may turn into a link drag in OnMouseMove.
					canLink = true;
				}
			}
			if (isProgress)
			{
				// In progress mode, finish marks the end of the completed work, counted from the
				// start by the completed duration.
				finish = GanttHelpers.SubtractWorkingDuration(task.Calendar, task.Project.View.Schedule, start, task.GetCompletedDuration(), task.DurationUnits);
			}
			else
			{
				originalBounds = bounds;
				// originalBounds is saved before the one-pixel inflation so the outline is drawn
				// just outside the bar.
				bounds.Inflate(1, 1);
			}
			originalStart = start;
			originalFinish = finish;
			SetMarqueeBounds(bounds);
			grid.Controls.Add(this);
			Capture = true;
			if (!task.Initialized)
			{
				title = Localization.Strings.GanttView.CreateTask;
			}
			else
			{
				title = task.Name.Length > 0 ? task.Name : Localization.Strings.GanttView.UnnamedTaskBrief;
				if (barType == BarType.Milestone || barType == BarType.DurationOnlyMilestone)
				{
					title = string.Format(Localization.Strings.GanttView.MarqueeMilestoneTitle, title);
				}
				else
				{
					title = string.Format(Localization.Strings.GanttView.MarqueeTaskTitle, title);
				}
			}
			// The label is centered over the visible part of the bar, 4 pixels above the row; a
			// bar from -40 to 60 in a 500-pixel client gives x = 30.
			left = Math.Max(originalBounds.X, 0);
			right = Math.Min(originalBounds.Width + originalBounds.X, grid.ClientRectangle.Width);
			labelPoint = new Point((left + right) >> 1, row.Top - 4);
			label = new DeadlineLabel(grid, title, isProgress ? BarType.Progress : barType, grid.PointToScreen(labelPoint));
			UpdateBarLabel();
			label.Parent = grid;
			label.Visible = true;
			changed = false;
		}

		/// <summary>
		/// Shows the span or progress being dragged, or the task's stored values while the pointer
		/// is out of the row.
		/// </summary>
		internal void UpdateBarLabel()
		{
			if (label != null)
			{
				if (isProgress)
				{
					double percent = percentComplete;
					DateTime date = finish;
					if (outOfRow)
					{
						percent = hitInfo.GetTask().PercentComplete;
						date = originalFinish;
					}
					label.SetProgress(percent, date);
					return;
				}
				BaseTask task = hitInfo.GetTask();
				DurationUnits units = task.DurationUnits;
				if (outOfRow)
				{
					label.SetSpan(task.Start, task.Finish, task.Duration, units);
					return;
				}
				double duration = GanttHelpers.GetWorkingDuration(hitInfo.GetTask().Calendar, chart.OwnerView().Schedule, units, start, finish);
				label.SetSpan(new DateTime?(start), new DateTime?(finish), duration, units);
			}
		}

		internal void EndDrag(bool apply)
		{
			GanttChartGrid grid = chart;
			// Only the first call after BeginDrag does the work; the marquee is removed before
			// capture is released, so any nested EndDrag raised by the capture change finds it
			// already gone.
			if (grid.Controls.Contains(this))
			{
				scrollTimer.Enabled = false;
				grid.Controls.Remove(this);
				Capture = false;
				if (apply && changed && !outOfRow)
				{
					// Stores the date at the current scroll offset as the scroll target; skipped
					// when pixels per day is zero to avoid dividing by zero.
					if (grid.GetPixelsPerDay() > 0d)
					{
						DateTime origin = grid.GetOriginDate();
						grid.SetScrollTargetDate(origin.AddDays((grid.GetOriginOffset() - grid.ScrollPosition.X) / grid.GetPixelsPerDay()));
					}
					BaseTask task = hitInfo.GetTask();
					Project project = task.Project;
					RenvaLin view = project.View;
					if (isProgress)
					{
						new ChangePercentCompleteCommand(view, task, percentComplete).Execute();
					}
					else if (hitInfo.GetDragMode() == GanttDragMode.CreateTask)
					{
						DateTime nextDay = start.AddDays(1d);
						// If the new start has no working time in the following day, the user
						// chooses how to resolve it; the loop moves nextDay forward to the first
						// day that has working time.
						if (view.Options.AskAboutNonworkingStart && !chart.OwnerView().Schedule.HasWorkingTime(start, nextDay))
						{
							int days = 1;
							while (!view.Schedule.HasWorkingTime(nextDay, nextDay.AddDays(1d)))
							{
								nextDay = nextDay.AddDays(1d);
								days++;
							}
							using (MoveTaskConflictForm form = new MoveTaskConflictForm(view, start, nextDay))
							{
								// Cancel returns without creating the task.
								if (form.ShowDialog() == DialogResult.Cancel)
								{
									return;
								}
								if (form.GetSelectedResolution() == ResolveStartConflict.MakeWorking)
								{
									// Makes the start day a working day through a calendar
									// exception that copies the five default working intervals.
									CalendarException exception = new CalendarException() { Name = view.Schedule.CalendarExceptions.GetUniqueName(), StartDate = start, Workday = true };
									view.DefaultWorkingTimes.Interval_1.CopyTo(exception.Interval_1);
									view.DefaultWorkingTimes.Interval_2.CopyTo(exception.Interval_2);
									view.DefaultWorkingTimes.Interval_3.CopyTo(exception.Interval_3);
									view.DefaultWorkingTimes.Interval_4.CopyTo(exception.Interval_4);
									view.DefaultWorkingTimes.Interval_5.CopyTo(exception.Interval_5);
									view.Schedule.CalendarExceptions.Add(exception);
								}
								else if (form.GetSelectedResolution() == ResolveStartConflict.MoveToNextWorking)
								{
									double duration = GanttHelpers.GetWorkingDuration(task.Calendar, chart.OwnerView().Schedule, DurationUnits.Days, start, finish);
									// Moves the task to the first working day and keeps its
									// working duration in days.
									start = nextDay;
									// Keeping the working duration keeps the finish date the same
									// when the start moves forward.
									finish = GanttHelpers.SubtractWorkingDuration(task.Calendar, chart.OwnerView().Schedule, start, duration, DurationUnits.Days);
								}
							}
						}
						new MoveTaskCommand(view, task, start, finish).Execute();
					}
					else if (hitInfo.GetDragMode() == GanttDragMode.MoveTask)
					{
						// Each remaining drag mode applies its change through its own command.
						new MoveTaskCommand2(view, task, start, finish).Execute();
					}
					else if (hitInfo.GetDragMode() == GanttDragMode.MovePart)
					{
						new ChangeTaskDurationCommand(view, task, start, finish, hitInfo.GetPartIndex()).Execute();
					}
					else if (hitInfo.GetDragMode() == GanttDragMode.StretchFinish)
					{
						new ChangeTaskWindowCommand(view, task, start, finish).Execute();
					}
					else if (hitInfo.GetDragMode() == GanttDragMode.StretchPart)
					{
						new ScheduleTaskCommand(view, task, start, finish, hitInfo.GetPartIndex()).Execute();
					}
					else if (hitInfo.GetDragMode() == GanttDragMode.StretchStart)
					{
						new ChangeTaskSpanCommand(view, task, start, finish).Execute();
					}
				}
				grid.ResetCursor();
			}
			if (label != null)
			{
				label.Dispose();
				label = null;
			}
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			// Movement is measured in screen coordinates from the drag start, so it stays correct
			// when the marquee itself moves or the grid scrolls.
			Point mouse = Control.MousePosition;
			int delta = mouse.X - startScreenPoint.X;
			GanttChartGrid grid = chart;
			Point scrollPosition = grid.ScrollPosition;
			Point client = grid.PointToClient(mouse);
			// Adjusted by the vertical scroll position so it can be compared with the row's Top
			// and Bottom.
			client.Y -= scrollPosition.Y;
			DurationUnits units;
			Rectangle clientRect;
			// More than 10 pixels above or below the bar's row cancels the drag visually: dates,
			// bounds and percent go back to their originals and auto-scroll stops, while the mouse
			// stays captured so moving back resumes the drag.
			if (client.Y <= hitInfo.GetRow().Top - 10 || client.Y >= hitInfo.GetRow().Bottom + 10)
			{
				outOfRow = true;
				scrollTimer.Enabled = false;
				start = originalStart;
				finish = originalFinish;
				Rectangle bounds = originalBounds;
				if (isProgress)
				{
					percentComplete = originalPercent;
				}
				else
				{
					bounds.Inflate(1, 1);
				}
				SetMarqueeBounds(bounds);
				UpdateBarLabel();
				return;
			}
			outOfRow = false;
			// Adds the scrolling done since the drag began; with the start scroll X at 0, a
			// current scroll X of -20 and the mouse 30 pixels to the right, delta becomes 50.
			delta += startScrollPosition.X - scrollPosition.X;
			if (Math.Abs(delta) > maxOffset)
			{
				maxOffset = Math.Abs(delta);
			}
			units = GanttHelpers.ToDurationUnits(grid.GetBaseUnits());
			if (isProgress)
			{
				if (delta == 0 && maxOffset == 0)
				{
					return;
				}
				changed = true;
				Rectangle barBounds = hitInfo.GetBounds();
				// The progress strip cannot be narrower than zero or wider than the bar.
				int width = Math.Max(0, originalBounds.Width + delta);
				if (width > barBounds.Width)
				{
					width = barBounds.Width;
				}
				Width = width - boundsOffset;
				percentComplete = 0d;
				BaseTask task = hitInfo.GetTask();
				if (width > 0 && task.Duration > 0d)
				{
					// The pixel width is turned into a completion date, then into working
					// duration, capped at the task's CommonDuration, and then into a percentage; a
					// zero width or a zero-duration task gives 0 percent.
					DateTime date = originalStart.AddDays(width / grid.GetPixelsPerDay());
					finish = task.RoundToNearestUnit(date, units);
					if (finish < start)
					{
						finish = start;
					}
					double duration = GanttHelpers.GetWorkingDuration(task.Calendar, grid.OwnerView().Schedule, task.DurationUnits, start, finish);
					if (duration > task.CommonDuration)
					{
						duration = task.CommonDuration;
					}
					percentComplete = task.GetPercentComplete(duration);
				}
			}
			else
			{
				DateTime date;
				BaseTask task = hitInfo.GetTask();
				Rectangle bounds;
				if (canLink)
				{
					mouse = grid.PointToClient(mouse);
					// Leaving the row's band (without the 10-pixel margin) during a move can turn
					// into a link drag when the horizontal movement so far is no more than the
					// default row height, or when the pointer is over another task that CanLink
					// accepts.
					if (mouse.Y <= hitInfo.GetRow().Top + scrollPosition.Y || mouse.Y >= hitInfo.GetRow().Bottom + scrollPosition.Y)
					{
						bool startLink = maxOffset <= grid.Rows.DefaultSize;
						if (!startLink)
						{
							BarHitInfo target = new BarHitInfo(grid, mouse.X, mouse.Y);
							if (target.GetDragMode() != GanttDragMode.CreateTask && (object)target.GetTask() != task && grid.CanLink(task, target.GetTask(), 0))
							{
								startLink = true;
							}
						}
						if (startLink)
						{
							// The marquee drag ends without applying anything before the link drag
							// starts from the original screen point.
							EndDrag(false);
							grid.BeginLinkDrag(task, startScreenPoint);
							return;
						}
					}
				}
				if (delta == 0)
				{
					return;
				}
				changed = true;
				if (hitInfo.GetDragMode() == GanttDragMode.MovePart)
				{
					date = originalStart.AddDays(delta / grid.GetPixelsPerDay());
					date = task.RoundToNearestUnit(date, units);
					if (date == start)
					{
						return;
					}
					// Moving a part keeps its working duration, so its finish is recomputed from
					// the new start instead of shifted by the same delta.
					double duration = GanttHelpers.GetWorkingDuration(task.Calendar, grid.OwnerView().Schedule, task.DurationUnits, originalStart, originalFinish);
					start = date;
					finish = GanttHelpers.SubtractWorkingDuration(task.Calendar, grid.OwnerView().Schedule, start, duration, task.DurationUnits);
				}
				else if (hitInfo.GetDragMode() == GanttDragMode.MoveTask)
				{
					ScheduleFrom scheduleFrom = task.Project.ScheduleFrom;
					double duration = task.CommonDuration;
					// The task moves by the date its project schedules from; the other end is
					// derived from the working duration, so the span can change across non-working
					// time.
					if (scheduleFrom == ScheduleFrom.ProjectStartDate)
					{
						date = originalStart.AddDays(delta / grid.GetPixelsPerDay());
						date = task.RoundToNearestUnit(date, units);
						if (date == start)
						{
							return;
						}
						start = date;
						finish = GanttHelpers.SubtractWorkingDuration(task.Calendar, grid.OwnerView().Schedule, start, duration, task.DurationUnits);
					}
					else
					{
						date = originalFinish.AddDays(delta / grid.GetPixelsPerDay());
						date = task.RoundToNearestUnit(date, units);
						if (date == finish)
						{
							return;
						}
						finish = date;
						start = GanttHelpers.AddWorkingDuration(task.Calendar, grid.OwnerView().Schedule, finish, duration, task.DurationUnits);
					}
				}
				else if (hitInfo.GetDragMode() == GanttDragMode.StretchFinish || hitInfo.GetDragMode() == GanttDragMode.StretchPart)
				{
					date = originalFinish.AddDays(delta / grid.GetPixelsPerDay());
					date = task.RoundToNearestUnit(date, units);
					if (date == finish)
					{
						return;
					}
					finish = date;
				}
				else if (hitInfo.GetDragMode() == GanttDragMode.StretchStart)
				{
					date = originalStart.AddDays(delta / grid.GetPixelsPerDay());
					date = task.RoundToNearestUnit(date, units);
					if (date == start)
					{
						return;
					}
					start = date;
				}
				else if (hitInfo.GetDragMode() == GanttDragMode.CreateTask)
				{
					date = originalStart.AddDays(delta / grid.GetPixelsPerDay());
					date = task.RoundToNearestUnit(date, units);
					// Dragging right keeps the created start and extends the finish; dragging left
					// keeps the finish and moves the start.
					if (delta > 0)
					{
						if (finish == date && start == originalStart)
						{
							return;
						}
						start = originalStart;
						finish = date;
					}
					else
					{
						if (start == date && finish == originalFinish)
						{
							return;
						}
						start = date;
						finish = originalFinish;
					}
				}
				bounds = originalBounds;
				// Shifts and resizes the original rectangle by the change in dates; at 20 pixels
				// per day, a start moved 1 day later and a span 0.5 day longer give X + 20 and
				// width + 10.
				bounds.X = bounds.X + GanttHelpers.RoundToInt(start.Subtract(originalStart).TotalDays * grid.GetPixelsPerDay());
				bounds.Width = bounds.Width + GanttHelpers.RoundToInt((finish.Subtract(start).TotalDays - originalFinish.Subtract(originalStart).TotalDays) * grid.GetPixelsPerDay());
				bounds.Inflate(1, 1);
				SetMarqueeBounds(bounds);
			}
			client = grid.PointToClient(Control.MousePosition);
			clientRect = grid.ClientRectangle;
			if (client.X < 0 || client.X > clientRect.Right)
			{
				// Pointer left of the grid gives a step of +10 and right of it -10; the timer
				// keeps scrolling until the pointer comes back inside or leaves the row.
				scrollStep = client.X < 0 ? 10 : -10;
				scrollTimer.Enabled = true;
			}
			else
			{
				scrollTimer.Enabled = false;
			}
			UpdateBarLabel();
		}

		private void OnScrollTimerTick(object sender, EventArgs e)
		{
			if (scrollTimer != null)
			{
				GanttChartGrid grid = chart;
				Point scrollPosition = grid.ScrollPosition;
				int oldX = scrollPosition.X;
				scrollPosition.X = oldX + scrollStep;
				grid.ScrollPosition = scrollPosition;
				// Uses the scroll change that actually happened, which can be smaller than the
				// step at the scroll limits, and moves the marquee and originalBounds by it so
				// they stay over the same dates.
				int shift = grid.ScrollPosition.X - oldX;
				originalBounds.X += shift;
				Left += shift;
				UpdateBarLabel();
			}
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			EndDrag(true);
		}

		/// <summary>
		/// Losing capture for any reason ends the drag without applying it.
		/// </summary>
		protected override void OnMouseCaptureChanged(EventArgs e)
		{
			EndDrag(false);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			// A task being created is not drawn while the pointer is out of the row.
			if (outOfRow && !isProgress && hitInfo.GetDragMode() == GanttDragMode.CreateTask)
			{
				return;
			}
			Graphics graphics = e.Graphics;
			Rectangle rect = ClientRectangle;
			// Width and height are reduced by one so the right and bottom edges of the outline
			// fall inside the control.
			rect.Width -= 1;
			rect.Height -= 1;
			Color color = chart.OwnerView().MarqueeColor;
			Pen pen;
			if (isProgress)
			{
				pen = new Pen(color);
				graphics.DrawRectangle(pen, rect);
				pen.Dispose();
				using (Brush brush = new SolidBrush(GanttHelpers.LightenColor(color)))
				{
					graphics.FillRectangle(brush, rect);
				}
			}
			else
			{
				// Other drags draw three nested dotted rectangles, one pixel apart.
				pen = new Pen(color);
				pen.DashPattern = new float[] { 1f, 1f };
				graphics.DrawRectangle(pen, rect);
				rect.Inflate(-1, -1);
				graphics.DrawRectangle(pen, rect);
				rect.Inflate(-1, -1);
				graphics.DrawRectangle(pen, rect);
				pen.Dispose();
			}
		}
	}
}
