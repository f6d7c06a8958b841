/*
 * Builds calendar themes and keeps a process-wide registry of them, keyed by name. A theme is a
 * named set of Style objects for day cells, the day header, the month header and the navigation
 * buttons. The main constructor sets up one base Day style and clones it, overriding a few
 * properties on each clone, so every later style starts from Day's settings. The built-in theme
 * properties each build a fresh locked instance and register it only if its name is still free.
 * GetTheme always hands out a copy with cloned styles, so the registered instance's styles stay as
 * they are. Themes move to and from XML through XmlDefinition and the
 * ReadCustomData/WriteCustomData hooks, and setting XmlDefinition re-registers the theme under the
 * name read from the XML.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;
using System.Collections.Generic;

using C1.Win.MisaVia.Localization;

using C1.Framework;
using C1.Win.C1SuperTooltip;

namespace C1.Win.MisaVia.UI
{
    /// <summary>
    /// Define modern style for using with <see cref="ICalendar"/>.
    /// </summary>
    /// <remarks>
    /// The CalendarTheme class is defined unique set of styles for ICalendar.
    /// Apply it to use modern styles of controlling.
    /// </remarks>
    [TypeConverter(typeof(C1.Win.MisaVia.Design.BaseThemeConverter))]
    public class CalendarTheme : BaseTheme
    {
        #region Static

        /// <summary>
        /// Registry shared by every instance and keyed by theme name; AddTheme, SetName, LoadThemes
        /// and the XmlDefinition setter change it.
        /// </summary>
        private static ThemeCollection _themes;

        static CalendarTheme()
        {
            _themes = new ThemeCollection();
        }

        #endregion

        #region Ctors

        /// <summary>
        /// brFore must be a SolidBrush, because Day's fore color is read from it through a cast
        /// that throws InvalidCastException for any other brush. Order matters here: each later
        /// style is cloned from Day, DayBold or Header after that style is configured. It therefore
        /// inherits padding, alignment, font and format unless they are overridden below.
        /// </summary>
        internal CalendarTheme(VisualStyle style, Font font, Font headerFont, Thickness padding, Brush brHeaderBack, Brush brHeaderFore, Brush brHeaderBorder,
            Brush brFore, Brush brTrailFore, Brush brBackSelected, Brush brForeSelected)
        {
            SetVisualStyle(style);

            // Null fonts fall back to system fonts, so Day.Font and Header.Font are not left null.
            font = font == null ? SystemFonts.DefaultFont : font;
            headerFont = headerFont == null ? SystemFonts.MenuFont : headerFont;
            
            Common.Padding = padding;

            Common.BackBrush = SystemBrushes.Window;
            Common.ForeBrush = brFore;
            Common.Border = new Thickness(1);
            Common.BorderBrush = brHeaderBorder;

            #region Day

            Day = new Style();
            Day.Padding = new Thickness(4, 1);
            Day.HorizontalAlignment = Day.VerticalAlignment = Alignment.Center;
            Day.WordWrap = false;
            Day.ForeColor = ((SolidBrush)brFore).Color;
            Day.Font = font;
            // "%d" is the lone custom day specifier: day 5 renders as "5", while the "dd" used by
            // DayHeader gives "05".
            Day.Format = "%d";

            // Weekend days start out identical to normal days.
            DayWeekend = Day.Clone();
      
            DayToday = Day.Clone();
            // Today keeps Day's look but gets a border in the system highlight color and smaller
            // padding.
            DayToday.Border = new Thickness(2, 1);
            DayToday.BorderColor = SystemColors.Highlight;
            DayToday.Padding = new Thickness(2, 1);
 
            DayTrail = Day.Clone();
            DayTrail.ForeBrush = brTrailFore;

            DaySelected = Day.Clone();
            DaySelected.BackBrush = brBackSelected;
            DaySelected.ForeBrush = brForeSelected;

            DayBold = Day.Clone();
            DayBold.Font = new Font(font, FontStyle.Bold);

            // Cloned from DayBold rather than Day, so it keeps the bold font and only swaps the
            // back brush; its fore color stays Day's, not brForeSelected.
            DaySelectedBold = DayBold.Clone();
            DaySelectedBold.BackBrush = brBackSelected;

            DayHeader = Day.Clone();
            DayHeader.Format = "dd";
            // Only the fourth side gets a one-pixel border, drawn in the header border brush.
            DayHeader.Border = new Thickness(0, 0, 0, 1);
            DayHeader.BorderBrush = brHeaderBorder;

            #endregion

            #region Header

            // The month header also starts from Day and then replaces font, padding, brushes and
            // format; "MMMM yyy" gives the full month name followed by the year.
            Header = Day.Clone();
            Header.Font = headerFont;
            Header.Padding = new Thickness(2);
            Header.HorizontalAlignment = Alignment.Center;
            Header.VerticalAlignment = Alignment.Center;
            Header.BackBrush = brHeaderBack;
            Header.ForeBrush = brHeaderFore;
            Header.Format = "MMMM yyy";

            // Cloned after Header is finished, so the button inherits the header brushes and
            // alignment, then drops padding, takes a transparent back color and a fixed 12-point
            // Webdings font.
            Button = Header.Clone();

            Button.Padding = new Thickness(0);

            Button.BackColor = Color.Transparent;
            Button.Font = new Font("Webdings", 12f);

            #endregion
        }

        /// <summary>
        /// Uses only system fonts and brushes with the System visual style; the System property,
        /// GetTheme's fallback and CreateClone all start from this.
        /// </summary>
        internal CalendarTheme() : 
            this(VisualStyle.System, SystemFonts.DefaultFont, SystemFonts.MenuFont, 
                    new Thickness(1), SystemBrushes.Control, SystemBrushes.WindowText, SystemBrushes.ControlDark,
                    SystemBrushes.WindowText, SystemBrushes.GrayText, SystemBrushes.ControlLight, SystemBrushes.WindowText)
        {
        }

        /// <summary>
        /// Starts from the default styles, then applies the XML; the setter also registers the
        /// theme.
        /// </summary>
        internal CalendarTheme(string xmlDefinition) : this()
        {
            this.XmlDefinition = xmlDefinition;
        }
        #endregion

        #region static library themes list

        /// <summary>
        /// Loads themes from the given file.
        /// </summary>
        /// <remarks>
        /// Accepts the xml files created in C1Calendar Theme Designer or from the C1Calendar's main window.
        /// </remarks>
        /// <param name="fileName">Path to theme xml to load.</param>
        /// <returns>The number of loaded themes.</returns>
        public static int LoadThemes(string fileName)
        {
            // Counts only themes whose definition was applied without an exception; a failing
            // theme is skipped by the empty catch and not counted. Errors loading the file itself
            // are not caught and reach the caller.
            int count = 0;

            XmlDocument doc = new XmlDocument();
            // A null resolver stops Load from fetching external entities or DTDs.
            doc.XmlResolver = null;
            doc.Load(fileName);

            // Looks for Theme children of the root; if there are none, the whole document is
            // treated as one theme definition.
            XmlNodeList nl = doc.DocumentElement.SelectNodes("Theme");
            if (nl.Count == 0)
            {
                try
                {
                    // The XmlDefinition setter registers the theme through OnThemeChanged, so this
                    // single theme reaches the registry even though nothing is added here.
                    CalendarTheme theme = new CalendarTheme();
                    theme.XmlDefinition = doc.OuterXml;
                    count++;
                }
                catch
                {
                }
            }
            else
            {
                foreach (XmlNode node in nl)
                {
                    try
                    {
                        CalendarTheme theme = new CalendarTheme();
                        theme.XmlDefinition = node.OuterXml;
                        // Replaces any theme already registered under the same name, so the last
                        // definition in the file wins; the lock keeps the check and the
                        // replacement together.
                        lock (_themes)
                        {
                            if (_themes.Contains(theme.Name))
                            {
                                _themes.Remove(theme.Name);
                            }
                            _themes.Add(theme);
                        }
                        count++;
                    }
                    catch
                    {
                    }
                }
            }

            return count;
        }

        /// <summary>
        /// Returns the shared registry itself, not a copy.
        /// </summary>
        internal static ThemeCollection Themes
        {
            get
            {
                return _themes;
            }
        }

        /// <summary>
        /// A registered name returns a clone of that theme. The built-in names otherwise build and
        /// register their theme through the static properties. Any other name yields a default
        /// theme renamed and marked Custom. A clone is returned in every branch.
        /// </summary>
        internal static CalendarTheme GetTheme(string name)
        {
            if (_themes.Contains(name))
            {
                return ((CalendarTheme)_themes[name]).CreateClone();
            }
            else
            {
                switch (name)
                {
                    case "System":
                        return System.CreateClone();
                    case "Office 2007 Blue":
                        return Office2007Blue.CreateClone();
                    case "Office 2007 Black":
                        return Office2007Black.CreateClone();
                    case "Office 2007 Silver":
                        return Office2007Silver.CreateClone();
                    case "Office 2010 Blue":
                        return Office2010Blue.CreateClone();
                    case "Office 2010 Black":
                        return Office2010Black.CreateClone();
                    case "Office 2010 Silver":
                        return Office2010Silver.CreateClone();
                    default:
                        {
                            CalendarTheme tmp = new CalendarTheme();
                            tmp.Name = name;
                            tmp.VisualStyle = VisualStyle.Custom;
                            return tmp.CreateClone();
                        }
                }
            }
        }

        /// <summary>
        /// Maps the style to its default theme name through DefaultThemeNames and resolves it by
        /// name.
        /// </summary>
        internal static CalendarTheme GetTheme(VisualStyle style)
        {
            return GetTheme(DefaultThemeNames[style]);
        }

        /// <summary>
        /// Returns Appearance settings for Microsoft Windows operating system.
        /// </summary>
        public static CalendarTheme System
        {
            get
            {
                // Each read builds a new instance; AddTheme registers it only while no theme of
                // its name exists, so later reads return objects other than the registered one.
                // Locked is set before registration.
                CalendarTheme theme = new CalendarTheme();
                // The hot state gets its own Style copy, so changing its colors leaves the normal
                // button style unchanged.
                theme.Button.Hot = theme.Button.Clone();
                theme.Button.Hot.BackColor = SystemColors.Highlight;
                theme.Button.Hot.ForeColor = SystemColors.HighlightText;
                theme.Locked = true;
                AddTheme(theme);
                return theme;
            }
        }

        /// <summary>
        /// Returns Appearance settings for Office 2007 (Blue) style.
        /// </summary>
        public static CalendarTheme Office2007Blue
        {
            get
            {
                // Same pattern as System: a new locked instance on each read, registered only
                // while the name is free. Brushes follow the constructor's order: header back,
                // header fore, header border, fore, trail fore, selected back, selected fore.
                CalendarTheme theme = new CalendarTheme(VisualStyle.Office2007Blue, new Font("Segoe UI", 8.25f), new Font("Segoe UI", 9.75f),
                    new Thickness(3), new SolidBrush(Color.FromArgb((byte)0xBD, (byte)0xDB, (byte)0xFF)), SystemBrushes.WindowText,
                    new SolidBrush(Color.FromArgb((byte)0x9C, (byte)0xC7, (byte)0xFF)), SystemBrushes.WindowText,
                    SystemBrushes.ControlLight, new SolidBrush(Color.FromArgb((byte)251, (byte)200, (byte)79)), SystemBrushes.WindowText);
                theme.Button.ForeColor = Color.FromArgb((byte)111, (byte)157, (byte)217);
                theme.DayToday.BorderColor = Color.FromArgb((byte)0xBB, (byte)0x55, 0x03);
                theme.Locked = true;

                AddTheme(theme);
                return theme;
            }
        }

        /// <summary>
        /// Returns Appearance settings for Office 2007 (Black) style.
        /// </summary>
        public static CalendarTheme Office2007Black
        {
            get
            {
                CalendarTheme theme = new CalendarTheme(VisualStyle.Office2007Black, new Font("Segoe UI", 8.25f), new Font("Segoe UI", 9.75f),
                    new Thickness(3), new SolidBrush(Color.FromArgb((byte)214, 215, 222)), SystemBrushes.WindowText,
                    new SolidBrush(Color.FromArgb((byte)148, (byte)154, (byte)165)), SystemBrushes.WindowText,
                    SystemBrushes.ControlLight, new SolidBrush(Color.FromArgb((byte)0xFF, (byte)0xCB, (byte)0x4A)), SystemBrushes.WindowText);
                theme.Button.ForeColor = Color.FromArgb((byte)148, (byte)154, (byte)165);
                theme.DayToday.BorderColor = Color.FromArgb((byte)0xBD, (byte)0x55, (byte)0x00);
                theme.Locked = true;

                AddTheme(theme);
                return theme;
            }
        }

        /// <summary>
        /// Returns Appearance settings for Office 2007 (Silver) style.
        /// </summary>
        public static CalendarTheme Office2007Silver
        {
            get
            {
                CalendarTheme theme = new CalendarTheme(VisualStyle.Office2007Silver, new Font("Segoe UI", 8.25f), new Font("Segoe UI", 9.75f),
                    new Thickness(3), new SolidBrush(Color.FromArgb((byte)189, 219, 255)), SystemBrushes.WindowText,
                    new SolidBrush(Color.FromArgb((byte)107, (byte)109, (byte)140)), SystemBrushes.WindowText,
                    SystemBrushes.ControlLight, new SolidBrush(Color.FromArgb((byte)251, (byte)200, (byte)79)), SystemBrushes.WindowText);
                theme.Button.ForeColor = Color.FromArgb((byte)165, (byte)166, (byte)189);
                theme.DayToday.BorderColor = Color.FromArgb((byte)0xBD, (byte)0x55, (byte)0x00);
                theme.Locked = true;

                AddTheme(theme);
                return theme;
            }
        }

        /// <summary>
        /// Returns Appearance settings for Office 2010 (Blue) style.
        /// </summary>
        public static CalendarTheme Office2010Blue
        {
            get
            {
                CalendarTheme theme = new CalendarTheme(VisualStyle.Office2010Blue, new Font("Segoe UI", 8.25f), new Font("Segoe UI", 9.75f),
                    new Thickness(1), Brushes.Transparent, Brushes.Black,
                    new SolidBrush(Color.FromArgb((byte)154, (byte)198, (byte)255)), Brushes.Black,
                    new SolidBrush(Color.FromArgb(163, 171, 181)), 
                    new SolidBrush(Color.FromArgb((byte)169, (byte)193, (byte)222)), Brushes.Black);
                // The 2010 themes replace the constructor's window background in Common with a
                // vertical two-color gradient between BackColor and BackColor2, and pass a
                // transparent header back brush.
                theme.Common.BackColor = Color.FromArgb((byte)207, (byte)221, (byte)238);
                theme.Common.BackColor2 = Color.FromArgb((byte)196, (byte)214, (byte)233);
                theme.Common.GradientMode = GradientMode.Vertical;

                // Day header padding becomes 2 on all sides instead of Day's (4, 1).
                theme.DayHeader.Padding = new Thickness(2);
                theme.DayToday.BorderColor = Color.FromArgb((byte)201, (byte)92, (byte)5);
                theme.Locked = true;

                AddTheme(theme);
                return theme;
            }
        }

        /// <summary>
        /// Returns Appearance settings for Office 2010 (Black) style.
        /// </summary>
        public static CalendarTheme Office2010Black
        {
            get
            {
                CalendarTheme theme = new CalendarTheme(VisualStyle.Office2010Black, new Font("Segoe UI", 8.25f), new Font("Segoe UI", 9.75f),
                    new Thickness(1), Brushes.Transparent, Brushes.Black,
                    new SolidBrush(Color.FromArgb((byte)145, (byte)153, (byte)164)), Brushes.Black,
                    new SolidBrush(Color.FromArgb(163, 171, 181)), 
                    new SolidBrush(Color.FromArgb(82, 82, 82)), Brushes.Black);
                theme.Common.BackColor = Color.FromArgb((byte)139, (byte)139, (byte)139);
                theme.Common.BackColor2 = Color.FromArgb((byte)86, (byte)86, (byte)86);
                theme.Common.GradientMode = GradientMode.Vertical;

                theme.DayHeader.Padding = new Thickness(2);
                theme.DayToday.BorderColor = Color.FromArgb((byte)201, (byte)92, (byte)5);
                theme.Locked = true;

                AddTheme(theme);
                return theme;
            }
        }

        /// <summary>
        /// Returns Appearance settings for Office 2010 (Silver) style.
        /// </summary>
        public static CalendarTheme Office2010Silver
        {
            get
            {
                CalendarTheme theme = new CalendarTheme(VisualStyle.Office2010Silver, new Font("Segoe UI", 8.25f), new Font("Segoe UI", 9.75f),
                    new Thickness(1), Brushes.Transparent, Brushes.Black,
                    new SolidBrush(Color.FromArgb((byte)228, (byte)232, (byte)237)), Brushes.Black,
                    new SolidBrush(Color.FromArgb(163, 171, 181)), 
                    new SolidBrush(Color.FromArgb((byte)204, (byte)210, (byte)217)), Brushes.Black);
                theme.Common.BackColor = Color.FromArgb((byte)233, (byte)237, (byte)241);
                theme.Common.BackColor2 = Color.FromArgb((byte)221, (byte)225, (byte)230);
                theme.Common.GradientMode = GradientMode.Vertical;

                theme.DayHeader.Padding = new Thickness(2);
                theme.DayToday.BorderColor = Color.FromArgb((byte)201, (byte)92, (byte)5);
                theme.Locked = true;

                AddTheme(theme);
                return theme;
            }
        }

        /// <summary>
        /// Re-keys this instance in the registry: it is removed, renamed and re-added inside one
        /// lock, so code that also locks the registry never sees a half-done change. An unchanged
        /// name does nothing.
        /// </summary>
        internal override void SetName(string newName)
        {
            if (this.Name != newName)
            {
                lock (_themes)
                {
                    if (_themes.Contains(this))
                    {
                        _themes.Remove(this);
                    }
                    this.Name = newName;
                    _themes.Add(this);
                }
            }
        }

        #endregion

        #region Theme implementation

        /// <summary>
        /// Gets the components type type which can use this theme.
        /// </summary>
        protected override string ComponentType
        {
            get { return "C1Calendar"; }
        }

        /// <summary>
        /// Perform some operations after theme changed.
        /// </summary>
        protected override void OnThemeChanged()
        {
            // Registers this theme if its name is free, before the base change handling runs.
            AddTheme(this);
            base.OnThemeChanged();
        }

        /// <summary>
        /// Occurs while reading additionaly serialization properties.
        /// </summary>
        /// <param name="node"><see cref="XmlNode"/> contains serialization information and return additional data serializer.</param>
        protected override void ReadCustomData(XmlNode node)
        {
            // Each element is read only when present, so missing elements keep their current
            // values. A present but empty element makes InnerText[0] throw
            // IndexOutOfRangeException, and bad text makes bool.Parse or Int32.Parse throw; none
            // of these is caught here.
            XmlNode ttn = node.SelectSingleNode("ImageNext");
            if (ttn != null)
                this._nextImage = LoadImage(ttn);
            ttn = node.SelectSingleNode("PrevImage");
            if (ttn != null)
                this._prevImage = LoadImage(ttn);
            ttn = node.SelectSingleNode("PrevChar");
            if (ttn != null)
                this._prevChar = ttn.InnerText[0];
            ttn = node.SelectSingleNode("NextChar");
            if (ttn != null)
                this._nextChar = ttn.InnerText[0];
            ttn = node.SelectSingleNode("ToolTipRoundedCorners");
            if (ttn != null)
                this._toolTipRoundedCorners = bool.Parse(ttn.InnerText);
            ttn = node.SelectSingleNode("ToolTipBackgroundGradient");
            if (ttn != null)
                this._toolTipBackgroundGradient = (BackgroundGradient)Int32.Parse(ttn.InnerText);
        }

        /// <summary>
        /// Provides additional data for serialization process.
        /// </summary>
        /// <param name="writer">The <see cref="XmlWriter"/> who named write the root element of theme.</param>
        protected override void WriteCustomData(XmlWriter writer)
        {
            // Images are written only when set, while both characters and both tooltip settings
            // are always written. The element names must stay equal to those ReadCustomData looks
            // for.
            if (this._nextImage != null)
                SaveImage(writer, "ImageNext", this._nextImage);
            if (this._prevImage != null)
                SaveImage(writer, "PrevImage", this._prevImage);
            // Invariant culture writes these values in a culture-independent form for the parsers
            // in ReadCustomData.
            writer.WriteElementString("PrevChar", this._prevChar.ToString(CultureInfo.InvariantCulture));
            writer.WriteElementString("NextChar", this._nextChar.ToString(CultureInfo.InvariantCulture));
            writer.WriteElementString("ToolTipRoundedCorners", this.ToolTipRoundedCorners.ToString(CultureInfo.InvariantCulture));
            writer.WriteElementString("ToolTipBackgroundGradient", ((int)this.ToolTipBackgroundGradient).ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Gets/Sets xml string which keeps the theme's definition (appearance).
        /// </summary>
        [Browsable(false)]
        [RefreshProperties(RefreshProperties.Repaint)]
        [C1Description("Theme.Definition", "The current theme definition.")]
        public string XmlDefinition
        {
            get
            {
                // Serializes the whole theme through WriteXml into a string.
                StringBuilder sb = new StringBuilder();
                using (StringWriter sw = new StringWriter(sb))
                {
                    XmlTextWriter xtw = new XmlTextWriter(sw);
                    this.WriteXml(xtw);
                }
                return sb.ToString();
            }
            set
            {
                // Removes the entry under the old name before reading, and again under the name
                // read from the XML. OnThemeChanged below then registers this instance under its
                // new name, replacing any other theme already registered there.
                if (_themes.Contains(this.Name))
                {
                    _themes.Remove(this.Name);
                }

                StringReader sr = new StringReader(value);
                XmlTextReader xtr = new XmlTextReader(sr);
                // Disables external resolution while reading the definition.
                xtr.XmlResolver = null;
                this.ReadXml(xtr); 

                if (_themes.Contains(this.Name))
                {
                    _themes.Remove(this.Name);
                }

                //reset visual style
                _themeStyle = VisualStyle.Custom;
                this.Locked = false;
                //for default themes lock them
                if (!string.IsNullOrEmpty(this.Name))
                {
                    // A theme read from XML stays unlocked and Custom unless its name equals one
                    // of the DefaultThemeNames values; in that case it takes that visual style and
                    // is locked.
                    foreach (VisualStyle vs in DefaultThemeNames.Keys)
                    {
                        if(Name == DefaultThemeNames[vs])
                        {
                            this.VisualStyle = vs;
                            this.Locked = true;
                            break;
                        }
                    }
                }
                // Registers the instance under its new name, then runs the base change handling.
                OnThemeChanged();
            }

        }

        /// <summary>
        /// Gets/Sets the base font of top-level elements.
        /// </summary>
        /// <remarks>New styles, which referenced to current <see cref="Font"/> of top-level element also will be changed.</remarks>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public override Font BaseFont
        {
            // Passes straight through to the base; the override only hides the property from the
            // property grid and designer serialization.
            get
            {
                return base.BaseFont;
            }
            set
            {
                base.BaseFont = value;
            }
        }

        /// <summary>
        /// Adds only when the name is free, so the first theme registered under a name stays until
        /// removed; LoadThemes and the XmlDefinition setter remove first when they need to replace
        /// it.
        /// </summary>
        static private void AddTheme(Theme item)
        {
            string name = item.Name;
            lock (_themes)
            {
                if (!_themes.Contains(name))
                    _themes.Add(item);
            }
        }
        #endregion
        
        #region theme parts

        #region Day

        internal Style Day
        {
            get
            {
                // Each style part is looked up by a fixed name through the indexer, and its setter
                // stores the value under that same name.
                return this["Day"];
            }
            set
            {
                SetStyle(value, "Day");
            }
        }

        internal Style DaySelected
        {
            get
            {
                return this["DaySelected"];
            }
            set
            {
                SetStyle(value, "DaySelected");
            }
        }

        internal Style DaySelectedBold
        {
            get
            {
                return this["DaySelectedBold"];
            }
            set
            {
                SetStyle(value, "DaySelectedBold");
            }
        }

        internal Style DayWeekend
        {
            get
            {
                // When absent, the style is created on demand from a clone of Day, so the getter
                // returns a style even if a theme has no weekend entry.
                if (!this.Contains("DayWeekend"))
                {
                    SetStyle(this.Day.Clone(), "DayWeekend");
                }
                return this["DayWeekend"];
            }
            set
            {
                SetStyle(value, "DayWeekend");
            }
        }

        internal Style DayBold
        {
            get
            {
                return this["DayBold"];
            }
            set
            {
                SetStyle(value, "DayBold");
            }
        }

        internal Style DayTrail
        {
            get
            {
                return this["DayTrail"];
            }
            set
            {
                SetStyle(value, "DayTrail");
            }
        }

        internal Style DayHeader
        {
            get
            {
                return this["DayHeader"];
            }
            set
            {
                SetStyle(value, "DayHeader");
            }
        }

        internal Style DayToday
        {
            get
            {
                return this["DayToday"];
            }
            set
            {
                SetStyle(value, "DayToday");
            }
        }
        #endregion
        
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

        #endregion

        /// <summary>
        /// Copies the theme under a name not yet registered and marks it Custom, keeping the lock
        /// flag from CreateClone. With "Blue (modified)" and "Blue (modified1)" taken, cnt goes
        /// from 1 to 2 and the result is "Blue (modified2)".
        /// </summary>
        internal CalendarTheme Clone()
        {
            CalendarTheme result = CreateClone();
            result.Name = this.Name + " (modified)";
            int cnt = 1;
            while (_themes.Contains(result.Name))
            {
                result.Name = this.Name + " (modified" + cnt.ToString() + ")";
                cnt++;
            }
            result._themeStyle = VisualStyle.Custom;
            return result;
        }

        /// <summary>
        /// Starts from a default theme and copies the style, name and lock flag. It then replaces
        /// each style with a clone of this theme's style of the same name, so edits to the result's
        /// styles leave this theme's styles untouched. Symbols, images and tooltip settings are
        /// assigned across as they are.
        /// </summary>
        private CalendarTheme CreateClone()
        {
            CalendarTheme result = new CalendarTheme();
            result.VisualStyle = this.VisualStyle;
            result.Name = this.Name;
            result._locked = this._locked;
            foreach (Style style in this.Items)
            {
                result.SetStyle(style.Clone(), style.Name);
            }
            result._toolTipRoundedCorners = this.ToolTipRoundedCorners;
            result._toolTipBackgroundGradient = this.ToolTipBackgroundGradient;
            result.SymbolNext = this.SymbolNext;
            result.SymbolPrevious = this.SymbolPrevious;
            result.ImageNext = this.ImageNext;
            result.ImagePrevious = this.ImagePrevious;
            return result;
        }
    }
}
