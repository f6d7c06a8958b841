using System.Windows;

namespace C1.WPF.Core
{
    /// <summary>
    /// Supplies the resource dictionary that a theme applies.
    /// </summary>
    public interface IThemeProvider
    {
        /// <summary>
        /// Theme resources
        /// </summary>
        ResourceDictionary ThemeResources { get; }
    }
}
