using System.Reflection;

namespace C1.Silverlight.Theming.Office2010
{
    /// <summary>
    /// Provides Office 2010 Silver custom theme.
    /// Can be used to apply and unapply Office 2010 theme to individual controls or for global use.
    /// </summary>
    public class C1ThemeOffice2010Silver : C1ThemeOffice2010Base
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="C1ThemeOffice2010Silver"/> class.
        /// </summary>
        public C1ThemeOffice2010Silver() : base(typeof(C1ThemeOffice2010Silver).Assembly, "C1.Silverlight.Theming.Office2010.Office2010Silver.xaml") { }
    }
}
