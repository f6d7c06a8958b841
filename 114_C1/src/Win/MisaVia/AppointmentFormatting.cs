/*
 * Builds the header strip of the schedule control and defines the event data a handler can change
 * before an appointment is drawn. BeforeAppointmentFormatEventArgs carries editable text, icons
 * and two back colors, plus the fixed date of the drawn rectangle. TitlePanel lays out browse
 * buttons, a title, group navigation buttons, a logo and an info label in one dock panel, and
 * arranges them by RightToLeft. Its Refresh copies the theme's styles, enables group buttons from
 * the checked group items, sets the strip's height and writes the selected date range into the
 * info label through FormatRange. Schedule must be assigned before a click or a useful Refresh,
 * because the click handlers use it without a null check.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.ComponentModel.Design;
using System.Globalization;
using System.Drawing.Drawing2D;
using C1.Framework;
using C1.Win.MisaVia.UI;
using C1.MisaVia;

namespace C1.Win.MisaVia
{
    /// <summary>
    /// Provides data for the <see cref="MisaVia.BeforeAppointmentFormat"/> event.
    /// </summary>
    public class BeforeAppointmentFormatEventArgs : AppointmentEventArgs
    {
        private string _text = "";
        private AppointmentIcons _icons;
        /// <summary>
        /// Both back colors start as Color.Empty and the constructor does not set them, so they
        /// stay empty unless a handler assigns them.
        /// </summary>
        private Color _backColor = Color.Empty, _backColor2 = Color.Empty;
        private DateTime _date;

        /// <summary>
        /// Stores the given text, icons and date; the colors are not parameters and keep their
        /// empty defaults.
        /// </summary>
        internal BeforeAppointmentFormatEventArgs( Appointment appointment, string text, AppointmentIcons icons, DateTime date)
            : base(appointment)
        {
            this._text = text;
            this._icons = icons;
            this._date  = date;
        }

		/// <summary>
		/// Gets or sets the text on the rectangle which corresponding
		///	to appointment drawing.
		///	</summary>
		public string Text
        {
            get { return this._text; }
            set { this._text = value; }
        }

		/// <summary>
		/// Gets or sets the icons display by the specified appointment.
		///	</summary>
		public AppointmentIcons Icons
        {
            get { return this._icons;  }
            set { this._icons = value; }
        }

		/// <summary>
		/// Gets or sets the color of the appointment rectangle.
		///	</summary>
		public Color BackColor
		{
			get { return this._backColor  ; }
			set { this._backColor = value; }
		}

		/// <summary>
		/// Gets or sets the color of the appointment rectangle part.
		///	</summary>
		public Color BackColor2
		{
			get { return this._backColor2  ; }
			set { this._backColor2 = value; }
		}

		/// <summary>
		/// Gets the date which corresponds to the top-left point of
		///	the appointment rectangle.
		///	</summary>
		public DateTime UIElementDate
		{
			// Read-only: the date is fixed when the args are built, while text, icons and colors
			// can be changed by a handler.
			get { return this._date; }
		}

	}

	/// <summary>
	/// Header view whose single root element is the statusHeader dock panel; its parts are built
	/// once in the constructor and only re-docked or restyled later.
	/// </summary>
	internal class TitlePanel : XView
	{
        /// <summary>
        /// Null until the Schedule setter runs; Refresh skips all styling while it is null, but
        /// both click handlers dereference it.
        /// </summary>
        MisaVia schedule;
        DockPanel statusHeader;
        TextElement lblTitle;
        TextElement lblInfo;
        ImageElement logo;
        HeaderButton previousButton;
        HeaderButton nextButton;
        StackPanel browsePanel;
        StackPanel groupPanel;

        internal TitlePanel()
		{
			ShowToolTips = false;
			ScrollBars = ScrollBars.None;
			// The view takes its width from its element's size, and the panel neither scrolls nor
			// shows tooltips.
			AutoSizeElement = C1.Framework.AutoSizeElement.Width;
            statusHeader = new DockPanel();
            Element = statusHeader;

            // The codes -1 and 1 set here are the left-to-right case; PositionHeaderParts resets
            // them for each direction.
            previousButton = new HeaderButton(new Style(), -1);
            nextButton = new HeaderButton(new Style(), 1);

            Style st = new Style();
            st.VerticalAlignment = Alignment.Center;
            // The plain space text elements act as spacers around the two browse buttons inside
            // this horizontal stack.
            browsePanel = new StackPanel(st, true);
            browsePanel.Children.Add(new TextElement("    "));
            browsePanel.Children.Add(previousButton);
            browsePanel.Children.Add(new TextElement("   "));
            browsePanel.Children.Add(nextButton);
            browsePanel.Children.Add(new TextElement("    "));
            previousButton.Click += PreviousNextClick;
            nextButton.Click += PreviousNextClick;

            lblTitle = new TextElement(" Calendar");

            // The group panel clones the centered style, so changing its padding and border does
            // not touch the browse panel's style.
            groupPanel = new StackPanel(st.Clone(), true);
            groupPanel.Style.Padding = new C1.Framework.Thickness(4, 0);
            NavigationButton button;
            // Six buttons with steps -10000, -100, -1, 1, 100 and 10000; groupButtonClick turns
            // the ±100 steps into a page of group items and passes the others unchanged.
            button = new NavigationButton(new Style(), '9', -10000);
            button.Click += groupButtonClick;
            groupPanel.Children.Add(button);
            button = new NavigationButton(new Style(), '7', -100);
            button.Click += groupButtonClick;
            groupPanel.Children.Add(button);
            button = new NavigationButton(new Style(), -1);
            button.Click += groupButtonClick;
            groupPanel.Children.Add(button);
            button = new NavigationButton(new Style(), 1);
            button.Click += groupButtonClick;
            groupPanel.Children.Add(button);
            button = new NavigationButton(new Style(), '8', 100);
            button.Click += groupButtonClick;
            groupPanel.Children.Add(button);
            button = new NavigationButton(new Style(), ':', 10000);
            button.Click += groupButtonClick;
            groupPanel.Children.Add(button);

            logo = new ImageElement();
            logo.Style = new Style();
            logo.Style.Padding = new Thickness(4);
            logo.Style.ImageAlignment = ImageAlignment.Stretch;
            logo.Style.ImageScaling = C1.Framework.ImageScaling.Fit;

			lblInfo = new TextElement("");
            
            // Docking the parts here gives the panel its children before the first Refresh or
            // RightToLeft change.
            PositionHeaderParts();			
		}

        private void PositionHeaderParts()
        {
            // Clearing first lets this method run again on a RightToLeft change without docking
            // the same elements twice.
            if (statusHeader.Children.Count > 0)
            {
                statusHeader.Children.Clear();
            }
            // Left to right: browse buttons and title dock left, group buttons and logo dock
            // right, and the info label is added last with Fill.
            if (RightToLeft == RightToLeft.No)
            {
                previousButton.SetCode(-1);
                nextButton.SetCode(1);
                groupPanel.Style.Border = new Thickness(1, 0, 0, 1);
                statusHeader.AddChild(browsePanel, DockStyle.Left);
                statusHeader.AddChild(lblTitle, DockStyle.Left);
                statusHeader.AddChild(groupPanel, DockStyle.Right);
                statusHeader.AddChild(logo, DockStyle.Right);
                statusHeader.AddChild(lblInfo, DockStyle.Fill);
            }
            else
            {
                // Mirrored layout: the two browse codes are swapped, every docking side is
                // reversed and the group panel's border thickness is mirrored.
                previousButton.SetCode(1);
                nextButton.SetCode(-1);
                groupPanel.Style.Border = new Thickness(0, 0, 1, 1);
                statusHeader.AddChild(browsePanel, DockStyle.Right);
                statusHeader.AddChild(lblTitle, DockStyle.Right);
                statusHeader.AddChild(groupPanel, DockStyle.Left);
                statusHeader.AddChild(logo, DockStyle.Left);
                statusHeader.AddChild(lblInfo, DockStyle.Fill);
            }
        }

        /// <summary>
        /// Sends the clicked button's step to the schedule's group navigation; with GroupPageSize
        /// 3, the -100 button moves -3 and the 100 button moves 3.
        /// </summary>
        void groupButtonClick(object sender, NavigationEventArgs e)
        {
            int step = e.GetStep();
            if (step == -100)
            {
                step = -schedule.GroupPageSize;
            }
            else if (step == 100)
            {
                step = schedule.GroupPageSize;
            }
            schedule.NavigateToScheduleGroup(step);
            // Focus goes back to the schedule view so that clicking the header does not leave
            // keyboard focus on it.
            schedule.View.Focus();
        }

		internal ScheduleTheme Theme
		{
			get 
			{
				return schedule.Theme;
			}
			set 
			{
                Refresh();
			}
		}

        internal MisaVia Schedule
		{
			get 
			{
                return schedule;
			}
			set 
			{
                schedule = value;
			}
		}

        /// <summary>
        /// A step of 0 jumps to today; any other step goes to View.SetCurrentDate, and the Refresh
        /// that follows rewrites the info label for the new selection.
        /// </summary>
        void PreviousNextClick(object sender, NavigationEventArgs e)
        {
            if (e.GetStep() == 0)
            {
                schedule.GoToDate(DateTime.Today);
            }
            else
            {
                schedule.View.SetCurrentDate(e.GetStep());
            }
            Refresh();
            schedule.View.Focus();
        }

		protected override void OnSizeChanged(EventArgs e)
		{
            // Marks the header layout dirty before the base handler runs, so the docked parts are
            // laid out again for the new size.
            statusHeader.SetDirty();
			base.OnSizeChanged (e);
		}

        /// <summary>
        /// Fills the info label from the selected dates: none gives an empty label, one date uses
        /// the theme's format, and several pass the first and last to FormatRange.
        /// </summary>
        private void GenerateGroupIntervalText()
        {
            string format = schedule.Theme.Info.Format;
            format = Utils.ParseDateFormatIntoDatePattern(format,
                schedule.CalendarInfo.CultureInfo).Trim();
            if (string.IsNullOrEmpty(format))
            {
                // Used when the theme's Info format yields no date pattern for the calendar's
                // culture.
                format = "MMMM d, yyy";
            }
            string result = "";
            if (schedule.SelectedDates.Length != 0)
            {
                if (schedule.SelectedDates.Length == 1)
                {
                    result = schedule.SelectedDates[0].ToString(format,
                        schedule.CalendarInfo.CultureInfo);
                }
                else
                {
                    // The long range form is used in every view except MonthView, which gets the
                    // month-only form.
                    result = FormatRange(schedule.SelectedDates[0],
                        schedule.SelectedDates[schedule.SelectedDates.Length - 1],
                        format, !(schedule.ViewType == ScheduleViewEnum.MonthView),
                        schedule.CalendarInfo.CultureInfo);
                }
            }
            lblInfo.Text = result;
        }

		/// <summary>
		/// Redraws the header.
		/// </summary>
		public override void Refresh()
		{
            // With no schedule, no styling or sizing happens and only the base Refresh runs.
            if (schedule != null)
            {
                schedule.ApplyCursor(this);
                statusHeader.Style = Theme.Header;

				lblTitle.Text = Theme.TitleText;
                lblTitle.Style = Theme.Title;

                // A clone, so the alignment swap below changes only this label and not the theme's
                // shared Info style.
                lblInfo.Style = Theme.Info.Clone();
                if (RightToLeft == RightToLeft.Yes)
                {
                    // If control is mirrored - align left is align right and other way - center align stays both sides
                    if (lblInfo.Style.HorizontalAlignment == Alignment.Near) { lblInfo.Style.HorizontalAlignment = Alignment.Far; }
                    else if (lblInfo.Style.HorizontalAlignment == Alignment.Far) { lblInfo.Style.HorizontalAlignment = Alignment.Near; }
                }

                browsePanel.Visible = Theme.ShowBrowseButtons;
                // Group navigation shows only when it is switched on and some group items are not
                // visible.
                groupPanel.Visible = schedule.ShowGroupNavigation && schedule.VisibleGroupItems.Count < schedule.GroupItems.Count;
				if ( browsePanel.Visible )
				{
                    // Both browse buttons share the theme's button style; a theme image takes
                    // precedence over the symbol character.
                    nextButton.Style = previousButton.Style = Theme.Button;
					if ( Theme.ImagePrevious == null )
                        previousButton.Text = Theme.SymbolPrevious.ToString();
					else
                        previousButton.SetImage(Theme.ImagePrevious);
					if ( Theme.ImageNext == null )
                        nextButton.Text = Theme.SymbolNext.ToString();
					else
                        nextButton.SetImage(Theme.ImageNext);
                    bool round = Theme.RoundBrowseButtons;
                    nextButton.SetRound(round);
                    previousButton.SetRound(round);
				}
                if (groupPanel.Visible)
                {
                    groupPanel.Style.BorderColor = Theme.Common.BorderColor;

                    // Group buttons get a transparent, borderless and unpadded clone of the button
                    // style; a Hot style is created from it only if the theme gives none.
                    Style style = Theme.Button.Clone();
                    style.BackColor = style.BackColor2 = Color.Transparent;
                    style.GradientMode = GradientMode.None;
                    if(style.Hot == null)
                    {
                        style.Hot = style.Clone();
                        style.Hot.BackColor = Theme.Palette.MonthDayHeaderSelected.BackColor;
                    }
                    // The group buttons draw their glyphs from the characters passed to their
                    // constructors, in the Webdings font.
                    style.Hot.Font = style.Font = new Font("Webdings", 10);
                    style.Hot.Border = style.Border = new Framework.Thickness(0);
                    style.Hot.Margins = style.Margins = new Framework.Thickness(0);
                    style.Hot.Padding = style.Padding = new Framework.Thickness(0);
                    style.Indent = 0;
                    style.VerticalAlignment = Alignment.Center;

                    // Previous is enabled when a checked item lies before the first visible item,
                    // Next when one lies after the last; with items A–D, B and C visible, A
                    // unchecked and D checked, only Next is enabled.
                    bool prevEnabled = false, nextEnabled = false;
                    ScheduleGroupItemCollection vgis = schedule.VisibleGroupItems;
                    if (vgis.Count > 0)
                    {
                        ScheduleGroupItemCollection items = schedule.GroupItems;
                        int index = items.IndexOf(vgis[0]);
                        if (index > 0)
                        {
                            for (int i = index - 1; i >= 0; i--)
                            {
                                if (items[i].IsChecked)
                                {
                                    prevEnabled = true;
                                    break;
                                }
                            }
                        }
                        index = items.IndexOf(vgis[vgis.Count - 1]);
                        if (index < (items.Count - 1))
                        {
                            for (int i = index + 1; i < items.Count; i++)
                            {
                                if (items[i].IsChecked)
                                {
                                    nextEnabled = true;
                                    break;
                                }
                            }
                        }
                    }
                    foreach (NavigationButton element in groupPanel.Children)
                    {
                        // Buttons with a positive code follow nextEnabled and the rest follow
                        // prevEnabled; all of them share the one style instance.
                        element.Enabled = element.GetCode() > 0 ? nextEnabled : prevEnabled;
                        element.Style = style;
                    }
                }
				using (Graphics g = Graphics.FromHwnd(Handle))
				{
                    // Measuring the sample "MM" gives a line height for each style; the tallest
                    // one plus 8 pixels becomes the strip's height.
                    Size tsize = lblTitle.Measure(Theme.Title, g, "MM");
                    Size isize = lblInfo.Measure(Theme.Header, g, "MM");
                    int maxHeight = Math.Max(tsize.Height, isize.Height);
                    if (browsePanel.Visible)
                    {
                        Size bsize = new TextElement(Theme.Button).Measure(g, "MM");
                        maxHeight = Math.Max(maxHeight, bsize.Height);
                        statusHeader.SetDirty(true);
                    }
                    // Height is assigned only when it changes, and only then is the title marked
                    // dirty.
                    if (Height != maxHeight + 8)
                    {
                        Height = maxHeight + 8;
                        lblTitle.SetDirty(true);
                    }
                }

                // Runs after sizing, so the info text is formatted from the selection as it stands
                // at this Refresh.
                GenerateGroupIntervalText();

                logo.Image = Theme.TitleImage;
                if (logo.Image != null)
                {
                    logo.Height = Height;
                    // Keeps the image's aspect ratio inside the padding; if Padding.Width and
                    // Padding.Height are both 8, Height 28 and a 64×32 image give a width of 8 +
                    // 20*64/32 = 48.
                    logo.Width = logo.Style.Padding.Width + (Height - logo.Style.Padding.Height) * logo.Image.Width / logo.Image.Height;
                }
                statusHeader.Invalidate(true);
            }
			base.Refresh ();
		}

        /// <summary>
        /// Builds "start - end" and drops the parts the two dates share; longFormat keeps days,
        /// while the short form drops day letters and shows months and years.
        /// </summary>
        private static string FormatRange(DateTime start, DateTime end, string format, bool longFormat, CultureInfo info)
        {
            string dateSeparator = info.DateTimeFormat.DateSeparator;
            string result;
            if (longFormat)
            {
                string ps = format;
                if (start.Year == end.Year)
                {
                    // Remove "y" and "." from format (for ruRU)
                    int index = ps.IndexOf('y');
                    if (index >= 0)
                    {
                        // When the year comes before the month or day, the year letters and listed
                        // year literals are removed from format, which is then used for both ends,
                        // so the year is not shown.
                        if (index < ps.IndexOf('M') || index < ps.IndexOf('d'))
                        {
                            format = format.Replace("y", "");
                            format = format.Replace("年", "");
                            format = format.Replace("г.", "");
                            format = CleanUpString(format, dateSeparator);
                        }
                        else
                        {
                            // When the year comes last, only the start part loses it; e.g. "MMMM
                            // d, yyyy" gives the start part "MMMM d" and the end keeps its year.
                            ps = ps.Remove(index);
                            ps = CleanUpString(ps, dateSeparator);
                        }
                    }
                    // Same month, month before day: the end part loses its month. Days 3 and 5 of
                    // March, format "MMMM d, yyyy", give "March 3 - 5, " plus the year.
                    if (start.Month == end.Month)
                    {
                        index = ps.IndexOf('M');
                        if (index >= 0)
                        {
                            if (index < ps.IndexOf('d'))
                            {
                                format = format.Replace("M", "");
                                format = format.Replace("月", "");
                                format = CleanUpString(format, dateSeparator);
                            }
                            else if (index > ps.LastIndexOf('d'))
                            {
                                ps = ps.Remove(index);
                                ps = CleanUpString(ps, dateSeparator);
                            }
                        }
                    }
                }
                // Special processing for cultures like Japanese where days are encapsulated
                string sstart = ps == "d" ? start.Day.ToString() : start.ToString(ps, info);
                string send = format == "d" ? end.Day.ToString() : end.ToString(format, info);
                result = sstart + " - " + send;
            }
            else
            {
                // The month view shows months and years, so unquoted day letters, the listed day
                // literal and commas are removed and runs of spaces are collapsed.
                format = RemoveUnquotedDayLetters(format);
                format = format.Replace("日", "");
                format = format.Replace(',', ' ').Trim();
                while (format.Contains("  "))
                {
                    format = format.Replace("  ", " ").Trim();
                }
                if (format.StartsWith(dateSeparator))
                {
                    // Replace removes every occurrence of the separator, not just the leading one.
                    format = format.Replace(dateSeparator, "");
                }
                format = format.Trim();
                string ps = format;
                if (start.Year == end.Year)
                {
                    // Remove "y" and "." from format (for ruRU)
                    int index = ps.IndexOf('y');
                    // With the same month and year, ps becomes empty and the result is only the
                    // end formatted; "MMMM d, yyyy" becomes "MMMM yyyy", and one month prints
                    // once.
                    if (start.Month == end.Month)
                    {
                        ps = string.Empty;
                    }
                    else if (index >= 0)
                    {
                        if (index < ps.IndexOf('M') || index < ps.IndexOf('d'))
                        {
                            format = format.Replace("y", "");
                            format = format.Replace("年", "");
                            format = format.Replace("г.", "");
                            format = CleanUpString(format, dateSeparator);
                        }
                        else
                        {
                            ps = ps.Remove(index);
                            ps = CleanUpString(ps, dateSeparator);
                        }
                    }
                }
                // Different months in one year with "MMMM yyyy" give "February - March " plus the
                // year; different years format both ends in full.
                if (!string.IsNullOrEmpty(ps))
                {
                    // Special processing for cultures like Japanese where months are encapsulated
                    string s0 = ps == "M" ? start.Month.ToString() : start.ToString(ps, info);
                    // A lone "M" is the standard month/day specifier in .NET, so the month number
                    // is written directly.
                    string s1 = format == "M" ? end.Month.ToString() : end.ToString(format, info);
                    result = s0 + " - " + s1;
                }
                else
                {
                    // Special processing for cultures like Japanese where months are encapsulated
                    result = format == "M" ? end.Month.ToString() : end.ToString(format, info);
                }
            }
            return result;
        }

        /// <summary>
        /// Removes 'd' and 'D' characters that are outside quoted literals and escapes.
        /// </summary>
        private static string RemoveUnquotedDayLetters(string format)
        {
            // Quote holds the open quote character, or '\0' when outside a literal; e.g. "d 'de'
            // MMMM" becomes " 'de' MMMM".
            var sb = new System.Text.StringBuilder();
            char quote = '\0';
            for (int i = 0; i < format.Length; i++)
            {
                var c = format[i];
                if (quote != '\0')
                {
                    if (c == quote)
                        quote = '\0';
                    sb.Append(c);
                }
                else if (c == '\\' && i + 1 < format.Length)
                {
                    // A backslash and the character after it are copied as a pair, so an escaped d
                    // stays; a trailing backslash is copied as an ordinary character.
                    sb.Append(c).Append(format[++i]);
                }
                else if (c == '\'' || c == '"')
                {
                    quote = c;
                    sb.Append(c);
                }
                else if (c != 'd' && c != 'D')
                {
                    sb.Append(c);
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Trims, removes trailing and then leading commas or date separators, and collapses double
        /// spaces; e.g. "MMMM d, " becomes "MMMM d".
        /// </summary>
        private static string CleanUpString(string format, string dateSeparator)
        {
            format = format.Trim();
            while (format.EndsWith(",") || format.EndsWith(dateSeparator))
            {
                // Each pass removes one character and trims again, so ", ," at the end is removed
                // over several passes.
                format = format.Remove(format.Length - 1, 1).Trim();
            }
            while (format.StartsWith(",") || format.StartsWith(dateSeparator))
            {
                format = format.Remove(0, 1).Trim();
            }
            // Strip as many double spaces as possible
            while (format.Contains("  "))
            {
                format = format.Replace("  ", " ");
            }
            return format;
        }

        /// <summary>
        /// Re-docks the parts for the new direction, then Refresh applies the mirrored info
        /// alignment and the restyling.
        /// </summary>
        protected override void OnRightToLeftChanged(EventArgs e)
        {
            base.OnRightToLeftChanged(e);
            PositionHeaderParts();
            Refresh();
        }
    }
}
