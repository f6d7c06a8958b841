namespace C1.Win.CalviNix.Styles.RadialMenu
{
    using C1.Win.C1Themes;
    using C1.Win.CalviNix.Styles.RadialMenu.Base;

    /// <summary>
    /// An object that contains items (e.g. states and properties) 
    /// that will be used to completely customize an element's appearance 
    /// based on its state.
    /// </summary>
    public class RadialMenuStyle : RadialMenuBaseStyle
    {
        /// <summary>
        /// Creates a new instance of the <see cref="RadialMenuStyle"/> class.
        /// </summary>
        public RadialMenuStyle(BaseThemeProvider provider) : base(provider)
        {
            // Key path under which theme values for the radial menu are looked up. The double
            // backslash is the C# escape for a single separator.
            this.Root = "CalviNix\\C1RadialMenu";
        }
    }
}
