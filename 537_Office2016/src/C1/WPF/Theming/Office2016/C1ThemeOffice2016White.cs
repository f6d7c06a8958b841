using System.Reflection;
using System.Windows;

namespace C1.WPF.Theming.Office2016
{
    /// <summary>
    /// Implements the Office2016 theme.
    /// </summary>
    public class C1ThemeOffice2016White : C1ThemeOffice2016Base
    {
        /// <summary>
        /// Initializes a new instance of the C1ThemeOffice2016White class.
        /// </summary>
        public C1ThemeOffice2016White()
            : base(typeof(C1ThemeOffice2016White).Assembly, "C1.WPF.Theming.Office2016.Office2016White.xaml")
        {
        }
    }
}
