/*
 * Builds and manages the style themes of a calendar view: a provider holds a lazily built default
 * theme and a current theme, and the day and navigation-button theme classes expose named styles
 * inside a theme. EmptyTheme assembles a fresh theme from system colors and fonts on every read,
 * DefaultTheme caches one such theme, and CurrentTheme always stores a new CalendarTheme built
 * from whatever is assigned. Applying an external theme first pushes the control font into the
 * default theme, then lets each style read its values from a theme proxy by path, and finally
 * rebuilds the current theme from the updated default. Style defaults, serialization checks and
 * resets all resolve against the provider's default theme. Bulk operations clear FiresEvent,
 * update every member, restore it and raise one StyleChanged, which the provider turns into a
 * PropertyChanged for "Styles".
 */
namespace C1.Win.Calendar.UI
{
    using System;
    using System.ComponentModel;
    using System.Drawing;

    using C1.Win.C1Themes;
    using C1.Win.C1Themes.Shared;
    using C1.Win.Calendar.Localization;

    #region CalendarThemeProvider
    /// <summary>
    /// Owns the two themes a calendar view paints with and relays their style changes. Only the
    /// current theme has its StyleChanged subscribed; the default theme is the reference that
    /// styles compare with, reset to and fall back on.
    /// </summary>
    internal class CalendarThemeProvider
    {
        #region Constructor
        /// <summary>
        /// Starts with a freshly built empty theme as current theme and subscribes to it, so edits
        /// to its styles surface as a "Styles" property change. The default theme is not created
        /// here; DefaultTheme builds it on first read as a separate instance.
        /// </summary>
        public CalendarThemeProvider()
        {
            _theme = EmptyTheme;
            _theme.StyleChanged += OnStylesChanged;
        }
        #endregion

        #region Destructor
        /// <summary>
        /// Detaches the style-change handler before disposing the current theme, so the provider
        /// stops hearing from it. The default theme is not disposed here.
        /// </summary>
        public void Dispose()
        {
            if (_theme != null)
                _theme.StyleChanged -= OnStylesChanged;
            _theme.Dispose();
        }
        #endregion

        #region Public Members

        #region PropertyChanged
        /// <summary>
        /// Raised with the name "Styles" whenever the current theme reports a style change or a
        /// different theme is assigned to CurrentTheme.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged with this provider as sender; nothing happens when no handler is
        /// attached.
        /// </summary>
        protected void OnPropertyChanged(string name)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(name));
        }

        /// <summary>
        /// Handler on the current theme's StyleChanged; every style edit becomes a single "Styles"
        /// notification, so listeners need not know which style changed.
        /// </summary>
        private void OnStylesChanged(object sender, EventArgs e)
        {
            OnPropertyChanged("Styles");
        }
        #endregion

        #region ControlFont
        /// <summary>
        /// Font of the calendar control, pushed into both themes when changed. It stays null until
        /// a value is assigned, and ApplyTheme passes it to the default theme as it is.
        /// </summary>
        public virtual Font ControlFont
        {
            get { return _controlFont; }
            set
            {
                // Assigning the value already held skips the work, so the themes are not
                // rewritten.
                if (_controlFont != value)
                {
                    _controlFont = value;
                    // First default theme and only then current
                    DefaultTheme.SetFont(_controlFont);
                    // Reading DefaultTheme on the line above may create it, so the default theme
                    // exists and carries the font before the current theme is updated.
                    CurrentTheme.SetFont(_controlFont);
                }
            }
        }
        #endregion

        #region EmptyThemes
        /// <summary>
        /// Gets empty themes
        /// </summary>
        public CalendarTheme EmptyTheme
        {
            // Every read builds a brand-new theme with new style objects and new Font instances,
            // so callers never share state through this property. DefaultTheme caches one result,
            // while the constructor and the null branch of CurrentTheme each take another. Values
            // come from SystemColors and SystemFonts at the moment of the call, so a later change
            // of desktop settings only shows in themes built afterwards.
            get
            {
                // The theme is bound to this provider so its styles can resolve their defaults
                // through it.
                CalendarTheme theme = new CalendarTheme(this);

                // Control-wide style: window background, a border of width 1 in the active-border
                // color, centered content and no background image.
                theme.Common = new CommonStyle("Common")
                           {
                               BackColor = SystemColors.Window,
                               Border = 1,
                               BorderColor = SystemColors.ActiveBorder,
                               HorizontalAlignment = C1.Framework.Alignment.Center,
                               VerticalAlignment = C1.Framework.Alignment.Center,
                               Font = SystemFonts.DefaultFont,
                               BackImage = null,
                               BackImageAlignment = C1.Framework.ImageAlignment.LeftTop,
                               BackImageScaling = C1.Framework.ImageScaling.Clip
                           };

                // Bolded is the only day style whose font differs, a bold variant of the default
                // system font. DayTheme.SetFont and DayStyle.ApplyTheme keep that difference by
                // building a bold copy of whatever font they assign.
                theme.Day.Bolded = new DayStyle("Bolded")
                                {
                                    BackColor = Color.Transparent,
                                    Border = 0,
                                    BorderColor = Color.Transparent,
                                    HorizontalAlignment = C1.Framework.Alignment.Center,
                                    VerticalAlignment = C1.Framework.Alignment.Center,
                                    Font = new Font(SystemFonts.DefaultFont, FontStyle.Bold),
                                    ForeColor = SystemColors.WindowText,
                                    Margins = C1.Framework.Thickness.Empty,
                                    Padding = new C1.Framework.Thickness(0, 2, 1, 2)
                                };
                // Disabled and Trail days use the gray-text color to set them apart from other
                // days; otherwise they match Ordinary.
                theme.Day.Disabled = new DayStyle("Disabled")
                                {
                                    BackColor = Color.Transparent,
                                    Border = 0,
                                    BorderColor = Color.Transparent,
                                    HorizontalAlignment = C1.Framework.Alignment.Center,
                                    VerticalAlignment = C1.Framework.Alignment.Center,
                                    Font = SystemFonts.DefaultFont,
                                    ForeColor = SystemColors.GrayText,
                                    Margins = C1.Framework.Thickness.Empty,
                                    Padding = new C1.Framework.Thickness(0, 2, 1, 2)
                                };
                // All day styles share a transparent background, centered alignment, empty margins
                // and the same padding, so they differ only in font, colors and border.
                theme.Day.Ordinary = new DayStyle("Ordinary")
                                {
                                    BackColor = Color.Transparent,
                                    Border = 0,
                                    BorderColor = Color.Transparent,
                                    HorizontalAlignment = C1.Framework.Alignment.Center,
                                    VerticalAlignment = C1.Framework.Alignment.Center,
                                    Font = SystemFonts.DefaultFont,
                                    ForeColor = SystemColors.WindowText,
                                    Margins = C1.Framework.Thickness.Empty,
                                    Padding = new C1.Framework.Thickness(0, 2, 1, 2)
                                };
                // Weekend starts identical to Ordinary; as its own style it can be restyled
                // without touching other days.
                theme.Day.Weekend = new DayStyle("Weekend")
                                {
                                    BackColor = Color.Transparent,
                                    Border = 0,
                                    BorderColor = Color.Transparent,
                                    HorizontalAlignment = C1.Framework.Alignment.Center,
                                    VerticalAlignment = C1.Framework.Alignment.Center,
                                    Font = SystemFonts.DefaultFont,
                                    ForeColor = SystemColors.WindowText,
                                    Margins = C1.Framework.Thickness.Empty,
                                    Padding = new C1.Framework.Thickness(0, 2, 1, 2)
                                };
                // Selected days use the system highlight pair: the fill in Highlight and the text
                // in HighlightText.
                theme.Day.Selected = new DayStyle("Selected")
                                {
                                    BackColor = SystemColors.Highlight,
                                    Border = 0,
                                    BorderColor = Color.Transparent,
                                    HorizontalAlignment = C1.Framework.Alignment.Center,
                                    VerticalAlignment = C1.Framework.Alignment.Center,
                                    Font = SystemFonts.DefaultFont,
                                    ForeColor = SystemColors.HighlightText,
                                    Margins = C1.Framework.Thickness.Empty,
                                    Padding = new C1.Framework.Thickness(0, 2, 1, 2)
                                };
                // Today is marked by a border of width 1 in the HotTrack color instead of a
                // different fill or text color.
                theme.Day.Today = new DayStyle("Today")
                                {
                                    BackColor = Color.Transparent,
                                    Border = 1,
                                    BorderColor = SystemColors.HotTrack,
                                    HorizontalAlignment = C1.Framework.Alignment.Center,
                                    VerticalAlignment = C1.Framework.Alignment.Center,
                                    Font = SystemFonts.DefaultFont,
                                    ForeColor = SystemColors.WindowText,
                                    Margins = C1.Framework.Thickness.Empty,
                                    Padding = new C1.Framework.Thickness(0, 2, 1, 2)
                                };
                // Trail uses gray text like Disabled; its name is one of the seven that
                // DayStyle.DefaultStyle recognises.
                theme.Day.Trail = new DayStyle("Trail")
                                {
                                    BackColor = Color.Transparent,
                                    Border = 0,
                                    BorderColor = Color.Transparent,
                                    HorizontalAlignment = C1.Framework.Alignment.Center,
                                    VerticalAlignment = C1.Framework.Alignment.Center,
                                    Font = SystemFonts.DefaultFont,
                                    ForeColor = SystemColors.GrayText,
                                    Margins = C1.Framework.Thickness.Empty,
                                    Padding = new C1.Framework.Thickness(0, 2, 1, 2)
                                };

                // No arrow images by default, so ShouldSerializeImageArrowNext and
                // ShouldSerializeImageArrowPrevious report true for any non-null image assigned
                // later.
                theme.NavigationButtons.ImageArrowNext = null;
                theme.NavigationButtons.ImageArrowPrevious = null;
                // Next-arrow style with a Hot sub-style, named with the parent name as prefix,
                // whose only color difference is a Highlight fore color.
                theme.NavigationButtons.ArrowNext = new ArrowStyle("ArrowNext")
                                                     {
                                                         BackColor = Color.Transparent,
                                                         Border = 0,
                                                         BorderColor = Color.Transparent,
                                                         HorizontalAlignment = C1.Framework.Alignment.Center,
                                                         VerticalAlignment = C1.Framework.Alignment.Center,
                                                         ForeColor = SystemColors.WindowText,
                                                         BackImage = null,
                                                         BackImageAlignment = C1.Framework.ImageAlignment.LeftTop,
                                                         BackImageScaling = C1.Framework.ImageScaling.Clip,
                                                         Margins = C1.Framework.Thickness.Empty,
                                                         Padding = new C1.Framework.Thickness(2),
                                                         Hot = new BaseArrowStyle("ArrowNext\\Hot")
                                                               {
                                                                   BackColor = Color.Transparent,
                                                                   Border = 0,
                                                                   BorderColor = Color.Transparent,
                                                                   HorizontalAlignment = C1.Framework.Alignment.Center,
                                                                   VerticalAlignment = C1.Framework.Alignment.Center,
                                                                   ForeColor = SystemColors.Highlight,
                                                                   BackImage = null,
                                                                   Margins = C1.Framework.Thickness.Empty,
                                                                   Padding = new C1.Framework.Thickness(2),
                                                                   BackImageAlignment = C1.Framework.ImageAlignment.LeftTop,
                                                                   BackImageScaling = C1.Framework.ImageScaling.Clip
                                                               }};
                // Mirrors ArrowNext value for value, under the ArrowPrevious names.
                theme.NavigationButtons.ArrowPrevious = new ArrowStyle("ArrowPrevious")
                                                         {
                                                             BackColor = Color.Transparent,
                                                             Border = 0,
                                                             BorderColor = Color.Transparent,
                                                             HorizontalAlignment = C1.Framework.Alignment.Center,
                                                             VerticalAlignment = C1.Framework.Alignment.Center,
                                                             ForeColor = SystemColors.WindowText,
                                                             BackImage = null,
                                                             BackImageAlignment = C1.Framework.ImageAlignment.LeftTop,
                                                             BackImageScaling = C1.Framework.ImageScaling.Clip,
                                                             Margins = C1.Framework.Thickness.Empty,
                                                             Padding = new C1.Framework.Thickness(2),
                                                             Hot = new BaseArrowStyle("ArrowPrevious\\Hot")
                                                                   {
                                                                       BackColor = Color.Transparent,
                                                                       Border = 0,
                                                                       BorderColor = Color.Transparent,
                                                                       HorizontalAlignment = C1.Framework.Alignment.Center,
                                                                       VerticalAlignment = C1.Framework.Alignment.Center,
                                                                       ForeColor = SystemColors.Highlight,
                                                                       BackImage = null,
                                                                       Margins = C1.Framework.Thickness.Empty,
                                                                       Padding = new C1.Framework.Thickness(2),
                                                                       BackImageAlignment = C1.Framework.ImageAlignment.LeftTop,
                                                                       BackImageScaling = C1.Framework.ImageScaling.Clip
                                                                   }};

                // Day-of-week header with a border of width 1 in WindowText; its padding differs
                // from the weekend header's.
                theme.Titles.Day = new DayTitleStyle("Day")
                                {
                                    BackColor = Color.Transparent,
                                    Border = 1,
                                    BorderColor = SystemColors.WindowText,
                                    HorizontalAlignment = C1.Framework.Alignment.Center,
                                    VerticalAlignment = C1.Framework.Alignment.Center,
                                    Font = SystemFonts.DefaultFont,
                                    ForeColor = SystemColors.WindowText,
                                    Margins = C1.Framework.Thickness.Empty,
                                    Padding = new C1.Framework.Thickness(2, 2, 3, 2),
                                    BackImage = null,
                                    BackImageAlignment = C1.Framework.ImageAlignment.LeftTop,
                                    BackImageScaling = C1.Framework.ImageScaling.Clip
                                };
                // Weekend header matches the Day header except for its padding, which equals the
                // padding of the day cells.
                theme.Titles.Weekend = new DayTitleStyle("Weekend")
                                {
                                    BackColor = Color.Transparent,
                                    Border = 1,
                                    BorderColor = SystemColors.WindowText,
                                    HorizontalAlignment = C1.Framework.Alignment.Center,
                                    VerticalAlignment = C1.Framework.Alignment.Center,
                                    Font = SystemFonts.DefaultFont,
                                    ForeColor = SystemColors.WindowText,
                                    Margins = C1.Framework.Thickness.Empty,
                                    Padding = new C1.Framework.Thickness(0, 2, 1, 2),
                                    BackImage = null,
                                    BackImageAlignment = C1.Framework.ImageAlignment.LeftTop,
                                    BackImageScaling = C1.Framework.ImageScaling.Clip
                                };
                // Week numbers get their own font: the system default family and style at size 6,
                // in points, the unit this Font constructor uses.
                var weekfont = new Font(SystemFonts.DefaultFont.FontFamily, 6, SystemFonts.DefaultFont.Style);
                // Week title style is the only title that uses the 6-point font built above.
                theme.Titles.Week = new WeekTitleStyle("Week")
                                {
                                    BackColor = Color.Transparent,
                                    Border = 1,
                                    BorderColor = SystemColors.WindowText,
                                    HorizontalAlignment = C1.Framework.Alignment.Center,
                                    VerticalAlignment = C1.Framework.Alignment.Center,
                                    Font = weekfont,
                                    Margins = C1.Framework.Thickness.Empty,
                                    Padding = new C1.Framework.Thickness(3, 3, 6, 3),
                                    ForeColor = SystemColors.WindowText
                                };
                // Month caption style; StringTrimming.None requests no trimming of the caption
                // text.
                theme.Titles.Month = new MonthTitleStyle("Month")
                                {
                                    BackColor = Color.Transparent,
                                    Border = 0,
                                    BorderColor = Color.Transparent,
                                    HorizontalAlignment = C1.Framework.Alignment.Center,
                                    VerticalAlignment = C1.Framework.Alignment.Center,
                                    Font = SystemFonts.DefaultFont,
                                    ForeColor = SystemColors.WindowText,
                                    Margins = C1.Framework.Thickness.Empty,
                                    Padding = new C1.Framework.Thickness(1, 0),
                                    Trimming = StringTrimming.None,
                                    BackImage = null,
                                    BackImageAlignment = C1.Framework.ImageAlignment.LeftTop,
                                    BackImageScaling = C1.Framework.ImageScaling.Clip
                                };
                // Caption for today's date, named TodayCaption but stored under Titles.Today; it
                // is the only title style with empty padding.
                theme.Titles.Today = new TodayCaptionStyle("TodayCaption")
                                {
                                    BackColor = Color.Transparent,
                                    Border = 0,
                                    BorderColor = Color.Transparent,
                                    HorizontalAlignment = C1.Framework.Alignment.Center,
                                    VerticalAlignment = C1.Framework.Alignment.Center,
                                    Font = SystemFonts.DefaultFont,
                                    ForeColor = SystemColors.WindowText,
                                    Margins = C1.Framework.Thickness.Empty,
                                    Padding = C1.Framework.Thickness.Empty,
                                };

                // Button colors are given as a plain framework Style with Hot and HotPressed
                // sub-styles, wrapped in ButtonStyle. Unlike most other styles here, its text
                // color is fixed to black rather than taken from system colors.
                theme.Button = new ButtonStyle(
                    new C1.Framework.Style()
                    {
                        BackColor = SystemColors.Control,
                        ForeColor = Color.Black,
                        BorderColor = Color.Black,
                        Hot = new C1.Framework.Style()
                        {
                            BackColor = SystemColors.ButtonHighlight,
                            ForeColor = Color.Black,
                            BorderColor = SystemColors.Highlight,
                        },
                        HotPressed = new C1.Framework.Style()
                        {
                            BackColor = SystemColors.ControlDark,
                            ForeColor = Color.Black,
                            BorderColor = SystemColors.Highlight
                        }
                    }
               );

                // Text box style follows the same pattern, with a Hot state that repeats the
                // normal colors, so the Hot state looks the same as the normal one.
                theme.TextBox = new TextBoxStyle(
                    new C1.Framework.Style()
                    {
                        BackColor = Color.White,
                        ForeColor = Color.Black,
                        BorderColor = Color.Black,
                        Hot = new C1.Framework.Style()
                        {
                            BackColor = Color.White,
                            ForeColor = Color.Black,
                            BorderColor = Color.Black,
                        }
                    }
                );
                return theme;
            }
        }
        #endregion

        #region DefaultTheme
        /// <summary>Gets or sets default theme of the CalendarView.</summary>
        public CalendarTheme DefaultTheme
        {
            // Built once on first read and kept until CurrentTheme is set to null, which replaces
            // it with a new empty theme. The provider never subscribes to its StyleChanged, so
            // edits made to it raise no PropertyChanged on their own.
            get
            {
                if (_defaultTheme == null)
                    _defaultTheme = EmptyTheme;
                return _defaultTheme;
            }
        }
        #endregion

        #region CurrentTheme
        /// <summary>Get or sets current theme of the CalendarView.</summary>
        public CalendarTheme CurrentTheme
        {
            // Never the instance that was assigned, since the setter stores a new theme built from
            // it.
            get { return _theme; }
            set
            {
                // Null means reset: the cached default is replaced by a new EmptyTheme, and the
                // current theme is rebuilt from it unless it already reports itself as default.
                if (value == null)
                {
                    _defaultTheme = EmptyTheme;
                    // IsDefault is evaluated on the old current theme, so a current theme that
                    // already matches the defaults is kept and no notification is raised.
                    // Assigning DefaultTheme re-enters this setter through the non-null branch.
                    if (!CurrentTheme.IsDefault)
                        CurrentTheme = DefaultTheme;
                    return;
                }
                // Only a different reference triggers work: reassigning the object the getter
                // returned does nothing, while assigning DefaultTheme always rebuilds because
                // _theme is never the cached default instance.
                if (_theme != value)
                {
                    // The old theme is unhooked first so its later edits no longer produce
                    // notifications.
                    if (_theme != null)
                        _theme.StyleChanged -= OnStylesChanged;
                    // A new CalendarTheme is constructed from value and this provider, so the
                    // subscribed object is never the caller's own instance.
                    _theme = new CalendarTheme(value, this);
                    _theme.StyleChanged += OnStylesChanged;
                    OnPropertyChanged("Styles");
                }
            }
        }
        #endregion

        #region ApplyTheme
        /// <summary>
        /// Applies an external theme object, or resets to the built-in look when given null. The
        /// external theme changes the cached default theme itself, and the current theme is rebuilt
        /// from it, so later resets and IsDefault checks measure against the applied theme rather
        /// than the system-color one.
        /// </summary>
        public void ApplyTheme(object newTheme)
        {
            if (newTheme == null)
                CurrentTheme = null;
            else
            {
                // The style classes query the theme object through this proxy by path.
                C1ThemeProxy tp = new C1ThemeProxy(newTheme);
                // The control font goes into the default theme before the proxy is applied. When
                // the default theme's day styles apply the proxy, their DefaultStyle resolves to
                // the default theme's own styles, so the font set here is the fallback handed to
                // GetThemedFont.
                DefaultTheme.SetFont(ControlFont);
                DefaultTheme.ApplyTheme(tp);
                // Rebuilds the current theme from the updated default and raises "Styles"; any
                // edits made to the old current theme are dropped with it.
                CurrentTheme = DefaultTheme;
            }
        }
        #endregion

        #endregion

        #region Private Members

        /// <summary>
        /// Lazily created reference theme, never subscribed to; read it through DefaultTheme so it
        /// exists.
        /// </summary>
        private CalendarTheme _defaultTheme;
        /// <summary>
        /// Theme in use; it stays subscribed to OnStylesChanged while held, until Dispose.
        /// </summary>
        private CalendarTheme _theme;
        /// <summary>
        /// Null until ControlFont is first assigned.
        /// </summary>
        private Font _controlFont;

        #endregion
    }
    #endregion

    #region DayTheme
    #region DayTheme
    /// <summary>
    /// Define styles for day elements.
    /// </summary>
    public class DayTheme : BaseTheme
    {
        /// <summary>
        /// Names the theme DayTheme; the prototype constructors pass their arguments to the base
        /// class and set nothing here.
        /// </summary>
        public DayTheme() 
        {
            Name = "DayTheme";
        }
        public DayTheme(DayTheme prototype)
            :base(prototype)
        {
        }

        /// <summary>
        /// Passes the provider on with the prototype; each style getter below copies this theme's
        /// CalendarThemeProvider into the DayStyle it returns.
        /// </summary>
        internal DayTheme(DayTheme prototype, CalendarThemeProvider provider)
            : base(prototype, provider)
        {
        }

        #region Public Members
        /// <summary>
        /// Gets or sets ordinary day style.
        /// </summary>
        [C1Description("DayTheme.Ordinary", "Gets or sets Ordinary day style.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public DayStyle Ordinary
        {
            // Each read wraps the style stored under the key Ordinary in a new DayStyle and
            // attaches this theme's provider, which DefaultStyle needs; the wrapper itself is not
            // cached.
            get { return new DayStyle(GetStyle("Ordinary")) { CalendarThemeProvider = CalendarThemeProvider }; }
            // Stores the assigned style's underlying framework Style under the same key; value
            // must not be null because its Style is read.
            set { SetStyle(value.Style, "Ordinary"); }
        }
        /// <summary>
        /// True when Ordinary differs from the default theme's Ordinary in any field
        /// DayStyle.IsDefault checks.
        /// </summary>
        internal bool ShouldSerializeOrdinary()
        {
            return !Ordinary.IsDefault;
        }
        /// <summary>
        /// Delegates to the style's own Reset through a fresh wrapper.
        /// </summary>
        internal void ResetOrdinary()
        {
            Ordinary.Reset();
        }


        /// <summary>
        /// Gets or sets trail day style.
        /// </summary>
        [C1Description("DayTheme.Trail", "Gets or sets Trail day style.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public DayStyle Trail
        {
            // Same wrap-on-read pattern as Ordinary, under the key Trail.
            get { return new DayStyle(GetStyle("Trail")) { CalendarThemeProvider = CalendarThemeProvider }; }
            set { SetStyle(value.Style, "Trail"); }
        }
        /// <summary>
        /// Serialized only when Trail differs from its default-theme counterpart.
        /// </summary>
        internal bool ShouldSerializeTrail()
        {
            return !Trail.IsDefault;
        }
        internal void ResetTrail()
        {
            Trail.Reset();
        }

        /// <summary>
        /// Gets or sets selected day style.
        /// </summary>
        [C1Description("DayTheme.Selected", "Gets or sets selected day style.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public DayStyle Selected
        {
            // Same wrap-on-read pattern, under the key Selected.
            get { return new DayStyle(GetStyle("Selected")) { CalendarThemeProvider = CalendarThemeProvider }; }
            set { SetStyle(value.Style, "Selected"); }
        }
        internal bool ShouldSerializeSelected()
        {
            return !Selected.IsDefault;
        }
        internal void ResetSelected()
        {
            Selected.Reset();
        }

        /// <summary>
        /// Gets or sets bolded day style.
        /// </summary>
        [C1Description("DayTheme.Bolded", "Gets or sets bolded day style.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public DayStyle Bolded
        {
            // Same wrap-on-read pattern, under the key Bolded.
            get { return new DayStyle(GetStyle("Bolded")) { CalendarThemeProvider = CalendarThemeProvider }; }
            set { SetStyle(value.Style, "Bolded"); }
        }
        internal bool ShouldSerializeBolded()
        {
            return !Bolded.IsDefault;
        }
        internal void ResetBolded()
        {
            Bolded.Reset();
        }

        /// <summary>
        /// Gets or sets disabled day style.
        /// </summary>
        [C1Description("DayTheme.Disabled", "Gets or sets disabled day style.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public DayStyle Disabled
        {
            // Same wrap-on-read pattern, under the key Disabled.
            get { return new DayStyle(GetStyle("Disabled")) { CalendarThemeProvider = CalendarThemeProvider }; }
            set { SetStyle(value.Style, "Disabled"); }
        }
        internal bool ShouldSerializeDisabled()
        {
            return !Disabled.IsDefault;
        }
        internal void ResetDisabled()
        {
            Disabled.Reset();
        }

        /// <summary>
        /// Gets or sets base weekend day style. Determines the appearance of all weekends on the screen if they have 
        /// no their own definition.
        /// </summary>
        [C1Description("DayTheme.Weekend",
            "Gets or sets base weekend day style. Determines the appearance of all weekends on the screen if they have no their own definition.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public DayStyle Weekend
        {
            // Same wrap-on-read pattern, under the key Weekend.
            get { return new DayStyle(GetStyle("Weekend")) { CalendarThemeProvider = CalendarThemeProvider }; }
            set { SetStyle(value.Style, "Weekend"); }
        }
        internal bool ShouldSerializeWeekend()
        {
            return !Weekend.IsDefault;
        }
        internal void ResetWeekend()
        {
            Weekend.Reset();
        }

        /// <summary>
        /// Gets or sets style for today date.
        /// </summary>
        [C1Description("DayTheme.Today", "Gets or sets style for today date.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public DayStyle Today
        {
            // Same wrap-on-read pattern, under the key Today.
            get { return new DayStyle(GetStyle("Today")) { CalendarThemeProvider = CalendarThemeProvider }; }
            set { SetStyle(value.Style, "Today"); }
        }
        internal bool ShouldSerializeToday()
        {
            return !Today.IsDefault;
        }
        /// <summary>
        /// Resets the Today style; it pairs with ShouldSerializeToday under its own name.
        /// </summary>
        internal void ResetSecondToday()
        {
            Today.Reset();
        }
        #endregion

        #region Protected Members
        /// <summary>
        /// Gives every day style the same font except Bolded, which gets a bold copy; a null font
        /// stays null for all seven. FiresEvent is cleared for the seven assignments and one
        /// StyleChanged is raised afterwards. Example: a 9-point regular font leaves Bolded with
        /// the same family at 9 points, bold.
        /// </summary>
        internal override void SetFont(Font font)
        {
            FiresEvent = false;
            Ordinary.Font = font;
            Trail.Font = font;
            Selected.Font = font;
            Bolded.Font = font == null ? null : new Font(font, FontStyle.Bold);
            Disabled.Font = font;
            Weekend.Font = font;
            Today.Font = font;
            FiresEvent = true;
            OnStyleChanged(this, EventArgs.Empty);
        }
        /// <summary>
        /// Offers the font swap to all seven styles and returns true when any call returned true.
        /// The |= form evaluates every call, so each style gets the swap even after an earlier one
        /// returned true.
        /// </summary>
        internal override bool SetFont(Font newFont, Font oldFont)
        {
            bool retVal = false;
            retVal |= Ordinary.SetFont(newFont, oldFont);
            retVal |= Trail.SetFont(newFont, oldFont);
            retVal |= Selected.SetFont(newFont, oldFont);
            retVal |= Bolded.SetFont(newFont, oldFont);
            retVal |= Disabled.SetFont(newFont, oldFont);
            retVal |= Weekend.SetFont(newFont, oldFont);
            retVal |= Today.SetFont(newFont, oldFont);
            return retVal;
        }
        /// <summary>
        /// Each style takes its font back from its counterpart in the provider's default theme;
        /// unlike SetFont, FiresEvent is not cleared here.
        /// </summary>
        internal override void ResetFont()
        {
            Ordinary.ResetFont();
            Trail.ResetFont();
            Selected.ResetFont();
            Bolded.ResetFont();
            Disabled.ResetFont();
            Weekend.ResetFont();
            Today.ResetFont();
        }
        /// <summary>
        /// Lets each day style read its values from the proxy, with FiresEvent cleared so listeners
        /// get one StyleChanged at the end.
        /// </summary>
        internal override void ApplyTheme(C1.Win.C1Themes.Shared.C1ThemeProxy tp)
        {
            FiresEvent = false;
            Ordinary.ApplyTheme(tp);
            Selected.ApplyTheme(tp);
            Bolded.ApplyTheme(tp);
            Disabled.ApplyTheme(tp);
            Weekend.ApplyTheme(tp);
            Today.ApplyTheme(tp);
            Trail.ApplyTheme(tp);
            FiresEvent = true;
            OnStyleChanged(this, EventArgs.Empty);
        }
        /// <summary>
        /// Reset all <see cref="DayTheme"/> styles to default.
        /// </summary>
        [C1Description("DayTheme.Reset", "Reset all DayTheme styles to default.")]
        public override void Reset()
        {
            // Returns all seven styles to their default-theme counterparts under a single
            // StyleChanged notification.
            FiresEvent = false;
            Ordinary.Reset();
            Bolded.Reset();
            Disabled.Reset();
            Weekend.Reset();
            Selected.Reset();
            Trail.Reset();
            Today.Reset();
            FiresEvent = true;
            OnStyleChanged(this, EventArgs.Empty);
        }
        internal override bool IsDefault
        {
            get
            {
                // True only when all seven day styles match their defaults; one differing style
                // makes the whole theme non-default.
                return Ordinary.IsDefault && Bolded.IsDefault && Disabled.IsDefault && Weekend.IsDefault
                    && Selected.IsDefault && Trail.IsDefault && Today.IsDefault;
            }
        }
        #endregion
    }
    #endregion

    #region DayStyle
    /// <summary>
    /// Wraps a framework Style for one kind of day cell and adds font and fore color, with defaults
    /// taken from the same-named style in the provider's default theme.
    /// </summary>
    public class DayStyle : BaseStyle, ITextStyle
    {
        /// <summary>
        /// The name constructor is what EmptyTheme uses; the Style constructor is what the DayTheme
        /// getters use to wrap a stored style.
        /// </summary>
        internal DayStyle(String name) : base(name) { }
        internal DayStyle(C1.Framework.Style style) : base(style) { }

        #region Public Members
        /// <summary>
        /// Gets or sets text font of day element.
        /// </summary>
        [C1Description("DayStyle.Font", "Gets or sets text font of day element.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public virtual Font Font
        {
            get { return Style.Font; }
            set { Style.Font = value; }
        }
        public bool ShouldSerializeFont()
        {
            // Null-aware: a null font is serialized only when the default has a font, and a
            // non-null font when it does not equal the default's. Reading DefaultDayStyle needs a
            // provider.
            return Font == null ? DefaultDayStyle.Font != null : !Font.Equals(DefaultDayStyle.Font);
        }
        public void ResetFont()
        {
            // Copies the default style's font, which may be null.
            Font = DefaultDayStyle.Font;
        }

        /// <summary>
        /// Gets or sets the <see cref="Color"/> used to paint the text of a day element.
        /// </summary>
        [C1Description("DayStyle.ForeColor", "Gets or sets the System.Drawing.Color used to paint the text of a day element.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public virtual Color ForeColor
        {
            get { return Style.ForeColor; }
            set { Style.ForeColor = value; }
        }
        internal bool ShouldSerializeForeColor()
        {
            // Color.Equals also compares whether a color is named or known, so a known color such
            // as WindowText and a color with the same ARGB value from FromArgb count as different
            // here.
            return !ForeColor.Equals(DefaultDayStyle.ForeColor);
        }
        internal void ResetForeColor()
        {
            // Restores the default style's fore color.
            ForeColor = DefaultDayStyle.ForeColor;
        }

        /// <summary>
        /// Specified whether this instance and specified <paramref name="style"/> are equal.
        /// </summary>
        [C1Description("DayStyle.Equals", "Specified whether this instance and specified object are equal.")]
        public bool Equals(DayStyle style)
        {
            // Compares against the other wrapper's framework Style; style must not be null.
            return Equals(style.Style);
        }
        /// <summary>
        /// Specified whether this instance and specified <paramref name="style"/> are equal.
        /// </summary>
        [C1Description("DayStyle.Equals", "Specified whether this instance and specified object are equal.")]
        public bool Equals(C1.Framework.Style style)
        {
            // Font equality is null-aware; the other checks cover colors, border and alignment
            // only, so margins, padding and background image settings do not take part.
            bool equal = Font == null ? style.Font == null : Font.Equals(style.Font);
            return BackColor == style.BackColor &&
                Border == style.Border &&
                BorderColor == style.BorderColor &&
                ForeColor == style.ForeColor &&
                equal &&
                HorizontalAlignment == style.HorizontalAlignment &&
                VerticalAlignment == style.VerticalAlignment;
        }


        #endregion

        #region Protected Members
        /// <summary>
        /// Typed view of DefaultStyle; null when no provider is attached.
        /// </summary>
        private DayStyle DefaultDayStyle { get { return (DayStyle)DefaultStyle; } }
        internal override BaseStyle DefaultStyle
        {
            get
            {
                // Resolves the default by this style's Name in the provider's default theme, and
                // returns null without a provider. Example: a style named Weekend yields a new
                // wrapper around DefaultTheme.Day.Weekend. A name outside the seven cases throws
                // UnsupportedValueException with the unknown-style message. The lambda is invoked
                // at once so a switch can sit inside the conditional expression.
                return CalendarThemeProvider == null ? null : 
                    new Func<DayStyle>(() =>
                    {
                        var theme = CalendarThemeProvider.DefaultTheme.Day;
                        switch (Name)
                        {
                            case "Disabled": return theme.Disabled;
                            case "Trail": return theme.Trail;
                            case "Selected": return theme.Selected;
                            case "Ordinary": return theme.Ordinary;
                            case "Bolded": return theme.Bolded;
                            case "Weekend": return theme.Weekend;
                            case "Today": return theme.Today;
                            default: throw new Calendar.Exceptions.UnsupportedValueException<string>(Name, Strings.Errors.UnknownStyleName);
                        }
                    })();
            }
        }
        /// <summary>
        /// Reads this style's values from the proxy under a path built from its Name, such as
        /// C1CalendarView\C1CalendarViewStyles\Day\Selected, and does nothing when no default style
        /// exists. The font comes from the proxy only while the control font equals the system
        /// default font; otherwise the control font is used, in bold for Bolded. Example: with a
        /// 10-point regular control font, Ordinary gets that font and Bolded a 10-point bold copy,
        /// whatever the theme holds.
        /// </summary>
        internal override void ApplyTheme(C1.Win.C1Themes.Shared.C1ThemeProxy tp)
        {
            string theme = "C1CalendarView\\C1CalendarViewStyles\\Day\\" + Name;
            BaseStyle rs = DefaultStyle;
            if (rs != null)
            {
                SetBaseStyle(tp, theme, rs);
                // Fore color is read from the style path plus \ForeColor, with no fallback
                // argument passed.
                ForeColor = tp.GetColor(theme + "\\ForeColor");
                // object.Equals returns false for a null control font without throwing; in the
                // themed branch the default style's font is passed to GetThemedFont as the
                // fallback.
                Font = object.Equals(CalendarThemeProvider.ControlFont, SystemFonts.DefaultFont)              
                    ? GetThemedFont(tp, theme + "\\Font", ((DayStyle)DefaultStyle).Font)
                    : (Name == "Bolded" ? new Font(CalendarThemeProvider.ControlFont, FontStyle.Bold) : CalendarThemeProvider.ControlFont);
            }
        }
        /// <summary>
        /// After the base merge, font, border and fore color are copied from style unconditionally,
        /// null font included.
        /// </summary>
        internal override void Merge(C1.Framework.Style style)
        {
            base.Merge(style);
            Font = style.Font;
            Border = style.Border;
            ForeColor = style.ForeColor;
        }
        internal override bool IsDefault
        {
            get
            {
                // Non-default when the base fields differ or when font, border or fore color would
                // be serialized.
                return base.IsDefault && 
                    !ShouldSerializeFont() && 
                    !ShouldSerializeBorder() &&
                    !ShouldSerializeForeColor();
            }
        }
        #endregion
    }
    #endregion
    #endregion

    #region NavigationButtonsTheme
    /// <summary>
    /// Define styles for naviagtion buttons.
    /// </summary>
    public class NavigationButtonsTheme : BaseTheme
    {
        /// <summary>
        /// Names the theme NavigationButtonsTheme; the prototype constructors leave naming to the
        /// base class.
        /// </summary>
        public NavigationButtonsTheme() 
        {
            Name = "NavigationButtonsTheme";
        }
        public NavigationButtonsTheme(NavigationButtonsTheme prototype)
            :base(prototype)
        {
        }
        internal NavigationButtonsTheme(NavigationButtonsTheme prototype, CalendarThemeProvider provider)
            : base(prototype, provider)
        {
        }

        #region Public Members
        /// <summary>
        /// Arrow images live in plain fields of the theme, not in named styles, so their change
        /// events, serialization and reset are handled by the members below.
        /// </summary>
        Image _arrowNext;
        /// <summary>
        /// Gets or sets image for arrow next button.
        /// </summary>
        [C1Description("NavigationButtonsTheme.ImageArrowNext", "Gets or sets image for arrow next button.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Image ImageArrowNext
        {
            get { return _arrowNext; }
            set 
            {
                // Only a different image raises StyleChanged; assigning the held reference again
                // raises nothing.
                if (_arrowNext != value)
                { 
                    _arrowNext = value;
                    OnStyleChanged(this, EventArgs.Empty);
                }
            }
        }
        internal bool ShouldSerializeImageArrowNext()
        {
            // A null image is never serialized, even when the default theme has one; a non-null
            // image is serialized when it does not equal the default theme's image. Needs a
            // provider.
            return ImageArrowNext != null && !ImageArrowNext.Equals(
                CalendarThemeProvider.DefaultTheme.NavigationButtons.ImageArrowNext);
        }
        internal void ResetImageArrowNext()
        {
            // Takes the image from the default theme, which is null in a freshly built empty
            // theme.
            ImageArrowNext = CalendarThemeProvider.DefaultTheme.NavigationButtons.ImageArrowNext;
        }

        /// <summary>
        /// Backing field for the previous-arrow image, handled like the next-arrow image.
        /// </summary>
        Image _arrowPrevious;
        /// <summary>
        /// Gets or sets image for arrow previous button.
        /// </summary>
        [C1Description("NavigationButtonsTheme.ImageArrowPrevious", "Gets or sets image for arrow previous button.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Image ImageArrowPrevious
        {
            get { return _arrowPrevious; }
            set 
            {
                // Same change check as ImageArrowNext: only a different image raises StyleChanged.
                if (_arrowPrevious != value)
                {
                    _arrowPrevious = value;
                    OnStyleChanged(this, EventArgs.Empty);
                }
            }
        }
        internal bool ShouldSerializeImageArrowPrevious()
        {
            // Same rule as for the next arrow: null is never serialized, otherwise only an image
            // unequal to the default theme's.
            return ImageArrowPrevious != null && !ImageArrowPrevious.Equals(
                CalendarThemeProvider.DefaultTheme.NavigationButtons.ImageArrowPrevious); 
        }
        internal void ResetImageArrowPrevious()
        {
            ImageArrowPrevious = CalendarThemeProvider.DefaultTheme.NavigationButtons.ImageArrowPrevious;
        }

        /// <summary>
        /// Gets or sets style for arrow next button.
        /// </summary>
        [C1Description("NavigationButtonsTheme.ArrowNext", "Gets or sets style for arrow next button.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ArrowStyle ArrowNext
        {
            // Wrapped on each read like the day styles, under the key ArrowNext, with this theme's
            // provider attached.
            get { return new ArrowStyle(GetStyle("ArrowNext")) { CalendarThemeProvider = CalendarThemeProvider }; }
            // value must not be null because its Style is read.
            set { SetStyle(value.Style, "ArrowNext"); }
        }
        internal bool ShouldSerializeArrowNext()
        {
            return !ArrowNext.IsDefault;
        }
        internal void ResetArrowNext()
        {
            ArrowNext.Reset();
        }

        /// <summary>
        /// Gets or sets style for arrow previous button.
        /// </summary>
        [C1Description("NavigationButtonsTheme.ArrowPrevious", "Gets or sets style for arrow previous button.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ArrowStyle ArrowPrevious
        {
            // Same wrap-on-read pattern, under the key ArrowPrevious.
            get { return new ArrowStyle(GetStyle("ArrowPrevious")) { CalendarThemeProvider = CalendarThemeProvider }; }
            set { SetStyle(value.Style, "ArrowPrevious"); }
        }
        internal bool ShouldSerializeArrowPrevious()
        {
            return !ArrowPrevious.IsDefault;
        }
        internal void ResetArrowPrevious()
        {
            ArrowPrevious.Reset();
        }
        #endregion

        #region Protected Members
        /// <summary>
        /// Navigation buttons take no part in font propagation: the swap always reports no change,
        /// and ResetFont below does nothing.
        /// </summary>
        internal override bool SetFont(Font newFont, Font oldFont)
        {
            return false;
        }
        internal override void ResetFont()
        {
        }
        /// <summary>
        /// Images come from the proxy with the default theme's images as fallbacks, then both arrow
        /// styles apply the proxy. FiresEvent is cleared around all four updates and one
        /// StyleChanged is raised at the end.
        /// </summary>
        internal override void ApplyTheme(C1.Win.C1Themes.Shared.C1ThemeProxy tp)
        {
            FiresEvent = false;
            NavigationButtonsTheme defTheme = CalendarThemeProvider.DefaultTheme.NavigationButtons;
            ImageArrowPrevious = tp.GetImage(
                "C1CalendarView\\C1CalendarViewStyles\\NavigationButtons\\ImageArrowPrevious",
                defTheme.ImageArrowPrevious);
            ImageArrowNext = tp.GetImage(
                "C1CalendarView\\C1CalendarViewStyles\\NavigationButtons\\ImageArrowNext",
                defTheme.ImageArrowNext);
            ArrowNext.ApplyTheme(tp);
            ArrowPrevious.ApplyTheme(tp);
            FiresEvent = true;
            OnStyleChanged(this, EventArgs.Empty);
        }
        /// <summary>
        /// Reset all <see cref="NavigationButtonsTheme"/> styles to default.
        /// </summary>
        [C1Description("NavigationButtonsTheme.Reset", "Reset all NavigationButtonsTheme styles to default.")]
        public override void Reset()
        {
            // Copies both images from the default theme and resets both arrow styles, with one
            // StyleChanged at the end.
            FiresEvent = false;
            CalendarTheme defTheme = CalendarThemeProvider.DefaultTheme;
            ImageArrowNext = defTheme.NavigationButtons.ImageArrowNext;
            ImageArrowPrevious = defTheme.NavigationButtons.ImageArrowPrevious;
            ArrowNext.Reset();
            ArrowPrevious.Reset();
            FiresEvent = true;
            OnStyleChanged(this, EventArgs.Empty);
        }
        internal override bool IsDefault
        {
            get
            {
                // Default only when neither image would be serialized and both arrow styles match
                // their defaults.
                return !ShouldSerializeImageArrowNext() && !ShouldSerializeImageArrowPrevious()
                    && ArrowNext.IsDefault && ArrowPrevious.IsDefault;
            }
        }
        #endregion
    }
    #endregion
}
