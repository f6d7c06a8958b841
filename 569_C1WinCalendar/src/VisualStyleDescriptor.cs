using System;
using System.Drawing;
using System.Drawing.Text;
using C1.Framework;
using C1.Win.C1Themes.Shared;
using C1.Win.GaldaZo;

namespace C1.Win.Calendar
{
    /// <summary>
    /// Preset of calendar colours, fonts and background image settings. Subclasses change the
    /// defaults by overriding ResetProperties. Owns its four Font objects and disposes them.
    /// </summary>
    internal abstract class VisualStyleDescriptor : IDisposable
    {
        /// <summary>
        /// Returns a new renderer the caller owns, or null for any style not listed. All six Office
        /// styles share VsrOffice, which picks its preset from the style.
        /// </summary>
        internal static IVsrCalendar GetRenderer(VisualStyle visualStyle)
        {
            IVsrCalendar renderer = null;
            switch (visualStyle)
            {
                case VisualStyle.Office2007Blue:
                case VisualStyle.Office2007Silver:
                case VisualStyle.Office2007Black:
                case VisualStyle.Office2010Blue:
                case VisualStyle.Office2010Silver:
                case VisualStyle.Office2010Black:
                    // VsrOffice already starts as Office2010Blue, so for that style the call below
                    // changes nothing; for the other five it swaps the preset.
                    renderer = new VsrOffice();
                    (renderer as VsrOffice).SetVisualStyle(visualStyle);
                    break;

                case VisualStyle.System:
                    renderer = new VsrSystem();
                    break;

                case VisualStyle.Custom:
                    renderer = new VsrCustom();
                    break;
            }

            return renderer;
        }

        #region Public properties

        /// <summary>
        /// Gets the background color of Calendar.
        /// </summary>
        public Color BackColor { get; protected set; } = Color.Empty;

        /// <summary>
        /// Gets the line color of Calendar.
        /// </summary>
        public Color BorderColor { get; protected set; } = Color.Empty;

        /// <summary>
        /// Gets the fore color of Calendar.
        /// </summary>
        public Color ForeColor { get; protected set; } = Color.Black;

        /// <summary>
        /// Gets the background color of Calendar's Selection.
        /// </summary>
        public Color SelectionBackColor { get; protected set; } = SolidColor(0xFBC84F);

        /// <summary>
        /// Gets the foreground color of Calendar's Selection.
        /// </summary>
        public Color SelectionForeColor { get; protected set; } = Color.Black;

        /// <summary>
        /// Color of lines between days in Calendar.
        /// </summary>
        public Color LineColor { get; protected set; } = Color.Empty;

        /// <summary>
        /// Color of arrows in Calendar.
        /// </summary>
        public Color ArrowColor { get; protected set; } = Color.Empty;

        /// <summary>
        /// The color of border of today in Calendar.
        /// </summary>
        public Color TodayBorderColor { get; protected set; } = SolidColor(0xBB5503);

        /// <summary>
        /// Fore color of not related month's days in Calendar.
        /// </summary>
        public Color TrailingForeColor { get; protected set; } = SolidColor(0xB3B3B3);

        /// <summary>
        /// Color of DayNames in Calendar.
        /// </summary>
        public Color DayNamesColor { get; protected set; } = Color.Black;

        /// <summary>
        /// The background color of the Title in this Calendar.
        /// </summary>
        public Color TitleBackColor { get; protected set; } = Color.Empty;

        /// <summary>
        /// The foreground color of the Title in this Calendar.
        /// </summary>
        public Color TitleForeColor { get; protected set; } = Color.Black;

        /// <summary>
        /// Gets the number of characters to display for each abbreviated day name.
        /// </summary>
        public int DayNameLength { get; protected set; } = 1;

        /// <summary>
        /// Gets the Font property of the Calendar.
        /// </summary>
        public Font Font { get; protected set; } = new Font("Tahoma", 8f);

        /// <summary>
        /// Gets the Font property of the Calendar Title.
        /// </summary>
        public Font TitleFont { get; protected set; } = new Font("Tahoma", 8f);

        /// <summary>
        /// Gets the Font property of the Calendar day names.
        /// </summary>
        public Font DayNamesFont { get; protected set; } = new Font("Tahoma", 8f);

        /// <summary>
        /// Gets the Font property of the WeekNumbers.
        /// </summary>
        public Font WeekNumbersFont { get; protected set; } = new Font("Tahoma", 6f);

        #endregion Public properties

        /// <summary>
        /// Calls the virtual ResetProperties, so an override runs before the derived constructor
        /// body and must not rely on state set there. These values replace the property
        /// initializers.
        /// </summary>
        public VisualStyleDescriptor()
        {
            ResetProperties();
        }

        /// <summary>
        /// Loads the respective properties of the theme.
        /// </summary>
        /// <param name="themeProxy">C1ThemeProxy object.</param>
        /// <param name="owner">C1DateEdit that uses the theme.</param>
        public void LoadTheme(C1ThemeProxy themeProxy, C1DateEdit owner)
        {
            // Starting from the defaults keeps values from an earlier theme from lingering; with a
            // null proxy or owner only the defaults remain.
            ResetProperties();

            if (themeProxy == null || owner == null)
            {
                return;
            }

            // Each value comes from the theme only when its path exists there; otherwise the
            // preset default stays.
            if (themeProxy.HasValue(owner.DefaultThemeCalendarBackColorPath))
            {
                BackColor = themeProxy.GetColor(owner.DefaultThemeCalendarBackColorPath);
            }

            if (themeProxy.HasValue(owner.DefaultThemeCalendarBackgroundImagePath))
            {
                BackImage = themeProxy.GetImage(owner.DefaultThemeCalendarBackgroundImagePath);
            }

            if (themeProxy.HasValue(owner.DefaultThemeCalendarBackgroundImageLayoutPath))
            {
                // AutoSize is passed as the fallback, the same value ResetProperties uses.
                BackImageScaling = themeProxy.GetEnum<C1.Framework.ImageScaling>(owner.DefaultThemeCalendarBackgroundImageLayoutPath, C1.Framework.ImageScaling.Clip);
            }

            if (themeProxy.HasValue(owner.DefaultThemeCalendarBorderColorPath))
            {
                // LineColor has no path of its own here, so it follows the border colour whenever
                // the theme supplies one.
                BorderColor = LineColor = themeProxy.GetColor(owner.DefaultThemeCalendarBorderColorPath);
            }

            if (themeProxy.HasValue(owner.DefaultThemeCalendarForeColorPath))
            {
                ForeColor = themeProxy.GetColor(owner.DefaultThemeCalendarForeColorPath);
            }

            // Font and WeekNumbersFont are never read from the theme and keep their defaults.
            if (themeProxy.HasValue(owner.DefaultThemeCalendarTitleFontPath))
            {
                TitleFont = themeProxy.GetFont(owner.DefaultThemeCalendarTitleFontPath);
            }

            if (themeProxy.HasValue(owner.DefaultThemeCalendarDayNamesFontPath))
            {
                DayNamesFont = themeProxy.GetFont(owner.DefaultThemeCalendarDayNamesFontPath);
            }

            if (themeProxy.HasValue(owner.DefaultThemeCalendarSelectionBackColorPath))
            {
                SelectionBackColor = themeProxy.GetColor(owner.DefaultThemeCalendarSelectionBackColorPath);
            }

            if (themeProxy.HasValue(owner.DefaultThemeCalendarSelectionForeColorPath))
            {
                SelectionForeColor = themeProxy.GetColor(owner.DefaultThemeCalendarSelectionForeColorPath);
            }

            if (themeProxy.HasValue(owner.DefaultThemeCalendarTitleBackColorPath))
            {
                TitleBackColor = themeProxy.GetColor(owner.DefaultThemeCalendarTitleBackColorPath);
            }

            if (themeProxy.HasValue(owner.DefaultThemeCalendarTitleForeColorPath))
            {
                TitleForeColor = themeProxy.GetColor(owner.DefaultThemeCalendarTitleForeColorPath);
            }

            if (themeProxy.HasValue(owner.DefaultThemeCalendarTodayBorderColorPath))
            {
                TodayBorderColor = themeProxy.GetColor(owner.DefaultThemeCalendarTodayBorderColorPath);
            }

            if (themeProxy.HasValue(owner.DefaultThemeCalendarTrailingForeColorPath))
            {
                TrailingForeColor = themeProxy.GetColor(owner.DefaultThemeCalendarTrailingForeColorPath);
            }

            if (themeProxy.HasValue(owner.DefaultThemeCalendarDayNamesColorPath))
            {
                DayNamesColor = themeProxy.GetColor(owner.DefaultThemeCalendarDayNamesColorPath);
            }

            if (themeProxy.HasValue(owner.DefaultThemeCalendarArrowColorPath))
            {
                ArrowColor = themeProxy.GetColor(owner.DefaultThemeCalendarArrowColorPath);
            }
        }

        /// <summary>
        /// Forces full opacity on a 0xRRGGBB value. Example: 0x123456 gives A=255, R=0x12, G=0x34,
        /// B=0x56; Color.FromArgb(int) alone would leave alpha at 0, which is fully transparent.
        /// </summary>
        protected static Color SolidColor(int rgb)
        {
            return Color.FromArgb(255, Color.FromArgb(rgb));
        }

        #region Public properties

        /// <summary>
        /// Gets the Image displayed in the background of the Calendar.
        /// </summary>
        public Image BackImage { get; protected set; }

        /// <summary>
        /// Gets the BackImageScaling of the Calendar.
        /// </summary>
        public C1.Framework.ImageScaling BackImageScaling { get; protected set; }

        /// <summary>
        /// Gets the height of the title of the Calendar.
        /// </summary>
        public int TitleHeight { get; protected set; }

        #endregion Public properties

        /// <summary>
        /// Sets every value, including BackImage, BackImageScaling and TitleHeight, which have no
        /// initializers. Overrides call the base first and then change only what differs.
        /// </summary>
        protected virtual void ResetProperties()
        {
            BackColor = Color.Empty;
            BackImage = null;
            BackImageScaling = C1.Framework.ImageScaling.Clip;
            BorderColor = Color.Empty;
            ForeColor = Color.Black;
            SelectionBackColor = SolidColor(0xFBC84F);
            SelectionForeColor = Color.Black;
            LineColor = Color.Empty;
            ArrowColor = Color.Empty;
            TodayBorderColor = SolidColor(0xBB5503);
            TrailingForeColor = SolidColor(0xB3B3B3);
            DayNamesColor = Color.Black;
            TitleBackColor = Color.Empty;
            TitleForeColor = Color.Black;
            DayNameLength = 1;
            TitleHeight = 0;
            Font = new Font("Tahoma", 8f);
            TitleFont = new Font("Tahoma", 8f);
            DayNamesFont = new Font("Tahoma", 8f);
            WeekNumbersFont = new Font("Tahoma", 6f);
        }

        /// <summary>
        /// Only the fonts are disposed; BackImage is left alone. Nulling each font makes a repeated
        /// Dispose call a no-op.
        /// </summary>
        public virtual void Dispose()
        {
            if (Font != null)
            {
                Font.Dispose();
                Font = null;
            }

            if (TitleFont != null)
            {
                TitleFont.Dispose();
                TitleFont = null;
            }

            if (DayNamesFont != null)
            {
                DayNamesFont.Dispose();
                DayNamesFont = null;
            }

            if (WeekNumbersFont != null)
            {
                WeekNumbersFont.Dispose();
                WeekNumbersFont = null;
            }
        }
    }
}
