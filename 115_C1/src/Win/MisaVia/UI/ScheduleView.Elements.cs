/*
 * Builds the drawable elements that schedule views are assembled from. These are day titles and
 * day cells, vertical week tabs with a week number or a date range, the arrow shown when a day has
 * more appointments than fit, and panels that navigate to another date. Styles, header height and
 * row height come from the owning grid or view. Click handlers reach the schedule through the host
 * control and call ShowDates or GoToDate. The layout methods return early when the host reports
 * that the element is not in view, and otherwise re-place children at fixed indices, so the order
 * in which children are added matters.
 */
using System;
using System.Globalization;
using System.Drawing;

using System.Windows.Forms;


using C1.Framework;

using C1.Win.MisaVia.Localization;

namespace C1.Win.MisaVia.UI
{
	#region day title (day name, date)

	/// <summary>
	/// Focusable date label whose text comes from its style's Format, or from a shortened form of
	/// it. It switches between a normal and a selected style.
	/// </summary>
	internal class DayTitle : ValueElement
	{
		protected DateTime _day;

		private Style _titleStyle;
		private Style _selectedTitleStyle;

		private CultureInfo _culture;

		private bool _shorteningDates;

		/// <summary>
		/// Passes false for shortening, so FullDate always ends up true for titles built through
		/// this overload.
		/// </summary>
		internal DayTitle(Style dayName, Style activeDay, DateTime day, CultureInfo culture) : this(dayName, activeDay, day, culture, false)
		{

		}
		/// <summary>
		/// The base constructor gets an initial text, but setting FullDate afterwards overwrites
		/// Value. With shortening on, only the first day of a month gets full text: March 1 shows
		/// the formatted date, while March 2 shows just "2".
		/// </summary>
		internal DayTitle(Style dayName, Style activeDay, DateTime day, CultureInfo culture, bool shorteningDates)
			: base(dayName, day.ToString(dayName.Format, culture))
		{
			_day = day;
			_titleStyle = dayName;
			_selectedTitleStyle = activeDay;
			_culture = culture;
			_shorteningDates = shorteningDates;
			if (shorteningDates)
			{
				FullDate = _day.Day == 1;
			}
			else
			{
				FullDate = true;
			}
			Focusable = true;
			HitTestable = true;
			ShowFocusRectangle = false;
		}

		public DateTime Date
		{
			get { return _day; }
		}

		public bool Selected
		{
			// Selection is not stored separately; it is read back by comparing the current Style
			// reference with the selected style.
			get { return Style == _selectedTitleStyle; }
			set
			{
				if (value)
				{
					Style = _selectedTitleStyle;
				}
				else
				{
					Style = _titleStyle;
				}
			}
		}

		private bool _fullDate = true;
		/// <summary>
		/// Setting FullDate recomputes Value from the Style active at that moment. A later change
		/// of Selected swaps the style but does not reformat the text.
		/// </summary>
		public bool FullDate
		{
			set
			{
				_fullDate = value;
				if (value)
				{
					string dateFormat = Utils.ParseDateFormatIntoDatePattern(Style.Format, _culture).Trim();
					if (_shorteningDates)
					{
						// Year parts are removed except on January 1, so the first day of a year
						// keeps its year. For example, "MMMM d, yyyy" becomes "MMMM d," and then
						// "MMMM d" once the trailing comma is trimmed.
						if (_day.Day != 1 || _day.Month != 1)
						{
							string dateseperator = _culture.DateTimeFormat.DateSeparator;
							dateFormat = dateFormat.Replace("y", "").Trim();
							dateFormat = dateFormat.Replace("Y", "").Trim();
							// Removes one leftover comma or culture date separator from either end
							// after the year was cut out.
							if (dateFormat.EndsWith(",") || dateFormat.EndsWith(dateseperator)) dateFormat = dateFormat.Remove(dateFormat.Length - 1, 1).Trim();
							if (dateFormat.StartsWith(",") || dateFormat.StartsWith(dateseperator)) dateFormat = dateFormat.Remove(0, 1).Trim();
						}
					}
					Value = _day.Date.ToString(dateFormat, _culture);
				}
				else
				{
					// "%d" makes a single-character custom format: the day number without a
					// leading zero, instead of the standard "d" short-date pattern.
					Value = _day.Date.ToString("%d", _culture);
				}
			}
			get
			{
				return _fullDate;
			}
		}

		/// <summary>
		/// Clicking a title makes the schedule show only that day.
		/// </summary>
		public override void OnClick(EventArgs e)
		{
			((ScheduleView)HostControl).Schedule.ShowDates(new DateTime[] { _day });
			base.OnClick(e);
		}
	}

	#endregion

	#region day cell (date with date title)

	/// <summary>
	/// Stacks a day title above a day element. A week cell flagged as weekend holds two such pairs:
	/// the given day and the next one.
	/// </summary>
	internal class DayCell : DockPanel
	{
		private WeekMonthGrid _owner;
		private bool _hasAlternate;
		private CultureInfo _culture;

		/// <summary>
		/// Week cells never use the alternate styles and never shorten dates; the weekend flag
		/// decides between one day and two.
		/// </summary>
		internal static DayCell CreateWeekCell(WeekMonthGrid owner, DateTime day, bool weekend, CultureInfo culture)
		{
			return new DayCell(owner, day, weekend, false, null, null, false, culture);
		}

		/// <summary>
		/// Month cells always show a single day with shortened titles. The alternate flag only
		/// swaps in the given ordinal-alternate styles.
		/// </summary>
		internal static DayCell CreateMonthCell(WeekMonthGrid owner, DateTime day, bool alternate, Style titleOrdinalAlternate, Style dayOrdinalAlternate, CultureInfo culture)
		{

			return new DayCell(owner, day, false, alternate, titleOrdinalAlternate, dayOrdinalAlternate, true, culture);
		}

		/// <summary>
		/// _hasAlternate comes from the weekend flag, not from alternate. Children are added as
		/// title, day, then optionally title, day, and LayoutChildren relies on those indices.
		/// </summary>
		private DayCell(WeekMonthGrid owner, DateTime day, bool weekend, bool alternate, Style titleOrdinalAlternate, Style dayOrdinalAlternate, bool shortDates, CultureInfo culture)
		{
			_owner = owner;
			_hasAlternate = weekend;
			_culture = culture;

			if (alternate)
			{
				AddChild(CreateDayTitle(day, titleOrdinalAlternate, _owner.TitleSelected, shortDates), DockStyle.Top);
				AddChild(CreateDayCell(day, dayOrdinalAlternate, _owner.DaySelected), DockStyle.Fill);
			}
			else
			{
				AddChild(CreateDayTitle(day, _owner.TitleOrdinal, _owner.TitleSelected, shortDates), DockStyle.Top);
				if (_hasAlternate)
				{
					AddChild(CreateDayCell(day, _owner.DayOrdinal, _owner.DaySelected), DockStyle.Top);
					day = day.AddDays(1);
					AddChild(CreateDayTitle(day, _owner.TitleOrdinal, _owner.TitleSelected, shortDates), DockStyle.Top);
				}
				AddChild(CreateDayCell(day, _owner.DayOrdinal, _owner.DaySelected), DockStyle.Fill);
			}
		}

		private DayTitle CreateDayTitle(DateTime day, Style dayNameStyle, Style dayNameStyleAlternate, bool shorten)
		{
			DayTitle title;
			// Today's date always uses the owner's Today styles, ignoring the styles passed in.
			if (day.Date == DateTime.Today)
			{
				title = new DayTitle(_owner.TitleToday,
							_owner.TitleTodaySelected, day, _culture, shorten
							);
			}
			else
			{
				title = new DayTitle(dayNameStyle,
					dayNameStyleAlternate, day, _culture, shorten
					);
			}
			return title;
		}

		private DayElement CreateDayCell(DateTime day, Style dayStyle, Style daySelected)
		{
			if (day.Date == DateTime.Today)
			{
				return DayElement.CreateDayElement(_owner._owner,
					_owner.ScheduleGroup, _owner.DayToday,
					_owner.DayTodaySelected, day, _owner._highlightStatus, true
				);
			}
			else
			{
				return DayElement.CreateDayElement(_owner._owner,
					_owner.ScheduleGroup, dayStyle,
					daySelected, day, _owner._highlightStatus, true
				);
			}
		}

		/// <summary>
		/// The first title gets _dayHeaderHeight. In the two-day case, the first day element gets
		/// rowHeight/2 minus the header, the second title gets the header height, and the last
		/// child fills the rest. With rowHeight 100, header 20 and content height 100, that gives
		/// 20, 30, 20 and 30.
		/// </summary>
		protected override void LayoutChildren(Graphics g)
		{
			if(!((ScheduleView)HostControl).IsInView(this))
				return;
			// Every child is marked dirty before its bounds are reassigned.
			foreach (Element child in Children)
			{
				child.SetDirty();
			}
			Rectangle r, headerRect;
			r = base.ContentBounds;
			headerRect = r;
			headerRect.Height = _owner._owner._dayHeaderHeight;
			Children[0].SetBounds(g,headerRect);
			r.Y += headerRect.Height;
			r.Height -= headerRect.Height;
			if (_hasAlternate)
			{
				headerRect = r;
				headerRect.Height = _owner._owner._rowHeight / 2 - _owner._owner._dayHeaderHeight;
				Children[1].SetBounds(g, headerRect);
				r.Y += headerRect.Height;
				r.Height -= headerRect.Height;
				headerRect = r;
				headerRect.Height = _owner._owner._dayHeaderHeight;
				Children[2].SetBounds(g, headerRect);
				r.Y += headerRect.Height;
				r.Height -= headerRect.Height;
			}
			Children[Children.Count - 1].SetBounds(g, r);
		}

	}

	#endregion 

	#region week / month tab (with week number / start and end dates)

	/// <summary>
	/// Vertical tab beside a week row that shows a week number or a date range. A left click shows
	/// the seven days starting at _startDay.
	/// </summary>
	internal class WeekTab : DockPanel
	{
		private BaseView _owner;
		private DateTime _startDay;
		private string _longText;
		private string _shortText;
		private VerticalValueElement _textElement;
		private bool _isOffice2016;

		internal WeekTab(Style style, MonthGrid owner, DateTime day, Style tabStyle)
		{
			_owner = owner._owner;
			_isOffice2016 = _owner.Schedule.Theme.WeekTabStyle == WeekTabStyle.Office2016;
			RightToLeft = _owner.RightToLeft;
			// The owner view is cast to MonthView to read the tab format.
			WeekTabFormat format = ((MonthView)_owner).WeekTabFormat;

			Style = style;

			CultureInfo ci = _owner.Schedule.CalendarInfo.CultureInfo;
			DateTimeFormatInfo dtfi = ci.DateTimeFormat;
			_startDay = day;
			DateTime dayEnd = _startDay.AddDays(6);

			string dateSeperator = dtfi.DateSeparator;

			if (format == WeekTabFormat.WeekNumber)
			{
				// Week number of the start day, as computed by the schedule's CalendarInfo.
				_shortText = _owner.Schedule.CalendarInfo.GetWeekOfYear(_startDay).ToString();
			}
			else
			{
				// Short date pattern with the year removed and "dd" collapsed. For example,
				// "MM/dd/yyyy" with a "/" separator becomes "MM/d".
				string dateFormat = dtfi.ShortDatePattern;
				dateFormat = dateFormat.Replace("y", "").Trim();
				dateFormat = dateFormat.Replace("Y", "").Trim();
				dateFormat = dateFormat.Replace("dd", "d").Trim();
				if (dateFormat.EndsWith(",") || dateFormat.EndsWith(dateSeperator)) dateFormat = dateFormat.Remove(dateFormat.Length - 1, 1).Trim();
				if (dateFormat.StartsWith(",") || dateFormat.StartsWith(dateSeperator)) dateFormat = dateFormat.Remove(0, 1).Trim();
				_shortText = CreateShortDateText(_startDay, dayEnd, dateFormat, ci);
			}
			// MonthDayDate builds a longer text from the month-day pattern with an abbreviated
			// month, such as "MMMM d" turning into "Mar 3 - 9". If the result contains any
			// OtherLetter character, the short text is used instead.
			if (format == WeekTabFormat.MonthDayDate)
			{
				string dateFormat = dtfi.MonthDayPattern.Trim();
				dateFormat = dateFormat.Replace("MMMM", "MMM").Trim();
				dateFormat = dateFormat.Replace("dd", "d").Trim();
				_longText = CreateShortDateText(_startDay, dayEnd, dateFormat, ci);
				foreach (char c in _longText)
				{
					if (System.Char.GetUnicodeCategory(c) == System.Globalization.UnicodeCategory.OtherLetter)
					{
						_longText = _shortText;
						break;
					}
				}
			}
			else
			{
				_longText = _shortText;
			}

			// Week numbers are drawn horizontally. Date texts are rotated up in right-to-left
			// layout and down otherwise.
			TextDirection direction = (format == WeekTabFormat.WeekNumber) ? TextDirection.Normal : (RightToLeft) ? TextDirection.Up : TextDirection.Down;
			_textElement = new VerticalValueElement(tabStyle, _longText, direction);
			_textElement.HitTestable = true;
			this.AddChild(_textElement, _isOffice2016 ? DockStyle.Fill : DockStyle.Right);
			this.Focusable = true;
			this.HitTestable = true;
			this.ShowFocusRectangle = false;
		}

		/// <summary>
		/// If the range crosses months, both ends are formatted in full. Otherwise the shared month
		/// is written once, on the side where the format puts it: month-first "MMM d" gives "Mar 3
		/// - 9", and day-first "d MMM" gives "3 - 9 Mar".
		/// </summary>
		private static string CreateShortDateText(DateTime from, DateTime to, string dateFormat, CultureInfo ci)
		{
			string shortDate = "";

			if (to.Month != from.Month)
			{
				shortDate = from.ToString(dateFormat, ci) + " - " + to.ToString(dateFormat, ci);
			}
			else
			{
				if (dateFormat.IndexOf("M") < dateFormat.IndexOf("d", StringComparison.OrdinalIgnoreCase))
				{
					shortDate = from.ToString(dateFormat, ci) + " - " + to.Day.ToString(ci);
				}
				else
				{
					shortDate = from.Day.ToString(ci) + " - " + to.ToString(dateFormat, ci);
				}
			}
			return shortDate;
		}

		protected override void LayoutChildren(Graphics g)
		{
			if (!_owner.Owner.IsInView(this))
				return;
			_textElement.SetDirty();
			Rectangle r = base.ContentBounds;
			if (!_isOffice2016)
			{
				// Outside the Office2016 look, the tab starts below the day header row.
				r.Y += _owner._dayHeaderHeight;
				r.Height -= _owner._dayHeaderHeight;
			}
			if (!RightToLeft)
			{
				// In left-to-right layout, the strip is moved to the right edge. Its width is
				// always _dayHeaderHeight.
				r.X += r.Width - _owner._dayHeaderHeight;
			}
			
			r.Width = _owner._dayHeaderHeight;
			// The text's measured width is compared with the strip's height, because the text runs
			// vertically. When the long text does not fit, the short one is used.
			if (_shortText != _longText)
			{
				if (r.Height > 0 && r.Width > 0)
				{
					string s = _longText;
					if (TextRenderer.MeasureText(g, s, _textElement.Style.Font, r.Size, TextFormatFlags.SingleLine | TextFormatFlags.LeftAndRightPadding).Width > r.Height)
					{
						s = _shortText;
					}
					_textElement.Value = s;
				}
			}
			_textElement.SetBounds(g, r);
		}

		public override void OnClick(EventArgs e)
		{
			// The event is cast to MouseEventArgs, and only the left button changes the visible
			// dates.
			if (((MouseEventArgs)e).Button == MouseButtons.Left)
			{
				DateTime[] visibleDates = new DateTime[]
					                          {
						                          _startDay,
						                          _startDay.AddDays(1),
						                          _startDay.AddDays(2),
						                          _startDay.AddDays(3),
						                          _startDay.AddDays(4),
						                          _startDay.AddDays(5),
						                          _startDay.AddDays(6)
					                          };
				_owner.Schedule.ShowDates(visibleDates);
			}
			base.OnClick(e);
		}

	}

	#endregion


	#region arrow

	/// <summary>
	/// Arrow is showed in timeline views of day when another day overlaps currently displayed one
	/// </summary>
	internal class ArrowElement : ButtonElement, IToolTipElement
	{
		/// <summary>
		/// The style is shared by every arrow instance and created once in the static constructor.
		/// </summary>
		private static Style _style;
		private BaseView _ownerView;

		static ArrowElement()
		{
			_style = new Style();
			_style.Padding = _style.Margins = new Thickness(0);
			
			_style.Font = new System.Drawing.Font("Webdings", 12.0F);
			_style.Cursor = Cursors.Hand;
			// Semi-transparent grey, alpha 128.
			_style.ForeBrush = new SolidBrush(Color.FromArgb(128, 106, 106, 106));
			_style.HorizontalAlignment = _style.VerticalAlignment = Alignment.Center;
		}

		internal ArrowElement(BaseView ownerView)
		{
			_ownerView = ownerView;
			// The glyph is a single character rendered in the Webdings font set on the shared
			// style.
			char glyphCode = '6';
			TextElement glyph = new TextElement(glyphCode.ToString());
			glyph.Style = _style;
			Children.Add(glyph);
			Height = 14;
			Width = 14;
			HitTestable = true;
		}

		public override void OnClick(EventArgs e)
		{
			// Shows the day that contains the arrow. With no DayElement ancestor, the click only
			// reaches the base handler.
			DayElement day = (DayElement)this.GetParentOfType(typeof(DayElement));
			if (day != null)
			{
				_ownerView.Schedule.ShowDates(new DateTime[] { day.Start });
			}
			base.OnClick(e);
		}

		public string ToolTipText
		{
			// The tooltip text is looked up with the schedule's culture.
			get { return Strings.MiscStrings.Item("MoreAppointments", ((ScheduleView)HostControl).Schedule.CalendarInfo.CultureInfo); }
		}
	}

	#endregion

	#region navigate arrow

	/// <summary>
	/// Draws a vertical bar plus a chevron with lines instead of text. The " " value is only
	/// placeholder content.
	/// </summary>
	internal class NavigateArrow : ValueElement
	{
		private bool _invert;
		internal NavigateArrow(Style style, bool left)
			: base(style, " ")
		{
			_invert = left;
		}

		public override void RenderContent(Graphics g, Rectangle r)
		{
			r = Style.Deflate(r);

			if (r.Width > 0 && r.Height > 0)
			{
				Style renderStyle = RenderStyle;

				// A transparent ForeColor falls back to a black pen.
				using (Pen p = renderStyle.ForeColor == Color.Transparent ? new Pen(Color.Black, 1) : new Pen(renderStyle.ForeColor, 1))
				{

					// Both chevron arm sizes are set to the smaller of the width and half-height
					// limits. For r of 20×30: wSize is 15, hSzie is 14, and both become 14.
					int wSize = r.Width - 5;
					int hSzie = (r.Height - 2) / 2;

					if (hSzie > wSize)
					{
						hSzie = wSize;
					}
					else
					{
						wSize = hSzie;
					}

					// Offset that centres the chevron vertically; in the 20×30 example it is 15 −
					// 14 = 1.
					int top = r.Height / 2 - hSzie;
					// The left variant has its bar 2 pixels in from the left edge and the tip 5
					// pixels in; the right variant mirrors this from the right edge.
					if (_invert)
					{
						g.DrawLine(p, r.Left + 2, r.Top, r.Left + 2, r.Bottom);
						Point point = new Point(r.Left + 5, r.Top + hSzie + top);
						g.DrawLine(p, r.Left + 5 + wSize, r.Top + top, point.X, point.Y);
						g.DrawLine(p, point.X, point.Y, r.Left + 5 + wSize, r.Top + top + 2 * hSzie);
					}
					else
					{
						g.DrawLine(p, r.Right - 2, r.Top, r.Right - 2, r.Bottom);
						Point point = new Point(r.Right - 5, r.Top + hSzie + top);
						g.DrawLine(p, r.Right - 5 - wSize, r.Top + top, point.X, point.Y);
						g.DrawLine(p, point.X, point.Y, r.Right - 5 - wSize, r.Top + top + 2 * hSzie);
					}
				}
			}
		}
	}

	#endregion

	#region navigate panel

	/// <summary>
	/// Clickable side panel holding an arrow and vertical text. It stays disabled until Date is set
	/// to something other than the unset value.
	/// </summary>
	internal class NavigatePanel : DockPanel
	{
		private DateTime _unsetDate;
		private DateTime _dateToNavigate;
		private Element _textElement, _arrow;
		internal NavigatePanel(Style s, string text, bool left, TextDirection direction, DateTime unsetDate)
		{
			_unsetDate = _dateToNavigate = unsetDate;
			
			// Works on a clone of s, then adds a disabled sub-style with darkened background
			// colours.
			this.Style = s.Clone();
			this.Style.Disabled = this.Style.Clone();
			this.Style.Disabled.BackColor = DisableColor(this.Style.BackColor, false);
			this.Style.Disabled.BackColor2 = DisableColor(this.Style.BackColor2, false);

			Style textStyle = new Style();
			textStyle.ForeColor = s.ForeColor == Color.Transparent ? Color.Black : s.ForeColor;
			textStyle.VerticalAlignment = Alignment.Center;
			textStyle.HorizontalAlignment = Alignment.Center;
			if (s.Hot != null)
			{
				textStyle.Hot = textStyle.Clone();
				if (s.Hot.ForeColor != Color.Transparent)
					textStyle.Hot.ForeColor = s.Hot.ForeColor;
			}

			// Disabled text is brightened rather than darkened.
			textStyle.Disabled = textStyle.Clone();
			textStyle.Disabled.ForeColor = DisableColor(textStyle.ForeColor, true);

			Style arrowStyle = textStyle.Clone();
			arrowStyle.Padding = new Thickness(2);

			this.AddChild(new TextElement(""), DockStyle.Top);
			_arrow = new NavigateArrow(arrowStyle, left);
			this.AddChild(_arrow, DockStyle.Top);
			this.AddChild(new TextElement(""), DockStyle.Bottom);
			_textElement = new VerticalValueElement(textStyle, text, direction);
			this.AddChild(_textElement, DockStyle.Fill);

			// Gives a height of 7 to the first child, the empty top spacer, and to the fourth, the
			// text element.
			this.Children[0].Height = this.Children[3].Height = 7;

			this.Focusable = true;
			this.HitTestable = true;
			this.ShowFocusRectangle = false;
			this.Enabled = false;
		}

		/// <summary>
		/// Brightening adds 80 below 60, adds 30 below 180, and otherwise subtracts 20, so 40→120,
		/// 100→130 and 200→180, all staying within 0..255. Darkening subtracts 16, floored at 0.
		/// </summary>
		private static int DisableValue(int color, bool imageBrightens)
		{
			if (imageBrightens)
			{
				if (color < 60)
				{
					color += 80;
				}
				else if (color < 180)
				{
					color += 30;
				}
				else
				{
					color -= 20;
				}
			}
			else
			{
				color = Math.Max(0, color - 16);
			}
			return color;
		}

		private static Color DisableColor(Color color, bool imageBrightens)
		{
			int r = DisableValue(color.R, imageBrightens);
			int g = DisableValue(color.G, imageBrightens);
			int b = DisableValue(color.B, imageBrightens);
			// Alpha is kept unchanged; only RGB is adjusted.
			return Color.FromArgb(color.A, r, g, b);
		}

		/// <summary>
		/// Copies the panel's hot state to the arrow and text so they highlight together. The check
		/// on _textElement also covers _arrow, which the constructor assigns first.
		/// </summary>
		protected override void OnStateChanged(Element.ElementFlags oldFlags)
		{
			if (_textElement != null)
			{
				_arrow.IsHot = _textElement.IsHot = this.IsHot;
			}
			base.OnStateChanged(oldFlags);
		}

		public override void OnClick(EventArgs e)
		{
			// The base handler runs first; then a left click moves the schedule to the stored
			// date.
			base.OnClick(e);
			if (((MouseEventArgs)e).Button == MouseButtons.Left)
			{
				((ScheduleView)HostControl).Schedule.GoToDate(_dateToNavigate);
			}
		}

		internal DateTime Date
		{
			set
			{
				this._dateToNavigate = value;
				// Setting the unset date disables the panel, its arrow and its text together; any
				// other date enables all three.
				_arrow.Enabled = _textElement.Enabled = Enabled = _dateToNavigate != _unsetDate;
			}
			get { return _dateToNavigate; }
		}
	}

	/// <summary>
	/// Left panel: the arrow is drawn on the left, and corners are set on both the normal and
	/// disabled styles, plus the hot style if present.
	/// </summary>
	internal class NavigateLeftPanel : NavigatePanel
	{
		internal NavigateLeftPanel(Style s, string text, TextDirection direction, DateTime unsetDate)
			: base(s, text, true, direction, unsetDate)
		{
			this.Style.Disabled.Corners = this.Style.Corners = new Corners(0, 6, 0, 6);
			if (this.Style.Hot != null)
				this.Style.Hot.Corners = new Corners(0, 6, 0, 6);
		}

	}

	/// <summary>
	/// Right panel: the mirror of the left panel, using the opposite corner values.
	/// </summary>
	internal class NavigateRightPanel : NavigatePanel
	{
		internal NavigateRightPanel(Style s, string text, TextDirection direction, DateTime unsetDate)
			: base(s, text, false, direction, unsetDate)
		{
			this.Style.Disabled.Corners = this.Style.Corners = new Corners(6, 0, 6, 0);
			if (this.Style.Hot != null)
				this.Style.Hot.Corners = new Corners(6, 0, 6, 0);
		}

	}
	#endregion


}
