/*
 * Reads typed settings addressed by string paths: fonts, colors, integers, booleans, enums,
 * paddings, images and brush nodes, many with a default-value overload. It also checks whether a
 * path has a value or an empty subtree.
 */
using System.Drawing;

using System.Windows.Forms;

internal interface IConfigurationReader
{
    bool HasValue(string path);

    bool IsTreeEmpty(string path);

    Font GetFont(string path);

    Font GetFont(string path, Font defaultValue);

    Color GetColor(string path);

    Color GetColor(string path, Color defaultValue);

    int GetInt(string path);

    int GetInt(string path, int defaultValue);

    T GetValue<T>(string path, T defaultValue);

    ThemeBrush GetNode(string path);

    bool GetBool(string path, bool defaultValue);

    T GetEnum<T>(string path, T defaultValue);

    Padding GetThickness(string path, Padding defaultValue);

    Image GetImage(string path);
}
