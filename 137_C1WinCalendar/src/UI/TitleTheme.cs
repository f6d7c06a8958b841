/*
 * Groups the styles for the calendar's title elements: day and weekend headers (both
 * DayTitleStyle), week, month and the today caption, each kept in the inherited property store
 * under its own key. The default constructor creates a fresh sub-style for each. The copy
 * constructor runs it first, so every sub-style exists before the prototype's provider is taken
 * and its values are copied in. For each sub-style, ShouldSerialize reports whether it differs
 * from its defaults and Reset restores those defaults on the existing instance.
 */
using System.ComponentModel;
using C1.Win.Calendar.Localization;

namespace C1.Win.Calendar.UI
{
    /// <summary>
    /// Represents the theme for all title elements.
    /// </summary>
    public class TitleTheme : BaseTheme
    {
        #region Ctors

        /// <summary>
        /// Create new instance of TitleTheme and sets it to specified prototype.
        /// </summary>
        /// <param name="prototype">Instance of TitleTheme.</param>
        public TitleTheme(TitleTheme prototype) : this()
        {
            // The provider is set before Copy, so copying happens with the prototype's provider
            // already in place.
            ThemeProvider = prototype.ThemeProvider;
            Copy(prototype);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TitleTheme"/> class.
        /// </summary>
        public TitleTheme()
        {
            // Day and Weekend are separate instances of the same type, so changing one does not
            // affect the other.
            Day = new DayTitleStyle();
            Weekend = new DayTitleStyle();
            Week = new WeekTitleStyle();
            Month = new MonthTitleStyle();
            Today = new TodayCaptionStyle();
        }

        #endregion Ctors

        #region Properties

        #region Day

        /// <summary>
        /// Gets or sets day title style.
        /// </summary>
        [C1Description("TitleTheme.Day", "Gets or sets day title style.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public DayTitleStyle Day
        {
            // The cast assumes the value stored under Day is a DayTitleStyle.
            get { return (DayTitleStyle)GetProperty("Day"); }
            set { SetProperty(value, "Day"); }
        }

        internal bool ShouldSerializeDay()
        {
            // The sub-style is serialized as content only when it differs from its defaults.
            return !Day.IsDefault;
        }

        internal void ResetDay()
        {
            // Resets the existing object in place, so references held elsewhere stay valid.
            Day.Reset();
        }

        #endregion Day

        #region Weekend

        /// <summary>
        /// Gets or sets Weekend title style.
        /// </summary>
        [C1Description("TitleTheme.Weekend", "Gets or sets Weekend title style.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public DayTitleStyle Weekend
        {
            // Weekend shares Day's type but keeps its own key and values.
            get { return (DayTitleStyle)GetProperty("Weekend"); }
            set { SetProperty(value, "Weekend"); }
        }

        internal bool ShouldSerializeWeekend()
        {
            return !Weekend.IsDefault;
        }

        internal void ResetWeekend()
        {
            Weekend.Reset();
        }

        #endregion Weekend

        #region Week

        /// <summary>
        /// Gets or sets week title style.
        /// </summary>
        [C1Description("TitleTheme.Week", "Gets or sets week title style.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public WeekTitleStyle Week
        {
            // The value stored under Week must be a WeekTitleStyle for this cast to succeed.
            get { return (WeekTitleStyle)GetProperty("Week"); }
            set { SetProperty(value, "Week"); }
        }

        internal bool ShouldSerializeWeek()
        {
            return !Week.IsDefault;
        }

        internal void ResetWeek()
        {
            Week.Reset();
        }

        #endregion Week

        #region Month

        /// <summary>
        /// Gets or sets month title style.
        /// </summary>
        [C1Description("TitleTheme.Month", "Gets or sets month title style.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public MonthTitleStyle Month
        {
            // The value stored under Month must be a MonthTitleStyle for this cast to succeed.
            get { return (MonthTitleStyle)GetProperty("Month"); }
            set { SetProperty(value, "Month"); }
        }

        internal bool ShouldSerializeMonth()
        {
            return !Month.IsDefault;
        }

        internal void ResetMonth()
        {
            Month.Reset();
        }

        #endregion Month

        #region Today

        /// <summary>
        /// Gets or sets today caption style.
        /// </summary>
        [C1Description("TitleTheme.Today", "Gets or sets today caption style.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public TodayCaptionStyle Today
        {
            // The today caption uses its own style type with just a font and a text color.
            get { return (TodayCaptionStyle)GetProperty("Today"); }
            set { SetProperty(value, "Today"); }
        }

        internal bool ShouldSerializeToday()
        {
            // The caption style is persisted only when its font or color has changed.
            return !Today.IsDefault;
        }

        internal void ResetToday()
        {
            Today.Reset();
        }

        #endregion Today

        #endregion Properties
    }
}
