/*
 * Defines the schedule control's visual theme as a set of named Style objects, scalar display
 * flags, a color Palette and a static registry of themes shared by every instance and locked on by
 * its writers. Two factory methods, one per palette family, build the base look; the public static
 * getters then tint, lock and register their result. GetTheme hands out copies made by
 * CreateClone, so callers can edit a theme without touching the registered instance. Persistence
 * runs through XmlDefinition: its getter serializes via WriteXml, and its setter reads XML,
 * re-derives visual style, lock state and palette, then re-registers the theme through
 * OnThemeChanged. LoadThemes feeds the definitions in a file through that same setter.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using C1.Framework;
using C1.Win.MisaVia.Localization;
using C1.Win.C1SuperTooltip;

namespace C1.Win.MisaVia.UI
{
    /// <summary>
    /// Represents a visual theme of the schedule control.
    /// </summary>
    [TypeConverter(typeof(C1.Win.MisaVia.Design.BaseThemeConverter))]
    public class ScheduleTheme : BaseTheme
    {
        /// <summary>
        /// Registry of themes keyed by name. SetName, LoadThemes, AddTheme and the XmlDefinition
        /// setter all lock on this object before changing it. Because a C# lock is reentrant,
        /// AddTheme can be reached through OnThemeChanged from inside the XmlDefinition setter's
        /// lock without deadlocking.
        /// </summary>
        static ThemeCollection _themes = new ThemeCollection();

        private Image _titleImage;
        private string _title = "";
        private Font _timeRulerMinutesFont;
        /// <summary>
        /// Chooses which predefined palette family the Palettes getter builds: Office2010, or the
        /// Office2007 set for any other value. InitializePaletteType may overwrite it from the
        /// theme name.
        /// </summary>
        private PaletteType _paletteType = PaletteType.Office2010;
        private bool _showTodayBorder = true;
        private bool _showWeekTabs = true;
        private bool _office2007GroupTabs = true;
        private bool _highlightDayStatus = true;
        private bool _showNavPanes = true;
        private bool _showButtons = true;
        private bool _roundButtons = true;
        private bool _showMinuteLine = false;
        private bool _showEndTimeWeekView = true;
        private bool _showEndTimeMonthView = true;
        private bool _showTimeMonthView = true;
        /// <summary>
        /// CreateOffice2010Theme sets this to 0, while themes from the Office2007 factory keep this
        /// default of 3.
        /// </summary>
        private int _appointmentCornerRadius = 3;
        /// <summary>
        /// ReadCustomData resets this to empty before reading, and WriteCustomData omits it while
        /// empty, so an absent element and an empty value round-trip the same way.
        /// </summary>
        private string _timeRulerFormat2 = string.Empty;

        /// <summary>
        /// Cache of the predefined palettes, built lazily by the Palettes getter. The PaletteType
        /// and XmlDefinition setters clear it and set it to null, so the next access rebuilds it
        /// for the current palette type.
        /// </summary>
        private Palettes _palettes;
        /// <summary>
        /// Palette currently applied to the styles. The Palette getter creates it lazily, and every
        /// change made through the private setter calls UpdatePalette to push its colors into the
        /// styles.
        /// </summary>
        private Palette _palette;

        /// <summary>
        /// Initializes a new instance of the <see cref="ScheduleTheme"/> class.
        /// </summary>
        internal ScheduleTheme()
            : base()
        {
            // Tooltip defaults are written straight into the base fields. ReadCustomData and
            // CreateClone later overwrite these fields from XML or from the source theme.
            _toolTipRoundedCorners = true;
            _toolTipBackgroundGradient = BackgroundGradient.Both;

            Common.Border = new Thickness(0, 0, 1, 1);
            Common.HorizontalAlignment = Alignment.Spread;

            // Each named style is created fresh and stored through its property setter, which
            // calls SetStyle with a fixed name. The factories and lazy getters later read the
            // styles back by those same names.
            Header = new Style();
            Header.ChildSpacing = new Size(2, 2);
            Header.HorizontalAlignment = Alignment.Spread;
            Header.VerticalAlignment = Alignment.Center;
            Header.Border = new Thickness(0);
            Header.Padding = new Thickness(0, 0, 0, 4);
            Header.GradientMode = GradientMode.None;

            this.Title = new Style();
            Title.ChildSpacing = new Size(2, 2);
            Title.HorizontalAlignment = Alignment.Spread;
            Title.VerticalAlignment = Alignment.Center;
            Title.ForeColor = Color.Black;

            Info = new Style();
            Info.VerticalAlignment = Alignment.Center;
            Info.ForeColor = Color.Black;
            Info.HorizontalAlignment = Alignment.Near;
            // "yyy" pads the year to at least three digits, so four-digit years print the same as
            // they would with "yyyy".
            Info.Format = "MMMM d, yyy";

            WeekDayHeader = new Style();
            // Chained assignment: HorizontalAlignment is set to Near, and that value is then
            // assigned to VerticalAlignment, so both end up Near.
            WeekDayHeader.VerticalAlignment = WeekDayHeader.HorizontalAlignment = Alignment.Near;
            WeekDayHeader.Padding = new Thickness(3, 0);
            WeekDayHeader.WordWrap = false;
            WeekDayHeader.Format = "MMM d";
            // The clone is taken only after WeekDayHeader is configured, so the selected variant
            // starts with the same alignment, padding, wrapping and format.
            WeekDayHeaderSelected = WeekDayHeader.Clone();

            MonthViewGridHeader = new Style();
            MonthViewGridHeader.Format = "dddd";
            MonthViewGridHeader.HorizontalAlignment = Alignment.Center;
            MonthViewGridHeader.VerticalAlignment = Alignment.Center;
            MonthViewGridHeader.Padding = new Thickness(2, 2, 2, 4);
            MonthViewGridHeader.WordWrap = false;
            MonthViewGridHeader.Border = new Thickness(0, 0, 1, 0);

            MonthDayHeader = new Style();
            MonthDayHeader.Format = "MMM d";
            MonthDayHeader.HorizontalAlignment = Alignment.Near;
            MonthDayHeader.Padding = new Thickness(2, 0, 0, 2);

            Today = new Style();
            Today.Border = new Thickness(1, 1, 1, 0);
            Today.Padding = new Thickness(2, 0, 0, 2);

            MonthDayHeaderSelected = new Style();

            Appointment = new Style();
            Appointment.Shadow = true;
            Appointment.Cursor = Cursors.Arrow;
            Appointment.ForeColor = SystemColors.WindowText;
            // Hot is cloned before BackBrush is set, so only the hot state gets the white brush.
            // The normal Appointment style keeps the brush it had.
            Appointment.Hot = Appointment.Clone();
            Appointment.Hot.BackBrush = Brushes.White;
            DayViewHeader = new Style();
            DayViewHeader.HorizontalAlignment = Alignment.Spread;
            DayViewHeader.VerticalAlignment = Alignment.Near;
            DayViewHeaderSelected = DayViewHeader.Clone();

            TimeRuler = new Style();
            // "h mm tt" gives the hour without a leading zero, the minutes and the AM/PM
            // designator. For example, five past two in the afternoon prints as "2 05 PM" under an
            // English culture.
            TimeRuler.Format = "h mm tt";
            TimeRuler.ForeColor = SystemColors.ControlText;
            TimeRuler.BackColor = SystemColors.Control;
            TimeRuler.HorizontalAlignment = Alignment.Far;
            TimeRuler.VerticalAlignment = Alignment.Far;
            TimeRuler.BorderBrush = SystemBrushes.ControlDark;
            TimeRuler.Border = new Thickness(0, 0, 0, 1);
            TimeRuler.Padding = new Thickness(3, 2);
            // This font does not last for TimeRuler: the BaseFont assignment at the end of the
            // constructor replaces the TimeRuler and TimeLineRuler fonts with 1.5 times the base
            // size. TimeLine, cloned on the next line, keeps this font.
            TimeRuler.Font = new Font("Tahoma", 12, FontStyle.Regular);
            TimeRuler.WordWrap = false;

            // TimeLine and then TimeLineRuler are cloned in sequence, so each inherits the
            // settings made before it. TimeLine.Format is changed to "D" only after TimeLineRuler
            // has been cloned, so TimeLineRuler keeps the "h mm tt" ruler format while TimeLine
            // shows a long date.
            TimeLine = TimeRuler.Clone();
            TimeLine.HorizontalAlignment = Alignment.Near;
            TimeLine.VerticalAlignment = Alignment.Near;
            TimeLine.BorderBrush = SystemBrushes.ControlDark;
            TimeLine.Border = new Thickness(1, 0, 0, 1);
            TimeLine.Padding = new Thickness(2, 10, 2, 12);

            TimeLineRuler = TimeLine.Clone();
            TimeLineRuler.BorderColor = Color.Black;
            TimeLineRuler.BackColor = Color.Transparent;
            TimeLineRuler.BackImage = null;
            TimeLineRuler.GradientMode = GradientMode.None;

            TimeLine.Format = "D";

            // CurrentTime is not set through its property here. It is cloned from the finished
            // TimeRuler, given its name explicitly and added, after which the CurrentTime property
            // finds it by that name.
            Style style = TimeRuler.Clone();
            style.Name = "CurrentTime";
            style.BorderColor = Color.FromArgb(10, 36, 106);
            style.BackColor = Color.Transparent;
            this.Add(style);

            // This must come after the CurrentTime style is added, because CurrentTimeVertical
            // clones it. The single-edge border it inherits from TimeRuler is replaced by a
            // different single edge.
            CurrentTimeVertical = CurrentTime.Clone();
            CurrentTimeVertical.Border = new Thickness(0, 0, 1, 0);

            DayViewDayName = new Style();
            DayViewDayName.HorizontalAlignment = Alignment.Center;
            DayViewDayName.VerticalAlignment = Alignment.Near;
            DayViewDayName.Format = "MMMM dd";
            DayViewDayName.WordWrap = false;

            WorkHour = new Style();
            FreeHour = new Style();
            WorkHour.BackColor = Color.White;
            // Chained assignment, so WorkHour and FreeHour get the same border.
            FreeHour.Border = WorkHour.Border = new Thickness(1, 0, 1, 1);

            // BaseFont is assigned late because its setter rewrites the TimeRuler, TimeLineRuler
            // and Title fonts and the minutes font, so those styles must already exist. With 8.25
            // the ruler fonts become 8.25 * 1.5 = 12.375 and Title gets 8.25 * 1.2 = 9.9 bold; the
            // next line then overrides Title with 12 bold.
            BaseFont = new Font("Segoe UI", 8.25f);
            Title.Font = new Font("Segoe UI", 12, FontStyle.Bold);
            Info.Font = new Font("Segoe UI", 12);
        }

        /// <summary>
        /// Runs the default constructor first so every named style exists. The definition is then
        /// loaded and registered through the XmlDefinition setter.
        /// </summary>
        internal ScheduleTheme(string xmlDefinition)
            : this()
        {
            XmlDefinition = xmlDefinition;
        }

        /// <summary>
        /// Read customized data.
        /// </summary>
        /// <param name="node">Xml node to read the data from.</param>
        protected override void ReadCustomData(XmlNode node)
        {
            // These four fields are reset before reading, so a definition that lacks their
            // elements yields empty or false values instead of whatever the instance held. Every
            // other field below keeps its current value when its element is missing.
            _titleImage = null;
            _title = "";
            _timeRulerFormat2 = "";
            _roundButtons = false;
            // Each optional element is looked up by name relative to node. bool.Parse accepts
            // "True" and "False" in any letter case and throws FormatException on other text,
            // which propagates out of this method.
            XmlNode n = node.SelectSingleNode("TitleImage");
            if (n != null)
            {
                _titleImage = LoadImage(n);
            }
            n = node.SelectSingleNode("ShowMinuteLine");
            if (n != null)
            {
                _showMinuteLine = bool.Parse(n.InnerText);
            }
            n = node.SelectSingleNode("HighlightDayStatus");
            if (n != null)
            {
                _highlightDayStatus = bool.Parse(n.InnerText);
            }
            n = node.SelectSingleNode("TitleText");
            if (n != null)
            {
                _title = n.InnerText;
            }
            n = node.SelectSingleNode("TimeRulerMinutesFont");
            if (n != null)
            {
                // The Font converter parses the invariant-culture text that WriteCustomData
                // produces, so a saved font reads back the same whatever the current culture.
                TypeConverter converter = TypeDescriptor.GetConverter(typeof(Font));
                _timeRulerMinutesFont = (Font)converter.ConvertFromInvariantString(n.InnerText);
            }
            n = node.SelectSingleNode("TimeRulerFormat2");
            if (n != null)
            {
                _timeRulerFormat2 = n.InnerText;
            }
            n = node.SelectSingleNode("ToolTipRoundedCorners");
            if (n != null)
            {
                _toolTipRoundedCorners = bool.Parse(n.InnerText);
            }
            n = node.SelectSingleNode("ToolTipBackgroundGradient");
            if (n != null)
            {
                // Enums are stored as integers and cast back without a range check, so an unknown
                // number becomes an enum value with no named member.
                _toolTipBackgroundGradient = (BackgroundGradient)int.Parse(n.InnerText);
            }
            n = node.SelectSingleNode("ShowTodayBorder");
            if (n != null)
            {
                _showTodayBorder = bool.Parse(n.InnerText);
            }
            n = node.SelectSingleNode("ShowWeekTabs");
            if (n != null)
            {
                _showWeekTabs = bool.Parse(n.InnerText);
            }
            n = node.SelectSingleNode("ShowBrowseButtons");
            if (n != null)
            {
                _showButtons = bool.Parse(n.InnerText);
            }
            n = node.SelectSingleNode("RoundBrowseButtons");
            if (n != null)
            {
                _roundButtons = bool.Parse(n.InnerText);
            }
            n = node.SelectSingleNode("ShowNavigationPanels");
            if (n != null)
            {
                _showNavPanes = bool.Parse(n.InnerText);
            }
            n = node.SelectSingleNode("Office2007GroupTabs");
            if (n != null)
            {
                _office2007GroupTabs = bool.Parse(n.InnerText);
            }
            // When PaletteType is missing, InitializePaletteType guesses it from the theme name.
            // For example, a name containing "2010" selects Office2010. A name with neither "2010"
            // nor "2007" leaves the current value, which is Office2010 unless something changed
            // it.
            n = node.SelectSingleNode("PaletteType");
            if (n != null)
            {
                _paletteType = (PaletteType)int.Parse(n.InnerText);
            }
            else
            {
                InitializePaletteType();
            }
            n = node.SelectSingleNode("ShowEndTimeMonthView");
            if (n != null)
            {
                _showEndTimeMonthView = bool.Parse(n.InnerText);
            }
            n = node.SelectSingleNode("ShowTimeMonthView");
            if (n != null)
            {
                _showTimeMonthView = bool.Parse(n.InnerText);
            }
            n = node.SelectSingleNode("AppointmentCornerRadius");
            if (n != null)
            {
                _appointmentCornerRadius = int.Parse(n.InnerText);
            }
            n = node.SelectSingleNode("ShowEndTimeWeekView");
            if (n != null)
            {
                _showEndTimeWeekView = bool.Parse(n.InnerText);
            }
            n = node.SelectSingleNode("ImageNext");
            if (n != null)
            {
                _nextImage = LoadImage(n);
            }
            n = node.SelectSingleNode("PrevImage");
            if (n != null)
            {
                _prevImage = LoadImage(n);
            }
            // Only the first character of the element text is kept. An empty element makes the
            // indexer throw IndexOutOfRangeException.
            n = node.SelectSingleNode("PrevChar");
            if (n != null)
            {
                _prevChar = n.InnerText[0];
            }
            n = node.SelectSingleNode("NextChar");
            if (n != null)
            {
                _nextChar = n.InnerText[0];
            }
            // If no palette exists yet, the Palette getter creates one from _paletteType, after
            // InitializePaletteType adjusts it from the name. The type read above therefore feeds
            // that choice before the palette data is loaded into it.
            this.Palette.LoadFromXml(node);
            TypeConverter colorConv = TypeDescriptor.GetConverter(typeof(Color));
            // CurrentPalette must be read after the palette data. Its setter looks the color up in
            // Palettes, which is built around the current palette, and it ignores a color that is
            // not found there.
            n = node.SelectSingleNode("CurrentPalette");
            if (n != null)
            {
                CurrentPalette = (Color)colorConv.ConvertFromInvariantString(n.InnerText);
            }
        }

        /// <summary>
        /// Write customized data.
        /// </summary>
        /// <param name="writer">Xml stream to write the data to.</param>
        protected override void WriteCustomData(XmlWriter writer)
        {
            // Optional values (title image, title text, minutes font, second ruler format, browse
            // images and CurrentPalette) are written only when set. This matches ReadCustomData,
            // which treats a missing element as keep or reset. The flags are always written.
            if (_titleImage != null)
            {
                SaveImage(writer, "TitleImage", _titleImage);
            }

            if (!string.IsNullOrEmpty(_title))
            {
                writer.WriteElementString("TitleText", _title);
            }
            // bool.ToString gives "True" or "False", which bool.Parse reads back.
            writer.WriteElementString("HighlightDayStatus", _highlightDayStatus.ToString(CultureInfo.InvariantCulture));
            writer.WriteElementString("ShowMinuteLine", _showMinuteLine.ToString(CultureInfo.InvariantCulture));

            if (TimeRulerMinutesFont != null)
            {
                TypeConverter converter = TypeDescriptor.GetConverter(typeof(Font));
                writer.WriteElementString("TimeRulerMinutesFont", (string)converter.ConvertToInvariantString(TimeRulerMinutesFont));
            }
            if (!string.IsNullOrEmpty(_timeRulerFormat2))
            {
                writer.WriteElementString("TimeRulerFormat2", _timeRulerFormat2);
            }
            writer.WriteElementString("ToolTipRoundedCorners", ToolTipRoundedCorners.ToString(CultureInfo.InvariantCulture));
            // Enums are written as invariant integers, the form that ReadCustomData casts back.
            writer.WriteElementString("ToolTipBackgroundGradient", ((int)ToolTipBackgroundGradient).ToString(CultureInfo.InvariantCulture));
            writer.WriteElementString("ShowTodayBorder", ShowTodayBorder.ToString(CultureInfo.InvariantCulture));
            writer.WriteElementString("ShowWeekTabs", ShowWeekTabs.ToString(CultureInfo.InvariantCulture));
            writer.WriteElementString("Office2007GroupTabs", Office2007GroupTabs.ToString(CultureInfo.InvariantCulture));
            // The element order here differs from the order in ReadCustomData. Reading finds each
            // element by name, so the order does not matter.
            writer.WriteElementString("PaletteType", ((int)this.PaletteType).ToString(CultureInfo.InvariantCulture));
            writer.WriteElementString("ShowBrowseButtons", ShowBrowseButtons.ToString(CultureInfo.InvariantCulture));
            writer.WriteElementString("RoundBrowseButtons", RoundBrowseButtons.ToString(CultureInfo.InvariantCulture));
            writer.WriteElementString("ShowNavigationPanels", ShowNavigationPanels.ToString(CultureInfo.InvariantCulture));
            writer.WriteElementString("ShowEndTimeMonthView", ShowEndTimeMonthView.ToString(CultureInfo.InvariantCulture));
            writer.WriteElementString("ShowTimeMonthView", ShowTimeMonthView.ToString(CultureInfo.InvariantCulture));
            writer.WriteElementString("AppointmentCornerRadius", AppointmentCornerRadius.ToString(CultureInfo.InvariantCulture));
            writer.WriteElementString("ShowEndTimeWeekView", ShowEndTimeWeekView.ToString(CultureInfo.InvariantCulture));
            if (_nextImage != null)
            {
                SaveImage(writer, "ImageNext", _nextImage);
            }
            if (_prevImage != null)
            {
                SaveImage(writer, "PrevImage", _prevImage);
            }
            writer.WriteElementString("PrevChar", _prevChar.ToString(CultureInfo.InvariantCulture));
            writer.WriteElementString("NextChar", _nextChar.ToString(CultureInfo.InvariantCulture));
            // Palette entries are written into the same element as the theme's own fields, which
            // is why ReadCustomData passes that same node to Palette.LoadFromXml.
            this.Palette.SaveToXml(writer);

            TypeConverter colorConv = TypeDescriptor.GetConverter(typeof(Color));
            // Color.Empty means there is no current palette color. Leaving the element out makes
            // reading keep the palette built from the loaded palette data.
            if (CurrentPalette != Color.Empty)
            {
                writer.WriteElementString("CurrentPalette", colorConv.ConvertToInvariantString(CurrentPalette));
            }
        }

        /// <summary>
        /// Renames the theme and re-registers it. The registry entry is removed by reference before
        /// Name changes, and the instance is then added under the new name. If the name is
        /// unchanged, nothing happens.
        /// </summary>
        internal override void SetName(string newName)
        {
            if (Name != newName)
            {
                lock (_themes)
                {
                    if (_themes.Contains(this))
                        _themes.Remove(this);
                    Name = newName;
                    _themes.Add(this);
                }
            }
        }

        /// <summary>
        /// Gets the component type the theme can be applied to.
        /// </summary>
        protected override string ComponentType
        {
            get { return "MisaVia"; }
        }

        /// <summary>
        /// Called when the theme has been changed.
        /// </summary>
        protected override void OnThemeChanged()
        {
            // Registers the theme by name before notifying listeners. AddTheme skips names already
            // present, so this never displaces a different instance registered under the same
            // name. The property setters below call base.OnThemeChanged directly and so skip this
            // registration; the exception is RoundBrowseButtons, which calls this override.
            AddTheme(this);
            base.OnThemeChanged();
        }

        /// <summary>
        /// Loads the themes from the specified file.
        /// Note, if a theme with the same name as that of a currently loaded theme
        /// is in the .themes file then it replaces the currently loaded theme.
        /// </summary>
        /// <param name="fileName">The name of the file to load the themes from.</param>
        /// <returns>Quantity of the loaded themes.</returns>
        public static int LoadThemes(string fileName)
        {
            // Returns how many definitions were read without an exception. A failure in one theme
            // is swallowed, so the rest still load. A file that cannot be loaded or parsed throws
            // out of doc.Load.
            int result = 0;
            XmlDocument doc = new XmlDocument();
            // Setting XmlResolver to null stops the document from resolving external entities or
            // DTDs while loading.
            doc.XmlResolver = null;
            doc.Load(fileName);
            // A root element with Theme children is a multi-theme file. Otherwise the whole
            // document is treated as a single theme definition.
            XmlNodeList nl = doc.DocumentElement.SelectNodes("Theme");
            if (nl.Count == 0)
            {
                //create single theme.
                try
                {
                    // The XmlDefinition setter itself removes any theme registered under the
                    // loaded name and registers this one through OnThemeChanged, so this branch
                    // needs no registry code of its own.
                    ScheduleTheme theme = new ScheduleTheme();
                    theme.XmlDefinition = doc.OuterXml;
                    result++;
                }
                catch { }
            }
            else
            {
                foreach (XmlNode n in nl)
                {
                    try
                    {
                        ScheduleTheme theme = new ScheduleTheme();
                        theme.XmlDefinition = n.OuterXml;
                        // The setter has already registered the theme, so Contains is normally
                        // true here, and the entry is removed and added again. This keeps the rule
                        // that a theme from the file replaces a loaded theme with the same name.
                        lock (_themes)
                        {
                            if (_themes.Contains(theme.Name))
                                _themes.Remove(theme.Name);
                            _themes.Add(theme);
                        }
                        result++;
                    }
                    catch { }
                }
            }
            return result;
        }

        /// <summary>
        /// Returns the registry object itself, not a copy.
        /// </summary>
        internal static ThemeCollection Themes
        {
            get { return _themes; }
        }


        /// <summary>
        /// Lookup order: a registered theme with the name comes first, then the built-in names,
        /// then a new Office2010-style theme with the Custom visual style and the requested name.
        /// Every path returns a copy from CreateClone, so callers can change the result without
        /// affecting the registry. The built-in getters register their theme under its Name when
        /// that name is free; if that Name equals the requested one, later calls take the first
        /// branch.
        /// </summary>
        internal static ScheduleTheme GetTheme(string name)
        {
            if (_themes.Contains(name))
            {
                return ((ScheduleTheme)_themes[name]).CreateClone();
            }
            ScheduleTheme theme;
            switch (name)
            {
                case "System":
                    theme = System;
                    break;
                case "Office 2007 Blue":
                    theme = Office2007Blue;
                    break;
                case "Office 2007 Black":
                    theme = Office2007Black;
                    break;
                case "Office 2007 Silver":
                    theme = Office2007Silver;
                    break;
                case "Office 2010 Blue":
                    theme = Office2010Blue;
                    break;
                case "Office 2010 Black":
                    theme = Office2010Black;
                    break;
                case "Office 2010 Silver":
                    theme = Office2010Silver;
                    break;
                default:
                    theme = CreateOffice2010Theme(VisualStyle.Custom);
                    theme.Name = name;
                    break;
            }
            return theme.CreateClone();
        }

        /// <summary>
        /// Maps the style to its default theme name through the base DefaultThemeNames table, then
        /// resolves that name with the name-based overload.
        /// </summary>
        internal static ScheduleTheme GetTheme(VisualStyle style)
        {
            return GetTheme(DefaultThemeNames[style]);
        }

        /// <summary>
        /// Updates appointments, selection, month days and other elements
        /// using style from theme palette.
        /// </summary>
        public void UpdatePalette()
        {
            // Pushes the current palette's colors into this theme's styles. It reads _palette
            // directly rather than through the lazy Palette getter, so the palette must already
            // exist when this is called.
            _palette.ApplyTheme(this);
        }

        private void InitializePaletteType()
        {
            // "2010" is checked first, so "Office 2010 Blue" gives Office2010 and "Office 2007
            // Black" gives Office2007. A null or empty name, or one with neither number, leaves
            // the field unchanged. This runs before any palette or palette list is built.
            if (!string.IsNullOrEmpty(Name))
            {
                if (Name.Contains("2010"))
                    _paletteType = PaletteType.Office2010;
                else if (Name.Contains("2007"))
                    _paletteType = PaletteType.Office2007;
            }
        }

        /// <summary>
        /// Gets the theme representing standard windows interface.
        /// </summary>
        public static ScheduleTheme System
        {
            get
            {
                // Each access builds a new theme from the Office2010 factory and swaps in system
                // fonts and colors, so the result follows the current Windows settings. AddTheme
                // keeps only the first instance stored under its name.
                ScheduleTheme theme = CreateOffice2010Theme(VisualStyle.System);

                // The base font uses the menu font's family at the default font size. The BaseFont
                // setter then resizes the ruler and title fonts, and the next line overrides Title
                // and Info with the caption font.
                theme.BaseFont = new Font(SystemFonts.MenuFont.FontFamily, SystemFonts.DefaultFont.Size);
                theme.Info.Font = theme.Title.Font = SystemFonts.CaptionFont;
                Style dayStyle = theme.DayViewDayName;
                Style wrkHeader = theme.WeekDayHeader;
                Style todayStyle = theme.Today;
                Style mdHeaderStyle = theme.MonthDayHeader;
                Style tmStyle = theme.TimeRuler;
                Style mvHeaderStyle = theme.MonthViewGridHeader;

                // These chained assignments give every listed header and ruler style the same
                // system text color. The local variables are only aliases for the theme's styles.
                theme.TimeLine.ForeColor = theme.TimeLineRuler.ForeColor = SystemColors.ControlText;
                mvHeaderStyle.ForeColor = tmStyle.ForeColor = mdHeaderStyle.ForeColor = todayStyle.ForeColor = wrkHeader.ForeColor = dayStyle.ForeColor = SystemColors.ControlText;
                theme.MonthViewGridHeader.BorderColor = theme.TimeRuler.BorderColor = theme.TimeLine.BorderColor = SystemColors.ActiveBorder;
                theme.Button.BackColor = SystemColors.ButtonFace;
                theme.Button.ForeColor = SystemColors.ControlText;
                theme.Button.Hot.BackColor = SystemColors.Highlight;
                theme.Button.Hot.ForeColor = SystemColors.HighlightText;

                // Assigning Palette runs UpdatePalette, so palette colors are applied after the
                // system colors above. Locked is set only after all edits are done.
                theme.Palette = Palettes.Office2010DefaultBlue;
                theme.Locked = true;
                AddTheme(theme);
                return theme;
            }
        }

        /// <summary>
        /// Shared base for the three Office2007 getters. It sets the palette type and visual style,
        /// stores two private-use characters as the browse symbols drawn with the Button font set
        /// below, and adds gradient fills and hot states that the per-color getters then tint.
        /// Styles not touched here keep the constructor's defaults.
        /// </summary>
        private static ScheduleTheme CreateOffice2007Theme(VisualStyle visualStyle)
        {
            ScheduleTheme theme = new ScheduleTheme();
            theme.PaletteType = PaletteType.Office2007;
            theme.SetVisualStyle(visualStyle);
            theme._prevChar = '\uf0df';
            theme._nextChar = '\uf0e0';

            theme._roundButtons = true;
            theme.CurrentTime.BackColor2 = theme.CurrentTimeVertical.BackColor2 = Color.FromArgb(255, 207, 99);
            theme.CurrentTimeVertical.GradientMode = GradientMode.Horizontal;
            theme.CurrentTime.GradientMode = GradientMode.Vertical;
            theme.CurrentTimeVertical.BorderColor = theme.CurrentTime.BorderColor = Color.FromArgb(189, 85, 0);
            theme.Today.BackColor = Color.FromArgb(255, 215, 123);
            theme.Today.BackColor2 = Color.FromArgb(247, 158, 33);
            theme.Today.ForeColor = SystemColors.WindowText;
            theme.Today.BorderColor = Color.FromArgb(239, 146, 16);
            Style todayStyle = theme.Today;
            Style dayStyle = theme.DayViewDayName;
            Style monthHeaderStyle = theme.MonthDayHeader;
            theme.WeekDayHeader.GradientMode = theme.MonthDayHeader.GradientMode = theme.DayViewDayName.GradientMode = todayStyle.GradientMode = GradientMode.Vertical;
            // One Blend instance is assigned to four styles. Setting Positions and Factors through
            // WeekDayHeader on the next lines therefore also sets the blend of MonthDayHeader,
            // DayViewDayName and Today.
            theme.WeekDayHeader.GradientBlend = monthHeaderStyle.GradientBlend = dayStyle.GradientBlend = todayStyle.GradientBlend = new Blend(4);
            // Positions and Factors need the same length, four here. The blend reaches its full
            // factor of 1 at position 0.58.
            theme.WeekDayHeader.GradientBlend.Positions = new float[] { 0, 0.45f, 0.58f, 1 };
            theme.WeekDayHeader.GradientBlend.Factors = new float[] { 0.1f, 0.3f, 1f, 0.55f };
            theme.WeekDayHeader.Border = theme.MonthDayHeader.Border = new Thickness(0, 1, 1, 1);
            theme.DayViewDayName.Border = new Thickness(1);
            theme.DayViewHeader.Border = theme.DayViewHeaderSelected.Border = new Thickness(1, 0, 1, 2);
            theme.NavigationPane.GradientMode = GradientMode.Horizontal;
            theme.NavigationPane.GradientBlend = new Blend(2);
            theme.NavigationPane.GradientBlend.Positions = new float[] { 0, 1 };
            theme.NavigationPane.GradientBlend.Factors = new float[] { 0, 1 };
            // Hot is cloned before its gradient changes, so the normal pane keeps the horizontal
            // two-stop blend while the hot pane gets a vertical blend that peaks at the midpoint.
            theme.NavigationPane.Hot = theme.NavigationPane.Clone();
            theme.NavigationPane.Hot.GradientMode = GradientMode.Vertical;
            theme.NavigationPane.Hot.GradientBlend = new Blend(3);
            theme.NavigationPane.Hot.GradientBlend.Positions = new float[] { 0, 0.5f, 1 };
            theme.NavigationPane.Hot.GradientBlend.Factors = new float[] { 0.1f, 1f, 0.1f };
            // Button starts as a copy of DayViewDayName so it inherits that style's gradient
            // settings. It then gets centered alignment, a full border and its own font for the
            // symbol characters.
            theme.Button = theme.DayViewDayName.Clone();
            theme.Button.HorizontalAlignment = Alignment.Center;
            theme.Button.VerticalAlignment = Alignment.Center;
            theme.Button.Border = new Thickness(1);
            theme.Button.Padding = new Thickness(2);
            theme.Button.Font = new Font("Wingdings", 8, FontStyle.Bold);
            // Button text copies MonthViewGridHeader's color as it stands at this point; the
            // per-color getters later set both explicitly.
            theme.Button.ForeColor = theme.MonthViewGridHeader.ForeColor;
            theme.Button.Hot = theme.Button.Clone();
            theme.Button.Hot.BackColor = Color.FromArgb(255, 251, 214);
            theme.Button.Hot.BackColor2 = Color.FromArgb(255, 219, 107);
            theme.Button.Hot.GradientBlend = new Blend(4);
            theme.Button.Hot.GradientBlend.Positions = new float[] { 0, 0.35f, 0.48f, 1 };
            theme.Button.Hot.GradientBlend.Factors = new float[] { 0.1f, 0.3f, 1f, 0.55f };
            // Each hot variant is cloned after the base gradients are set, so it starts with the
            // same fill as its normal style.
            theme.Today.Hot = theme.Today.Clone();
            theme.DayViewDayName.Hot = theme.DayViewDayName.Clone();
            theme.MonthDayHeader.Hot = theme.MonthDayHeader.Clone();
            theme.WeekDayHeader.Hot = theme.WeekDayHeader.Clone();
            theme.MonthDayHeaderSelected.Hot = theme.MonthDayHeaderSelected.Clone();
            theme.MonthDayHeaderSelected.Hot.GradientMode = theme.MonthDayHeader.Hot.GradientMode = theme.DayViewDayName.Hot.GradientMode = theme.WeekDayHeader.Hot.GradientMode = theme.Today.Hot.GradientMode = GradientMode.Horizontal;
            // One new Blend is shared by five hot styles. The Positions and Factors set through
            // Today.Hot on the next two lines therefore apply to all five: a horizontal three-stop
            // blend with factor 0.1 at the midpoint and 0.6 at both ends.
            theme.MonthDayHeaderSelected.Hot.GradientBlend = theme.MonthDayHeader.Hot.GradientBlend = theme.DayViewDayName.Hot.GradientBlend = theme.WeekDayHeader.Hot.GradientBlend = theme.Today.Hot.GradientBlend = new Blend();
            theme.Today.Hot.GradientBlend.Positions = new float[] { 0, 0.5f, 1 };
            theme.Today.Hot.GradientBlend.Factors = new float[] { 0.6f, 0.1f, 0.6f };
            return theme;
        }

        /// <summary>
        /// Gets the theme representing Office 2007 Blue interface.
        /// </summary>
        public static ScheduleTheme Office2007Blue
        {
            get
            {
                // Tints the Office2007 base in this order: ruler, timeline, header and month-grid
                // backgrounds, then border and text colors, then Button. The local Style variables
                // are aliases, so assigning through them changes the theme's own styles.
                ScheduleTheme theme = CreateOffice2007Theme(VisualStyle.Office2007Blue);
                Style tmStyle = theme.TimeRuler;
                theme.TimeLine.BackColor = theme.Header.BackColor = tmStyle.BackColor = Color.FromArgb(231, 239, 255);
                Style tmStyle2 = theme.TimeRuler;
                Style tlStyle = theme.TimeLine;
                Style tlrStyle = theme.TimeLineRuler;
                theme.TimeRuler.BorderColor = theme.TimeLine.BorderColor = Color.FromArgb(99, 146, 206);
                // The text colors are copied from the border color just set, so ruler and timeline
                // text match their borders.
                tlStyle.ForeColor = tlrStyle.ForeColor = theme.TimeLine.BorderColor;
                tmStyle2.ForeColor = theme.TimeRuler.BorderColor;
                Style btnStyle = theme.Button;
                // This chained assignment sets the hot-button and grid-header text color, and the
                // next line copies it to the normal button, so all three match. The border color
                // is handled the same way below.
                theme.Button.Hot.ForeColor = theme.MonthViewGridHeader.ForeColor = Color.FromArgb(99, 146, 206);
                btnStyle.ForeColor = theme.Button.Hot.ForeColor;
                theme.MonthViewGridHeader.BackColor = Color.FromArgb(231, 239, 255);
                Style btnStyle2 = theme.Button;
                theme.Button.Hot.BorderColor = theme.MonthViewGridHeader.BorderColor = Color.FromArgb(90, 142, 206);
                btnStyle2.BorderColor = theme.Button.Hot.BorderColor;
                theme.Button.BackColor = Color.FromArgb(231, 239, 255);
                theme.Button.BackColor2 = Color.FromArgb(198, 215, 239);
                // Assigning Palette applies the palette colors last. Locked then marks the theme
                // as built in, and AddTheme registers it only if no theme with its name exists
                // yet.
                theme.Palette = Palettes.Office2007DefaultBlue;
                theme.Locked = true;
                AddTheme(theme);
                return theme;
            }
        }

        /// <summary>
        /// Gets the theme representing Office 2007 Black interface.
        /// </summary>
        public static ScheduleTheme Office2007Black
        {
            get
            {
                // Same sequence as Office2007Blue with a different set of colors: ruler text
                // follows the border color, and button text follows the grid-header text.
                ScheduleTheme theme = CreateOffice2007Theme(VisualStyle.Office2007Black);
                theme.TimeLine.BackColor = theme.Header.BackColor = theme.TimeRuler.BackColor = Color.FromArgb(247, 243, 247);
                Style tmStyle2 = theme.TimeRuler;
                Style tlStyle = theme.TimeLine;
                Style tlrStyle = theme.TimeLineRuler;
                theme.TimeRuler.BorderColor = theme.TimeLine.BorderColor = Color.FromArgb(74, 81, 90);
                tlStyle.ForeColor = tlrStyle.ForeColor = theme.TimeLine.BorderColor;
                tmStyle2.ForeColor = theme.TimeRuler.BorderColor;
                theme.MonthViewGridHeader.BackColor = Color.FromArgb(247, 243, 247);
                Style btnStyle = theme.Button;
                theme.Button.Hot.ForeColor = theme.MonthViewGridHeader.ForeColor = Color.FromArgb(74, 81, 90);
                btnStyle.ForeColor = theme.Button.Hot.ForeColor;
                Style btnStyle2 = theme.Button;
                theme.Button.Hot.BorderColor = theme.MonthViewGridHeader.BorderColor = Color.FromArgb(148, 154, 165);
                btnStyle2.BorderColor = theme.Button.Hot.BorderColor;
                theme.Button.BackColor = Color.FromArgb(231, 227, 239);
                theme.Button.BackColor2 = Color.FromArgb(181, 186, 198);
                theme.Palette = Palettes.Office2007DefaultBlack;
                theme.Locked = true;
                AddTheme(theme);
                return theme;
            }
        }

        /// <summary>
        /// Gets the theme representing Office 2007 Silver interface.
        /// </summary>
        public static ScheduleTheme Office2007Silver
        {
            get
            {
                // Same sequence as Office2007Black, differing only in the ruler, timeline and
                // header text and border color.
                ScheduleTheme theme = CreateOffice2007Theme(VisualStyle.Office2007Silver);
                theme.TimeLine.BackColor = theme.Header.BackColor = theme.TimeRuler.BackColor = Color.FromArgb(247, 243, 247);
                Style tmStyle2 = theme.TimeRuler;
                Style tlStyle = theme.TimeLine;
                Style tlrStyle = theme.TimeLineRuler;
                theme.TimeRuler.BorderColor = theme.TimeLine.BorderColor = Color.FromArgb(107, 113, 115);
                tlStyle.ForeColor = tlrStyle.ForeColor = theme.TimeLine.BorderColor;
                tmStyle2.ForeColor = theme.TimeRuler.BorderColor;
                theme.MonthViewGridHeader.BackColor = Color.FromArgb(247, 243, 247);
                Style btnStyle = theme.Button;
                theme.Button.Hot.ForeColor = theme.MonthViewGridHeader.ForeColor = Color.FromArgb(107, 113, 115);
                btnStyle.ForeColor = theme.Button.Hot.ForeColor;
                Style btnStyle2 = theme.Button;
                theme.Button.Hot.BorderColor = theme.MonthViewGridHeader.BorderColor = Color.FromArgb(148, 154, 165);
                btnStyle2.BorderColor = theme.Button.Hot.BorderColor;
                theme.Button.BackColor = Color.FromArgb(231, 227, 239);
                theme.Button.BackColor2 = Color.FromArgb(181, 186, 198);
                theme.Palette = Palettes.Office2007DefaultBlack;
                theme.Locked = true;
                AddTheme(theme);
                return theme;
            }
        }

        #region Office2010
        /// <summary>
        /// Shared base for System, the three Office2010 getters and the unknown names in GetTheme.
        /// It sets flat appointments (radius 0, no shadow), square buttons, two-unit current-time
        /// edges, a gradient Today cell and white backgrounds.
        /// </summary>
        private static ScheduleTheme CreateOffice2010Theme(VisualStyle visualStyle)
        {
            ScheduleTheme theme = new ScheduleTheme();
            theme.PaletteType = PaletteType.Office2010;
            theme.SetVisualStyle(visualStyle);
            theme._appointmentCornerRadius = 0;
            theme.Appointment.Shadow = false;
            theme._roundButtons = false;
            theme.CurrentTime.BorderColor = theme.CurrentTimeVertical.BorderColor = Color.FromArgb(255, 216, 90);
            // The current-time markers get a two-unit edge in place of the one-unit edge set in
            // the constructor.
            theme.CurrentTime.Border = new Thickness(0, 0, 0, 2);
            theme.CurrentTimeVertical.Border = new Thickness(0, 0, 2, 0);
            theme.Today.BackColor = Color.FromArgb(255, 237, 121);
            theme.Today.BackColor2 = Color.FromArgb(255, 218, 108);
            theme.Today.ForeColor = SystemColors.WindowText;
            theme.Today.BorderColor = Color.FromArgb(235, 137, 0);
            theme.Today.GradientMode = GradientMode.Vertical;
            theme.Today.GradientBlend = new Blend(4);
            theme.Today.GradientBlend.Positions = new float[] { 0, 0.45f, 0.58f, 1 };
            theme.Today.GradientBlend.Factors = new float[] { 0.1f, 0.3f, 1f, 0.55f };
            theme.WeekDayHeader.Border = theme.MonthDayHeader.Border = new Thickness(0, 1, 1, 0);
            theme.DayViewDayName.Border = new Thickness(1, 1, 1, 0);
            theme.DayViewDayName.Padding = new Thickness(0, 0, 0, 2);
            theme.DayViewHeader.Border = theme.DayViewHeaderSelected.Border = new Thickness(1, 0, 1, 0);
            // Reading NavigationPane and WeekTab here builds both lazily from DayViewDayName,
            // whose border and padding were set just above.
            theme.NavigationPane.ForeColor = theme.WeekTab.ForeColor = Color.Black;
            theme.NavigationPane.GradientMode = GradientMode.Horizontal;
            theme.NavigationPane.GradientBlend = new Blend(2);
            theme.NavigationPane.GradientBlend.Positions = new float[] { 0, 1 };
            theme.NavigationPane.GradientBlend.Factors = new float[] { 0, 1 };
            theme.NavigationPane.Hot = theme.NavigationPane.Clone();
            theme.NavigationPane.Hot.GradientMode = GradientMode.Vertical;
            theme.NavigationPane.Hot.GradientBlend = new Blend(3);
            theme.NavigationPane.Hot.GradientBlend.Positions = new float[] { 0, 0.5f, 1 };
            theme.NavigationPane.Hot.GradientBlend.Factors = new float[] { 0.1f, 1f, 0.1f };
            theme.Button = theme.DayViewDayName.Clone();
            theme.Button.HorizontalAlignment = Alignment.Center;
            theme.Button.VerticalAlignment = Alignment.Center;
            theme.Button.Border = new Thickness(0, 0, 1, 1);
            theme.Button.Padding = new Thickness(1, 0, 0, 0);
            theme.Button.Font = new Font("Webdings", 12);
            theme.Button.ForeColor = theme.MonthViewGridHeader.ForeColor;
            // Removes the blend copied from DayViewDayName, so Button carries no custom blend.
            theme.Button.GradientBlend = null;
            // This chained assignment gives the normal button, header, timeline, ruler and month
            // grid one background color, and the button border the same color. It runs before
            // Button.Hot is cloned, so the hot state starts from these values and then changes
            // only its background.
            theme.Button.BackColor = theme.Header.BackColor = theme.TimeLine.BackColor = theme.TimeRuler.BackColor = theme.MonthViewGridHeader.BackColor = theme.Button.BorderColor = Color.White;
            theme.Button.Hot = theme.Button.Clone();
            theme.Button.Hot.BackColor = Color.FromArgb(212, 220, 229);
            return theme;
        }

        /// <summary>
        /// Gets the theme representing Office 2010 Blue interface.
        /// </summary>
        public static ScheduleTheme Office2010Blue
        {
            get
            {
                // Tints the Office2010 base with one text color for every header and ruler style,
                // one border color for the grid, ruler and timeline, and a hot-button background.
                // The hot button reuses the normal button's text color.
                ScheduleTheme theme = CreateOffice2010Theme(VisualStyle.Office2010Blue);
                Style dayStyle = theme.DayViewDayName;
                Style wrkHeader = theme.WeekDayHeader;
                Style todayStyle = theme.Today;
                Style mdHeaderStyle = theme.MonthDayHeader;
                Style tmStyle = theme.TimeRuler;
                Style mvHeaderStyle = theme.MonthViewGridHeader;

                theme.TimeLine.ForeColor = theme.TimeLineRuler.ForeColor = Color.FromArgb(30, 57, 91);
                mvHeaderStyle.ForeColor = tmStyle.ForeColor = mdHeaderStyle.ForeColor = todayStyle.ForeColor = wrkHeader.ForeColor = dayStyle.ForeColor = Color.FromArgb(30, 57, 91);
                theme.MonthViewGridHeader.BorderColor = theme.TimeRuler.BorderColor = theme.TimeLine.BorderColor = Color.FromArgb(132, 157, 189);
                theme.Button.ForeColor = Color.FromArgb(110, 112, 113);
                theme.Button.Hot.BackColor = Color.FromArgb(212, 220, 229);
                theme.Button.Hot.ForeColor = theme.Button.ForeColor;

                theme.Palette = Palettes.Office2010DefaultBlue;
                theme.Locked = true;
                AddTheme(theme);
                return theme;
            }
        }

        /// <summary>
        /// Gets the theme representing Office 2010 Black interface.
        /// </summary>
        public static ScheduleTheme Office2010Black
        {
            get
            {
                // Same steps as Office2010Blue, with a different set of colors and the
                // Office2010DefaultBlack palette.
                ScheduleTheme theme = CreateOffice2010Theme(VisualStyle.Office2010Black);
                Style dayStyle = theme.DayViewDayName;
                Style wrkHeader = theme.WeekDayHeader;
                Style todayStyle = theme.Today;
                Style mdHeaderStyle = theme.MonthDayHeader;
                Style tmStyle = theme.TimeRuler;
                Style mvHeaderStyle = theme.MonthViewGridHeader;

                theme.TimeLine.ForeColor = theme.TimeLineRuler.ForeColor = Color.FromArgb(54, 54, 54);
                mvHeaderStyle.ForeColor = tmStyle.ForeColor = mdHeaderStyle.ForeColor = todayStyle.ForeColor = wrkHeader.ForeColor = dayStyle.ForeColor = Color.FromArgb(54, 54, 54);
                theme.MonthViewGridHeader.BorderColor = theme.TimeRuler.BorderColor = theme.TimeLine.BorderColor = Color.FromArgb(184, 184, 184);
                theme.Button.ForeColor = Color.FromArgb(107, 108, 110);
                theme.Button.Hot.BackColor = Color.FromArgb(217, 224, 230);
                theme.Button.Hot.ForeColor = theme.Button.ForeColor;

                theme.Palette = Palettes.Office2010DefaultBlack;
                theme.Locked = true;
                AddTheme(theme);
                return theme;
            }
        }

        /// <summary>
        /// Gets the theme representing Office 2010 Silver interface.
        /// </summary>
        public static ScheduleTheme Office2010Silver
        {
            get
            {
                // Same steps as Office2010Blue with its own colors, and it keeps the
                // Office2010DefaultBlue palette.
                ScheduleTheme theme = CreateOffice2010Theme(VisualStyle.Office2010Silver);
                Style dayStyle = theme.DayViewDayName;
                Style wrkHeader = theme.WeekDayHeader;
                Style todayStyle = theme.Today;
                Style mdHeaderStyle = theme.MonthDayHeader;
                Style tmStyle = theme.TimeRuler;
                Style mvHeaderStyle = theme.MonthViewGridHeader;

                theme.TimeLine.ForeColor = theme.TimeLineRuler.ForeColor = Color.FromArgb(59, 59, 59);
                mvHeaderStyle.ForeColor = tmStyle.ForeColor = mdHeaderStyle.ForeColor = todayStyle.ForeColor = wrkHeader.ForeColor = dayStyle.ForeColor = Color.FromArgb(59, 59, 59);
                theme.MonthViewGridHeader.BorderColor = theme.TimeRuler.BorderColor = theme.TimeLine.BorderColor = Color.FromArgb(169, 176, 184);
                theme.Button.ForeColor = Color.FromArgb(110, 112, 113);
                theme.Button.Hot.BackColor = Color.FromArgb(217, 223, 230);
                theme.Button.Hot.ForeColor = theme.Button.ForeColor;

                theme.Palette = Palettes.Office2010DefaultBlue;
                theme.Locked = true;
                AddTheme(theme);
                return theme;
            }
        }
        #endregion

        #region public props
        /// <summary>
        /// Gets or sets the current theme definition.
        /// </summary>
        [
        C1Description("Theme.Definition", "The current theme definition."),
        RefreshProperties(RefreshProperties.Repaint),
        Browsable(false)]
        public string XmlDefinition
        {
            get
            {
                // Serializes the whole theme through the base WriteXml into a string built in
                // memory.
                StringBuilder result = new StringBuilder();
                using (StringWriter writer = new StringWriter(result))
                {
                    this.WriteXml(new XmlTextWriter(writer));
                }
                return result.ToString();
            }
            set
            {
                // The reload runs under the registry lock, which serializes it with the other code
                // that changes the registry.
                lock (_themes)
                {
                    // The entry under the current name is removed before reading, and the entry
                    // under the name read from the XML is removed after reading. A loaded
                    // definition therefore replaces any theme registered under either name, and
                    // OnThemeChanged at the end registers this instance.
                    if (_themes.Contains(Name))
                        _themes.Remove(Name);
                    StringReader r = new StringReader(value);
                    XmlTextReader reader = new XmlTextReader(r);
                    reader.XmlResolver = null;
                    this.ReadXml(reader);
                    if (_themes.Contains(Name))
                        _themes.Remove(Name);
                    // A loaded theme starts as an unlocked Custom theme. Only a name that matches
                    // an entry in the base DefaultThemeNames restores that VisualStyle and locks
                    // the theme, so a definition named like a built-in theme comes back locked.
                    _themeStyle = VisualStyle.Custom;
                    Locked = false;
                    if (!string.IsNullOrEmpty(Name))
                    {
                        foreach (VisualStyle style in DefaultThemeNames.Keys)
                        {
                            if (Name == DefaultThemeNames[style])
                            {
                                VisualStyle = style;
                                Locked = true;
                                break;
                            }
                        }
                    }
                    // The cached palette list was built for the old palette type, so it is
                    // dropped, and the Palettes getter rebuilds it on next use.
                    if (_palettes != null)
                    {
                        _palettes.Clear();
                        _palettes = null;
                    }

                    // The palette type is derived again from the name, overriding the loaded value
                    // when the name contains "2010" or "2007". The palette is then pushed into the
                    // styles before listeners are notified.
                    this.InitializePaletteType();
                    this.UpdatePalette();

                    this.OnThemeChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the Font to which the theme was set up.
        /// </summary>
        /// <remarks>
        /// All the styles with the DefaultFontStyle == True will take the font.
        /// </remarks>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override Font BaseFont
        {
            get
            {
                return base.BaseFont;
            }
            set
            {
                // Besides storing the base font, this rewrites the dependent fonts: the minutes
                // font becomes this same Font object, the rulers get 1.5 times its size, and the
                // title gets 1.2 times its size in bold. For a 9-point base: rulers 13.5, title
                // 10.8 bold.
                base.BaseFont = value;
                if (value != null)
                {
                    _timeRulerMinutesFont = value;
                    // The Font constructor throws ArgumentException when the family lacks the
                    // requested style (Regular or Bold). The fallback then retries with the base
                    // font's own style.
                    try
                    {
                        this.TimeLineRuler.Font = this.TimeRuler.Font = new Font(value.Name, value.Size * 1.5f);
                        this.Title.Font = new Font(value.Name, value.Size * 1.2f, FontStyle.Bold);
                    }
                    catch
                    {
                        this.TimeLineRuler.Font = this.TimeRuler.Font = new Font(value.Name, value.Size * 1.5f, value.Style);
                        this.Title.Font = new Font(value.Name, value.Size * 1.2f, value.Style);
                    }
                }
                else
                {
                    // A null base font falls back to the system default font with the same ratios.
                    // In this branch the minutes font keeps its previous value.
                    this.TimeLineRuler.Font = this.TimeRuler.Font = new Font(SystemFonts.DefaultFont.Name, SystemFonts.DefaultFont.Size * 1.5f);
                    this.Title.Font = new Font(SystemFonts.DefaultFont.Name, SystemFonts.DefaultFont.Size * 1.2f, FontStyle.Bold);
                }
            }
        }

        /// <summary>
        /// Gets or sets the calendar title image.
        /// </summary>
        [
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Image TitleImage
        {
            get { return _titleImage; }
            set
            {
                // The setters in this region share one pattern: assign and raise
                // base.OnThemeChanged only when the value actually changes, so assigning the same
                // value again raises nothing. Image and Font do not overload !=, so they are
                // compared by reference.
                if (_titleImage != value)
                {
                    _titleImage = value;
                    base.OnThemeChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the time ruler minutes font.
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
                    base.OnThemeChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the time ruler format.
        /// If the string is not empty it replaces TimeRuler.Format.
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
                // Strings are compared by value, so assigning an equal string raises nothing.
                if (_timeRulerFormat2 != value)
                {
                    _timeRulerFormat2 = value;
                    base.OnThemeChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the string to display in the title.
        /// </summary>
        [
        C1Description("Theme.TitleText", "The string to display in the title."),
        C1Category("Layout"),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        DefaultValue("Calendar")
        ]
        public string TitleText
        {
            get { return _title; }
            set
            {
                if (_title != value)
                {
                    _title = value;
                    base.OnThemeChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets whether the minute line should be painted in week and day views.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool ShowMinuteLine
        {
            get { return _showMinuteLine; }
            set
            {
                if (_showMinuteLine != value)
                {
                    _showMinuteLine = value;
                    base.OnThemeChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets whether to show end time in appointment in month view.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool ShowEndTimeMonthView
        {
            get { return _showEndTimeMonthView; }
            set
            {
                if (_showEndTimeMonthView != value)
                {
                    _showEndTimeMonthView = value;
                    base.OnThemeChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets whether to show start appointment time in month view.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool ShowTimeMonthView
        {
            get { return _showTimeMonthView; }
            set
            {
                if (_showTimeMonthView != value)
                {
                    _showTimeMonthView = value;
                    base.OnThemeChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets AppointmentBars corner radius.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int AppointmentCornerRadius
        {
            get { return _appointmentCornerRadius; }
            set
            {
                if (_appointmentCornerRadius != value)
                {
                    _appointmentCornerRadius = value;
                    base.OnThemeChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets whether to show end time in week and day views.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool ShowEndTimeWeekView
        {
            get { return _showEndTimeWeekView; }
            set
            {
                if (_showEndTimeWeekView != value)
                {
                    _showEndTimeWeekView = value;
                    base.OnThemeChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets whether to show navigation panels.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool ShowNavigationPanels
        {
            get { return _showNavPanes; }
            set
            {
                if (_showNavPanes != value)
                {
                    _showNavPanes = value;
                    base.OnThemeChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets whether to show navigation buttons at navigation panels.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool ShowBrowseButtons
        {
            get { return _showButtons; }
            set
            {
                if (_showButtons != value)
                {
                    _showButtons = value;
                    base.OnThemeChanged();
                }
            }
        }
        /// <summary>
        /// Gets or sets whether to round navigation buttons at navigation panels.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool RoundBrowseButtons
        {
            get { return _roundButtons; }
            set
            {
                if (_roundButtons != value)
                {
                    _roundButtons = value;
                    // Unlike its sibling setters, this calls the class's own OnThemeChanged, which
                    // also registers the theme by name through AddTheme before notifying.
                    OnThemeChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets whether to highlight day status
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool HighlightDayStatus
        {
            get { return _highlightDayStatus; }
            set
            {
                if (_highlightDayStatus != value)
                {
                    _highlightDayStatus = value;
                    base.OnThemeChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the type of the Office saved palette.
        /// When the theme is loaded the palette-specific, information
        /// will be filled in accordingly.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public PaletteType PaletteType
        {
            get { return _paletteType; }
            set
            {
                if (_paletteType != value)
                {
                    _paletteType = value;
                    // A new type drops the cached palette list, so the Palettes getter rebuilds it
                    // for the new family. The current Palette object is not replaced here.
                    if (_palettes != null)
                    {
                        _palettes.Clear();
                        _palettes = null;
                    }
                    base.OnThemeChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets whether to show border around the today date in the calendar control.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool ShowTodayBorder
        {
            get { return _showTodayBorder; }
            set
            {
                if (_showTodayBorder != value)
                {
                    _showTodayBorder = value;
                    base.OnThemeChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets whether to show tabs for selecting work week 
        /// when in week view.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool ShowWeekTabs
        {
            get { return _showWeekTabs; }
            set
            {
                if (_showWeekTabs != value)
                {
                    _showWeekTabs = value;
                    base.OnThemeChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets whether to show group tabs with hint in the horizontal panes
        /// in Office 2007 theme.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        internal bool Office2007GroupTabs
        {
            get { return _office2007GroupTabs; }
            set
            {
                if (_office2007GroupTabs != value)
                {
                    _office2007GroupTabs = value;
                    base.OnThemeChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the current palette color.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Color CurrentPalette
        {
            get
            {
                // The palette's identifying color depends on its type: AlternateMonth for
                // Office2007 and Office2010 palettes, WorkHour for any other type. The Palettes
                // getter also matches palettes by AlternateMonth.
                if (this.Palette.PaletteType == PaletteType.Office2007 ||
                    this.Palette.PaletteType == PaletteType.Office2010)
                    return this.Palette.AlternateMonth;
                return this.Palette.WorkHour;
            }
            set
            {
                // A color with no matching predefined palette is ignored without notice. A match
                // replaces the palette, whose setter applies it through UpdatePalette, and then
                // listeners are notified.
                if (this.Palettes.Contains(value))
                {
                    this.Palette = this.Palettes[value];
                    base.OnThemeChanged();
                }
            }
        }

        /// <summary>
        /// Gets the current palette.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Palette Palette
        {
            get
            {
                // Created on first use from the palette type, after InitializePaletteType has had
                // a chance to set that type from the name.
                if (_palette == null)
                {
                    this.InitializePaletteType();
                    _palette = new Palette(_paletteType);
                }
                return _palette;
            }
            private set
            {
                // Assigning the same instance again does nothing. A different instance is stored
                // and applied to the styles at once through UpdatePalette.
                if (_palette != value)
                {
                    if (_palette == null)
                    {
                        this.InitializePaletteType();
                    }
                    this._palette = value;
                    this.UpdatePalette();
                }
            }
        }

        /// <summary>
        /// Gets the collection of predefined palettes.
        /// </summary>
        /// <remarks>
        /// PaletteType specifies which palettes to load:
        /// Office2010 or Office2007 ones.
        /// </remarks>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Palettes Palettes
        {
            get
            {
                // Rebuilt when missing or empty. The predefined set for the current type is
                // loaded, any predefined entry matching the current palette's AlternateMonth is
                // removed, and the current palette is inserted at index 0. After a rebuild the
                // active palette is therefore listed first and appears only once under that color.
                if (_palettes == null || _palettes.Count == 0)
                {
                    this.InitializePaletteType();
                    _palettes = new Palettes();
                    if (_paletteType == PaletteType.Office2010)
                    {
                        _palettes.ResetOffice2010Palettes();
                    }
                    else
                    {
                        _palettes.ResetOffice2007Palettes();
                    }
                    if (_palettes.Contains(_palette.AlternateMonth))
                        _palettes.Remove(_palette.AlternateMonth);
                    _palettes.Insert(0, _palette);
                }
                return _palettes;
            }
        }
        #endregion

        /// <summary>
        /// Adds the theme only when its name is free, so the first theme stored under a name stays
        /// until something removes it. The static built-in getters create a new instance on every
        /// call and rely on this check.
        /// </summary>
        private static void AddTheme(C1.Framework.Theme item)
        {
            string name = item.Name;
            lock (_themes)
            {
                if (!_themes.Contains(name))
                {
                    _themes.Add(item);
                }
            }
        }

        /// <summary>
        /// Returns a new bitmap in which each visited pixel is the per-channel average of its
        /// original color and color2, with the original alpha kept; the source image is left
        /// unchanged. Example: (200, 100, 0) with (100, 100, 255) gives (150, 100, 127), because
        /// integer division drops the half.
        /// </summary>
        internal Bitmap ConvertImage(Image img, Color color2)
        {
            Bitmap img2 = new Bitmap(img);
            for (int x = 0; x < img2.Width; x++)
            {
                for (int y = 0; y < img2.Height - 1; y++)
                {
                    Color color1 = img2.GetPixel(x, y);

                    int red = (color1.R + color2.R) / 2;
                    int green = (color1.G + color2.G) / 2;
                    int blue = (color1.B + color2.B) / 2;

                    img2.SetPixel(x, y, Color.FromArgb(color1.A, red, green, blue));
                }
            }
            return img2;
        }

        /// <summary>
        /// Produces an editable copy. The copy from CreateClone gets a unique name, is unlocked and
        /// is marked Custom. Names are tried as "X (modified)", then "X (modified1)", "X
        /// (modified2)" and so on, until one is not in the registry.
        /// </summary>
        internal ScheduleTheme Clone()
        {
            ScheduleTheme newTheme = CreateClone();
            newTheme.Name = Name + " (modified)";
            int i = 1;
            while (_themes.Contains(newTheme.Name))
            {
                newTheme.Name = Name + " (modified" + i.ToString() + ")";
                i++;
            }
            newTheme._locked = false;
            newTheme.VisualStyle = VisualStyle.Custom;
            return newTheme;
        }

        private ScheduleTheme CreateClone()
        {
            // Starts from the default constructor's styles and replaces each one by name with the
            // result of Style.Clone on the matching style of this theme.
            ScheduleTheme theme = new ScheduleTheme();
            theme.VisualStyle = this.VisualStyle;
            theme.Name = this.Name;
            theme._locked = this._locked;
            foreach (C1.Framework.Style s in this)
            {
                theme.SetStyle(s.Clone(), s.Name);
            }
            // Scalar settings are copied field by field. Fonts and images are reference types, so
            // the copy shares the same Font and Image objects.
            theme._timeRulerMinutesFont = this.TimeRulerMinutesFont;
            theme._titleImage = this.TitleImage;
            theme._title = this.TitleText;
            theme._timeRulerFormat2 = this._timeRulerFormat2;
            theme._highlightDayStatus = this.HighlightDayStatus;
            theme._showMinuteLine = this.ShowMinuteLine;
            theme._showNavPanes = this.ShowNavigationPanels;
            theme._showButtons = this.ShowBrowseButtons;
            theme._roundButtons = this.RoundBrowseButtons;
            theme._showEndTimeMonthView = this.ShowEndTimeMonthView;
            theme._showTimeMonthView = this.ShowTimeMonthView;
            theme._appointmentCornerRadius = this.AppointmentCornerRadius;
            theme._showEndTimeWeekView = this.ShowEndTimeWeekView;
            theme._toolTipRoundedCorners = this.ToolTipRoundedCorners;
            theme._toolTipBackgroundGradient = this.ToolTipBackgroundGradient;
            theme._showTodayBorder = this.ShowTodayBorder;
            // The palette type is copied before Palette, so that the Palettes list used by the
            // CurrentPalette assignment below is built for the source's type.
            theme._paletteType = this.PaletteType;
            theme._showWeekTabs = this.ShowWeekTabs;
            theme._office2007GroupTabs = this.Office2007GroupTabs;
            theme.SymbolNext = this.SymbolNext;
            theme.SymbolPrevious = this.SymbolPrevious;
            theme.ImageNext = this.ImageNext;
            theme.ImagePrevious = this.ImagePrevious;
            // The Palette object is shared by reference and applied to the copy through the
            // setter's UpdatePalette. CurrentPalette then selects the matching predefined palette
            // from the copy's own Palettes list, if one exists.
            theme.Palette = this.Palette;
            theme.CurrentPalette = this.CurrentPalette;
            return theme;
        }

        #region Styles
        /// <summary>
        /// Each style property reads or writes the theme's named style slot through the indexer and
        /// SetStyle, using a fixed string key.
        /// </summary>
        internal Style Header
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

        internal Style Title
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

        internal Style Info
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

        internal Style Today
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

        internal Style CurrentTime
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

        internal Style CurrentTimeVertical
        {
            get
            {
                // Built on demand when the theme lacks it: a clone of CurrentTime with a different
                // single-edge border is stored, so later reads return that same style.
                if (!Contains("CurrentTimeVertical"))
                {
                    Style vertCurrTime = CurrentTime.Clone();
                    vertCurrTime.Border = new C1.Framework.Thickness(0, 0, 1, 0);
                    SetStyle(vertCurrTime, "CurrentTimeVertical");
                }
                return this["CurrentTimeVertical"];
            }
            set
            {
                SetStyle(value, "CurrentTimeVertical");
            }
        }

        internal Style TimeRuler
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
        internal Style TimeLine
        {
            get
            {
                // Same on-demand pattern, repeating the constructor's TimeLine settings on a clone
                // of TimeRuler. Unlike the constructor, it leaves the format as TimeRuler's.
                if (!Contains("TimeLine"))
                {
                    Style tl = TimeRuler.Clone();
                    tl.HorizontalAlignment = Alignment.Near;
                    tl.VerticalAlignment = Alignment.Near;
                    tl.BorderBrush = SystemBrushes.ControlDark;
                    tl.Border = new Thickness(1, 0, 0, 1);
                    tl.Padding = new Thickness(2, 10, 2, 12);
                    SetStyle(tl, "TimeLine");
                }
                return this["TimeLine"];
            }
            set
            {
                SetStyle(value, "TimeLine");
            }
        }
        internal Style TimeLineRuler
        {
            get
            {
                // Built from TimeLine, which is itself created on demand if missing, with a black
                // border.
                if (!Contains("TimeLineRuler"))
                {
                    Style tlr = TimeLine.Clone();
                    tlr.BorderColor = Color.Black;
                    SetStyle(tlr, "TimeLineRuler");
                }
                return this["TimeLineRuler"];
            }
            set
            {
                SetStyle(value, "TimeLineRuler");
            }
        }

        internal Style Appointment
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

        internal Style MonthDayHeader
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

        internal Style MonthDayHeaderSelected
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

        internal Style WeekDayHeader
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

        internal Style WeekDayHeaderSelected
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

        internal Style WeekTab
        {
            get
            {
                if (!Contains("WeekTab"))
                {
                    // Built on demand from DayViewDayName with an 8-point font in the same family
                    // and style, centered text, a horizontal gradient in place of a vertical one,
                    // and a border that is zero on one side. If DayViewDayName has a hot state,
                    // the hot state gets the same font, alignment and border with a vertical
                    // gradient.
                    Style style = DayViewDayName.Clone();
                    style.Font = new Font(style.Font.Name, 8, style.Font.Style);
                    style.HorizontalAlignment = Alignment.Center;
                    style.VerticalAlignment = Alignment.Center;
                    if (style.GradientMode == GradientMode.Vertical)
                        style.GradientMode = GradientMode.Horizontal;
                    style.Border = new Thickness(1, 1, 0, 1);
                    if (style.Hot != null)
                    {
                        style.Hot.Font = style.Font;
                        style.Hot.HorizontalAlignment = style.HorizontalAlignment;
                        style.Hot.VerticalAlignment = style.VerticalAlignment;
                        style.Hot.GradientMode = GradientMode.Vertical;
                        style.Hot.Border = style.Border;
                    }
                    SetStyle(style, "WeekTab");
                }
                return this["WeekTab"];
            }
            set
            {
                SetStyle(value, "WeekTab");
            }
        }

        internal Style NavigationPane
        {
            get
            {
                if (!Contains("NavigationPane"))
                {
                    // Built on demand from DayViewDayName with a full border. When there is no hot
                    // state, one is cloned; if that clone has no gradient, it is switched to
                    // vertical, and the three-stop blend is assigned to the pane style itself.
                    // Both Office factories overwrite these settings right after first access.
                    Style style = DayViewDayName.Clone();
                    style.Border = new Thickness(1);
                    if (style.Hot == null)
                    {
                        style.Hot = style.Clone();
                        if (style.Hot.GradientMode == GradientMode.None)
                        {
                            style.Hot.GradientMode = GradientMode.Vertical;
                            style.GradientBlend = new Blend(3);
                            style.GradientBlend.Positions = new float[] { 0, 0.5f, 1 };
                            style.GradientBlend.Factors = new float[] { 0.1f, 1f, 0.1f };
                        }
                    }
                    SetStyle(style, "NavigationPane");
                }
                return this["NavigationPane"];
            }
            set
            {
                SetStyle(value, "NavigationPane");
            }
        }

        internal Style DayViewHeader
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

        internal Style DayViewDayName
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

        internal Style DayViewHeaderSelected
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

        internal Style MonthViewGridHeader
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

        internal Style WorkHour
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

        internal Style FreeHour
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

        /// <summary>
        /// Tints a style's background toward a status color and installs a matching brush. The
        /// status color is the brush's BackColor for solid brushes and its ForeColor for patterned
        /// ones, and it is mixed 3:1 with style.BackColor. For example, channels of 240 and 40 give
        /// (720 + 40) * 0.25 = 190; the result is fully opaque.
        /// </summary>
        internal static void CombineBackground(Style style, C1.MisaVia.Status status, bool useBorderEdges)
        {
            Color clr;
            if (status.Brush.Style == C1.MisaVia.C1BrushStyleEnum.Solid)
            {
                clr = status.Brush.BackColor;
            }
            else
            {
                clr = status.Brush.ForeColor;
            }
            Color clr1 = style.BackColor;
            int r = (int)((clr1.R * 3 + clr.R) * 0.25);
            int g = (int)((clr1.G * 3 + clr.G) * 0.25);
            int b = (int)((clr1.B * 3 + clr.B) * 0.25);
            clr = Color.FromArgb(r, g, b);

            // Optionally, the bottom border edge is mixed 3:1 with the color already tinted above.
            // For example, an edge channel of 200 and a tinted 190 give 197.5, truncated to 197.
            if (useBorderEdges)
            {
                clr1 = style.BorderEdges.Bottom;
                r = (int)((clr1.R * 3 + clr.R) * 0.25);
                g = (int)((clr1.G * 3 + clr.G) * 0.25);
                b = (int)((clr1.B * 3 + clr.B) * 0.25);
                style.BorderEdges.Bottom = Color.FromArgb(r, g, b);
            }

            Brush brush;
            // Patterned statuses become a hatch brush that draws the tinted color over the style's
            // original background. Solid and any other brush style fall through to a solid brush
            // in the tinted color. The result replaces style.BackBrush, so the style is changed in
            // place.
            switch (status.Brush.Style)
            {
                case C1.MisaVia.C1BrushStyleEnum.BackwardDiagonal:
                    brush = new HatchBrush(HatchStyle.BackwardDiagonal, clr, style.BackColor);
                    break;
                case C1.MisaVia.C1BrushStyleEnum.Cross:
                    brush = new HatchBrush(HatchStyle.Cross, clr, style.BackColor);
                    break;
                case C1.MisaVia.C1BrushStyleEnum.DiagonalCross:
                    brush = new HatchBrush(HatchStyle.DiagonalCross, clr, style.BackColor);
                    break;
                case C1.MisaVia.C1BrushStyleEnum.ForwardDiagonal:
                    brush = new HatchBrush(HatchStyle.ForwardDiagonal, clr, style.BackColor);
                    break;
                case C1.MisaVia.C1BrushStyleEnum.Horizontal:
                    brush = new HatchBrush(HatchStyle.Horizontal, clr, style.BackColor);
                    break;
                case C1.MisaVia.C1BrushStyleEnum.Vertical:
                    brush = new HatchBrush(HatchStyle.Vertical, clr, style.BackColor);
                    break;
                case C1.MisaVia.C1BrushStyleEnum.Wave:
                    brush = new HatchBrush(HatchStyle.Wave, clr, style.BackColor);
                    break;
                case C1.MisaVia.C1BrushStyleEnum.ZigZag:
                    brush = new HatchBrush(HatchStyle.ZigZag, clr, style.BackColor);
                    break;
                default:
                    brush = new SolidBrush(clr);
                    break;
            }
            style.BackBrush = brush;
        }
    }
}
