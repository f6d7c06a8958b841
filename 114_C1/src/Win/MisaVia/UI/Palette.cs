using System;
using System.Drawing;
using C1.Framework;
using C1.Win.MisaVia;

namespace C1.Win.MisaVia.UI
{
	/// <summary>
	/// The Palette class allows you to customize colors used by ScheduleView (month view, week view and day view).
	/// </summary>
	public class Palette
	{
		#region Fields

		private PaletteType paletteType = PaletteType.Office2007;

		/// <summary>
		/// Gets or sets the background color of the month view cells for the dates which don't belong to the month being displayed at the moment.
		/// </summary>
		public Color AlternateMonth = Color.Empty;

		/// <summary>
		/// Gets or sets the background color of the working time slots.
		/// </summary>
		public Color WorkHour = Color.Empty;

		/// <summary>
		/// Gets or sets the background color of the free time slots.
		/// </summary>
		public Color FreeHour = Color.Empty;

		/// <summary>
		/// Gets or sets the bottom border color of the free time slots.
		/// </summary>
		public Color FreeHourBorder = Color.Empty;

		/// <summary>
		/// Gets or sets the light border color of the free time slots.
		/// </summary>
		public Color FreeHourLightBorder = Color.Empty;

		/// <summary>
		/// Gets or sets the bottom border color of the working time slots.
		/// </summary>
		public Color WorkHourBorder = Color.Empty;

		/// <summary>
		/// Gets or sets the light border color of the working time slots.
		/// </summary>
		public Color WorkHourLightBorder = Color.Empty;

		/// <summary>
		/// Gets or sets the border color of the day, week and month headers.
		/// </summary>
		public Color DayHeaderBorder = Color.Empty;

		/// <summary>
		/// Gets or sets the background color of the day, week and month headers.
		/// </summary>
		public Color DayHeaderBackground = Color.Empty;

		/// <summary>
		/// Gets or sets the secondary background color of the day, week and month headers.
		/// </summary>
		public Color DayHeaderBackground2 = Color.Empty;

		/// <summary>
		/// Gets or sets the border color of the time slots and day view headers.
		/// </summary>
		public Color Border = Color.Empty;
		
		/// <summary>
		/// Gets or sets the background color of the selected day view header.
		/// </summary>
		public Color SelectedSlot = Color.Empty;

		/// <summary>
		/// Gets or sets the border color of the month grid.
		/// </summary>
		public Color MonthGridBorder = Color.Empty;

		/// <summary>
		/// Gets or sets the text color of the month grid.
		/// </summary>
		public Color MonthGridText = Color.Empty;
				
		/// <summary>
		/// Gets or sets the color of the selected day.
		/// </summary>
		public Color SelectedDay = Color.Empty;
		
		#region Style Sheet Settings

		C1.Framework.Style common;
		C1.Framework.Style monthDayHeader;
		C1.Framework.Style monthDayHeaderSelected;
		C1.Framework.Style weekDayHeader;
		C1.Framework.Style weekDayHeaderSelected;
		C1.Framework.Style weekTab;

		C1.Framework.Style navigationPane;

		C1.Framework.Style dayViewHeader;
		C1.Framework.Style dayViewDayName;
		C1.Framework.Style dayViewHeaderSelected;
		C1.Framework.Style monthViewGridHeader;

		C1.Framework.Style workSlot;
		C1.Framework.Style freeSlot;

		#endregion Style sheet Settings

		#endregion

		#region Constructor

		/// <summary>
		/// Initializes a new instance of the Palette class.
		/// </summary>		
		public Palette(PaletteType type)
		{
			this.paletteType = type;
			// For the Office types the working hours default to white. For other types WorkHour
			// stays empty, and the theme colour is used.
			if (this.paletteType == PaletteType.Office2007 || this.paletteType == PaletteType.Office2010)
			{
				WorkHour = Color.White;
			}			
		}

		#endregion

		#region Public

		/// <summary>
		/// Creates Palette object for Appointments Window "Office2007" mode.
		/// </summary>
		public static Palette CreateOffice2007Palette(Color freeHour, Color freeHourBorder, Color freeHourLightBorder,
														Color dayHeaderBorder, Color dayHeaderBack, Color dayHeaderBack2,
														Color border,
														Color selectedSlot, Color monthGridBorder, Color monthGridText)
		{
			Palette palette = new Palette(PaletteType.Office2007);

			// A single input colour fills several fields at once. SelectedDay, FreeHour and
			// WorkHourLightBorder all start from freeHour.
			palette.SelectedDay = palette.FreeHour = palette.WorkHourLightBorder = freeHour;
			palette.FreeHourBorder = palette.AlternateMonth = palette.WorkHourBorder = freeHourBorder;
			palette.FreeHourLightBorder = freeHourLightBorder;

			palette.DayHeaderBorder = dayHeaderBorder;
			palette.DayHeaderBackground = dayHeaderBack;
			palette.DayHeaderBackground2 = dayHeaderBack2;

			palette.Border = border;
						
			palette.SelectedSlot = selectedSlot;
			palette.MonthGridBorder	= monthGridBorder;
			palette.MonthGridText = monthGridText;

			return palette;
		}
		#endregion
				
		#region Protected

		internal virtual void UpdateStyles(ScheduleTheme scheduleTheme)
		{
			_theme = scheduleTheme;
			// Only Office2007 gets the gradient header layout. Every other type, Office2010
			// included, uses SetOffice7Style.
			if (this.paletteType == PaletteType.Office2007)
			{
				SetOffice2007Style(scheduleTheme);
				return;
			}
			SetOffice7Style(scheduleTheme);
		}

		private void SetOffice2007Style(ScheduleTheme scheduleTheme)
		{
			UpdateSlotStyles(scheduleTheme);

			// Only WeekTab and DayViewDayName get a contrast correction, because in these styles
			// the text sits right on the palette background.
			WeekTab = GetPaletteStyle(scheduleTheme.WeekTab, DayHeaderBackground, DayHeaderBackground2, DayHeaderBorder);
			Palette.ContrastStyleForeground(WeekTab);
			DayViewDayName = GetPaletteStyle(scheduleTheme.DayViewDayName, DayHeaderBackground, DayHeaderBackground2, DayHeaderBorder);
			Palette.ContrastStyleForeground(DayViewDayName);

			MonthDayHeader = GetPaletteStyle(scheduleTheme.MonthDayHeader, DayHeaderBackground, DayHeaderBackground2, DayHeaderBorder);
			WeekDayHeader = GetPaletteStyle(scheduleTheme.WeekDayHeader, DayHeaderBackground, DayHeaderBackground2, DayHeaderBorder);
			this.NavigationPane = GetPaletteStyle(scheduleTheme.NavigationPane, DayHeaderBackground, DayHeaderBackground2, DayHeaderBorder);
			DayViewHeader = GetPaletteStyle(scheduleTheme.DayViewHeader, AlternateMonth, Color.Empty, Border);
			DayViewHeaderSelected = GetPaletteStyle(scheduleTheme.DayViewHeaderSelected, SelectedSlot, Color.Empty, Border);
						
			// The selected header styles are plain copies of the normal ones made after their
			// colours are set. This must stay after the lines above, or the copies would keep the
			// previous colours.
			MonthDayHeaderSelected = MonthDayHeader.Clone();
			WeekDayHeaderSelected = WeekDayHeader.Clone();
		}

		private void SetOffice7Style(ScheduleTheme scheduleTheme)
		{
			UpdateSlotStyles(scheduleTheme);

			// Unlike the Office2007 layout, the week tab here uses a flat FreeHour background with
			// no gradient.
			WeekTab = GetPaletteStyle(scheduleTheme.WeekTab, FreeHour, Color.Empty, DayHeaderBorder);
			Palette.ContrastStyleForeground(WeekTab);
			DayViewDayName = GetPaletteStyle(scheduleTheme.DayViewDayName, DayHeaderBackground, DayHeaderBackground2, DayHeaderBorder);
			Palette.ContrastStyleForeground(DayViewDayName);

			MonthDayHeader = GetPaletteStyle(scheduleTheme.MonthDayHeader, DayHeaderBackground, DayHeaderBackground2, DayHeaderBorder);
			WeekDayHeader = GetPaletteStyle(scheduleTheme.WeekDayHeader, DayHeaderBackground, DayHeaderBackground2, DayHeaderBorder);
			// The navigation pane begins at FreeHourLightBorder rather than DayHeaderBackground.
			this.NavigationPane = GetPaletteStyle(scheduleTheme.NavigationPane, FreeHourLightBorder, DayHeaderBackground2, DayHeaderBorder);
			DayViewHeader = GetPaletteStyle(scheduleTheme.DayViewHeader, AlternateMonth, Color.Empty, Border);
			DayViewHeaderSelected = GetPaletteStyle(scheduleTheme.DayViewHeaderSelected, SelectedSlot, Color.Empty, Border);

			MonthDayHeaderSelected = MonthDayHeader.Clone();
			WeekDayHeaderSelected = WeekDayHeader.Clone();
		}

		internal void UpdateSlotStyles(ScheduleTheme scheduleTheme)
		{
			FreeSlot = GetPaletteStyle(scheduleTheme.FreeHour, FreeHour, Color.Empty, Border);
			WorkSlot = GetPaletteStyle(scheduleTheme.WorkHour, WorkHour, Color.Empty, Border);
			Common = GetPaletteStyle(scheduleTheme.Common, FreeHour, Color.Empty, Border);
			// A bottom border is set only when one is given, so an empty value keeps the Border
			// colour set by GetPaletteStyle.
			if (WorkHourBorder != Color.Empty)
			{
				WorkSlot.BorderEdges.Bottom = WorkHourBorder;
			}
			if (FreeHourBorder != Color.Empty)
			{
				FreeSlot.BorderEdges.Bottom = FreeHourBorder;
			}
			// The month grid header is copied from the theme with no palette colours applied. A
			// null theme style here would throw.
			MonthViewGridHeader = scheduleTheme.MonthViewGridHeader.Clone();
		}
		#endregion
		/// <summary>
		/// Corrects Fore color of the theme style depends on background colors.
		/// </summary>
		/// <param name="style"></param>
		internal static void ContrastStyleForeground(C1.Framework.Style style)
		{
			double bColor = 0;
			int itemCount = 0;
			if (!style.BackColor.IsEmpty && style.BackColor != Color.Transparent)
			{
				bColor += CalcBrightness(style.BackColor);
				itemCount++;
			}

			// BackColor2 counts only when a gradient is drawn, and the brightness is the average
			// of the two colours.
			if (style.GradientMode != C1.Framework.GradientMode.None)
			{
				if (!style.BackColor2.IsEmpty && style.BackColor2 != Color.Transparent)
				{
					bColor +=CalcBrightness( style.BackColor2);
					itemCount++;
				}
			}
			// A style with no solid background colour is left as it is, and so is its Hot style,
			// because no brightness can be worked out from it.
			if (itemCount == 0)
				return;

			bColor /= itemCount;
			Color fore = style.ForeColor;
			if (fore.IsEmpty || fore == Color.Transparent)
			{
				// An empty or transparent text colour is replaced by black on a light background
				// and white on a dark one. The split is at 128, half of the 0–255 brightness
				// range.
				fore = bColor >= 128 ? Color.Black : Color.White;
			}
			else
			{
				double bColorFore = CalcBrightness(fore);
				if (bColor >= 128)
				{
					if (bColorFore >= 128)
					{
						// Text and background are both light, so the same amount, at most 128, is
						// taken from each channel to darken the text while keeping its hue. The
						// limit is the smallest of 128, R, G and B, so no channel goes below zero.
						// For example, fore (200,220,240) gives delta 128 and becomes (72,92,112).
						int delta = Math.Min(Math.Min((byte)128, fore.G), Math.Min(fore.R, fore.B));
						fore = Color.FromArgb(fore.R - delta, fore.G - delta, fore.B - delta);
						bColorFore = CalcBrightness(fore);
					}
					// Text and background must differ in brightness by at least 128. Below that,
					// every channel is darkened by the missing amount and clamped at 0, so the gap
					// may still end up under 128 when the text is already close to black.
					if (Math.Abs(bColor - bColorFore) < 128)
					{
						int delta = 128 - (int) Math.Abs(bColor - bColorFore);
						fore = Color.FromArgb(Math.Max(0, fore.R - delta), Math.Max(0, fore.G - delta), Math.Max(0, fore.B - delta));
					}
				}
				else
				{
					if (bColorFore < 128)
					{
						// The mirror case for a dark background: each channel is raised by the
						// same amount, limited by 128 and by the channel with the least room left
						// below 255, so none of them passes 255.
						int delta = Math.Min(Math.Min(128, 255 - fore.G), Math.Min(255 - fore.R, 255 - fore.B));
						fore = Color.FromArgb(fore.R + delta, fore.G + delta, fore.B + delta);
						bColorFore = CalcBrightness(fore);
					}
					// Brightens by the missing contrast and clamps each channel at 255. Near
					// white, the clamp can leave the gap below 128.
					if (Math.Abs(bColor - bColorFore) < 128)
					{
						int delta = 128 - (int) Math.Abs(bColor - bColorFore);
						fore = Color.FromArgb(Math.Min(255, fore.R + delta), Math.Min(255, fore.G + delta), Math.Min(255, fore.B + delta));
					}
				}
			}
			if (fore != style.ForeColor)
				style.ForeColor = fore;
			// The hover style is adjusted by the same rule. Each style is checked against its own
			// background colours.
			if (style.Hot != null)
				ContrastStyleForeground(style.Hot);

		}

		private static double CalcBrightness(Color c)
		{
			// Weighted sum of the channels giving perceived brightness from 0 to 255, where green
			// counts most and blue least. Example: pure red (255,0,0) gives 76 and white gives
			// 255. The division is done on integers before the result becomes a double, so
			// fractions are dropped.
			return (c.R*299 + c.G * 587 + c.B*114)/1000;
		}

		/// <summary>
		/// Creates Clone of the style and set style's colors if they aren't empty
		/// </summary>
		/// <param name="style"></param>
		/// <param name="backColor"></param>
		/// <param name="backColor2"></param>
		/// <param name="border"></param>
		/// <returns></returns>
		internal static C1.Framework.Style GetPaletteStyle(C1.Framework.Style style, Color backColor, Color backColor2, Color border)
		{
			// A null theme style gives a new default style. The result is always a separate
			// object, so the theme style itself is never changed.
			C1.Framework.Style res = style == null ? new C1.Framework.Style() : style.Clone();
			if (backColor != Color.Empty)
				res.BackColor = backColor;
			if (backColor2 != Color.Empty)
				res.BackColor2 = backColor2;
			// Existing interpolation colours are cleared because they would override BackColor and
			// BackColor2 in a gradient, and the palette colours would not show.
			if (res.GradientMode != GradientMode.None && res.GradientInterpolationColors != null)
				res.GradientInterpolationColors = null;

			if (border != Color.Empty)
				res.BorderColor = border;

			// The hover state takes the resolved colours, including any the theme already had, so
			// hovering does not bring back the theme colours in place of the palette ones.
			if (res.Hot != null)
			{
				res.Hot.BorderColor = res.BorderColor;
				res.Hot.BackColor = res.BackColor;
				res.Hot.BackColor2 = res.BackColor2;
				if (res.Hot.GradientMode != GradientMode.None && res.Hot.GradientInterpolationColors != null)
					res.Hot.GradientInterpolationColors = null;
			}
			return res;
		}

		internal virtual void FromXml(System.Xml.XmlNode node)
		{
			System.Xml.XmlNode child = node.SelectSingleNode("PaletteType");
			if (child != null)
			{
				// An element that is not an integer throws. Any integer is accepted and cast with
				// no range check.
				int value = int.Parse(child.InnerText, System.Globalization.CultureInfo.InvariantCulture);
				if ((int) this.paletteType != value)
				{
					this.paletteType = (PaletteType) value;
				}
			}
			System.ComponentModel.TypeConverter cv = System.ComponentModel.TypeDescriptor.GetConverter(typeof (System.Drawing.Color));
			child = node.SelectSingleNode("FreeHourLightBorder");
			// A missing element resets the field to Color.Empty rather than keeping its current
			// value. That way a load fully replaces the palette, which matches SaveToXml leaving
			// out empty colours.
			this.FreeHourLightBorder = child == null ? Color.Empty : (System.Drawing.Color) cv.ConvertFromInvariantString(child.InnerText);
			child = node.SelectSingleNode("WorkHourLightBorder");
			this.WorkHourLightBorder = child == null ? Color.Empty :(System.Drawing.Color) cv.ConvertFromInvariantString(child.InnerText);

			child = node.SelectSingleNode("SelectedSlot");
			this.SelectedSlot = child == null ? Color.Empty :(System.Drawing.Color) cv.ConvertFromInvariantString(child.InnerText);

			child = node.SelectSingleNode("MonthGridBorder");
			this.MonthGridBorder = child == null ? Color.Empty :(System.Drawing.Color) cv.ConvertFromInvariantString(child.InnerText);
			child = node.SelectSingleNode("SelectedDay");
			this.SelectedDay = child == null ? Color.Empty : (System.Drawing.Color)cv.ConvertFromInvariantString(child.InnerText);
			child = node.SelectSingleNode("MonthGridText");
			this.MonthGridText = child == null ? Color.Empty : (System.Drawing.Color)cv.ConvertFromInvariantString(child.InnerText);

			child = node.SelectSingleNode("AlternateMonth");
			this.AlternateMonth = child == null ? Color.Empty : (System.Drawing.Color)cv.ConvertFromInvariantString(child.InnerText);
			child = node.SelectSingleNode("WorkHour");
			this.WorkHour = child == null ? Color.Empty : (System.Drawing.Color)cv.ConvertFromInvariantString(child.InnerText);
			child = node.SelectSingleNode("FreeHour");
			this.FreeHour = child == null ? Color.Empty : (System.Drawing.Color)cv.ConvertFromInvariantString(child.InnerText);
			child = node.SelectSingleNode("FreeHourBorder");
			this.FreeHourBorder = child == null ? Color.Empty : (System.Drawing.Color)cv.ConvertFromInvariantString(child.InnerText);
			child = node.SelectSingleNode("WorkHourBorder");
			this.WorkHourBorder = child == null ? Color.Empty : (System.Drawing.Color)cv.ConvertFromInvariantString(child.InnerText);
			child = node.SelectSingleNode("DayHeaderBorder");
			this.DayHeaderBorder = child == null ? Color.Empty : (System.Drawing.Color)cv.ConvertFromInvariantString(child.InnerText);
			child = node.SelectSingleNode("DayHeaderBackground");
			this.DayHeaderBackground = child == null ? Color.Empty : (System.Drawing.Color)cv.ConvertFromInvariantString(child.InnerText);
			child = node.SelectSingleNode("DayHeaderBackground2");
			this.DayHeaderBackground2 = child == null ? Color.Empty : (System.Drawing.Color)cv.ConvertFromInvariantString(child.InnerText);
			child = node.SelectSingleNode("Border");
			this.Border = child == null ? Color.Empty : (System.Drawing.Color)cv.ConvertFromInvariantString(child.InnerText);
		}

		internal virtual void ToXml(System.Xml.XmlWriter writer)
		{
			// PaletteType is always written, but colours are written only when they are not empty.
			// The element names must match the ones LoadFromXml reads.
			writer.WriteElementString("PaletteType", ((int) this.paletteType).ToString(System.Globalization.CultureInfo.InvariantCulture));
			System.ComponentModel.TypeConverter cv = System.ComponentModel.TypeDescriptor.GetConverter(typeof (System.Drawing.Color));
			if (this.FreeHourLightBorder != Color.Empty)
				writer.WriteElementString("FreeHourLightBorder", cv.ConvertToInvariantString(this.FreeHourLightBorder));
			if (this.WorkHourLightBorder != Color.Empty)
				writer.WriteElementString("WorkHourLightBorder", cv.ConvertToInvariantString(this.WorkHourLightBorder));

			if (this.SelectedSlot != Color.Empty)
				writer.WriteElementString("SelectedSlot", cv.ConvertToInvariantString(this.SelectedSlot));

			if (this.MonthGridBorder != Color.Empty)
				writer.WriteElementString("MonthGridBorder", cv.ConvertToInvariantString(this.MonthGridBorder));
			if (this.SelectedDay != Color.Empty)
				writer.WriteElementString("SelectedDay", cv.ConvertToInvariantString(this.SelectedDay));
			if (this.MonthGridText != Color.Empty)
				writer.WriteElementString("MonthGridText", cv.ConvertToInvariantString(this.MonthGridText));

			if (this.AlternateMonth != Color.Empty)
				writer.WriteElementString("AlternateMonth", cv.ConvertToInvariantString(this.AlternateMonth));
			if (this.WorkHour != Color.Empty)
				writer.WriteElementString("WorkHour", cv.ConvertToInvariantString(this.WorkHour));
			if (this.FreeHour != Color.Empty)
				writer.WriteElementString("FreeHour", cv.ConvertToInvariantString(this.FreeHour));
			if (this.FreeHourBorder != Color.Empty)
				writer.WriteElementString("FreeHourBorder", cv.ConvertToInvariantString(this.FreeHourBorder));
			if (this.WorkHourBorder != Color.Empty)
				writer.WriteElementString("WorkHourBorder", cv.ConvertToInvariantString(this.WorkHourBorder));
			if (this.DayHeaderBorder != Color.Empty)
				writer.WriteElementString("DayHeaderBorder", cv.ConvertToInvariantString(this.DayHeaderBorder));
			if (this.DayHeaderBackground != Color.Empty)
				writer.WriteElementString("DayHeaderBackground", cv.ConvertToInvariantString(this.DayHeaderBackground));
			if (this.DayHeaderBackground2 != Color.Empty)
				writer.WriteElementString("DayHeaderBackground2", cv.ConvertToInvariantString(this.DayHeaderBackground2));
			if (this.Border != Color.Empty)
				writer.WriteElementString("Border", cv.ConvertToInvariantString(this.Border));
		}
		#region Internal

		internal C1.Framework.Style Common 
		{
			get { return this.common; }
			set { this.common = value; }
		}
		internal C1.Framework.Style MonthDayHeader
		{
			get { return this.monthDayHeader; }
			set { this.monthDayHeader = value; }
		}
		internal C1.Framework.Style MonthDayHeaderSelected
		{
			get { return this.monthDayHeaderSelected; }
			set { this.monthDayHeaderSelected = value; }
		}
		internal C1.Framework.Style WeekDayHeader
		{
			get { return this.weekDayHeader; }
			set { this.weekDayHeader = value; }
		}
		internal C1.Framework.Style WeekDayHeaderSelected
		{
			get { return this.weekDayHeaderSelected; }
			set { this.weekDayHeaderSelected = value; }
		}
		internal C1.Framework.Style WeekTab
		{
			get { return this.weekTab; }
			set { this.weekTab = value; }
		}

		internal C1.Framework.Style NavigationPane
		{
			get { return this.navigationPane; }
			set { this.navigationPane = value; }
		}
		internal C1.Framework.Style DayViewHeader
		{
			get { return this.dayViewHeader; }
			set { this.dayViewHeader = value; }
		}

		internal C1.Framework.Style DayViewDayName
		{
			get { return this.dayViewDayName; }
			set { this.dayViewDayName = value; }
		}

		internal C1.Framework.Style DayViewHeaderSelected
		{
			get { return this.dayViewHeaderSelected; }
			set { this.dayViewHeaderSelected = value; }
		}

		internal C1.Framework.Style MonthViewGridHeader
		{
			get { return this.monthViewGridHeader; }
			set { this.monthViewGridHeader = value; }
		}

		internal C1.Framework.Style WorkSlot
		{
			get { return this.workSlot; }
			set { this.workSlot = value; }
		}
		internal C1.Framework.Style FreeSlot 
		{
			get { return this.freeSlot; }
			set { this.freeSlot = value; }
		}
		#endregion

		#region Written from the callers (the views, PaletteOffice2016, ScheduleTheme)

		/// <summary>The theme the styles were last updated from.</summary>
		internal ScheduleTheme _theme;
		private C1.Framework.Style todayHeader;
		private C1.Framework.Style calendarTitle;
		private bool isDisposed;

		/// <summary>The day header of today (its border and background in the today colour).</summary>
		internal C1.Framework.Style TodayHeader
		{
			get { return this.todayHeader ?? this.dayViewDayName; }
			set { this.todayHeader = value; }
		}

		/// <summary>The title of a calendar (a group's tab): the day name style in the palette's header colours.</summary>
		internal C1.Framework.Style CalendarTitle
		{
			get { return this.calendarTitle ?? this.dayViewDayName; }
			set { this.calendarTitle = value; }
		}

		/// <summary>Gives a copy of the style; see <see cref="GetPaletteStyle(C1.Framework.Style, Color, Color, Color)"/>.</summary>
		internal static C1.Framework.Style GetPaletteStyle(C1.Framework.Style style)
		{
			return GetPaletteStyle(style, Color.Empty, Color.Empty, Color.Empty);
		}

		/// <summary>Gives a copy of the style with the back colour, if not empty.</summary>
		internal static C1.Framework.Style GetPaletteStyle(C1.Framework.Style style, Color backColor)
		{
			return GetPaletteStyle(style, backColor, Color.Empty, Color.Empty);
		}

		internal Color GetTitleBackground()
		{
			return DayHeaderBackground;
		}

		internal Color GetTitleBorder()
		{
			return DayHeaderBorder != Color.Empty ? DayHeaderBorder : Border;
		}

		/// <summary>The style of an ordinary day cell.</summary>
		internal virtual C1.Framework.Style GetDayStyle()
		{
			return Common;
		}

		/// <summary>The border colour of today's cell.</summary>
		internal virtual Color GetTodayColor()
		{
			return _theme != null && _theme.Today != null ? _theme.Today.BorderColor : Border;
		}

		internal bool IsDisposed
		{
			get { return isDisposed; }
		}

		/// <summary>A copy of the palette's colours (its styles are made again by UpdateStyles).</summary>
		internal Palette CreateClone()
		{
			Palette pal = (Palette)MemberwiseClone();
			pal._theme = null;
			pal.common = pal.monthDayHeader = pal.monthDayHeaderSelected = pal.weekDayHeader = pal.weekDayHeaderSelected = null;
			pal.weekTab = pal.navigationPane = pal.dayViewHeader = pal.dayViewDayName = pal.dayViewHeaderSelected = null;
			pal.monthViewGridHeader = pal.workSlot = pal.freeSlot = pal.todayHeader = pal.calendarTitle = null;
			return pal;
		}

		/// <summary>Releases the palette's styles.</summary>
		internal void Dispose()
		{
			foreach (C1.Framework.Style st in new C1.Framework.Style[] { common, monthDayHeader, monthDayHeaderSelected, weekDayHeader,
				weekDayHeaderSelected, weekTab, navigationPane, dayViewHeader, dayViewDayName, dayViewHeaderSelected,
				monthViewGridHeader, workSlot, freeSlot, todayHeader, calendarTitle })
			{
				if (st != null)
					st.Dispose();
			}
			_theme = null;
			isDisposed = true;
		}
		#endregion

		#region Properties

		/// <summary>
		/// Gets the style of palette.
		/// </summary>
		public PaletteType PaletteType
		{
			get
			{
				return this.paletteType;
			}
			internal set
			{
				this.paletteType = value;
			}
		}

		/// <summary>
		/// Builds the key color for a specific palette. Key color may be used to 
		/// check theme compatibility.
		/// </summary>
		public virtual Color KeyColor
		{
			get
			{
				// For the Office types, the colour that identifies the palette is AlternateMonth,
				// and for the others it is WorkHour. Changing which field is used here changes how
				// theme compatibility is checked.
				if (this.PaletteType == PaletteType.Office2007 || this.PaletteType == PaletteType.Office2010)
				{
					return this.AlternateMonth;
				}
				else
				{
					return this.WorkHour;
				}
			}
		}
		#endregion
	}
}
