using System.Xaml;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using C1.WPF.Theming;

namespace C1.WPF.Theming.Office2013
{
    /// <summary>
    /// Theme class using the Office2013 global style. It cannot be used by itself. Instead use one of 
    /// the theme partners: <see cref="C1ThemeOffice2013DarkGray"/>, <see cref="C1ThemeOffice2013LightGray"/>,
    /// or <see cref="C1ThemeOffice2013White"/>.
    /// </summary>
    public abstract class C1ThemeOffice2013Base : C1Theme
    {
        #region Constructors
        /// <summary>
        /// Contructs the Office2013Base theme.
        /// </summary>
        public C1ThemeOffice2013Base() : this((Assembly)null, string.Empty)
        {
        }

        /// <summary>
        /// Contructs the Office2013Base theme from an assembly embedded resource.
        /// </summary>
        /// <param name="assembly">Assembly that contains the embedded resource.</param>
        /// <param name="overrides">Name of the overrides file embedded as a resource.</param>
        public C1ThemeOffice2013Base(Assembly assembly, string overrides) : base(typeof(C1ThemeOffice2013Base).Assembly, "Office2013Base", "Office2013", assembly, overrides)
        {
        }
        #endregion

    }
}
