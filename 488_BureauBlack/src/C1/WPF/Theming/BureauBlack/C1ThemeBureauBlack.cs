using System.Reflection;

namespace C1.WPF.Theming.BureauBlack
{
    /// <summary>
    /// Provides methods for creating themes in the application.
    /// </summary>
    public class C1ThemeBureauBlack : C1Theme
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="C1ThemeBureauBlack"/> class.
        /// </summary>
        public C1ThemeBureauBlack() : this(null, string.Empty)
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="C1ThemeBureauBlack"/> class.
        /// </summary>
        /// <param name="assembly">A reference to an assembly that contains indirectly addressed resources.</param>
        /// <param name="overrides">A reference to an overrides *.xaml.</param>
        public C1ThemeBureauBlack(Assembly assembly, string overrides) : base(typeof(C1ThemeBureauBlack).Assembly, "BureauBlack", assembly, overrides)
        { }
    }
}
