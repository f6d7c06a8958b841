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
    /// Office2016White theme class.
    /// </summary>
    /// <seealso cref="C1ThemeRibbonBase" />
    public class C1ThemeRibbonOffice2016White : C1ThemeRibbonBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="C1ThemeRibbonOffice2016White"/> class.
        /// </summary>
        public C1ThemeRibbonOffice2016White() : base(typeof(C1ThemeRibbonBase).Assembly, "C1.WPF.Theming.Ribbon.Office2016White.xaml") { }
    }
}
