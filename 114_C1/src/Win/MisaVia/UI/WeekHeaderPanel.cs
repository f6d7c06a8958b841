/*
 * Builds the tab beside a week row, labelled with the week number or with the week's date range in
 * the schedule's culture. The constructor computes a long label and a short label. Each render
 * measures the long label against the tab's height and uses the short one when it does not fit. A
 * left click asks the schedule to show the seven days that start at the week's first date.
 */
namespace C1.Win.MisaVia.UI
{
	using System;
	using System.Collections.Generic;
	using System.Globalization;

	using System.Windows.Forms;
	using System.Drawing;
	using System.Drawing.Drawing2D;

	using C1.Framework;

	/// <summary>
	/// Tab at the side of a week showing its date range or week number.
	/// </summary>
	internal class WeekHeaderPanel : DockPanel
	{
		ViewLayoutBase view;

		/// <summary>
		/// First day of the week. The range label and the clicked dates cover this day plus the
		/// next six.
		/// </summary>
		DateTime weekStart;

		/// <summary>
		/// The long text is a range with abbreviated month names only in DateWeek format. Otherwise
		/// it equals the short text, which turns off the fit check in OnRender.
		/// </summary>
		string longText;
		string shortText;

		DateLabelElement label;

		internal WeekHeaderPanel(Style style, MonthGroupColumn owner, DateTime date, Style wstyle)
		{
			view = owner.Layout;
			RightToLeft = view.RightToLeft;

			WeekTabFormat weekHeader = ( (WeekMonthView)view ).GetTabFormat();

			this.Style = style;

			CultureInfo culture = view.GetSchedule().CalendarInfo.CultureInfo;
			DateTimeFormatInfo formatInfo = culture.DateTimeFormat;

			this.weekStart=date;
			DateTime endWeek= this.weekStart.AddDays(6);

			string dateSeparator = formatInfo.DateSeparator;
			if(weekHeader == WeekTabFormat.WeekNumber)
			{
				this.shortText = view.GetSchedule().CalendarInfo.GetWeekOfYear( ( this.weekStart ) ).ToString();
			}
			else
			{
				string shortDatePattern = formatInfo.ShortDatePattern;

				// Year parts are removed and a leading or trailing separator or comma is trimmed.
				// For the en-US pattern "M/d/yyyy" this leaves "M/d".
				shortDatePattern = shortDatePattern.Replace("y", "").Trim();
				shortDatePattern = shortDatePattern.Replace("Y", "").Trim();
				shortDatePattern = shortDatePattern.Replace("dd", "d").Trim();

				if (shortDatePattern.EndsWith(",") || shortDatePattern.EndsWith(dateSeparator))
				{
					shortDatePattern = shortDatePattern.Remove(shortDatePattern.Length - 1, 1).Trim();
				}

				if (shortDatePattern.StartsWith(",") || shortDatePattern.StartsWith(dateSeparator))
				{
					shortDatePattern = shortDatePattern.Remove(0, 1).Trim();
				}
				this.shortText = GetRangeDateString( this.weekStart, endWeek, shortDatePattern, culture);
			}

			if(weekHeader == WeekTabFormat.DateWeek)
			{
				string monthDayPattern = formatInfo.MonthDayPattern.Trim();

				monthDayPattern = monthDayPattern.Replace("MMMM", "MMM").Trim();
				monthDayPattern = monthDayPattern.Replace("dd", "d").Trim();
				this.longText = GetRangeDateString(this.weekStart, endWeek, monthDayPattern, culture);

				// Any OtherLetter character, as in ideographic month names, drops the long form in
				// favor of the short one.
				for(var i=0;i<longText.Length;i++)
				{
					if(char.GetUnicodeCategory( longText[i] ) == UnicodeCategory.OtherLetter)
					{
						this.longText = this.shortText;
						break;
					}
				}
			}
			else
			{
				this.longText = this.shortText;
			}

			// Week numbers run horizontally. Date ranges run vertically, downward in right-to-left
			// layout.
			TextDirection direction =
				weekHeader == WeekTabFormat.WeekNumber ?
				TextDirection.Horizontal :
				base.RightToLeft ? TextDirection.VerticalDown : TextDirection.Vertical;

			label = new DateLabelElement( wstyle, this.longText, direction );
			label.HitTestable = true;
			this.AddChild( label, System.Windows.Forms.DockStyle.Right);

			this.Focusable = true;
			this.HitTestable = true;
			this.ShowFocusRectangle = false;
		}

		/// <summary>
		/// Joins two dates with " - ". When the months differ, both dates are printed in full, for
		/// example "1/28 - 2/3". Within one month, the month is printed once: "3/4 - 10" when the
		/// month comes before the day, and "4 - 10/3" when the day comes first.
		/// </summary>
		private static string GetRangeDateString(DateTime startDate, DateTime endDate, string pattern, CultureInfo culture)
		{
			var result = "";

			if (endDate.Month != startDate.Month)
			{
				result = startDate.ToString(pattern, culture) + " - " + endDate.ToString(pattern, culture);
			}
			else if (pattern.IndexOf("M") < pattern.IndexOf("d", StringComparison.OrdinalIgnoreCase))
			{
				result = startDate.ToString(pattern, culture) + " - " + endDate.Day.ToString(culture);
			}
			else
			{
				result = startDate.Day.ToString(culture) + " - " + endDate.ToString(pattern, culture);
			}

			return result;
		}


		protected override void OnRender( Graphics g )
		{
			// Panels that the view panel reports as not visible are not laid out.
			if (!view.GetViewPanel().IsPanelVisible((Element)this))
			{
				return;
			}

			label.SetDirty();
			Rectangle r=this.ContentBounds;
			// The tab is a strip WeekTabWidth wide on the right edge, or on the left in
			// right-to-left layout. It starts WeekTabWidth below the top and is shortened by the
			// same amount.
			r.Y += view.WeekTabWidth;
			if ( !base.RightToLeft ){r.X += r.Width - view.WeekTabWidth;}
			r.Height -= view.WeekTabWidth;
			r.Width = view.WeekTabWidth;

			if(this.longText!=this.shortText)
			{
				if(r.Height>0 && r.Width>0)
				{
					string newValue = this.longText;
					// The text width is compared with the tab's height because the label text runs
					// vertically.
					if(TextRenderer.MeasureText(g,newValue,label.Style.Font, r.Size, TextFormatFlags.SingleLine | TextFormatFlags.LeftAndRightPadding ).Width > r.Height)
					{
						newValue = this.shortText;
					}
					label.Value = newValue;
				}
			}
			label.SetBounds( g, r );
		}

		public override void OnClick(EventArgs e)
		{
			MouseEventArgs mouseEvent = e as MouseEventArgs;
			if (mouseEvent.Button == MouseButtons.Left)
			{
				// The seven consecutive days starting at weekStart.
				DateTime[] dates = { this.weekStart, this.weekStart.AddDays(1), this.weekStart.AddDays(2),
					this.weekStart.AddDays(3), this.weekStart.AddDays(4), this.weekStart.AddDays(5),
					this.weekStart.AddDays(6) };

				view.GetSchedule().ShowDates(dates);
			}
			base.OnClick (e);
		}

	}

}
