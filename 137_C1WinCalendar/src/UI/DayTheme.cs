using System.ComponentModel;
using C1.Win.Calendar.Localization;

namespace C1.Win.Calendar.UI
{
    /// <summary>
    /// Represents the theme for each type of day element.
    /// </summary>
    public class DayTheme : BaseTheme
    {
        #region Ctors

        /// <summary>
        /// Initializes a new instance of the <see cref="DayTheme"/> class.
        /// </summary>
        public DayTheme()
        {
            // Each day style is created here so the property getters never return null;
            // ShouldSerialize and Reset methods dereference them without a check.
            Ordinary = new DayStyle();
            Trail = new DayStyle();
            Selected = new DayStyle();
            Bolded = new DayStyle();
            Disabled = new DayStyle();
            Weekend = new DayStyle();
            // Today is created last, but the order has no effect because DayStyle.Parent looks up
            // Ordinary through the owner at read time.
            Today = new DayStyle();
        }

        #endregion Ctors

        #region Properties

        #region Ordinary

        /// <summary>
        /// Gets or sets Ordinary day style.
        /// </summary>
        [C1Description("DayTheme.Ordinary", "Gets or sets Ordinary day style.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public DayStyle Ordinary
        {
            // GetProperty returns whatever SetProperty stored, so assigning a non-DayStyle value
            // under this key would fail at this cast.
            get { return (DayStyle)GetProperty("Ordinary"); }
            set { SetProperty(value, "Ordinary"); }
        }

        internal bool ShouldSerializeOrdinary()
        {
            // The designer writes Ordinary only when some value differs from its default, which
            // keeps generated code small.
            return !Ordinary.IsDefault;
        }

        internal void ResetOrdinary()
        {
            // Resetting restores values in place rather than replacing the object, so references
            // held elsewhere stay attached to this theme.
            Ordinary.Reset();
        }

        #endregion Ordinary

        #region Trail

        /// <summary>
        /// Gets or sets Trail day style.
        /// </summary>
        [C1Description("DayTheme.Trail", "Gets or sets Trail day style.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public DayStyle Trail
        {
            get { return (DayStyle)GetProperty("Trail"); }
            set { SetProperty(value, "Trail"); }
        }

        internal bool ShouldSerializeTrail()
        {
            return !Trail.IsDefault;
        }

        internal void ResetTrail()
        {
            Trail.Reset();
        }

        #endregion Trail

        #region Selected

        /// <summary>
        /// Gets or sets selected day style.
        /// </summary>
        [C1Description("DayTheme.Selected", "Gets or sets selected day style.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public DayStyle Selected
        {
            get { return (DayStyle)GetProperty("Selected"); }
            set { SetProperty(value, "Selected"); }
        }

        internal bool ShouldSerializeSelected()
        {
            return !Selected.IsDefault;
        }

        internal void ResetSelected()
        {
            Selected.Reset();
        }

        #endregion Selected

        #region Bolded

        /// <summary>
        /// Gets or sets bolded day style.
        /// </summary>
        [C1Description("DayTheme.Bolded", "Gets or sets bolded day style.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public DayStyle Bolded
        {
            get { return (DayStyle)GetProperty("Bolded"); }
            set { SetProperty(value, "Bolded"); }
        }

        internal bool ShouldSerializeBolded()
        {
            return !Bolded.IsDefault;
        }

        internal void ResetBolded()
        {
            Bolded.Reset();
        }

        #endregion Bolded

        #region Disabled

        /// <summary>
        /// Gets or sets disabled day style.
        /// </summary>
        [C1Description("DayTheme.Disabled", "Gets or sets disabled day style.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public DayStyle Disabled
        {
            get { return (DayStyle)GetProperty("Disabled"); }
            set { SetProperty(value, "Disabled"); }
        }

        internal bool ShouldSerializeDisabled()
        {
            return !Disabled.IsDefault;
        }

        internal void ResetDisabled()
        {
            Disabled.Reset();
        }

        #endregion Disabled

        #region Weekend

        /// <summary>
        /// Gets or sets base weekend day style. Determines the appearance of all weekends on the screen if they have no their own definition.
        /// </summary>
        [C1Description("DayTheme.Weekend", "Gets or sets base weekend day style. Determines the appearance of all weekends on the screen if they have no their own definition.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public DayStyle Weekend
        {
            // Weekend is a separate DayStyle; its getter does not combine it with any other style.
            get { return (DayStyle)GetProperty("Weekend"); }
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

        #region Today

        /// <summary>
        /// Gets or sets style for today date.
        /// </summary>
        [C1Description("DayTheme.Today", "Gets or sets style for today date.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public DayStyle Today
        {
            get { return (DayStyle)GetProperty("Today"); }
            set { SetProperty(value, "Today"); }
        }

        internal bool ShouldSerializeToday()
        {
            return !Today.IsDefault;
        }

        /// <summary>
        /// The designer finds reset methods by the pattern Reset plus the property name, so this
        /// method, unlike the others, is not picked up for Today.
        /// </summary>
        internal void ResetSecondToday()
        {
            Today.Reset();
        }

        #endregion Today

        #endregion Properties

        #region ICloneable implementation

        /// <summary>
        /// Create new instance of DayTheme and sets it to specified prototype.
        /// </summary>
        /// <param name="prototype">Instance of DayTheme.</param>
        public DayTheme(DayTheme prototype)
            : this()
        {
            // The provider is taken from the prototype before Copy so that values copied in are
            // resolved against the same provider.
            ThemeProvider = prototype.ThemeProvider;
            Copy(prototype);
        }

        #endregion ICloneable implementation
    }
}
