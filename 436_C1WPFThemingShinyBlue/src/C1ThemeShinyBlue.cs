using System.Reflection;

internal class VersionInfo
{
    /// <summary>
    /// Version string kept as a constant for internal use by this assembly.
    /// </summary>
    internal const string Version = "20143.440";
}

namespace C1.WPF.Theming.ShinyBlue
{
    /// <summary>
    /// Theme that takes its styles from this class's own assembly under the "ShinyBlue" name; the
    /// overrides source supplied to the constructor layers customized styles on top.
    /// </summary>
    public class C1ThemeShinyBlue : C1Theme
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="C1ThemeShinyBlue"/> class.
        /// </summary>
        public C1ThemeShinyBlue()
            : this(null, string.Empty)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="C1ThemeShinyBlue"/> class from a specific assembly.
        /// </summary>
        /// <param name="assembly">The assembly.</param>
        /// <param name="overrides">The theme overrides. This should be the output of a xaml theme builder.</param>
        public C1ThemeShinyBlue(Assembly assembly, string overrides)
            : base(typeof(C1ThemeShinyBlue).Assembly, "ShinyBlue", assembly, overrides)
        {
        }
    }
}
