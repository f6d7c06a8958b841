/*
 * Reads theme values by path for commands. There are lookups for fonts, colors, ints, enums,
 * bools, thicknesses and images, plus a check for whether a path has a value or an empty subtree.
 * Most typed getters take a defaultValue to use when the path yields nothing, and CreateThemeBrush
 * builds a brush from a path.
 */
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1Themes;
using C1.Win.C1Themes.Shared;

namespace C1.Win.CalviNix
{
    internal interface ICommandThemeProxy
    {
        bool HasValue(string path);

        bool IsTreeEmpty(string path);

        Font GetFont(string path);

        Font GetFont(string path, Font defaultValue);

        Color GetColor(string path);

        Color GetColor(string path, Color defaultValue);

        int GetInt(string path);

        int GetInt(string path, int defaultValue);

        T GetEnum<T>(string path, T defaultValue);

        ThemeBrushBase CreateThemeBrush(string path);

        bool GetBool(string path, bool defaultValue);

        Padding GetThickness(string path, Padding defaultValue);

        Image GetImage(string path);
    }
}
