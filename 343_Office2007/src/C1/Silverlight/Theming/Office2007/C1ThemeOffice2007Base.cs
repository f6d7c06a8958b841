using System.Reflection;

namespace C1.Silverlight.Theming.Office2007
{
    /// <summary>
    /// Provides an Office2007 theme that is the base class for all Office2007 themes.
    /// </summary>
    public abstract class C1ThemeOffice2007Base : C1Theme
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="C1ThemeOffice2007Base"/> class.
        /// </summary>
        public C1ThemeOffice2007Base()
            : this(null, string.Empty)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="C1ThemeOffice2007Base"/> class.
        /// </summary>
        /// <param name="assembly">
        /// The assembly that contains resources intended for this entity.
        /// </param>
        /// <param name="overrides">
        /// Style sheet path for user overrides, which will take precedence over resources in the main style sheet
        /// if supplied, otherwise <c>null</c>.
        /// </param>
        public C1ThemeOffice2007Base(Assembly assembly, string overrides)
            : base(typeof(C1ThemeOffice2007Base).Assembly, "Office2007Base", "Office2007", assembly, overrides)
        {
        }
    }
}
