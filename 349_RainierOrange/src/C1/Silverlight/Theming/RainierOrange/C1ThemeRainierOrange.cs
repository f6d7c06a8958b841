using System.Reflection;

namespace C1.Silverlight.Theming.RainierOrange
{
    /// <summary>
    /// Provides a theme for the UI of C1Silverlight controls.
    /// </summary>
    public class C1ThemeRainierOrange : C1Theme
    {
        /// <summary>
        /// Creates instance of C1ThemeRainierOrange.
        /// </summary>
        public C1ThemeRainierOrange() : this(null, string.Empty)
        {
        }

        /// <summary>
        /// Creates instance of C1ThemeRainierOrange.
        /// </summary>
        /// <param name="assembly">The assembly we want use theme from.</param>
        /// <param name="overrides">XAML overrides string.</param>
        public C1ThemeRainierOrange(Assembly assembly, string overrides)
            : base(typeof(C1ThemeRainierOrange).Assembly, "RainierOrange", assembly, overrides)
        {
        }
    }
}
