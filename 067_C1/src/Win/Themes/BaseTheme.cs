namespace C1.Win.Themes
{
    /// <summary>
    /// Defines the base Theme class that is able to implement theme transition.
    /// </summary>
    [System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
    public abstract class BaseTheme : BaseStyle
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BaseTheme"/> class.
        /// </summary>
        /// <param name="provider">The theme provider.</param>
        /// <param name="name">The theme name.</param>
        /// <param name="props">The properties collection.</param>
        protected BaseTheme(BaseThemeProvider provider, string name = null, params StyledPropertyInfo[] props)
            : base(provider, name, props)
        {
        }
    }
}
