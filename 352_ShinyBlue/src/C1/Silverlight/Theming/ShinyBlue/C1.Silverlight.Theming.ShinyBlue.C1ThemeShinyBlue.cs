using System.Reflection;
using C1.Silverlight.Theming;

namespace C1.Silverlight.Theming.ShinyBlue
{
    /// <summary>
    /// Extended C1Theme in ShinyBlue style.
    /// </summary>
    public class C1ThemeShinyBlue : C1Theme
    {
        /// <summary>
        /// Overloaded constructor. Initializes C1ThemeShinyBlue.
        /// </summary>
        public C1ThemeShinyBlue()
            : this(null, string.Empty)
        {
        }

        /// <summary>
        /// Overloaded constructor. Initializes C1ThemeShinyBlue.
        /// </summary>
        /// <param name="assembly">Assembly where the themes are located.</param>
        /// <param name="overrides">Optional overrides to be changed in the original theme.</param>
        public C1ThemeShinyBlue(Assembly assembly, string overrides)
            : base(typeof(C1ThemeShinyBlue).Assembly, "ShinyBlue", assembly, overrides)
        {
        }
    }
}
