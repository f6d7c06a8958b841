using System.Reflection;

namespace C1.Silverlight.Theming.Office2007
{
    /// <summary>
    /// Provides an Office2007 Silver theme.
    /// </summary>
    public class C1ThemeOffice2007Silver : C1ThemeOffice2007Base
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="C1ThemeOffice2007Silver"/> class.
        /// </summary>
        public C1ThemeOffice2007Silver() : base(typeof(C1ThemeOffice2007Silver).Assembly, "C1.Silverlight.Theming.Office2007.Office2007Silver.xaml")
        {
        }
    }
}
