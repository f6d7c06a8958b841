using System.Reflection;

namespace C1.WPF.Theming.Office2016
{
    /// <summary>
    /// Provides a base class for Office2016 themes.
    /// </summary>
    /// <preliminary/>
    public abstract class C1ThemeOffice2016Base : C1Theme
    {
        /// <summary>
        /// Initializes a new instance of the C1ThemeOffice2016Base class.
        /// </summary>
        public C1ThemeOffice2016Base()
            : this(null, string.Empty)
        {
        }

        /// <summary>
        /// Initializes a new instance of the C1ThemeOffice2016Base class with a set of resource overrides.
        /// </summary>
        /// <param name="assembly">Assembly to look for overrides.</param>
        /// <param name="overrides">Resource overrides for the theme.</param>
        public C1ThemeOffice2016Base(Assembly assembly, string overrides)
            : base(typeof(C1ThemeOffice2016Base).Assembly, "Office2016Base", "Office2016", assembly, overrides)
        {
        }
    }
}
