/*
 * Defines a schedule theme: a named set of C1.Framework styles plus display settings (title,
 * formats, tab styles, browse buttons, time-ruler options) and a color palette. The constructor
 * builds default styles, and the static preset getters and factories adjust them and register the
 * result in a process-wide registry keyed by theme name. Settings round-trip through XML via
 * ReadCustomData and WriteCustomData, and the XmlDefinition setter removes the theme from the
 * registry, reloads it and registers it again. Palette and Palettes are built lazily from the
 * palette type, and UpdatePalette pushes the palette's colors into the styles. Setting setters
 * raise OnThemeChanged only on a real change, which also passes the theme to AddTheme.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Text;
using System.IO;
using System.Xml;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using C1.Framework;
using C1.Win.C1SuperTooltip;
using C1.Win.MisaVia.Localization;
namespace C1.Win.MisaVia.UI
{
	/// <summary>
	/// Represents a custom UI theme.
	/// </summary>
	[TypeConverter("C1.Win.MisaVia.Design.BaseThemeConverter, C1.Win.MisaVia.4.Design")]
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
	public class ScheduleTheme : BaseTheme
	{
		#region Static members
		/// <summary>
		/// Registry of themes by name, shared by all instances. Every change made to it in this
		/// class takes a lock on SyncRoot, but the Themes getter hands the collection out without
		/// the lock, so callers that enumerate it should lock SyncRoot themselves.
		/// </summary>
		private static ThemesCollection _themes = new ThemesCollection();
		#endregion

		/// <summary>
		/// Raised by OnThemeChanging with null event arguments, just before the XmlDefinition
		/// setter discards and reloads the theme's contents.
		/// </summary>
		internal event PropertyChangedEventHandler ThemeChanging;

		#region Constructor
		/// <summary>
		/// Builds the default named styles. Several styles are cloned from ones set up earlier
		/// (WeekDayHeaderSelected from WeekDayHeader, TimeLine from TimeRuler, TimeLineRuler from
		/// TimeLine, CurrentTime from TimeRuler), so a source style must be fully configured before
		/// its Clone call. Moving a block can change what a derived style starts with.
		/// </summary>
		internal ScheduleTheme()
		{
			// These two tooltip fields are declared in the base class and are set before any
			// styles exist.
			_toolTipRoundedCorners = true;
			_toolTipBackgroundGradient = BackgroundGradient.Automatic;
			Common.Border = new Thickness(0, 0, 1, 1);
			Common.HorizontalAlignment = Alignment.Near;

			Header = new C1.Framework.Style();
			Header.ChildSpacing = new Size(2,2);
			Header.HorizontalAlignment = Alignment.Near;
			Header.VerticalAlignment = Alignment.Near;
			Header.Border = new Thickness(0, 0, 0, 0);
			Header.Padding = new Thickness(0, 0, 0, 4);
			Header.GradientMode = GradientMode.None;

			Title = new C1.Framework.Style();
			Title.ChildSpacing = new Size(2,2);
			Title.HorizontalAlignment = Alignment.Near;
			Title.VerticalAlignment = Alignment.Near;
			Title.ForeColor = Color.Black;

			Info = new C1.Framework.Style();
			Info.VerticalAlignment = Alignment.Near;
			Info.ForeColor = Color.Black;
			Info.HorizontalAlignment = Alignment.Far;
			// The standard "D" pattern is the long date, for example "Tuesday, June 4, 2024" under
			// en-US.
			Info.Format = "D";

			WeekDayHeader = new C1.Framework.Style();
			// The chained assignment sets both alignments of the week-day header to Far.
			WeekDayHeader.VerticalAlignment = WeekDayHeader.HorizontalAlignment = Alignment.Far;
			WeekDayHeader.Padding = new Thickness(3,0);
			WeekDayHeader.WordWrap = false;
			// The standard "M" pattern is month and day, for example "June 4" under en-US.
			WeekDayHeader.Format = "M";

			// The selected variant starts as a copy of the plain header as it stands at this
			// point, so header settings made later are not picked up by this clone.
			WeekDayHeaderSelected = WeekDayHeader.Clone();

			MonthViewGridHeader = new C1.Framework.Style();
			// The "dddd" custom format gives the full day name, for example "Tuesday".
			MonthViewGridHeader.Format = "dddd";
			MonthViewGridHeader.HorizontalAlignment = Alignment.Near;
			MonthViewGridHeader.VerticalAlignment = Alignment.Near;
			MonthViewGridHeader.Padding = new Thickness(2, 2, 2, 4);
			MonthViewGridHeader.WordWrap = false;
			MonthViewGridHeader.Border = new Thickness(0, 0, 1, 0);

			MonthDayHeader = new C1.Framework.Style();
			// This goes through the ShortMonthDayFormat setter, which also raises OnThemeChanged.
			// The leading "%" makes "d" a one-letter custom format, so the 5th of a month renders
			// as "5" rather than as the short date pattern that a bare "d" would select.
			ShortMonthDayFormat = "%d";
			MonthDayHeader.Format = "M";
			MonthDayHeader.HorizontalAlignment = Alignment.Far;
			MonthDayHeader.Padding = new Thickness(2, 0, 0, 2);

			Today = new C1.Framework.Style();
			Today.Border = new Thickness(1, 1, 1, 0);
			Today.Padding = new Thickness(2, 0, 0, 2);
			
			MonthDayHeaderSelected = new C1.Framework.Style();

			Appointment = new C1.Framework.Style();
			Appointment.Shadow = true;
			Appointment.Cursor = Cursors.Arrow;
			Appointment.ForeColor = SystemColors.WindowText;

 			// The hot (mouse-over) appointment style is cloned after the base appointment
 			// settings, so it keeps the shadow, cursor and text color and differs only in its
 			// white back brush.
 			Appointment.Hot = Appointment.Clone();
			Appointment.Hot.BackBrush = Brushes.White;

			DayViewHeader = new C1.Framework.Style();
			DayViewHeader.HorizontalAlignment = Alignment.Near;
			DayViewHeader.VerticalAlignment = Alignment.Far;
			DayViewHeaderSelected = DayViewHeader.Clone();

			TimeRuler = new C1.Framework.Style();
			// The "h mm tt" format renders 2:05 PM as "2 05 PM" under en-US.
			TimeRuler.Format = "h mm tt";
			
			TimeRuler.ForeColor = SystemColors.ControlText;
			TimeRuler.BackColor = SystemColors.Control;

			TimeRuler.HorizontalAlignment = Alignment.Center;
			TimeRuler.VerticalAlignment = Alignment.Center;

			TimeRuler.BorderBrush = SystemBrushes.ControlDark;
			TimeRuler.Border = new Thickness(0,0,0,1);
			TimeRuler.Padding = new Thickness(4,2);
			TimeRuler.Font = new Font("Tahoma", 12f, FontStyle.Regular);
			TimeRuler.WordWrap = false;

			// TimeLine starts as a copy of the fully configured TimeRuler and then overrides
			// alignment, border and padding.
			TimeLine = TimeRuler.Clone();
			TimeLine.HorizontalAlignment = Alignment.Far;
			TimeLine.VerticalAlignment = Alignment.Far;

			TimeLine.BorderBrush = SystemBrushes.ControlDark;
			TimeLine.Border = new Thickness(1, 0, 0, 1);
			TimeLine.Padding = new Thickness(2, 10, 2, 12);

			// TimeLineRuler is cloned from TimeLine before the "D" format is applied to TimeLine
			// below, so the clone keeps the format TimeLine had at this point.
			TimeLineRuler = TimeLine.Clone();
			TimeLineRuler.BorderColor = Color.Black;
			
			TimeLineRuler.BackColor = Color.Transparent;
			TimeLineRuler.BackImage = null;
			TimeLineRuler.GradientMode = GradientMode.None;

			TimeLine.Format = "D";
			// The current-time style is registered under the name "CurrentTime" with Add, which is
			// the name the CurrentTime property reads. The next statement depends on it being
			// present.
			C1.Framework.Style style = TimeRuler.Clone();
			style.Name = "CurrentTime";
			style.BorderColor = Color.FromArgb(10, 36, 106);
			style.BackColor = Color.Transparent;
			Add(style);

			// CurrentTime now exists, so this clones it and changes only the border to a
			// right-hand line for the vertical marker.
			CurrentTimeVertical = CurrentTime.Clone();
			CurrentTimeVertical.Border = new Thickness(0, 0, 1, 0);

			DayViewDayName = new C1.Framework.Style();
			DayViewDayName.HorizontalAlignment = Alignment.Near;
			DayViewDayName.VerticalAlignment = Alignment.Far;
			DayViewDayName.Format = "M";
			DayViewDayName.WordWrap = false;
			
			WorkHour = new C1.Framework.Style();
			WorkHour.BackColor = Color.White;
			FreeHour = new C1.Framework.Style();
			// The chained assignment gives WorkHour and FreeHour the same left, right and bottom
			// border.
			WorkHour.Border = FreeHour.Border = new Thickness(1, 0, 1, 1);

			// This goes through the overridden BaseFont setter, which replaces the Tahoma font set
			// on TimeRuler above. With 8.25 pt the setter gives TimeRuler and TimeLineRuler 8.25 ×
			// 1.5 = 12.375 pt and Title 8.25 × 1.2 = 9.9 pt bold, and it sets the minutes font and
			// raises OnThemeChanged. TimeLine keeps its cloned Tahoma font.
			BaseFont = new Font("Segoe UI", 8.25F);
			// This runs after BaseFont, so it overrides the 9.9 pt title font computed by the
			// BaseFont setter.
			Title.Font = new Font("Segoe UI", 12, FontStyle.Bold);
			Info.Font = new Font("Segoe UI", 12);
		}

		/// <summary>
		/// Runs the default constructor first, so every named style exists before the XmlDefinition
		/// setter reloads the theme from the definition and registers it. LoadThemes relies on this
		/// and discards the constructed object.
		/// </summary>
		internal ScheduleTheme(string xmlDefinition) : this()
		{
			XmlDefinition = xmlDefinition;
		}
		#endregion

		#region ** serialization
		/// <summary>
		/// Reads the theme specific settings from the xml node.
		/// </summary>
		/// <param name="node">The node that holds the theme definition.</param>
		protected override void ReadCustomData(XmlNode node)
		{
			// Cached palettes and several fields are reset before reading, so a definition without
			// these elements falls back to these defaults. The other fields keep their current
			// values when their element is absent.
			if (_palettes != null)
			{
				_palettes.Clear();
				_palettes = null;
			}
			_palette = null;
			_titleImage = null;
			_title = "";
			_timeRulerFormat2 = "";
			_shortMonthDayFormat = "%d";
			_roundButtons = false;

			// Each element is optional and is looked up with SelectSingleNode relative to the
			// theme node. When an element is missing, the field stays as it is.
			XmlNode child = node.SelectSingleNode("TitleImage");
			if (child != null)
				_titleImage = LoadImage(child);
			child = node.SelectSingleNode("ShowMinuteLine");
			if (child != null)
				_showMinuteLine = bool.Parse(child.InnerText);
			child = node.SelectSingleNode("HighlightDayStatus");
			if (child != null)
				_highlightDayStatus = bool.Parse(child.InnerText);
			child = node.SelectSingleNode("TitleText");
			if (child != null)
				_title = child.InnerText;
			child = node.SelectSingleNode("TimeRulerMinutesFont");
			if (child != null)
			{
				TypeConverter fontConverter = TypeDescriptor.GetConverter(typeof(Font));
				// The font string is parsed with the invariant culture, matching the
				// ConvertToInvariantString call in WriteCustomData.
				_timeRulerMinutesFont = (Font)fontConverter.ConvertFromInvariantString(child.InnerText);
			}
			child = node.SelectSingleNode("TimeRulerFormat2");
			if (child != null)
				_timeRulerFormat2 = child.InnerText;
			child = node.SelectSingleNode("ShortMonthDayFormat");
			if (child != null)
				_shortMonthDayFormat = child.InnerText;
			child = node.SelectSingleNode("ToolTipRoundedCorners");
			if (child != null)
				_toolTipRoundedCorners = bool.Parse(child.InnerText);
			child = node.SelectSingleNode("ToolTipBackgroundGradient");
			// The value is stored as an integer and cast, so any integer is accepted even if it
			// names no member of the enum.
			if (child != null)
				_toolTipBackgroundGradient = (BackgroundGradient)int.Parse(child.InnerText);
			child = node.SelectSingleNode("ShowTodayBorder");
			if (child != null)
				_showTodayBorder = bool.Parse(child.InnerText);
			child = node.SelectSingleNode("ShowWeekTabs");
			if (child != null)
				_showWeekTabs = bool.Parse(child.InnerText);
			child = node.SelectSingleNode("ShowBrowseButtons");
			if (child != null)
				_showButtons = bool.Parse(child.InnerText);
			child = node.SelectSingleNode("RoundBrowseButtons");
			if (child != null)
				_roundButtons = bool.Parse(child.InnerText);
			child = node.SelectSingleNode("ShowNavigationPanels");
			if (child != null)
				_showNavPanes = bool.Parse(child.InnerText);
			// Office2007GroupTabs is read first as a boolean. A GroupTabStyle element, when
			// present and parseable, is read after it and overrides it. WriteCustomData only
			// writes GroupTabStyle.
			child = node.SelectSingleNode("Office2007GroupTabs");
			if (child != null)
				_groupTabStyle = bool.Parse(child.InnerText) ? GroupTabStyle.Office2007 : GroupTabStyle.Default;
			child = node.SelectSingleNode("GroupTabStyle");
			GroupTabStyle groupTabStyle;
			// Enum.TryParse accepts a member name or a numeric string. Unparseable text is ignored
			// and the earlier value is kept, unlike the bool elements, which throw.
			if (child != null && Enum.TryParse(child.InnerText, out groupTabStyle))
				_groupTabStyle = groupTabStyle;
			child = node.SelectSingleNode("WeekTabStyle");
			WeekTabStyle weekTabStyle;
			if (child != null && Enum.TryParse(child.InnerText, out weekTabStyle))
				_weekTabStyle = weekTabStyle;
			child = node.SelectSingleNode("PaletteType");
			// The field is written directly rather than through the PaletteType setter, so no
			// change event is raised. The palette caches were already cleared at the top of the
			// method.
			if (child != null)
				_paletteType = (PaletteType)int.Parse(child.InnerText);
			// The Palette getter creates a palette for _paletteType on first access, after
			// InitializePaletteType may have replaced the type based on the theme name. FromXml
			// then loads palette data from this same node.
			Palette.FromXml(node);
			// For the two 2016 palette types, reading Palettes builds the list, which also puts
			// the loaded palette first. Every palette in the list is then made to copy the loaded
			// one.
			if (_palette is PaletteOffice2016)
			{
				foreach (Palette pal in Palettes)
				{
					(pal as PaletteOffice2016).CopyFrom(_palette);
				}
			}
			child = node.SelectSingleNode("ShowEndTimeMonthView");
			if (child != null)
				_showEndTimeMonthView = bool.Parse(child.InnerText);
			child = node.SelectSingleNode("ShowTimeMonthView");
			if (child != null)
				_showTimeMonthView = bool.Parse(child.InnerText);
			child = node.SelectSingleNode("AppointmentCornerRadius");
			if (child != null)
				_appointmentCornerRadius = int.Parse(child.InnerText);
			child = node.SelectSingleNode("ShowEndTimeWeekView");
			if (child != null)
				_showEndTimeWeekView = bool.Parse(child.InnerText);
			child = node.SelectSingleNode("ImageNext");
			if (child != null)
				_nextImage = LoadImage(child);
			child = node.SelectSingleNode("PrevImage");
			if (child != null)
				_prevImage = LoadImage(child);
			child = node.SelectSingleNode("PrevChar");
			// The first character of the element text is used. An empty element throws
			// IndexOutOfRangeException.
			if (child != null)
				_prevChar = child.InnerText[0];
			child = node.SelectSingleNode("NextChar");
			if (child != null)
				_nextChar = child.InnerText[0];
			TypeConverter colorConverter = TypeDescriptor.GetConverter(typeof(Color));
			child = node.SelectSingleNode("CurrentPalette");
			// The CurrentPalette setter only switches palettes when the parsed color is a key in
			// Palettes. Other colors are ignored without error.
			if (child != null)
				CurrentPalette = (Color)colorConverter.ConvertFromInvariantString(child.InnerText);
		}

		/// <summary>
		/// Writes the theme specific settings.
		/// </summary>
		/// <param name="writer">The writer to write to.</param>
		protected override void WriteCustomData(XmlWriter writer)
		{
			// Optional values (title image, title text, formats, fonts, images) are written only
			// when set. Booleans and integers are written with the invariant culture so that
			// bool.Parse and int.Parse in ReadCustomData read them back on any machine.
			if (_titleImage != null)
				SaveImage(writer, "TitleImage", _titleImage);
			if (!string.IsNullOrEmpty(_title))
				writer.WriteElementString("TitleText", _title);
			// bool.ToString with a format provider still yields "True" or "False", which is what
			// ReadCustomData's bool.Parse expects.
			writer.WriteElementString("HighlightDayStatus", _highlightDayStatus.ToString(CultureInfo.InvariantCulture));
			writer.WriteElementString("ShowMinuteLine", _showMinuteLine.ToString(CultureInfo.InvariantCulture));
			if (TimeRulerMinutesFont != null)
			{
				TypeConverter fontConverter = TypeDescriptor.GetConverter(typeof(Font));
				writer.WriteElementString("TimeRulerMinutesFont", fontConverter.ConvertToInvariantString(TimeRulerMinutesFont));
			}
			if (!string.IsNullOrEmpty(_timeRulerFormat2))
				writer.WriteElementString("TimeRulerFormat2", _timeRulerFormat2);
			if (!string.IsNullOrEmpty(_shortMonthDayFormat))
				writer.WriteElementString("ShortMonthDayFormat", _shortMonthDayFormat);
			writer.WriteElementString("ToolTipRoundedCorners", ToolTipRoundedCorners.ToString(CultureInfo.InvariantCulture));
			// Written as the integer value of the enum, matching the int.Parse and cast on the
			// read side.
			writer.WriteElementString("ToolTipBackgroundGradient", ((int)ToolTipBackgroundGradient).ToString(CultureInfo.InvariantCulture));
			writer.WriteElementString("ShowTodayBorder", ShowTodayBorder.ToString(CultureInfo.InvariantCulture));
			writer.WriteElementString("ShowWeekTabs", ShowWeekTabs.ToString(CultureInfo.InvariantCulture));
			// The group and week tab styles are written by member name and read back with
			// Enum.TryParse. The legacy Office2007GroupTabs element is never written.
			writer.WriteElementString("GroupTabStyle", GroupTabStyle.ToString());
			writer.WriteElementString("WeekTabStyle", WeekTabStyle.ToString());
			// PaletteType is written as an integer. ReadCustomData reads it before
			// Palette.FromXml, so the palette is created for the right type on reload.
			writer.WriteElementString("PaletteType", ((int)PaletteType).ToString(CultureInfo.InvariantCulture));
			writer.WriteElementString("ShowBrowseButtons", ShowBrowseButtons.ToString(CultureInfo.InvariantCulture));
			writer.WriteElementString("RoundBrowseButtons", RoundBrowseButtons.ToString(CultureInfo.InvariantCulture));
			writer.WriteElementString("ShowNavigationPanels", ShowNavigationPanels.ToString(CultureInfo.InvariantCulture));
			writer.WriteElementString("ShowEndTimeMonthView", ShowEndTimeMonthView.ToString(CultureInfo.InvariantCulture));
			writer.WriteElementString("ShowTimeMonthView", ShowTimeMonthView.ToString(CultureInfo.InvariantCulture));
			writer.WriteElementString("AppointmentCornerRadius", AppointmentCornerRadius.ToString(CultureInfo.InvariantCulture));
			writer.WriteElementString("ShowEndTimeWeekView", ShowEndTimeWeekView.ToString(CultureInfo.InvariantCulture));
			if (_nextImage != null)
				SaveImage(writer, "ImageNext", _nextImage);
			if (_prevImage != null)
				SaveImage(writer, "PrevImage", _prevImage);
			// Each browse character is written as a one-character element, which ReadCustomData
			// reads back with InnerText[0].
			writer.WriteElementString("PrevChar", _prevChar.ToString(CultureInfo.InvariantCulture));
			writer.WriteElementString("NextChar", _nextChar.ToString(CultureInfo.InvariantCulture));
			// Reading Palette here creates the palette lazily if none exists yet, so a palette
			// section is written in every case.
			Palette.ToXml(writer);
			TypeConverter colorConverter = TypeDescriptor.GetConverter(typeof(Color));
			// Color.Empty is skipped, so an unset key color does not produce a CurrentPalette
			// element that ReadCustomData would then try to parse.
			if (CurrentPalette != Color.Empty)
				writer.WriteElementString("CurrentPalette", colorConverter.ConvertToInvariantString(CurrentPalette));
		}

		internal override void SetName(string newName)
		{
			// The registry is keyed by name, so a rename removes the old entry, changes the name,
			// and registers again through AddTheme. If a different custom theme already holds the
			// new name, AddTheme appends a "_n" suffix.
			if (Name != newName)
			{
				lock (_themes.SyncRoot)
				{
					_themes.Remove(this);
				}
				Name = newName;
				AddTheme(this);
			}
		}

		/// <summary>
		/// The type of the component the theme is intended for.
		/// </summary>
		protected override string ComponentType
		{
			get
			{
				// Identifies the component type this theme belongs to.
				return "MisaVia";
			}
		}

		/// <summary>
		/// Registers the theme and raises the theme changed notification.
		/// </summary>
		protected override void OnThemeChanged()
		{
			// The theme is registered before the base notification is raised. AddTheme ignores the
			// call while a clone is being built.
			AddTheme(this);
			base.OnThemeChanged();
		}

		/// <summary>
		/// Raises the <see cref="ThemeChanging"/> event.
		/// </summary>
		protected void OnThemeChanging()
		{
			// Raised with null event arguments. Handlers must not rely on a
			// PropertyChangedEventArgs instance.
			if (ThemeChanging != null)
				ThemeChanging(this, null);
		}
		#endregion

		#region ** public members
		/// <summary>
		/// The image to display in the title.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Image TitleImage
		{
			get
			{
				return _titleImage;
			}
			set
			{
				// Like all setting setters here, this raises OnThemeChanged only when the value
				// differs. For Image and Font the != operator compares references, so assigning an
				// equal but separate object still counts as a change.
				if (_titleImage != value)
				{
					_titleImage = value;
					OnThemeChanged();
				}
			}
		}

		/// <summary>
		/// The font used in the time rulers to indicate minutes. The size of the rendering
		/// area of the ruler determines whether this font is actually used.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Font TimeRulerMinutesFont
		{
			get
			{
				return _timeRulerMinutesFont;
			}
			set
			{
				if (_timeRulerMinutesFont != value)
				{
					_timeRulerMinutesFont = value;
					OnThemeChanged();
				}
			}
		}

		/// <summary>
		/// The string format to be used in time rulers that indicates minutes. The size of the rendering
		/// area of the ruler determines whether this format is actually used.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string TimeRulerFormat2
		{
			get
			{
				return _timeRulerFormat2;
			}
			set
			{
				// Strings compare by value, so assigning the same text again raises no change
				// event.
				if (_timeRulerFormat2 != value)
				{
					_timeRulerFormat2 = value;
					OnThemeChanged();
				}
			}
		}

		/// <summary>
		/// The string format to be used in the month view that displays the short day number. The size of the rendering
		/// area of the month grid cell determines whether this format is actually used.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string ShortMonthDayFormat
		{
			get
			{
				return _shortMonthDayFormat;
			}
			set
			{
				if (_shortMonthDayFormat != value)
				{
					_shortMonthDayFormat = value;
					OnThemeChanged();
				}
			}
		}

		/// <summary>
		/// The string to display in the title.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[C1Category("Layout")]
		[DefaultValue("Calendar")]
		[C1Description("Theme.TitleText", "The string to display in the title.")]
		public string TitleText
		{
			get
			{
				return _title;
			}
			set
			{
				if (_title != value)
				{
					_title = value;
					OnThemeChanged();
				}
			}
		}

		/// <summary>
		/// A value indicating whether a special graphic is drawn in the time ruler to indicate the current minute.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool ShowMinuteLine
		{
			get
			{
				return _showMinuteLine;
			}
			set
			{
				if (_showMinuteLine != value)
				{
					_showMinuteLine = value;
					OnThemeChanged();
				}
			}
		}

		/// <summary>
		/// A value indicating whether the end time of the appointments is always shown in the month view.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool ShowEndTimeMonthView
		{
			get 
			{ 
				return _showEndTimeMonthView; 
			}
			set 
			{
				if (_showEndTimeMonthView != value) 
				{
					_showEndTimeMonthView = value;
					OnThemeChanged();
				}
			}
		}

		/// <summary>
		/// A value indicating whether the time is always shown for the appointments in the month view.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool ShowTimeMonthView
		{
			get
			{
				return _showTimeMonthView;
			}
			set
			{
				if (_showTimeMonthView != value)
				{
					_showTimeMonthView = value;
					OnThemeChanged();
				}
			}
		}

		/// <summary>
		/// The radius of the appointment's corners.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int AppointmentCornerRadius
		{
			get
			{
				return _appointmentCornerRadius;
			}
			// A radius of 0 is what the 2010-style presets use. The 2007-style presets keep the
			// field default of 3.
			set
			{
				if(_appointmentCornerRadius != value)
				{
					_appointmentCornerRadius = value;
					OnThemeChanged();
				}
			}
		}

		/// <summary>
		/// A value indicating whether the end time of the appointments is always shown in the day and work week views.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool ShowEndTimeWeekView
		{
			get
			{ 
				return _showEndTimeWeekView; 
			}
			set
			{
				if (_showEndTimeWeekView != value) 
				{
					_showEndTimeWeekView = value;
					OnThemeChanged();
				}
			}
		}

		/// <summary>
		/// A value indicating whether the navigation panels should be shown.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool ShowNavigationPanels
		{
			get 
			{ 
				return _showNavPanes; 
			}
			set 
			{
				if (_showNavPanes != value) 
				{
					_showNavPanes = value;
					OnThemeChanged();
				}
			}
		}

		/// <summary>
		/// A value indicating whether buttons that allow the user to browse through months and weeks should be shown.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool ShowBrowseButtons
		{
			get 
			{ 
				return _showButtons; 
			}
			set 
			{
				if (_showButtons != value) 
				{
					_showButtons = value;
					OnThemeChanged();
				}
			}
		}

		/// <summary>
		/// A value indicating whether the styles for browse buttons uses have rounded corners.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool RoundBrowseButtons
		{
			get 
			{ 
				return _roundButtons; 
			}
			set 
			{
				if (_roundButtons != value) 
				{
					_roundButtons = value;
					OnThemeChanged();
				}
			}
		}

		/// <summary>
		/// A value indicating whether a day status is applied to the header or the whole time slot area.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool HighlightDayStatus
		{
			get 
			{ 
				return _highlightDayStatus; 
			}
			set 
			{
				if (_highlightDayStatus != value) 
				{
					_highlightDayStatus = value;
					OnThemeChanged();
				}
			}
		}

		/// <summary>
		/// The palette type.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public PaletteType PaletteType
		{
			get
			{
				return _paletteType;
			}
			set
			{
				if (_paletteType != value)
				{
					_paletteType = value;
					// Changing the type drops both palette caches, so the next Palette or Palettes
					// access rebuilds them for the new type. The styles are recolored only when
					// UpdatePalette next runs, as the Palettes getter and CurrentPalette setter
					// do.
					if (_palettes != null)
					{
						_palettes.Clear();
						_palettes = null;
					}
					_palette = null;
					OnThemeChanged();
				}
			}
		}

		/// <summary>
		/// A value indicating whether the border should be shown around today's day header.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool ShowTodayBorder
		{
			get 
			{ 
				return _showTodayBorder; 
			}
			set 
			{
				if (_showTodayBorder != value) 
				{
					_showTodayBorder = value;
					OnThemeChanged();
				}
			}
		}

		/// <summary>
		/// A value indicating whether week tabs should be shown.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool ShowWeekTabs
		{
			get 
			{ 
				return _showWeekTabs; 
			}
			set 
			{
				if (_showWeekTabs != value) 
				{
					_showWeekTabs = value;
					OnThemeChanged();
				}
			}
		}

		/// <summary>
		/// A value indicating whether the Office2007 group and week tabs should be shown.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public GroupTabStyle GroupTabStyle
		{
			get
			{
				return _groupTabStyle;
			}
			set
			{
				if (_groupTabStyle != value) 
				{
					_groupTabStyle = value;
					OnThemeChanged();
				}
			}
		}

		/// <summary>
		/// A value indicating whether and how to show the week tabs.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public WeekTabStyle WeekTabStyle
		{
			get
			{
				return _weekTabStyle;
			}
			set
			{
				if (_weekTabStyle != value)
				{
					_weekTabStyle = value;
					OnThemeChanged();
				}
			}
		}
		#endregion

		#region ** palette
		/// <summary>
		/// The current palette.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Color CurrentPalette
		{
			get
			{
				// Reading the key color forces lazy creation of the palette if none exists.
				return Palette.KeyColor;
			}
			set
			{
				// The color acts as the palette's key: a match becomes the current palette and is
				// pushed into the styles. An unknown color leaves everything unchanged and raises
				// no event.
				if (Palettes.Contains(value))
				{
					_palette = Palettes[value];
					UpdatePalette();
					OnThemeChanged();
				}
			}
		}
		#endregion

		#region ** internal members
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Palette Palette
		{
			get
			{
				// A palette is created on first use. InitializePaletteType may first replace
				// _paletteType from the theme name; for example, a theme named "My 2007 look" with
				// type Office2016 gets type Office2007 and a plain Palette. Only the two 2016
				// types get a PaletteOffice2016.
				if (_palette == null)
				{
					InitializePaletteType();
					_palette = _paletteType == PaletteType.Office2016 || _paletteType == PaletteType.Office2016Dark ? new PaletteOffice2016(_paletteType) : new Palette(_paletteType);
				}
				return _palette;
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Palettes Palettes
		{
			get
			{
				// The list is rebuilt when it is missing or empty, filled with the built-in set
				// for the palette type. Office2007 and any type without its own case fall through
				// to the default set.
				if (_palettes == null || _palettes.Count == 0)
				{
					InitializePaletteType();
					_palettes = new Palettes();
					switch (_paletteType)
					{
						case PaletteType.Office2010:
							_palettes.FillOffice2010Palettes();
							break;
						case PaletteType.Office2016:
							_palettes.FillOffice2016Palettes();
							break;
						case PaletteType.Office2016Dark:
							_palettes.FillOffice2016DarkPalettes();
							break;
						default:
							_palettes.FillOffice2007Palettes();
							break;
					}
					// An existing current palette is kept across the rebuild: a built-in entry
					// with the same key color is removed and the current palette is inserted at
					// index 0. The next line then selects the current palette, or the first
					// built-in palette when there was none.
					if (_palette != null)
					{
						if (_palette is PaletteOffice2016)
						{
							// The recursive Palettes read returns the list under construction,
							// because _palettes is already assigned and non-empty, so it does not
							// rebuild again.
							foreach (Palette pal in Palettes)
							{
								(pal as PaletteOffice2016).CopyFrom(_palette);
							}
						}
						if (_palettes.Contains(_palette.KeyColor))
							_palettes.Remove(_palette.KeyColor);
						_palettes.Insert(0, _palette);
					}
					_palette = _palettes[0];
					UpdatePalette();
				}
				return _palettes;
			}
		}
		#endregion

		#region ** methods
		/// <summary>
		/// Releases the unmanaged resources used by the <see cref="BaseTheme"/> and optionally releases the managed resources.
		/// </summary>
		/// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
		protected override void Dispose(bool disposing)
		{
			// The theme is removed from the registry, when it is the instance registered under its
			// name, before its styles are released.
			string name = Name;
			lock (_themes.SyncRoot)
			{
				if (_themes.Contains(name) && ReferenceEquals(_themes[name], this))
					_themes.Remove(name);
			}
			// The title image and minutes font are only cleared here, not disposed. The palettes
			// are disposed by DisposePalettes.
			_titleImage = null;
			_timeRulerMinutesFont = null;
			DisposePalettes();
			base.Dispose(disposing);
		}

		private static void AddTheme(ScheduleTheme item)
		{
			// While CreateClone is filling a new theme, any OnThemeChanged raised along the way
			// must not register the half-built copy.
			if (item._cloning) return;
			string tmpName = item.Name;
			lock (_themes.SyncRoot)
			{
				if (_themes.Contains(tmpName))
				{
					// When the name is taken, the registry keeps its entry if that entry Equals
					// the new theme or the new theme is not Custom, so preset getters that run
					// repeatedly do not add duplicates. A custom theme is renamed instead: if
					// "Mine" is taken, it tries "Mine_1", then "Mine_2", until a free name is
					// found.
					if (_themes[tmpName].Equals(item) || item._themeStyle != VisualStyle.Custom)
						return;

					int i = 1;
					while (_themes.Contains(item.Name))
					{
						item.Name = tmpName + "_" + i;
						i++;
					}
				}
				_themes.Add(item);
			}
		}

		/// <summary>
		/// Unregisters the theme and releases its styles and palettes. The XmlDefinition setter
		/// then refills this same instance from XML.
		/// </summary>
		private static void RemoveTheme(ScheduleTheme item)
		{
			lock (_themes.SyncRoot)
			{
				_themes.Remove(item);
				item.DisposeStyles();
				item.DisposePalettes();
			}
		}

		/// <summary>
		/// Every palette in the list is disposed, including the current one, which the Palettes
		/// getter keeps at index 0. When no list was built, the current palette is only dropped.
		/// </summary>
		private void DisposePalettes()
		{
			_palette = null;
			if (_palettes != null)
			{
				foreach (Palette pal in _palettes)
				{
					pal.Dispose();
				}
				_palettes.Clear();
				_palettes = null;
			}
		}

		/// <summary>
		/// Returns a new bitmap in which each processed pixel's red, green and blue are averaged
		/// with color2 and its alpha is kept. For example, (200, 100, 0) with color2 (100, 100,
		/// 100) gives (150, 100, 50), and integer division truncates (255 + 0) / 2 to 127. The
		/// source image is not modified.
		/// </summary>
		internal Bitmap ConvertImage(Image img, Color color2)
		{
			Bitmap image = new Bitmap(img);
			for (int h = 0; h < image.Width; h++)
			{
				for (int w = 0; w < image.Height - 1; w++)
				{
					Color ci = image.GetPixel(h, w);
					int rd = (ci.R + color2.R) / 2;
					int gn = (ci.G + color2.G) / 2;
					int bl = (ci.B + color2.B) / 2;
					image.SetPixel(h, w, Color.FromArgb(ci.A, rd, gn, bl));
				}
			}
			return image;
		}

		/// <summary>
		/// The copy is unlocked, marked Custom and registered. AddTheme's duplicate-name rule can
		/// give it a suffixed name, because it starts with the source theme's name.
		/// </summary>
		internal ScheduleTheme Clone()
		{
			ScheduleTheme theme = CreateClone();
			theme._locked = false;
			theme.VisualStyle = VisualStyle.Custom;
			AddTheme(theme);
			return theme;
		}

		/// <summary>
		/// _cloning stays true while the copy is built, so nothing registers it early. Styles are
		/// copied one by one under their own names. TitleImage and TimeRulerMinutesFont are the
		/// same Image and Font objects as in the source, not copies.
		/// </summary>
		private ScheduleTheme CreateClone()
		{
			ScheduleTheme theme = new ScheduleTheme();
			theme._cloning = true;
			theme.VisualStyle = VisualStyle;
			theme.Name = this.Name;
			theme._locked = this._locked;
			foreach (C1.Framework.Style style in Items)
			{
				theme.SetStyle(style.Clone(), style.Name);
			}

			theme._timeRulerMinutesFont = TimeRulerMinutesFont;
			theme._titleImage = TitleImage;
			theme._title = TitleText;
			theme._timeRulerFormat2 = TimeRulerFormat2;
			theme._shortMonthDayFormat = ShortMonthDayFormat;
			theme._highlightDayStatus = HighlightDayStatus;
			theme._showMinuteLine = ShowMinuteLine;
			theme._showNavPanes = ShowNavigationPanels;
			theme._showButtons = ShowBrowseButtons;
			theme._roundButtons = RoundBrowseButtons;
			theme._showEndTimeMonthView = ShowEndTimeMonthView;
			theme._showTimeMonthView = ShowTimeMonthView;
			theme._appointmentCornerRadius = AppointmentCornerRadius;
			theme._showEndTimeWeekView = ShowEndTimeWeekView;
			theme._toolTipRoundedCorners = ToolTipRoundedCorners;
			theme._toolTipBackgroundGradient = ToolTipBackgroundGradient;
			theme._showTodayBorder = ShowTodayBorder;
			theme._paletteType = PaletteType;
			theme._showWeekTabs = ShowWeekTabs;
			theme._groupTabStyle = GroupTabStyle;
			theme._weekTabStyle = WeekTabStyle;
			theme.SymbolNext = SymbolNext;
			theme.SymbolPrevious = SymbolPrevious;
			theme.ImageNext = ImageNext;
			theme.ImagePrevious = ImagePrevious;
			theme._paletteType = PaletteType;
			// The palette is cloned only if it exists and is not disposed. Otherwise UpdatePalette
			// on the next line makes the Palette getter create a fresh one from the palette type.
			// The palette list is not copied and is rebuilt on demand.
			theme._palette = _palette != null && !_palette.IsDisposed ? _palette.CreateClone() : null;
			theme.UpdatePalette();
			theme._cloning = false;
			return theme;
		}

		internal static void CombineBackground(C1.Framework.Style style, C1.MisaVia.Status status, bool useBorderEdges)
		{
			// A solid status brush contributes its back color; patterned brushes contribute their
			// fore color, which is the hatch color.
			Color statusColor = status.Brush.Style == C1.MisaVia.C1BrushStyleEnum.Solid ? status.Brush.BackColor : status.Brush.ForeColor;
			Color backColor = style.BackColor;
			// The status color is blended 3:1 toward the style's back color and made opaque. White
			// (255,255,255) with a blue status (0,0,255) gives r = g = 765 / 4 = 191 and b = 1020
			// / 4 = 255.
			int r = (backColor.R * 3 + statusColor.R) / 4;
			int g = (backColor.G * 3 + statusColor.G) / 4;
			int b = (backColor.B * 3 + statusColor.B) / 4;
			statusColor = Color.FromArgb(r, g, b);

			// When requested, a non-empty bottom border color is blended 3:1 with the already
			// softened status color.
			if (useBorderEdges && style.BorderEdges != null)
			{
				if (!style.BorderEdges.Bottom.IsEmpty)
				{
					Color col = style.BorderEdges.Bottom;
					r = (col.R * 3 + statusColor.R) / 4;
					g = (col.G * 3 + statusColor.G) / 4;
					b = (col.B * 3 + statusColor.B) / 4;
					style.BorderEdges.Bottom = Color.FromArgb(r, g, b);
				}
			}

			// Patterned statuses become a HatchBrush with the blended status color drawn over the
			// style's own back color. Solid and any other brush style become a SolidBrush of the
			// blended color. The new brush replaces the style's BackBrush.
			Brush backBrush;
			switch (status.Brush.Style)
			{
				case C1.MisaVia.C1BrushStyleEnum.BackwardDiagonal:
					backBrush = new HatchBrush(HatchStyle.BackwardDiagonal, statusColor, style.BackColor);
					break;
				case C1.MisaVia.C1BrushStyleEnum.Cross:
					backBrush = new HatchBrush(HatchStyle.Cross, statusColor, style.BackColor);
					break;
				case C1.MisaVia.C1BrushStyleEnum.DiagonalCross:
					backBrush = new HatchBrush(HatchStyle.DiagonalCross, statusColor, style.BackColor);
					break;
				case C1.MisaVia.C1BrushStyleEnum.ForwardDiagonal:
					backBrush = new HatchBrush(HatchStyle.ForwardDiagonal, statusColor, style.BackColor);
					break;
				case C1.MisaVia.C1BrushStyleEnum.Horizontal:
					backBrush = new HatchBrush(HatchStyle.Horizontal, statusColor, style.BackColor);
					break;
				case C1.MisaVia.C1BrushStyleEnum.Vertical:
					backBrush = new HatchBrush(HatchStyle.Vertical, statusColor, style.BackColor);
					break;
				case C1.MisaVia.C1BrushStyleEnum.Wave:
					backBrush = new HatchBrush(HatchStyle.Wave, statusColor, style.BackColor);
					break;
				case C1.MisaVia.C1BrushStyleEnum.ZigZag:
					backBrush = new HatchBrush(HatchStyle.ZigZag, statusColor, style.BackColor);
					break;
				case C1.MisaVia.C1BrushStyleEnum.Percent20:
					backBrush = new HatchBrush(HatchStyle.Percent20, statusColor, style.BackColor);
					break;
				default:
					backBrush = new SolidBrush(statusColor);
					break;
			}
			style.BackBrush = backBrush;
		}
		#endregion

		#region ** private members
		internal static ThemesCollection Themes 
		{
			get
			{
				return _themes;
			}
		}

		internal static ScheduleTheme GetTheme(string name)
		{
			lock (_themes.SyncRoot)
			{
				// A registered theme is never handed out directly. The caller gets an unregistered
				// copy from CreateClone, so changing it does not affect the registry entry.
				if (_themes.Contains(name))
					return ((ScheduleTheme)_themes[name]).CreateClone();
			}

			ScheduleTheme theme;
			// Names not in the registry are matched exactly against the preset names, and each
			// preset getter registers its own result. Any other name gets a 2010-style custom
			// theme with that name. A copy is returned in every case.
			switch (name)
			{
				case "System": theme = System; break;
				case "Office 2007 Blue": theme = Office2007Blue; break;
				case "Office 2007 Black": theme = Office2007Black; break;
				case "Office 2007 Silver": theme = Office2007Silver; break;
				case "Office 2010 Blue": theme = Office2010Blue; break;
				case "Office 2010 Black": theme = Office2010Black; break;
				case "Office 2010 Silver": theme = Office2010Silver; break;
				default:
					theme = CreateOffice2010Theme(VisualStyle.Custom);
					theme.Name = name;
					break;
			}
			return theme.CreateClone();
		}

		internal static ScheduleTheme GetTheme(VisualStyle style)
		{
			// Maps the visual style to its default theme name and resolves it through the name
			// overload.
			return GetTheme(DefaultThemeNames[style]);
		}

		/// <summary>
		/// Loads theme definitions from the specified xml file.
		/// </summary>
		/// <param name="fileName">The name of the file to load.</param>
		/// <returns>The number of loaded themes.</returns>
		public static int LoadThemes(string fileName)
		{
			int i = 0;
			XmlDocument doc = new XmlDocument();
			// With no resolver, external DTDs and entities referenced by the file are not fetched.
			doc.XmlResolver = null;
			doc.Load(fileName);
			XmlNodeList nodes = doc.DocumentElement.SelectNodes("Theme");
			// A root with no Theme children is treated as a single theme definition. The
			// ScheduleTheme constructor registers it through the XmlDefinition setter, so the
			// object itself is not kept.
			if (nodes.Count == 0)
			{
				try
				{
					new ScheduleTheme(doc.OuterXml);
					i++;
				}
				catch
				{ }
			}
			else
			{
				foreach (XmlNode node in nodes)
				{
					// A theme that fails to load is skipped and not counted. A file with three
					// Theme nodes, one of which has "yes" in a boolean element, returns 2. Errors
					// from loading the file itself are not caught.
					try
					{
						AddTheme(new ScheduleTheme(node.OuterXml));
						i++;
					}
					catch
					{ }
				}
			}
			return i;
		}
		#endregion

		#region ** public properties
		/// <summary>
		/// The current theme definition.
		/// </summary>
		[Browsable(false)]
		[RefreshProperties(RefreshProperties.Repaint)]
		[C1Description("Theme.Definition", "The current theme definition.")]
		public string XmlDefinition
		{
			get
			{
				StringBuilder sb = new StringBuilder();
				using (StringWriter sw = new StringWriter(sb))
				{
					// Serializes the whole theme, styles and custom data, through the base
					// WriteXml into a string.
					WriteXml(new XmlTextWriter(sw));
				}
				return sb.ToString();
			}
			set
			{
				// ThemeChanging is raised before anything is torn down, so handlers still see the
				// old contents.
				OnThemeChanging();
				lock (_themes.SyncRoot)
				{
					// Under the registry lock, the theme is unregistered and its styles and
					// palettes released, and the XML is then read into this instance.
					RemoveTheme(this);
					StringReader sr = new StringReader(value);
					XmlTextReader reader = new XmlTextReader(sr);
					reader.XmlResolver = null;
					ReadXml(reader);
					// Any entry already registered under the loaded name is removed, so that
					// OnThemeChanged below registers this instance instead of AddTheme keeping the
					// old one.
					_themes.Remove(Name);
					_themeStyle = VisualStyle.Custom;
					Locked = false;
					// A loaded theme is Custom and unlocked, unless its name equals one of the
					// DefaultThemeNames values; in that case it takes that visual style and is
					// locked.
					if (!string.IsNullOrEmpty(Name))
					{
						foreach (VisualStyle t in DefaultThemeNames.Keys)
						{
							if (Name == DefaultThemeNames[t])
							{
								VisualStyle = t;
								Locked = true;
								break;
							}
						}
					}
					// Recolors the styles from the palette that was just read. The change event is
					// raised after the lock is released.
					UpdatePalette();
				}
				OnThemeChanged();
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override Font BaseFont
		{
			get 
			{ 
				return base.BaseFont;
			}
			set 
			{
				base.BaseFont = value;
				
				if (value != null)
				{
					// The minutes font is set to the base font itself. TimeRuler and TimeLineRuler
					// get 1.5 times its size and Title gets 1.2 times its size in bold; a 10 pt
					// base gives 15 pt and 12 pt bold.
					_timeRulerMinutesFont = value;
					try
					{
						TimeLineRuler.Font = TimeRuler.Font = new Font(value.Name, value.Size * 1.5F);
						Title.Font = new Font(value.Name, value.Size * 1.2F, FontStyle.Bold);
					}
					catch
					{
						// If the family has no bold face, the Font constructor throws
						// ArgumentException, and the fonts are built again with the base font's
						// own style instead.
						TimeLineRuler.Font = TimeRuler.Font = new Font(value.Name, value.Size * 1.5F, value.Style);
						Title.Font = new Font(value.Name, value.Size * 1.2F, value.Style);
					}
				}
				else
				{
					// A null base font falls back to the system default font with the same 1.5 and
					// 1.2 scale factors.
					TimeLineRuler.Font = TimeRuler.Font = new Font(SystemFonts.DefaultFont.Name, SystemFonts.DefaultFont.Size * 1.5F);
					Title.Font = new Font(SystemFonts.DefaultFont.Name, SystemFonts.DefaultFont.Size * 1.2F, FontStyle.Bold);
				}
				OnThemeChanged();
			}
		}

		/// <summary>
		/// System theme.
		/// </summary>
		public static ScheduleTheme System 
		{
			get
			{
				// Each read builds a new 2010-style theme recolored with system colors. AddTheme
				// keeps any theme already registered under the same name, because this one is not
				// Custom.
				ScheduleTheme theme = CreateOffice2010Theme(VisualStyle.System);
				theme.BaseFont = new Font(SystemFonts.MenuFont.FontFamily, SystemFonts.MessageBoxFont.Size);
				theme.Info.Font = theme.Title.Font = SystemFonts.CaptionFont;

				// Reading WeekTab here creates that style on first use from DayViewDayName.
				theme.TimeLine.ForeColor =
				theme.TimeLineRuler.ForeColor =
				theme.WeekTab.ForeColor =
				theme.MonthViewGridHeader.ForeColor = 
				theme.TimeRuler.ForeColor = 
				theme.Header.ForeColor = 
				theme.Info.ForeColor = SystemColors.ControlText;

				theme.TimeLineRuler.BorderColor = theme.TimeLine.BorderColor = theme.TimeRuler.BorderColor =
					theme.MonthViewGridHeader.BorderColor = SystemColors.ActiveBorder;

				theme.Button.BackColor = SystemColors.ButtonFace;
				theme.Button.ForeColor = SystemColors.ControlText;
				theme.Button.Hot.BackColor = SystemColors.Highlight;
				theme.Button.Hot.ForeColor = SystemColors.HighlightText;

				theme.TimeLineRuler.BackColor = 
					theme.TimeLine.BackColor = 
					theme.MonthViewGridHeader.BackColor =
					theme.TimeRuler.BackColor =
					theme.Header.BackColor =
					theme.Info.BackColor = SystemColors.Window;

				// The palette is assigned directly rather than through CurrentPalette, so no
				// lookup in Palettes and no change event take place here.
				theme._palette = Palettes.Office2010DefaultBlue;
				theme.Locked = true;
				AddTheme(theme);
				return theme;
			}
		}

		private static ScheduleTheme CreateOffice2007Theme(VisualStyle visualStyle)
		{
			ScheduleTheme theme = new ScheduleTheme();
			// Going through the PaletteType setter changes the type away from the Office2010 field
			// default, which clears the palette caches and raises OnThemeChanged.
			theme.PaletteType = PaletteType.Office2007;
			theme.SetVisualStyle(visualStyle);

			theme._prevChar = (char)0xF0DF;
			theme._nextChar = (char)0xF0E0;
			theme._roundButtons = true;

			theme.CurrentTimeVertical.BackColor2 =
			theme.CurrentTime.BackColor2 = Color.FromArgb(255, 207, 99);
			theme.CurrentTime.GradientMode = GradientMode.Vertical;
			theme.CurrentTimeVertical.GradientMode = GradientMode.Horizontal;
			theme.CurrentTimeVertical.BorderColor =
			theme.CurrentTime.BorderColor = Color.FromArgb(189, 85, 0);

			theme.Today.Border = new Thickness(2, 1, 2, 2);
			theme.Today.BackColor = Color.FromArgb(255, 215, 123);
			theme.Today.BackColor2 = Color.FromArgb(247, 158, 33);
			theme.Today.ForeColor = Color.Black;
			theme.Today.BorderColor = Color.FromArgb(239, 146, 16);

			theme.Today.GradientMode =
			theme.DayViewDayName.GradientMode =
			theme.MonthDayHeader.GradientMode =
			theme.WeekDayHeader.GradientMode = GradientMode.Vertical;

			// In a Blend, Positions are fractions of the gradient length and Factors the share of
			// the second color. Here the header gradient is fully BackColor2 at 58% and falls back
			// to 55% at the end.
			theme.Today.GradientBlend =
			theme.DayViewDayName.GradientBlend =
			theme.MonthDayHeader.GradientBlend =
			theme.WeekDayHeader.GradientBlend = new Blend(4);
			theme.WeekDayHeader.GradientBlend.Positions = new float[] { 0.0f, 0.45f, 0.58f, 1.0f };
			theme.WeekDayHeader.GradientBlend.Factors = new float[] { 0.1f, 0.3f, 1.0f, 0.55f };

			theme.WeekDayHeader.Border =
			theme.MonthDayHeader.Border = new Thickness(0, 1, 1, 1);
			theme.DayViewDayName.Border = new Thickness(1);
			theme.DayViewHeader.Border =
			theme.DayViewHeaderSelected.Border = new Thickness(1, 0, 1, 2);

			theme.NavigationPane.GradientMode = GradientMode.Horizontal;
			theme.NavigationPane.GradientBlend = new Blend(2);
			theme.NavigationPane.GradientBlend.Positions = new float[] { 0f, 1f };
			theme.NavigationPane.GradientBlend.Factors = new float[] { 0f, 1f };
			// The hot pane is cloned after the horizontal gradient is set, then switched to a
			// vertical three-point blend that is strongest in the middle (factor 1 at 0.5).
			theme.NavigationPane.Hot = theme.NavigationPane.Clone();
			theme.NavigationPane.Hot.GradientMode = GradientMode.Vertical;
			theme.NavigationPane.Hot.GradientBlend = new Blend(3);
			theme.NavigationPane.Hot.GradientBlend.Positions = new float[] { 0f, 0.5f, 1f };
			theme.NavigationPane.Hot.GradientBlend.Factors = new float[] { 0.1f, 1f, 0.1f };

			// Button derives from DayViewDayName after the gradient settings above, so it starts
			// with the same vertical gradient and blend.
			theme.Button = theme.DayViewDayName.Clone();
			theme.Button.HorizontalAlignment = Alignment.Near;
			theme.Button.VerticalAlignment = Alignment.Near;
			theme.Button.Border = new Thickness(1);
			theme.Button.Padding = new Thickness(2);
			theme.Button.Font = new Font("Wingdings", 8f, FontStyle.Bold);
			// This copies the grid header's fore color as it is now. Each preset getter sets
			// Button.ForeColor again afterwards.
			theme.Button.ForeColor = theme.MonthViewGridHeader.ForeColor;
			theme.Button.Hot = theme.Button.Clone();
			theme.Button.Hot.BackColor = Color.FromArgb(255, 251, 214);
			theme.Button.Hot.BackColor2 = Color.FromArgb(255, 219, 107);
			theme.Button.Hot.GradientBlend = new Blend(4);
			theme.Button.Hot.GradientBlend.Positions = new float[] { 0.0f, 0.35f, 0.48f, 1.0f };
			theme.Button.Hot.GradientBlend.Factors = new float[] { 0.1f, 0.3f, 1.0f, 0.55f };

			// The hot variants are cloned from the finished base styles and then switched to
			// horizontal gradients. Today.Hot gets a 60% BackColor2 tint at both edges and 10% in
			// the middle.
			theme.Today.Hot = theme.Today.Clone();
			theme.DayViewDayName.Hot = theme.DayViewDayName.Clone();
			theme.MonthDayHeader.Hot = theme.MonthDayHeader.Clone();
			theme.WeekDayHeader.Hot = theme.WeekDayHeader.Clone();
			theme.MonthDayHeaderSelected.Hot = theme.MonthDayHeaderSelected.Clone();
			theme.WeekDayHeader.Hot.GradientMode =
			theme.Today.Hot.GradientMode =
			theme.DayViewDayName.Hot.GradientMode =
			theme.MonthDayHeader.Hot.GradientMode =
			theme.MonthDayHeaderSelected.Hot.GradientMode = GradientMode.Horizontal;
			theme.WeekDayHeader.Hot.GradientBlend =
			theme.Today.Hot.GradientBlend =
			theme.DayViewDayName.Hot.GradientBlend =
			theme.MonthDayHeader.Hot.GradientBlend =
			theme.MonthDayHeaderSelected.Hot.GradientBlend = new Blend();
			theme.Today.Hot.GradientBlend.Positions = new float[] { 0.0f, 0.5f, 1.0f };
			theme.Today.Hot.GradientBlend.Factors = new float[] { 0.6f, 0.1f, 0.6f };

			return theme;
		}

		/// <summary>
		/// Office 2007 Blue theme.
		/// </summary>
		public static ScheduleTheme Office2007Blue 
		{
			get
			{
				// Each read builds and registers a new preset instance. The colors below override
				// the shared 2007-style defaults.
				ScheduleTheme theme = CreateOffice2007Theme(VisualStyle.Office2007Blue);

				theme.TimeRuler.BackColor = theme.TimeLine.BackColor = theme.Header.BackColor = Color.FromArgb(231, 239, 255);

				theme.TimeRuler.BorderColor = theme.TimeLine.BorderColor = Color.FromArgb(99, 146, 206);
				theme.TimeLine.ForeColor = theme.TimeLineRuler.ForeColor = 
				theme.TimeRuler.ForeColor =
				theme.Button.ForeColor = theme.Button.Hot.ForeColor = 
					theme.MonthViewGridHeader.ForeColor = Color.FromArgb(99, 146, 206);

				theme.MonthViewGridHeader.BackColor = Color.FromArgb(231, 239, 255);

				theme.Button.BorderColor = theme.Button.Hot.BorderColor = 
					theme.MonthViewGridHeader.BorderColor = Color.FromArgb(90, 142, 206);
				theme.Button.BackColor = Color.FromArgb(231, 239, 255);
				theme.Button.BackColor2 = Color.FromArgb(198, 215, 239);

				// The preset's palette is assigned directly, and the theme is locked before
				// registration.
				theme._palette = Palettes.Office2007DefaultBlue;
				theme.Locked = true;
				AddTheme(theme);
				return theme;
			}
		}

		/// <summary>
		/// Office 2007 Black theme.
		/// </summary>
		public static ScheduleTheme Office2007Black 
		{
			get
			{
				// Same construction as the blue preset, with gray tones and the black default
				// palette.
				ScheduleTheme theme = CreateOffice2007Theme(VisualStyle.Office2007Black);

				theme.Header.BackColor =
				theme.TimeRuler.BackColor = theme.TimeLine.BackColor = Color.FromArgb(247, 243, 247);
				
				theme.TimeRuler.BorderColor = theme.TimeLine.BorderColor = Color.FromArgb(74, 81, 90);
				theme.TimeLine.ForeColor = theme.TimeLineRuler.ForeColor = theme.TimeRuler.ForeColor =
				theme.Button.ForeColor = theme.Button.Hot.ForeColor = 
					theme.MonthViewGridHeader.ForeColor = Color.FromArgb(74, 81, 90);

				theme.MonthViewGridHeader.BackColor = Color.FromArgb(247, 243, 247);

				theme.Button.BorderColor = theme.Button.Hot.BorderColor 
					= theme.MonthViewGridHeader.BorderColor = Color.FromArgb(148, 154, 165);
				theme.Button.BackColor = Color.FromArgb(231, 227, 239);
				theme.Button.BackColor2 = Color.FromArgb(181, 186, 198);

				theme._palette = Palettes.Office2007DefaultBlack;
				theme.Locked = true;
				AddTheme(theme);
				return theme;
			}
		}

		/// <summary>
		/// Office 2007 Silver theme.
		/// </summary>
		public static ScheduleTheme Office2007Silver 
		{
			get
			{
				// Same construction as the black preset, with slightly different text and border
				// grays.
				ScheduleTheme theme = CreateOffice2007Theme(VisualStyle.Office2007Silver);

				theme.Header.BackColor = 
				theme.TimeRuler.BackColor = theme.TimeLine.BackColor = Color.FromArgb(247, 243, 247);

				theme.TimeRuler.BorderColor = theme.TimeLine.BorderColor = Color.FromArgb(107, 113, 115);
				theme.TimeLine.ForeColor = theme.TimeLineRuler.ForeColor = 
				theme.TimeRuler.ForeColor = 
				theme.Button.ForeColor = theme.Button.Hot.ForeColor = 
					theme.MonthViewGridHeader.ForeColor = Color.FromArgb(107, 113, 115);

				theme.MonthViewGridHeader.BackColor = Color.FromArgb(247, 243, 247);

				theme.Button.BorderColor = theme.Button.Hot.BorderColor = 
					theme.MonthViewGridHeader.BorderColor = Color.FromArgb(148, 154, 165);
				theme.Button.BackColor = Color.FromArgb(231, 227, 239);
				theme.Button.BackColor2 = Color.FromArgb(181, 186, 198);

				theme._palette = Palettes.Office2007DefaultBlack;
				theme.Locked = true;
				AddTheme(theme);
				return theme;
			}
		}

		private static ScheduleTheme CreateOffice2010Theme(VisualStyle visualStyle)
		{
			ScheduleTheme theme = new ScheduleTheme();
			// A fresh theme already has type Office2010, so this setter call raises no event. The
			// default blue palette is then assigned directly.
			theme.PaletteType = PaletteType.Office2010;
			theme._palette = Palettes.Office2010DefaultBlue;
			theme.SetVisualStyle(visualStyle);

			// The 2010-style themes draw square, unshadowed appointments and square browse
			// buttons.
			theme._appointmentCornerRadius = 0;
			theme.Appointment.Shadow = false;
			theme._roundButtons = false;

			theme.CurrentTime.BorderColor =
			theme.CurrentTimeVertical.BorderColor = Color.FromArgb(255, 216, 90);
			theme.CurrentTime.Border = new Thickness(0, 0, 0, 2);
			theme.CurrentTimeVertical.Border = new Thickness(0, 0, 2, 0);

			theme.Today.BackColor = Color.FromArgb(255, 237, 121);
			theme.Today.BackColor2 = Color.FromArgb(255, 218, 108);
			theme.Today.ForeColor = Color.Black;
			theme.Today.BorderColor = Color.FromArgb(235, 137, 0);
			theme.Today.GradientMode = GradientMode.Vertical;
			theme.Today.GradientBlend = new Blend(4);
			theme.Today.GradientBlend.Positions = new float[] { 0.0f, 0.45f, 0.58f, 1.0f };
			theme.Today.GradientBlend.Factors = new float[] { 0.1f, 0.3f, 1.0f, 0.55f };

			theme.WeekDayHeader.Border =
			theme.MonthDayHeader.Border = new Thickness(0, 1, 1, 0);
			theme.DayViewDayName.Border = new Thickness(1, 1, 1, 0);
			theme.DayViewDayName.Padding = new Thickness(0, 0, 0, 2);
			theme.DayViewHeader.Border =
				theme.DayViewHeaderSelected.Border = new Thickness(1, 0, 1, 0);
				
			theme.NavigationPane.ForeColor = theme.WeekTab.ForeColor = Color.Black;
			theme.NavigationPane.GradientMode = GradientMode.Horizontal;
			theme.NavigationPane.GradientBlend = new Blend(2);
			theme.NavigationPane.GradientBlend.Positions = new float[] { 0f, 1f };
			theme.NavigationPane.GradientBlend.Factors = new float[] { 0f, 1f };
			theme.NavigationPane.Hot = theme.NavigationPane.Clone();
			theme.NavigationPane.Hot.GradientMode = GradientMode.Vertical;
			theme.NavigationPane.Hot.GradientBlend = new Blend(3);
			theme.NavigationPane.Hot.GradientBlend.Positions = new float[] { 0f, 0.5f, 1f };
			theme.NavigationPane.Hot.GradientBlend.Factors = new float[] { 0.1f, 1f, 0.1f };
			// Button is cloned after DayViewDayName's border and padding are set, then gets its
			// own spacing, no border and no gradient blend.
			theme.Button = theme.DayViewDayName.Clone();
			theme.Button.HorizontalAlignment = Alignment.Near;
			theme.Button.VerticalAlignment = Alignment.Near;
			theme.Button.Padding = new Thickness(1, 0, 0, 0);
			theme.Button.Margins = new Thickness(1);
			theme.Button.Border = new Thickness(0);
			theme.Button.Font = new Font("Webdings", 12f);
			theme.Button.ForeColor = theme.MonthViewGridHeader.ForeColor;
			theme.Button.GradientBlend = null;
			theme.Button.BackColor =
			theme.MonthViewGridHeader.BackColor =
			theme.Header.BackColor =
			theme.TimeLine.BackColor =
				theme.TimeRuler.BackColor = Color.White;
			// The hot button is cloned after the white back color is set, so it differs from
			// Button only in its back color.
			theme.Button.Hot = theme.Button.Clone();
			theme.Button.Hot.BackColor = Color.FromArgb(212, 220, 229);

			return theme;
		}

		/// <summary>
		/// Office 2010 Blue theme.
		/// </summary>
		public static ScheduleTheme Office2010Blue
		{
			get
			{
				// Each read builds and registers a new preset, adding the text and border colors
				// on top of the 2010-style base.
				ScheduleTheme theme = CreateOffice2010Theme(VisualStyle.Office2010Blue);

				theme.TimeLine.ForeColor = theme.TimeLineRuler.ForeColor = 
				theme.MonthDayHeader.ForeColor =
				theme.TimeRuler.ForeColor =
				theme.MonthViewGridHeader.ForeColor =
				theme.Today.ForeColor =
				theme.WeekDayHeader.ForeColor =
				theme.DayViewDayName.ForeColor = Color.FromArgb(30, 57, 91);

				theme.TimeRuler.BorderColor =
				theme.MonthViewGridHeader.BorderColor =
				theme.TimeLine.BorderColor = Color.FromArgb(132, 157, 189);

				theme.Button.ForeColor = Color.FromArgb(110, 112, 113);
				theme.Button.Hot.BackColor = Color.FromArgb(212, 220, 229);
				theme.Button.Hot.ForeColor = theme.Button.ForeColor;

				theme._palette = Palettes.Office2010DefaultBlue;
				theme.Locked = true;
				AddTheme(theme);
				return theme;
			}
		}

		/// <summary>
		/// Office 2010 Black theme.
		/// </summary>
		public static ScheduleTheme Office2010Black
		{
			get
			{
				// Same construction as the blue 2010 preset, with darker gray text and the black
				// default palette.
				ScheduleTheme theme = CreateOffice2010Theme(VisualStyle.Office2010Black);

				theme.TimeLine.ForeColor = theme.TimeLineRuler.ForeColor =
				theme.TimeRuler.ForeColor =
				theme.MonthViewGridHeader.ForeColor =
				theme.WeekDayHeader.ForeColor =
				theme.Today.ForeColor =
				theme.MonthDayHeader.ForeColor =
				theme.DayViewDayName.ForeColor = Color.FromArgb(54, 54, 54);

				theme.TimeLine.BorderColor =
				theme.TimeRuler.BorderColor =
				theme.MonthViewGridHeader.BorderColor = Color.FromArgb(184, 184, 184);

				theme.Button.ForeColor = Color.FromArgb(107, 108, 110);
				theme.Button.Hot.BackColor = Color.FromArgb(217, 224, 230);
				theme.Button.Hot.ForeColor = theme.Button.ForeColor;

				theme._palette = Palettes.Office2010DefaultBlack;
				theme.Locked = true;
				AddTheme(theme);
				return theme;
			}
		}

		/// <summary>
		/// Office 2010 Silver theme.
		/// </summary>
		public static ScheduleTheme Office2010Silver
		{
			get
			{
				// Same construction as the other 2010 presets, with gray text and the blue default
				// palette.
				ScheduleTheme theme = CreateOffice2010Theme(VisualStyle.Office2010Silver);

				theme.TimeLine.ForeColor = theme.TimeLineRuler.ForeColor =
				theme.TimeRuler.ForeColor =
				theme.MonthViewGridHeader.ForeColor =
				theme.WeekDayHeader.ForeColor =
				theme.Today.ForeColor =
				theme.MonthDayHeader.ForeColor =
				theme.DayViewDayName.ForeColor = Color.FromArgb(59, 59, 59);

				theme.TimeLine.BorderColor =
				theme.TimeRuler.BorderColor =
				theme.MonthViewGridHeader.BorderColor = Color.FromArgb(169, 176, 184);

				theme.Button.ForeColor = Color.FromArgb(110, 112, 113);
				theme.Button.Hot.BackColor = Color.FromArgb(217, 223, 230);
				theme.Button.Hot.ForeColor = theme.Button.ForeColor;

				theme._palette = Palettes.Office2010DefaultBlue;
				theme.Locked = true;
				AddTheme(theme);
				return theme;
			}
		}

		/// <summary>
		/// Applies the current palette to the theme styles.
		/// </summary>
		public void UpdatePalette()
		{
			// Reading Palette creates a palette from the palette type if none exists yet, and then
			// its colors are written into this theme's styles.
			Palette.UpdateStyles(this);
		}
		#endregion

		#region ** private properties
		private void InitializePaletteType()
		{
			// "2010" is checked before "2007", so a name containing both yields Office2010. Names
			// containing neither, and empty names, keep the current type, and the 2016 types are
			// never chosen here.
			if (!string.IsNullOrEmpty(Name))
			{
				if (Name.Contains("2010"))
					_paletteType = PaletteType.Office2010;
				else if (Name.Contains("2007"))
					_paletteType = PaletteType.Office2007;
			}
		}

		internal C1.Framework.Style Header
		{
			get
			{
				return this["Header"];
			}
			set
			{
				SetStyle(value, "Header");
			}
		}

		internal C1.Framework.Style Title
		{
			get
			{
				return this["Title"];
			}
			set
			{
				SetStyle(value, "Title");
			}
		}

		internal C1.Framework.Style Info
		{
			get
			{
				return this["Info"];
			}
			set
			{
				SetStyle(value, "Info");
			}
		}

		internal C1.Framework.Style Today
		{
			get
			{
				return this["Today"];
			}
			set
			{
				SetStyle(value, "Today");
			}
		}

		internal C1.Framework.Style CurrentTime
		{
			get
			{
				return this["CurrentTime"];
			}
			set
			{
				SetStyle(value, "CurrentTime");
			}
		}

		internal C1.Framework.Style CurrentTimeVertical
		{
			get
			{
				// Created on first read, when a loaded definition lacks it, as a copy of
				// CurrentTime with a right-hand border.
				if (!Contains("CurrentTimeVertical"))
				{
					C1.Framework.Style s = this.CurrentTime.Clone();
					s.Border = new Thickness(0, 0, 1, 0);
					SetStyle(s, "CurrentTimeVertical");
				}
				return this["CurrentTimeVertical"];
			}
			set
			{
				SetStyle(value, "CurrentTimeVertical");
			}
		}

		internal C1.Framework.Style TimeRuler
		{
			get
			{
				return this["TimeRuler"];
			}
			set
			{
				SetStyle(value, "TimeRuler");
			}
		}

		internal C1.Framework.Style TimeLine
		{
			get
			{
				// Created on first read from TimeRuler with the same overrides the constructor
				// applies to TimeLine.
				if (!Contains("TimeLine"))
				{
					C1.Framework.Style s = this.TimeRuler.Clone();
                    s.HorizontalAlignment = Alignment.Far;
                    s.VerticalAlignment = Alignment.Far;

                    s.BorderBrush = SystemBrushes.ControlDark;
                    s.Border = new Thickness(1, 0, 0, 1);
                    s.Padding = new Thickness(2, 10, 2, 12);
					SetStyle(s, "TimeLine");
				}
				return this["TimeLine"];
			}
			set
			{
				SetStyle(value, "TimeLine");
			}
		}

		internal C1.Framework.Style TimeLineRuler
		{
			get
			{
				// Created on first read from TimeLine, which may itself be created by that read,
				// and given a black border.
				if (!Contains("TimeLineRuler"))
				{
					C1.Framework.Style s = TimeLine.Clone();
					s.BorderColor = Color.Black;
					SetStyle(s, "TimeLineRuler");
				}
				return this["TimeLineRuler"];
			}
			set
			{
				SetStyle(value, "TimeLineRuler");
			}
		}

		internal C1.Framework.Style Appointment
		{
			get
			{
				return this["Appointment"];
			}
			set
			{
				SetStyle(value, "Appointment");
			}
		}

		internal C1.Framework.Style MonthDayHeader
		{
			get
			{
				return this["MonthDayHeader"];
			}
			set
			{
				SetStyle(value, "MonthDayHeader");
			}
		}

		internal C1.Framework.Style MonthDayHeaderSelected
		{
			get
			{
				return this["MonthDayHeaderSelected"];
			}
			set
			{
				SetStyle(value, "MonthDayHeaderSelected");
			}
		}

		internal C1.Framework.Style WeekDayHeader
		{
			get
			{
				return this["WeekDayHeader"];
			}
			set
			{
				SetStyle(value, "WeekDayHeader");
			}
		}

		internal C1.Framework.Style WeekDayHeaderSelected
		{
			get
			{
				return this["WeekDayHeaderSelected"];
			}
			set
			{
				SetStyle(value, "WeekDayHeaderSelected");
			}
		}

		internal C1.Framework.Style WeekTab
		{
			get
			{
				if (!Contains("WeekTab"))
				{
					// Created on first read from DayViewDayName: 8 pt in the same family and
					// style, top-left aligned, and a vertical gradient becomes horizontal. An
					// existing hot style gets matching font, alignment and border with a vertical
					// gradient.
					C1.Framework.Style s = this.DayViewDayName.Clone();
					s.Font = new Font(s.Font.Name, 8, s.Font.Style);
					s.HorizontalAlignment = Alignment.Near;
					s.VerticalAlignment = Alignment.Near;
					if (s.GradientMode == GradientMode.Vertical)
						s.GradientMode = GradientMode.Horizontal;
					s.Border = new Thickness(1, 1, 0, 1);
					if (s.Hot != null)
					{
						s.Hot.Font = s.Font;
						s.Hot.HorizontalAlignment = s.HorizontalAlignment;
						s.Hot.VerticalAlignment = s.VerticalAlignment;
						s.Hot.GradientMode = GradientMode.Vertical;
						s.Hot.Border = s.Border;
					}
					SetStyle(s, "WeekTab");
				}
				return this["WeekTab"];
			}
			set
			{
				SetStyle(value, "WeekTab");
			}
		}

		internal C1.Framework.Style NavigationPane
		{
			get
			{
				if (!Contains("NavigationPane"))
				{
					// Created on first read from DayViewDayName with a full border. When there is
					// no hot style, one is cloned, and if that clone has no gradient it gets a
					// vertical one.
					C1.Framework.Style s = this.DayViewDayName.Clone();
					s.Border = new Thickness(1);

					if (s.Hot == null)
					{
						s.Hot = s.Clone();
						if (s.Hot.GradientMode == GradientMode.None)
						{
							s.Hot.GradientMode = GradientMode.Vertical;
							s.GradientBlend = new Blend(3);
							s.GradientBlend.Positions = new float[] { 0f, 0.5f, 1f };
							s.GradientBlend.Factors = new float[] { 0.1f, 1f, 0.1f };
						}
					}
					SetStyle(s, "NavigationPane");
				}
				return this["NavigationPane"];
			}
			set
			{
				SetStyle(value, "NavigationPane");
			}
		}

		internal C1.Framework.Style DayViewHeader
		{
			get
			{
				return this["DayViewHeader"];
			}
			set
			{
				SetStyle(value, "DayViewHeader");
			}
		}

		internal C1.Framework.Style DayViewDayName
		{
			get
			{
				return this["DayViewDayName"];
			}
			set
			{
				SetStyle(value, "DayViewDayName");
			}
		}

		internal C1.Framework.Style DayViewHeaderSelected
		{
			get
			{
				return this["DayViewHeaderSelected"];
			}
			set
			{
				SetStyle(value, "DayViewHeaderSelected");
			}
		}

		internal C1.Framework.Style MonthViewGridHeader
		{
			get
			{
				return this["MonthViewGridHeader"];
			}
			set
			{
				SetStyle(value, "MonthViewGridHeader");
			}
		}

		internal C1.Framework.Style WorkHour
		{
			get
			{
				return this["WorkHour"];
			}
			set
			{
				SetStyle(value, "WorkHour");
			}
		}

		internal C1.Framework.Style FreeHour
		{
			get
			{
				return this["FreeHour"];
			}
			set
			{
				SetStyle(value, "FreeHour");
			}
		}
		#endregion

		#region ** fields
		private Image _titleImage;
		private Font _timeRulerMinutesFont;
		private string _title = "";
		/// <summary>
		/// Empty until set. The constructor does not give this format a value, and ReadCustomData
		/// resets it to empty.
		/// </summary>
		private string _timeRulerFormat2 = string.Empty;
		/// <summary>
		/// Empty only until the constructor sets "%d" through the ShortMonthDayFormat property.
		/// ReadCustomData also resets it to "%d".
		/// </summary>
		private string _shortMonthDayFormat = string.Empty;
		private WeekTabStyle _weekTabStyle;
		private bool _showMinuteLine;
		private bool _showEndTimeMonthView = true;
		private bool _showEndTimeWeekView = true;
		private bool _showTimeMonthView = true;
		/// <summary>
		/// Default corner radius kept by the 2007-style presets. CreateOffice2010Theme sets it to
		/// 0.
		/// </summary>
		private int _appointmentCornerRadius = 3;
		private bool _showNavPanes = true;
		private bool _showButtons = true;
		/// <summary>
		/// True for new themes, but ReadCustomData resets it to false unless a RoundBrowseButtons
		/// element says otherwise.
		/// </summary>
		private bool _roundButtons = true;
		private bool _highlightDayStatus = true;
		/// <summary>
		/// Starting palette type. InitializePaletteType may replace it from the theme name whenever
		/// a palette or palette list is created.
		/// </summary>
		private PaletteType _paletteType = PaletteType.Office2010;
		private bool _showTodayBorder = true;
		private bool _showWeekTabs = true;
		private GroupTabStyle _groupTabStyle = GroupTabStyle.Office2007;
		/// <summary>
		/// Lazily built list of selectable palettes, with the current palette at index 0 once
		/// built. It is cleared whenever the palette type changes or XML is read.
		/// </summary>
		private Palettes _palettes;
		/// <summary>
		/// Current palette, created lazily by the Palette getter. DisposePalettes and a
		/// palette-type change reset it to null.
		/// </summary>
		private Palette _palette;
		/// <summary>
		/// True only while CreateClone is filling a new theme. AddTheme checks it so the unfinished
		/// copy is never registered.
		/// </summary>
		private bool _cloning;
		#endregion
	}
}
