using System.Reflection;

namespace C1.WPF.Theming.Office2013
{
    /// <summary>
    /// Provides a light gray style theme based on Office2013.
    /// </summary>
    public class C1ThemeOffice2013LightGray : C1ThemeOffice2013Base
    {
        #region Constructor

        /// <summary>
        /// Contructs the theme based on Office2013.
        /// </summary>
        public C1ThemeOffice2013LightGray() : base(typeof(C1ThemeOffice2013LightGray).Assembly, "C1.WPF.Theming.Office2013.Office2013LightGray.xaml")
        {
        }

        #endregion
    }
}
