using System.Reflection;

namespace C1.Silverlight.Theming.Office2010
{
    /// <summary>
    /// Provides Office 2010 Black custom theme.
    /// Can be used to apply and unapply Office 2010 theme to individual controls or for global use.
    /// </summary>
    public class C1ThemeOffice2010Black : C1ThemeOffice2010Base
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="C1ThemeOffice2010Black"/> class.
        /// </summary>
        public C1ThemeOffice2010Black() : base(typeof(C1ThemeOffice2010Black).Assembly, "C1.Silverlight.Theming.Office2010.Office2010Black.xaml") { }
    }
}
