namespace C1.WPF.Theming.Office2016
{
    /// <summary>
    /// Encapsulates the Office2016Black theme.
    /// </summary>
    public class C1ThemeOffice2016Black : C1Theme
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="C1ThemeOffice2016Black"/> class.
        /// </summary>
        public C1ThemeOffice2016Black()
            : this(null, string.Empty)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="C1ThemeOffice2016Black"/> class.
        /// </summary>
        /// <param name="assembly">
        /// Assembly instance that will be used to load this theme and as the base assembly for resolving resource URIs.
        /// </param>
        /// <param name="overrides">Text containing space delimited pairs of resource keys and values to override the theme.</param>
        public C1ThemeOffice2016Black(System.Reflection.Assembly assembly, string overrides)
          : base(typeof(C1ThemeOffice2016Black).Assembly, "Office2016Black", "Office2016", assembly, overrides)
        {
        }
    }
}
