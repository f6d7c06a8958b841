using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using C1.WPF;
using C1.WPF.Ribbon;
using C1.WPF.Theming;
using C1.WPF.Theming.Ribbon;

namespace C1.WPF.Theming.Ribbon
{
    /// <summary>
    /// Office2016Black theme class.
    /// </summary>
    /// <seealso cref="C1ThemeRibbonBase" />
    public class C1ThemeRibbonOffice2016Black : C1ThemeRibbonBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="C1ThemeRibbonOffice2016Black"/> class.
        /// </summary>
        public C1ThemeRibbonOffice2016Black() : base(typeof(C1ThemeRibbonBase).Assembly, "C1.WPF.Theming.Ribbon.Office2016Black.xaml") { }
    }
}
