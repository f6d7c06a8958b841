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
	/// CosmopolitanDark theme class.
	/// </summary>
	/// <seealso cref="C1ThemeRibbonBase" />
	public class C1ThemeRibbonCosmopolitanDark : C1ThemeRibbonBase
	{
        /// <summary>
        /// Initializes a new instance of the <see cref="C1ThemeRibbonCosmopolitanDark"/> class.
        /// </summary>
        public C1ThemeRibbonCosmopolitanDark() : base(typeof(C1ThemeRibbonBase).Assembly, "C1.WPF.Theming.Ribbon.CosmopolitanDark.xaml") {}
	}
}
