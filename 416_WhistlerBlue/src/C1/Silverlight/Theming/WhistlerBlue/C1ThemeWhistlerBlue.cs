using System.Reflection;
using C1.Silverlight.Theming;

namespace C1.Silverlight.Theming.WhistlerBlue
{
    /// <summary>
    /// Represents the WhistlerBlue theme.
    /// </summary>
    public class C1ThemeWhistlerBlue : C1Theme
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="C1ThemeWhistlerBlue"/> class.
        /// </summary>
        public C1ThemeWhistlerBlue()
            : this(null, string.Empty)
        {

        }

        /// <summary>
        /// Initializes a new instance of the <see cref="C1ThemeWhistlerBlue"/> class with specific Assembly and override values.
        /// </summary>
        /// <param name="assembly">Specifies an Assembly where to look for the source.</param>
        /// <param name="overrides">Specifies override values for the resources.</param>
        public C1ThemeWhistlerBlue(Assembly assembly, string overrides)
            : base(typeof(C1ThemeWhistlerBlue).Assembly, "WhistlerBlue", assembly, overrides)
        {
        }
    }
}
