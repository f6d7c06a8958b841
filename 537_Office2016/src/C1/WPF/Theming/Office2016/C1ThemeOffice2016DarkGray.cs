using System.Reflection;
using System.Windows;

namespace C1.WPF.Theming.Office2016
{
    /// <summary>
    /// Implements the Office2016 theme.
    /// </summary>
    public class C1ThemeOffice2016DarkGray : C1ThemeOffice2016Base
    {
        /// <summary>
        /// Initializes a new instance of the C1ThemeOffice2016DarkGray class.
        /// </summary>
        public C1ThemeOffice2016DarkGray()
            : base(typeof(C1ThemeOffice2016DarkGray).Assembly, "C1.WPF.Theming.Office2016.Office2016DarkGray.xaml")
        {
        }
    }
}
