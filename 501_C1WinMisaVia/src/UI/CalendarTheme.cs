/*
 * Defines the calendar theme: a named set of styles for days, headers and buttons, kept in one
 * static registry shared by every instance. Built-in themes come from static properties that start
 * from the system-colour defaults and change colours, fonts and padding. Custom themes come from
 * XML through LoadThemes or XmlDefinition, which reads the styles and then registers the theme by
 * name. GetTheme and Clone hand out copies made by CreateClone, so callers never receive the
 * registry's own instance. All reads and writes of the registry take a lock on its SyncRoot.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;

using C1.Framework;
using C1.Win.MisaVia.Localization;

namespace C1.Win.MisaVia.UI
{
	#region CalendarTheme
	[SmartAssembly.Attributes.DoNotObfuscateType]
	[TypeConverterAttribute("C1.Win.MisaVia.Design.BaseThemeConverter, C1.Win.MisaVia.4.Design")]
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	public class CalendarTheme : BaseTheme
	{
		#region construction
        // themes static list (by name)
        static ThemesCollection _themes;
		/// <summary>
		/// Set only while CreateClone fills in a copy; any AddTheme call reached for that copy
		/// during this time returns at once, so an unfinished copy never enters the registry.
		/// </summary>
		private bool _cloning;

        /// <summary>
        /// Creates the registry before any theme is built or looked up.
        /// </summary>
        static CalendarTheme()
		{
            _themes = new ThemesCollection();
        }

		internal CalendarTheme(
			VisualStyle style, Font font, Font headerFont,			// fonts
			Thickness padding,
			Brush brHeaderBack, Brush brHeaderFore, Brush brHeaderBorder,
			Brush brFore, Brush brTrailFore, Brush brBackSelected, Brush brForeSelected) // brushes
		{
			// The visual style is set first; every style below is built on top of it.
			SetVisualStyle(style);

			// by default Window uses Menu font
			font = font ?? SystemFonts.DefaultFont;
			// A null font falls back to the default system font and a null header font to the menu
			// font, so styles built from them never get a null font.
			headerFont = headerFont ?? SystemFonts.MenuFont;

			this.Common.Padding = padding;
			this.Common.BackBrush = SystemBrushes.Window;
			this.Common.ForeBrush = brFore;
            // frame
            this.Common.Border = new Thickness(1);
			this.Common.BorderBrush = brHeaderBorder; 


			// day settings
			this.Day = new Style();
			this.Day.Padding = new Thickness(4, 1);
			this.Day.HorizontalAlignment = this.Day.VerticalAlignment = Alignment.Center;
			this.Day.WordWrap = false;
			// brFore must be a SolidBrush (the SystemBrushes and Brushes members passed in here
			// are), otherwise this cast throws InvalidCastException.
			this.Day.ForeColor = ((SolidBrush)brFore).Color;
			this.Day.Font = font;
			this.Day.Format = "%d";

			// Each day variant is cloned from Day after Day is fully set up, so it keeps Day's
			// padding, centring, no-wrap, font and "%d" format and then changes only what differs.
			this.DayWeekend = this.Day.Clone();
			this.DayToday = this.Day.Clone();
			this.DayToday.Border = new Thickness(2, 1);
			this.DayToday.BorderColor = SystemColors.Highlight;
			this.DayToday.Padding = new Thickness(2, 1);
			this.DayTrail = this.Day.Clone();
			this.DayTrail.ForeBrush = brTrailFore;
			this.DaySelected = this.Day.Clone();
			this.DaySelected.BackBrush = brBackSelected;
			this.DaySelected.ForeBrush = brForeSelected;
			this.DayBold = this.Day.Clone();
			this.DayBold.Font = new Font(font, FontStyle.Bold);
			// Cloned from DayBold rather than Day, so selected bold days keep the bold font and
			// add only the selected background.
			this.DaySelectedBold = this.DayBold.Clone();
			this.DaySelectedBold.BackBrush = brBackSelected;

			// head
			this.DayHeader = this.Day.Clone();
			this.DayHeader.Format = "dd";
			this.DayHeader.Border = new Thickness(0, 0, 0, 1);
			this.DayHeader.BorderBrush = brHeaderBorder;

			this.Header = this.Day.Clone();
			this.Header.Font = headerFont;
			this.Header.Padding = new Thickness(2);
			this.Header.HorizontalAlignment = Alignment.Center;
			this.Header.VerticalAlignment = Alignment.Center;            
			this.Header.BackBrush = brHeaderBack;
			this.Header.ForeBrush = brHeaderFore;
			this.Header.Format = "MMMM yyy";

            // buttons
            this.Button = this.Header.Clone();
			this.Button.Padding = new Thickness(0);
			this.Button.BackColor = Color.Transparent;
			this.Button.Font = new Font("Webdings", 12);
		}

		/// <summary>
		/// The default theme uses only system colours and fonts; this is the System look before the
		/// extra hot-button settings the System property adds.
		/// </summary>
		internal CalendarTheme() : this
			(C1.Win.MisaVia.VisualStyle.System, SystemFonts.DefaultFont, SystemFonts.MenuFont, 
			 new C1.Framework.Thickness(1), // pretty similar to Explorer bar
			 SystemBrushes.Control, SystemBrushes.WindowText, SystemBrushes.ControlDark,	// headers
			 SystemBrushes.WindowText, SystemBrushes.GrayText, SystemBrushes.ControlLight, SystemBrushes.WindowText) // day styles
		{
		}

		/// <summary>
		/// First builds the full default style set, then lets the XML overwrite it. Because the
		/// XmlDefinition setter ends with OnThemeChanged, the new theme registers itself there.
		/// </summary>
		internal CalendarTheme(string xmlDefinition) : this()
		{
			this.XmlDefinition = xmlDefinition;
		}
        /// <summary>
        /// Loads themes from an XML file.
        /// </summary>
        /// <param name="fileName">The XML file name with themes description.</param>
        /// <returns>The number of the themes loaded.</returns>
        public static int LoadThemes(string fileName)
        {
            // Counts themes whose parsing did not throw; a theme that fails is skipped silently
            // and not counted. A failure in doc.Load is not caught and reaches the caller.
            int nThemes = 0;
            XmlDocument doc = new XmlDocument();
            doc.Load(fileName);

            // load and parse nodes
            XmlNodeList nl = doc.DocumentElement.SelectNodes("Theme");
            // no "Theme" elements - try to use the whole document
            if (nl.Count == 0)
            {
                // With no Theme child elements, the whole document is read as one theme. The
                // constructor registers it through the XmlDefinition setter, so only the count
                // needs updating here.
                try
                {
                    CalendarTheme theme = new CalendarTheme(doc.OuterXml);
                    nThemes++;
                }
                catch
                {
                    // performable
                }
            }

            // nl is empty when the branch above ran, so this loop does nothing in that case.
            foreach (XmlNode node in nl)
            {
                try
                {
                    // The constructor has already registered the theme through OnThemeChanged.
                    // This second AddTheme returns early when the stored entry equals it.
                    AddTheme(new CalendarTheme(node.OuterXml));
                    nThemes++;
                }
                catch
                {
                    // performable
                }
            }

            return nThemes;
        }
        #endregion

		#region public properties and methods
        /// <summary>
        /// Gets the themes collection.
        /// </summary>
        internal static ThemesCollection Themes
        {
            get { return _themes; }
        }

		/// <summary>
		/// Gets the instance of theme by name.
		/// </summary>
		/// <param name="name">The theme name.</param>
		/// <returns>CalendarTheme based on given name.</returns>
		internal static CalendarTheme GetTheme(string name)
		{
			// A registered theme of this name wins over the built-in names below. The caller
			// always gets a copy, so changing it leaves the registry entry unchanged.
			lock (_themes.SyncRoot)
			{
				if (_themes.Contains(name))
				{
					CalendarTheme theme = (CalendarTheme)_themes[name];
					return theme.CreateClone();
				}
			}

			// try to find in default style names
			CalendarTheme theme_d;
			switch (name)
			{
				case "System":
					theme_d = CalendarTheme.System;
					break;
				case "Office 2007 Blue":
					theme_d = CalendarTheme.Office2007Blue;
					break;
				case "Office 2007 Black":
					theme_d = CalendarTheme.Office2007Black;
					break;
				case "Office 2007 Silver":
					theme_d = CalendarTheme.Office2007Silver;
					break;

				case "Office 2010 Blue":
					theme_d = CalendarTheme.Office2010Blue;
					break;
				case "Office 2010 Black":
					theme_d = CalendarTheme.Office2010Black;
					break;
				case "Office 2010 Silver":
					theme_d = CalendarTheme.Office2010Silver;
					break;

				// An unknown name gives a default-looking theme with that name and the Custom
				// style. It is then copied like the built-in ones.
				default:
					theme_d = new CalendarTheme();
					theme_d.Name = name;
					theme_d.VisualStyle = VisualStyle.Custom;
					break;
			}

			return theme_d.CreateClone();
		}

		internal static CalendarTheme GetTheme(VisualStyle style)
		{
			// Maps the style to its default theme name and looks that name up, so a registered
			// theme with that name is returned in place of the built-in one.
			return GetTheme(DefaultThemeNames[style]);
		}

		#region predefined styles
		/// <summary>
		/// Gets the theme, default (non-XP visual styles).
		/// </summary>
		public static CalendarTheme System
		{
			get
			{
				// Each get builds a new instance. Locked is set before AddTheme, and because the
				// style is not Custom, AddTheme keeps any existing entry of the same name; in that
				// case this instance is returned without being stored.
				CalendarTheme theme = new CalendarTheme();
				// The hot (mouse-over) button style starts as a copy of Button, so only its
				// colours differ.
				theme.Button.Hot = theme.Button.Clone();
				theme.DaySelected.BackColor = theme.DaySelectedBold.BackColor = SystemColors.GradientActiveCaption;
				theme.Button.Hot.BackColor = SystemColors.Highlight;
				theme.Button.Hot.ForeColor = SystemColors.HighlightText;
				
				theme.Locked = true;
				AddTheme(theme);
				return theme;
			}
		}

		/// <summary>
		/// Gets the Office 2007 Blue theme.
		/// </summary>
		public static CalendarTheme Office2007Blue
		{
			get
			{
				CalendarTheme theme = new CalendarTheme(
					C1.Win.MisaVia.VisualStyle.Office2007Blue,
					new Font("Segoe UI", 8.25f),
					new Font("Segoe UI", 9.75f),
					new C1.Framework.Thickness(3), // object padding
					new SolidBrush(Color.FromArgb(189, 219, 255)),   // header background
					SystemBrushes.WindowText,       // header foreground
					new SolidBrush(Color.FromArgb(156, 199, 255)),    // header border
					SystemBrushes.WindowText,       // day foreground
					SystemBrushes.ControlLight,     // day trail foreground
					new SolidBrush(Color.FromArgb(251, 200, 79)),     // day selected background
					SystemBrushes.WindowText);      // day selected foreground

				// After the shared constructor setup, only the arrow-button colour and the today
				// border are changed from the defaults.
				theme.Button.ForeColor = Color.FromArgb(111, 157, 217);
				theme.DayToday.BorderColor = Color.FromArgb(187, 85, 3);

				theme.Locked = true;
				AddTheme(theme);
				return theme;
			}
		}

		/// <summary>
		/// Gets the Office 2007 Black theme.
		/// </summary>
		public static CalendarTheme Office2007Black
		{
			get
			{
				CalendarTheme theme = new CalendarTheme(
					C1.Win.MisaVia.VisualStyle.Office2007Black,
					new Font("Segoe UI", 8.25f),
					new Font("Segoe UI", 9.75f),
					new Thickness(3), // object padding
					new SolidBrush(Color.FromArgb(214, 215, 222)),   // header background
					SystemBrushes.WindowText,       // header foreground
					new SolidBrush(Color.FromArgb(148, 154, 165)),    // header border
					SystemBrushes.WindowText,       // day foreground
					SystemBrushes.ControlLight,     // day trail foreground
					new SolidBrush(Color.FromArgb(255, 203, 74)),     // day selected background
					SystemBrushes.WindowText);      // day selected foreground

				theme.Button.ForeColor = Color.FromArgb(148, 154, 165);
				theme.DayToday.BorderColor = Color.FromArgb(189, 85, 0);

				theme.Locked = true;
				AddTheme(theme);
				return theme;
			}
		}

		/// <summary>
		/// Gets the Office 2007 Silver theme.
		/// </summary>
		public static CalendarTheme Office2007Silver
		{
			get
			{
				CalendarTheme theme = new CalendarTheme(
					C1.Win.MisaVia.VisualStyle.Office2007Silver,
					new Font("Segoe UI", 8.25f),
					new Font("Segoe UI", 9.75f),
					new Thickness(3), // object padding
					new SolidBrush(Color.FromArgb(189, 219, 255)),   // header background
					SystemBrushes.WindowText,       // header foreground
					new SolidBrush(Color.FromArgb(107, 109, 140)),  // header border
					SystemBrushes.WindowText,       // day foreground
					SystemBrushes.ControlLight,     // day trail foreground
					new SolidBrush(Color.FromArgb(251, 200, 79)),   // day selected background
					SystemBrushes.WindowText);      // day selected foreground

				theme.Button.ForeColor = Color.FromArgb(165, 166, 189);
				theme.DayToday.BorderColor = Color.FromArgb(189, 85, 0);

				theme.Locked = true;
				AddTheme(theme);
				return theme;
			}
		}

        /// <summary>
        /// Gets the Office 2010 Blue theme.
        /// </summary>
        public static CalendarTheme Office2010Blue
        {
            get
            {
                CalendarTheme theme = new CalendarTheme(
                    C1.Win.MisaVia.VisualStyle.Office2010Blue,
                    new Font("Segoe UI", 8.25f),
                    new Font("Segoe UI", 9.75f),
                    new C1.Framework.Thickness(1), // object padding
                    Brushes.Transparent,
                    Brushes.Black,       // header foreground
                    new SolidBrush(Color.FromArgb(154, 198, 255)),    // header border
                    Brushes.Black,       // day foreground
                    new SolidBrush(Color.FromArgb(163, 171, 181)),     // day trail foreground
                    new SolidBrush(Color.FromArgb(169, 193, 222)),     // day selected background
                    Brushes.Black);      // day selected foreground

				// The Office 2010 themes pass a transparent header background. Instead they give
				// the whole control a vertical gradient from BackColor to BackColor2, with extra
				// day-header padding.
				theme.Common.BackColor = Color.FromArgb(207, 221, 238);
				theme.Common.BackColor2 = Color.FromArgb(196, 214, 233);
				theme.Common.GradientMode = GradientMode.Vertical;
				theme.DayHeader.Padding = new Thickness(2);
				theme.DayToday.BorderColor = Color.FromArgb(201, 92, 5);
				
                theme.Locked = true;
                AddTheme(theme);
                return theme;
            }
        }

        /// <summary>
        /// Gets the Office 2010 Black theme.
        /// </summary>
        public static CalendarTheme Office2010Black
        {
            get
            {
                CalendarTheme theme = new CalendarTheme(
                    C1.Win.MisaVia.VisualStyle.Office2010Black,
                    new Font("Segoe UI", 8.25f),
                    new Font("Segoe UI", 9.75f),
                    new C1.Framework.Thickness(1), // object padding
                    Brushes.Transparent,
                    Brushes.Black,       // header foreground
                    new SolidBrush(Color.FromArgb(145, 153, 164)),  // header border
                    Brushes.Black,       // day foreground
                    new SolidBrush(Color.FromArgb(163, 171, 181)),  // day trail foreground
                    new SolidBrush(Color.FromArgb(82, 82, 82)),     // day selected background
                    Brushes.Black);      // day selected foreground
			
				theme.Common.BackColor = Color.FromArgb(139, 139, 139);
				theme.Common.BackColor2 = Color.FromArgb(86, 86, 86);
				theme.Common.GradientMode = GradientMode.Vertical;
				theme.DayHeader.Padding = new Thickness(2);
				theme.DayToday.BorderColor = Color.FromArgb(201, 92, 5);
                theme.Locked = true;
                AddTheme(theme);
                return theme;
            }
        }

        /// <summary>
        /// Gets the Office 2010 Silver theme.
        /// </summary>
        public static CalendarTheme Office2010Silver
        {
            get
            {
                CalendarTheme theme = new CalendarTheme(
                    C1.Win.MisaVia.VisualStyle.Office2010Silver,
                    new Font("Segoe UI", 8.25f),
                    new Font("Segoe UI", 9.75f),
                    new C1.Framework.Thickness(1), // object padding
                    Brushes.Transparent,
                    Brushes.Black,       // header foreground
                    new SolidBrush(Color.FromArgb(228, 232, 237)),   // header border
                    Brushes.Black,       // day foreground
                    new SolidBrush(Color.FromArgb(163, 171, 181)),    // day trail foreground
                    new SolidBrush(Color.FromArgb(204, 210, 217)),   // day selected background
                    Brushes.Black);      // day selected foreground
				
				theme.Common.BackColor = Color.FromArgb(233, 237, 241);
				theme.Common.BackColor2 = Color.FromArgb(221, 225, 230);
				theme.Common.GradientMode = GradientMode.Vertical;
				theme.DayHeader.Padding = new Thickness(2);
				theme.DayToday.BorderColor = Color.FromArgb(201, 92, 5);
                
                theme.Locked = true;
                AddTheme(theme);
                return theme;
            }
        }
		#endregion

        /// <summary>
        /// Sets the current theme name.
        /// </summary>
        internal override void SetName(string newName)
        {
            // Renaming removes the entry by reference first, so the old name is freed. It then
            // registers again, and AddTheme may add a numeric suffix if the new name is taken.
            if (Name != newName)
            {
                // remove from collection by name
                lock (_themes.SyncRoot)
                {
                    _themes.Remove(this);
                }
                Name = newName;
                AddTheme(this);
            }
        }

        protected override string ComponentType
        {
            get { return "C1Calendar"; }
        }

        protected override void OnThemeChanged()
        {
			// Each change registers the theme again. AddTheme returns without adding a duplicate
			// when the stored entry under this name equals this theme or the style is not Custom.
			AddTheme(this);
            base.OnThemeChanged();
        }

        protected override void ReadCustomData(XmlNode node)
        {
            XmlNode childNode;

            // Element names must match those written by WriteCustomData, so a theme written to XML
            // can be read back.
            childNode = node.SelectSingleNode("ImageNext");
            if (childNode != null)
            {
                _nextImage = LoadImage(childNode);
            }

            childNode = node.SelectSingleNode("PrevImage");
            if (childNode != null)
            {
                _prevImage = LoadImage(childNode);
            }

            childNode = node.SelectSingleNode("PrevChar");
            if (childNode != null)
            {
                // Only the first character of the element text is kept.
                _prevChar = childNode.InnerText[0];
            }

            childNode = node.SelectSingleNode("NextChar");
            if (childNode != null)
            {
                _nextChar = childNode.InnerText[0];
            }

            childNode = node.SelectSingleNode("ToolTipRoundedCorners");
            if (childNode != null)
            {
                _toolTipRoundedCorners = Boolean.Parse(childNode.InnerText);
            }

            childNode = node.SelectSingleNode("ToolTipBackgroundGradient");
            if (childNode != null)
            {
                // The gradient is stored as its integer value and cast back to the enum.
                _toolTipBackgroundGradient = (C1.Win.SuperTooltip.BackgroundGradient)Int32.Parse(childNode.InnerText);
            }
        }

        protected override void WriteCustomData(XmlWriter writer)
        {
            // Images are written only when set. Characters and tooltip settings are always
            // written, with the invariant culture so the text parses the same on any machine.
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
            writer.WriteElementString("ToolTipRoundedCorners", ToolTipRoundedCorners.ToString(CultureInfo.InvariantCulture));
            writer.WriteElementString("ToolTipBackgroundGradient", ((int)ToolTipBackgroundGradient).ToString(CultureInfo.InvariantCulture));
        }
		#endregion

		#region Properties
		[Browsable(false)]
		[RefreshPropertiesAttribute(RefreshProperties.Repaint)]
		[C1Description("Theme.Definition", "The current theme definition.")]
		public string XmlDefinition
		{
			get
			{
				// Serialises the current theme with WriteXml into a string. Disposing the
				// StringWriter ends the write before the builder is read.
				StringBuilder sb = new StringBuilder();
				using (StringWriter sw = new StringWriter(sb))
				{
					WriteXml(new XmlTextWriter(sw));
				}
				return sb.ToString();
			}
			set
			{
				// this makes sure we will not corrupt current theme
				RemoveTheme(this);

				StringReader sr = new StringReader(value);
				XmlTextReader reader = new XmlTextReader(sr);
				// With no resolver, external entities or DTDs named in the XML are not fetched.
				reader.XmlResolver = null;
				ReadXml(reader);
				// Removes any entry registered under the newly read name, whichever instance it
				// is, so the re-registration below does not get a suffix.
				_themes.Remove(this.Name);
				// A loaded theme counts as Custom and unlocked unless its name matches a default
				// theme name. In that case it takes that visual style and stays locked.
				_themeStyle = VisualStyle.Custom;
				Locked = false;

				// update the style for not corrupting constants settings
				if (!string.IsNullOrEmpty(Name))
				{
					foreach (VisualStyle styleName in DefaultThemeNames.Keys)
					{
						if (this.Name == DefaultThemeNames[styleName])
						{
							this.VisualStyle = styleName;
							Locked = true;
							break;
						}
					}
				}
				// Registers the reloaded theme and notifies listeners.
				OnThemeChanged();
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override Font BaseFont
		{
			get { return base.BaseFont; }
			set
			{
				// The theme is notified and registered again after the base font changes.
				base.BaseFont = value;
				OnThemeChanged();
			}
		}
		#endregion

		#region protected methods
		/// <summary>
		/// The entry is removed by name, only where it is this theme: a copy that shares the name
		/// leaves the registered theme in place.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// The name is read before base.Dispose runs, while the theme is still intact.
			string name = this.Name;

			// dispose from manual calls
			lock (_themes.SyncRoot)
			{
				if (_themes.Contains(name) && ReferenceEquals(_themes[name], this))
					_themes.Remove(name);
			}
			base.Dispose(disposing);
		}
		#endregion

		#region private methods
		private static void AddTheme(CalendarTheme item)
		{
			// Copies that are still being built are never registered; Clone registers the finished
			// copy itself.
			if (item._cloning)
			{
				return;
			}

			string name = item.Name;
			lock (_themes.SyncRoot)
			{
				if (_themes.Contains(name))
				{
					// check for duplicates
					if (_themes[name].Equals(item)
						|| item._themeStyle != VisualStyle.Custom) 
					{
						return;
					}
					else
					{
						// Tries suffixes in order until one is free. For example, if "Mine" and
						// "Mine_1" are taken, the item is renamed to "Mine_2". The item itself is
						// renamed, so callers see the new name.
						int i = 1;
						while(_themes.Contains(item.Name))
						{
							item.Name = name + "_" + i.ToString();
							i++;
						}
					}
				}
				_themes.Add(item);
			}
		}

		static void RemoveTheme(CalendarTheme item)
		{
			lock (_themes.SyncRoot)
			{
				// Removes by instance. Its styles are then disposed outside the lock, so it must
				// not be drawn with until new styles are set.
				_themes.Remove(item);
			}
			item.DisposeStyles();
		}
		#endregion

		#region XML definition
		internal Style Day
		{
			get { return this["Day"]; }
			set { this.SetStyle(value, "Day"); }
		}

		internal Style DaySelected
		{
			get { return this["DaySelected"]; }
			set { this.SetStyle(value, "DaySelected"); }
		}

		internal Style DaySelectedBold
		{
			get { return this["DaySelectedBold"]; }
			set { this.SetStyle(value, "DaySelectedBold"); }
		}

		internal Style DayWeekend
		{
			get
			{
				// A theme read from XML without a DayWeekend style gets a copy of Day on first
				// access. Later changes to Day do not reach it.
				if (!Contains("DayWeekend"))
				{
					this.SetStyle(this.Day.Clone(), "DayWeekend");
				}
				return this["DayWeekend"];
			}
			set { this.SetStyle(value, "DayWeekend"); }
		}

		internal Style DayBold
		{
			get { return this["DayBold"]; }
			set { this.SetStyle(value, "DayBold"); }
		}

		internal Style DayTrail
		{
			get { return this["DayTrail"]; }
			set { this.SetStyle(value, "DayTrail"); }
		}

		internal Style DayHeader
		{
			get { return this["DayHeader"]; }
			set { this.SetStyle(value, "DayHeader"); }
		}

		internal Style DayToday
		{
			get { return this["DayToday"]; }
			set { this.SetStyle(value, "DayToday"); }
		}

		internal Style Header
		{
			get { return this["Header"]; }
			set { this.SetStyle(value, "Header"); }
		}
		#endregion

		#region Clone
		internal CalendarTheme Clone()
		{
			// Unlike CreateClone, the copy is made editable (Custom, unlocked) and registered. If
			// the original still holds the name, AddTheme renames the copy with a suffix unless
			// the stored entry equals it.
			CalendarTheme theme = this.CreateClone();
			theme._themeStyle = VisualStyle.Custom;
			theme._locked = false;
			AddTheme(theme);
			return theme;
		}

		private CalendarTheme CreateClone()
		{
			// The default constructor first builds a full style set. Each style in the source then
			// replaces its match by name, so styles the source lacks keep their default values.
			CalendarTheme theme = new CalendarTheme();
			theme._cloning = true;
			theme.VisualStyle = this.VisualStyle;
			theme.Name = this.Name;
			// The lock flag is copied straight into the field, not through Locked.
			theme._locked = _locked;
			foreach (Style item in this.Items)
			{
				theme.SetStyle(item.Clone(), item.Name);
			}
			theme._toolTipRoundedCorners = this.ToolTipRoundedCorners;
			theme._toolTipBackgroundGradient = this.ToolTipBackgroundGradient;
			theme.SymbolNext = this.SymbolNext;
			theme.SymbolPrevious = this.SymbolPrevious;
			theme.ImageNext = this.ImageNext;
			theme.ImagePrevious = this.ImagePrevious;
			// Cleared only after every member is copied, so the copy is not registered half-built.
			// The caller decides whether to register it.
			theme._cloning = false;
			return theme;
		}
		#endregion
    }
	#endregion
}
