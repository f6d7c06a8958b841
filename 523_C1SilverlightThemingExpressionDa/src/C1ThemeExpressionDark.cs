using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

using C1.Silverlight.Theming;

[assembly: global::System.Reflection.AssemblyVersionAttribute("5.0.20202.629")]
[assembly: global::System.Reflection.AssemblyFileVersionAttribute("5.0.20202.629")]
[assembly: global::System.CLSCompliantAttribute(true)]

/// <summary>
/// Holds the build part of the assembly version as a constant, so code can read it without
/// reflecting over the assembly attributes. It must match the last two parts of the version
/// attributes above.
/// </summary>
internal class VersionInfo
{
    /// <summary>
    /// Keep in step with both assembly version attributes when the version changes, since nothing
    /// here ties them together.
    /// </summary>
    internal const string Version = "20202.629";
}
namespace C1.Silverlight.Theming.ExpressionDark
{
    /// <summary>
    /// A theme using dark colors.
    /// </summary>
    public class C1ThemeExpressionDark : C1Theme
    {
        /// <summary>
        /// Initializes a new instance of the C1ThemeExpressionDark class.
        /// </summary>
        public C1ThemeExpressionDark() : this(null, string.Empty)
        {
        }

        /// <summary>
        /// Initializes a new instance of the C1ThemeExpressionDark class.
        /// </summary>
        /// <param name="assembly">
        /// The assembly the C1Theme is set with.
        /// </param>
        /// <param name="overrides">
        /// The XML string containing the ResourceDictionary with values to override.
        /// </param>
        [CLSCompliant(false)]
        public C1ThemeExpressionDark(System.Reflection.Assembly assembly, string overrides) : base(typeof(C1ThemeExpressionDark).Assembly, "ExpressionDark", assembly, overrides)
        {
        }
    }
}
