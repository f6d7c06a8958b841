using System.Reflection;

namespace C1.Silverlight.Theming.Office2007
{
    /// <summary>
    /// Provides an Office2007 Black theme.
    /// </summary>
    public class C1ThemeOffice2007Black : C1ThemeOffice2007Base
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="C1ThemeOffice2007Black"/> class.
        /// </summary>
        public C1ThemeOffice2007Black() : base(typeof(C1ThemeOffice2007Black).Assembly, "C1.Silverlight.Theming.Office2007.Office2007Black.xaml")
        {
        }
    }
}
