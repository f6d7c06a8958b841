using System.Drawing;
using System.Xml;
using System.Xml.Serialization;
using System.ComponentModel;
using C1.Framework;
using C1.Win.MisaVia.UI;

namespace C1.Win.MisaVia.UI
{
    /// <summary>
    /// Represents additional elements to define styles for Office Colors palette 
    /// </summary>
    public class PaletteOffice2016 : Palette
    {
        /// <summary>
        /// Color of the navigation panes. Default value is Color.Empty.
        /// </summary>
        public Color AccentColor = Color.Empty;

        /// <summary>
        /// Today color of the decoration in day of the calendar. Color.Empty by default.
        /// </summary>
        public Color TodayColor = Color.Empty;

        /// <summary>
        /// Initializes a new instance of the <see cref="PaletteOffice2016"/> class with the specified color combination enumerator.
        /// </summary>
        /// <param name="type">The enumeration value that specifies one of the seven color combinations.</param>
        public PaletteOffice2016(PaletteType type) : base(type)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PaletteOffice2016"/> class with the specified color combination.
        /// </summary>
        /// <param name="type">The enumeration value that specifies one of the seven color combinations.</param>
        /// <param name="accentColor">Color of the navigation panes.</param>
        /// <param name="headerColor">Background color of the day header.</param>
        /// <param name="todayColor">Today color of the decoration in day of the calendar.</param>
        /// <param name="selection">Color of a selection.</param>
        public PaletteOffice2016(PaletteType type, Color accentColor, Color headerColor, Color todayColor, Color selection) : base(type)
        {
            this.AccentColor = accentColor;
            this.TodayColor = todayColor;
            this.DayHeaderBackground = headerColor;
            // Selected days and selected time slots share one colour, so the constructor cannot
            // set them apart.
            this.SelectedDay = this.SelectedSlot = selection;
        }

        /// <summary>
        /// Gets a key color, which is assigned for a control background in UWP case.
        /// </summary>
        public override Color KeyColor
        {
            get { return AccentColor; }
        }

        internal override void UpdateStyles(ScheduleTheme theme)
        {
            UpdateSlotStyles(theme);
            // Day cells take the alternate month colour as background and the border colour as
            // frame, with no second colour.
            this.Common = GetPaletteStyle(theme.Common, AlternateMonth, Color.Empty, Border);
            this.MonthViewGridHeader.BackColor = DayHeaderBackground;
            this.NavigationPane = GetPaletteStyle(theme.NavigationPane, AccentColor, Color.Empty, AccentColor);
            // The dark scheme uses the today colour for the hover state of navigation panes, and
            // other schemes use the day header colour.
            this.NavigationPane.Hot.BackColor = this.PaletteType == PaletteType.Office2016Dark ? this.TodayColor : this.DayHeaderBackground;
            // Called after the hover colour is set, so the text colour is picked against the final
            // backgrounds.
            ContrastStyleForeground(this.NavigationPane);
            this.DayViewDayName = GetPaletteStyle(theme.DayViewDayName, DayHeaderBackground, Color.Empty, DayHeaderBackground);
            ContrastStyleForeground(this.DayViewDayName);
            this.MonthDayHeader = GetPaletteStyle(theme.MonthDayHeader);
            this.MonthDayHeaderSelected = GetPaletteStyle(theme.MonthDayHeader, 
                SelectedDay);
            ContrastStyleForeground(this.MonthDayHeaderSelected);
            this.WeekDayHeader = GetPaletteStyle(theme.WeekDayHeader);
            this.WeekDayHeaderSelected = GetPaletteStyle(theme.WeekDayHeader,
                 SelectedDay);
            ContrastStyleForeground(this.WeekDayHeaderSelected);
            this.WeekTab = GetPaletteStyle(theme.WeekTab);
            ContrastStyleForeground(this.WeekTab);
            this.DayViewHeader = GetPaletteStyle(theme.DayViewHeader);
            this.DayViewHeaderSelected = GetPaletteStyle(theme.DayViewHeader, SelectedDay);

            // The today header takes the today colour as both background and border, so an empty
            // today colour leaves both empty.
            this.TodayHeader = GetPaletteStyle(theme.Today, TodayColor, Color.Empty, TodayColor);
        }

        /// <summary>
        /// Copies only grid, border and work/free hour colours; accent, today, header and selection
        /// colours are kept as they are.
        /// </summary>
        internal void CopyFrom(Palette pal)
        {
            AlternateMonth = pal.AlternateMonth;
            Border = pal.Border;
            DayHeaderBackground2 = pal.DayHeaderBackground2;
            DayHeaderBorder = pal.DayHeaderBorder;
            MonthGridBorder = pal.MonthGridBorder;
            MonthGridText = pal.MonthGridText;
            FreeHour = pal.FreeHour;
            WorkHour = pal.WorkHour;
            WorkHourBorder = pal.WorkHourBorder;
            WorkHourLightBorder = pal.WorkHourLightBorder;
            FreeHourBorder = pal.FreeHourBorder;
            FreeHourLightBorder = pal.FreeHourLightBorder;
        }

        internal override C1.Framework.Style GetDayStyle()
        {
            return this.Common;
        }

        internal override Color GetTodayColor()
        {
            return TodayColor;
        }

        internal override void FromXml(XmlNode node)
        {
            base.FromXml(node);

            // Colours are parsed with the invariant culture, so saved text reads back the same way
            // on any locale.
            TypeConverter C = TypeDescriptor.GetConverter(typeof(Color));
            XmlNode po2007 = node.SelectSingleNode("AccentColor");
            // A missing element resets the colour to Color.Empty instead of keeping the current
            // value, so loading always replaces it.
            AccentColor = po2007 == null ? Color.Empty :
                (Color)C.ConvertFromInvariantString(po2007.InnerText);

            po2007 = node.SelectSingleNode("TodayColor");
            TodayColor = po2007 == null ? Color.Empty :
                (Color)C.ConvertFromInvariantString(po2007.InnerText);
        }

        internal override void ToXml(XmlWriter writer)
        {
            base.ToXml(writer);
            TypeConverter C = TypeDescriptor.GetConverter(typeof(Color));
            // An empty colour is not written, and loading turns a missing element back into
            // Color.Empty, so a save and load keeps it.
            if (AccentColor != Color.Empty)
            {
                writer.WriteElementString("AccentColor", C.ConvertToInvariantString(AccentColor));
            }
            if (TodayColor != Color.Empty)
            {
                writer.WriteElementString("TodayColor", C.ConvertToInvariantString(TodayColor));
            }
        }
    }
}
