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
    /// Represents a base theme class for C1Ribbon.
    /// </summary>
	public class C1ThemeRibbonBase : C1Theme
	{
        /// <summary>
        /// Initializes a new instance of the <see cref="C1ThemeRibbonBase"/> class.
        /// </summary>
        public C1ThemeRibbonBase() : this(null, string.Empty) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="C1ThemeRibbonBase"/> class.
        /// </summary>
        /// <param name="assembly">Assembly where the themes are located.</param>
        /// <param name="overrides">Relative path inside the assembly to the file with override attributes.</param>
        public C1ThemeRibbonBase(Assembly assembly, string overrides) : base(typeof(C1ThemeRibbonBase).Assembly, "RibbonBase", "Ribbon", assembly, overrides) { }
	}
}
