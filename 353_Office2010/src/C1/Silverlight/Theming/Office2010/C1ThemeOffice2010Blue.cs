using System.Reflection;

namespace C1.Silverlight.Theming.Office2010
{
    /// <summary>
    /// Provides Office 2010 Blue custom theme.
    /// Can be used to apply and unapply Office 2010 theme to individual controls or for global use.
    /// </summary>
    public class C1ThemeOffice2010Blue : C1ThemeOffice2010Base
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="C1ThemeOffice2010Blue"/> class.
        /// </summary>
        public C1ThemeOffice2010Blue() : base(typeof(C1ThemeOffice2010Blue).Assembly, "C1.Silverlight.Theming.Office2010.Office2010Blue.xaml") { }
    }
}
