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
    /// Office2013LightGray theme class.
    /// </summary>
    /// <seealso cref="C1ThemeRibbonBase" />
    public class C1ThemeRibbonOffice2013LightGray : C1ThemeRibbonBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="C1ThemeRibbonOffice2013LightGray"/> class.
        /// </summary>
        public C1ThemeRibbonOffice2013LightGray() : base(typeof(C1ThemeRibbonBase).Assembly, "C1.WPF.Theming.Ribbon.Office2013LightGray.xaml") { }
    }
}
