/*
 * A popup tip shown while a chart bar is dragged. It shows a centred title, then label/value rows
 * whose set depends on the bar type. Callers push values through UpdateDates, UpdatePercent or
 * UpdateDeadline; each stores them and invalidates, and OnPaint draws from those fields.
 * CalculateBounds sizes the popup by measuring the rows OnPaint draws. Each time the popup becomes
 * visible, it is placed so its bottom-right corner sits at the point given to the constructor.
 */
using System;
using System.Globalization;
using System.Security.Permissions;
using System.Windows.Forms;
using System.Drawing;
using C1.Win.RenvaLin.Localization;

namespace C1.Win.RenvaLin
{
	internal class DragNotification : DragNotificationBase
	{
		string _title;
		ChartView _chartView;

		double _percentComplete;
		/// <summary>
		/// A null start or finish shows that row's label without a value. _duration uses NaN the
		/// same way.
		/// </summary>
		DateTime? _start;
		DateTime? _finish;
		double _duration;
		/// <summary>
		/// This is not nullable: until UpdateDeadline runs, a deadline popup shows DateTime's
		/// default value.
		/// </summary>
		DateTime _deadline;
		DurationUnits _units;
		BarType _bt;
		Point _pt;

		internal DragNotification(ChartView chartView, string title, BarType bt, Point pt)
		{
			Creating = true;
			_chartView = chartView;
			_title = title;
			_bt = bt;
			_pt = pt;
		}

		override public bool StartDrag(BaseTask task)
		{
			// Always accepts the drag. EndDrag has nothing to release.
			return true; 
		}
		override public void EndDrag(BaseTask task)
		{
		}

		override public void UpdatePercent(double p, DateTime finish)
		{
			_percentComplete = p;
			// Progress popups read _finish.Value when sized or painted, so for a Progress bar this
			// must run before the popup is shown.
			_finish = finish;
			Invalidate();
		}

		internal void UpdateDeadline(DateTime deadline)
		{
			_deadline = deadline;
			Invalidate();
		}

		override public void UpdateDates(DateTime? start, DateTime? finish, double duration, DurationUnits units)
		{
			_start = start;
			_finish = finish;
			_duration = duration;
			_units = units;
			Invalidate();
		}

		override public Size GetSize()
		{
			// Measures with a temporary Graphics through the same CalculateBounds used to place
			// the popup, so both sizes match.
			using (Graphics g = CreateGraphics())
			{
				Point pt = CalculateBounds(g);
				return new Size(pt.X, pt.Y);
			}
		}

		Point CalculateBounds(Graphics g)
		{
			Font font = _chartView.Font;
			// Rows are 1.2 font heights apart. A font height of 15 gives 18-pixel rows.
			int lineHeight = (int)(font.Height * 1.2);
			CultureInfo ci = _chartView.View.CultureInfo;
			string dateFormat = _chartView.View.Schedule.GetGridDateFormat();

			// Width is the widest row, each measured as label plus value. Height counts the title
			// row plus one row per line shown.
			float w = g.MeasureString(_title, font).Width;
			int height = lineHeight;
			if (_bt == BarType.Deadline)
			{
                height += lineHeight;
				w = Math.Max(w, g.MeasureString(Strings.Common.Deadline + _deadline.ToString(dateFormat, ci), font).Width);
			}
			else if (_bt == BarType.Progress)
			{
                height += lineHeight * 2;
                w = Math.Max(w, g.MeasureString(Strings.Common.CompleteThrough + _finish.Value.ToString(dateFormat, ci), font).Width);
				w = Math.Max(w, g.MeasureString(Strings.Common.PercentComplete + Util.FormatPercent(_percentComplete, _chartView.View.CultureInfo), font).Width);
			}
			else
			{
                // Milestones show only Finish; other plain bars show Start, Finish and Duration.
                // With 18-pixel rows and the 3-pixel margin, a milestone is 39 pixels high and
                // other bars are 75. Deadline gives 39 and Progress gives 57.
                if (_bt != BarType.Milestone && _bt != BarType.DurationOnlyMilestone)
                {
                    height += lineHeight;
                    if (_start.HasValue)
                    {
                        w = Math.Max(w, g.MeasureString(Strings.Common.Start + _start.Value.ToString(dateFormat, ci), font).Width);
                    }
                }
                height += lineHeight;
				if(_finish.HasValue)
				{
                    w = Math.Max(w, g.MeasureString(Strings.Common.Finish + _finish.Value.ToString(dateFormat, ci), font).Width);
				}
				if (_bt != BarType.Milestone && _bt != BarType.DurationOnlyMilestone)
				{
                    height += lineHeight;
					if (!double.IsNaN(_duration))
					{
                        w = Math.Max(w, g.MeasureString(Strings.Common.Duration + _duration.ToString("#0.####", ci) + Util.DurationUnitsToString(_units), font).Width);
					}
				}
			}
			// Width gets 50% extra because painting puts the label and value at opposite ends of
			// the row.
			return new Point((int)(w * 1.5), height + 3);
		}

		internal bool Creating
		{
			get;
			private set;
		}

		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged(e);
			if(Visible)
			{
				using (Graphics g = CreateGraphics())
				{
					Point pt = CalculateBounds(g);
					// The popup is placed above and left of _pt, so its bottom-right corner lands
					// there. Creating is cleared only after this first placement.
					SetBounds(_pt.X - pt.X, _pt.Y - pt.Y, pt.X, pt.Y);
				}
				Creating = false;
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			Font font = _chartView.Font;
			int h = font.Height;
			int lineHeight = (int)(h * 1.2);
			Graphics g = e.Graphics;

			// The control is Opaque and skips background erasing, so the whole client area is
			// cleared here.
			g.Clear(Color.White);
			Rectangle rc = ClientRectangle;
			rc.Width -= 1;
			// The rect shrinks by one pixel, then one more, so the dim border fits inside.
			// Restoring one pixel then leaves the last column and row for the silver shadow lines.
			rc.Height -= 1;
			Rectangle rcTitle = rc;
			// The title band is one font height tall, and the separator is drawn along its bottom.
			rcTitle.Height = h;

			rc.Width -= 1;
			rc.Height -= 1;
			g.DrawRectangle(Pens.DimGray, rc);
			g.DrawLine(Pens.DimGray, rcTitle.X, rcTitle.Bottom, rcTitle.Right - 1, rcTitle.Bottom);
			rc.Width += 1;
			rc.Height += 1;
			g.DrawLine(Pens.Silver, rc.X + 1, rc.Bottom, rc.Right, rc.Bottom);
			g.DrawLine(Pens.Silver, rc.Right, rc.Y + 1, rc.Right, rc.Bottom);

			Color clrFore = Color.Black;
			TextRenderer.DrawText(g, _title, font, rcTitle, clrFore, Const.DrawTextFlags | TextFormatFlags.HorizontalCenter);

			// Rows start one line height down. Each row rect is one font height tall and one pixel
			// in from both sides. The label is left-aligned and the value right-aligned in the
			// same rect.
			rc.Y += lineHeight;
			rc.Height = h;
			rc.X += 1;
			rc.Width -= 2;
			string str;
			CultureInfo ci = _chartView.View.CultureInfo;
			string dateFormat = _chartView.View.Schedule.GetGridDateFormat();
			// These branches must match the rows counted in CalculateBounds, which sets the popup
			// size.
			if (_bt == BarType.Deadline)
			{
                str = Strings.Common.Deadline;
				TextRenderer.DrawText(g, str, font, rc, clrFore, Const.DrawTextFlags | TextFormatFlags.Default);
				str = _deadline.ToString(dateFormat, ci);
				TextRenderer.DrawText(g, str, font, rc, clrFore, Const.DrawTextFlags | TextFormatFlags.Right);
			}
			else if (_bt == BarType.Progress)
			{
                str = Strings.Common.CompleteThrough;
				TextRenderer.DrawText(g, str, font, rc, clrFore, Const.DrawTextFlags | TextFormatFlags.Default);
				str = _finish.Value.ToString(dateFormat, ci);
				TextRenderer.DrawText(g, str, font, rc, clrFore, Const.DrawTextFlags | TextFormatFlags.Right);

				rc.Y += lineHeight;
                str = Strings.Common.PercentComplete;
				TextRenderer.DrawText(g, str, font, rc, clrFore, Const.DrawTextFlags | TextFormatFlags.Default);
				str = Util.FormatPercent(_percentComplete, _chartView.View.CultureInfo);
				TextRenderer.DrawText(g, str, font, rc, clrFore, Const.DrawTextFlags | TextFormatFlags.Right);
			}
			else
			{
                if (_bt != BarType.Milestone && _bt != BarType.DurationOnlyMilestone)
                {
                    str = Strings.Common.Start;
                    TextRenderer.DrawText(g, str, font, rc, clrFore, Const.DrawTextFlags | TextFormatFlags.Default);
                    if (_start.HasValue)
                    {
                        str = _start.Value.ToString(dateFormat, ci);
                        TextRenderer.DrawText(g, str, font, rc, clrFore, Const.DrawTextFlags | TextFormatFlags.Right);
                    }
                    rc.Y += lineHeight;
                }
                str = Strings.Common.Finish;
				TextRenderer.DrawText(g, str, font, rc, clrFore, Const.DrawTextFlags | TextFormatFlags.Default);
				if (_finish.HasValue)
				{
					str = _finish.Value.ToString(dateFormat, ci);
					TextRenderer.DrawText(g, str, font, rc, clrFore, Const.DrawTextFlags | TextFormatFlags.Right);
				}
                rc.Y += lineHeight;

				if (_bt != BarType.Milestone && _bt != BarType.DurationOnlyMilestone)
				{
                    str = Strings.Common.Duration;
					TextRenderer.DrawText(g, str, font, rc, clrFore, Const.DrawTextFlags | TextFormatFlags.Default);
					if (!double.IsNaN(_duration))
					{
						// The format keeps at least one integer digit and up to four decimals: 3
						// prints "3" and 1.25 prints "1.25".
						str = _duration.ToString("#0.####", ci);
						str += Util.DurationUnitsToString(_units);
						TextRenderer.DrawText(g, str, font, rc, clrFore, Const.DrawTextFlags | TextFormatFlags.Right);
					}
				}
			}
		}
	}
}
