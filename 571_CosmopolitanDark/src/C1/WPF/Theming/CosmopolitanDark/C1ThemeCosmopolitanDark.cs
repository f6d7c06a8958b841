using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using C1.WPF.Theming;
using C1.WPF;
using System.Reflection;

namespace C1.WPF.Theming.CosmopolitanDark
{
	/// <summary>
	/// Represent the CosmopolitanDark control theme
	/// </summary>
    public class C1ThemeCosmopolitanDark : C1Theme
    {
        /// <summary>
        /// Constructor of CosmopolitanDark theme
        /// </summary>
        public C1ThemeCosmopolitanDark()
            : this(null, string.Empty)
        {
        }
        /// <summary>
        /// Constructor of CosmopolitanDark theme
        /// </summary>
        /// <param name="assembly">The assembly that contains embedded themes.</param>
        /// <param name="overrides">Additional theming definitions that overrides theme in the embedded assembly.</param>
        public C1ThemeCosmopolitanDark(Assembly assembly, string overrides)
            : base(typeof(C1ThemeCosmopolitanDark).Assembly, "CosmopolitanDark", assembly, overrides)
        {
        }
    }
}
