using System.Reflection;
using System.Windows;

namespace C1.WPF.Theming.Office2016
{
    /// <summary>
    /// Implements the Office2016Colorful theme.
    /// </summary>
    public class C1ThemeOffice2016Colorful : C1ThemeOffice2016Base
    {
        /// <summary>
        /// Initializes a new instance of the C1ThemeOffice2016Colorful class.
        /// </summary>
        public C1ThemeOffice2016Colorful()
            : base(typeof(C1ThemeOffice2016Colorful).Assembly, "C1.WPF.Theming.Office2016.Office2016Colorful.xaml")
        {
        }
    }
}
