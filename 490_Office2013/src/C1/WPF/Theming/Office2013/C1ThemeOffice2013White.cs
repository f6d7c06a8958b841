using System.Reflection;

namespace C1.WPF.Theming.Office2013
{
    /// <summary>
    /// Provides a white style theme based on Office2013.
    /// </summary>
    public class C1ThemeOffice2013White : C1ThemeOffice2013Base
    {
        #region Constructor

        /// <summary>
        /// Contructs the theme based on Office2013.
        /// </summary>
        public C1ThemeOffice2013White()
            : base(typeof(C1ThemeOffice2013White).Assembly, "C1.WPF.Theming.Office2013.Office2013White.xaml")
        {
        }
        #endregion
    }
}
