/*
 * Reads theme values through a ThemeReader, testing for keys and building a Padding from four side
 * entries.
 */
using System.Windows.Forms;

#nullable disable
namespace C1.Win.CalviNix
{
  internal static class ThemeHelpers
  {
    internal static bool HasThemeValue(ThemeReader reader, string key) => reader.HasValue(key);

    internal static Padding GetThickness(ThemeReader themeProxy, string path)
    {
      // For path "Border" this reads "Border\Left", passing 0 as the fallback value.
      int left = themeProxy.GetInt(path + "\\Left", 0);
      int top = themeProxy.GetInt(path + "\\Top", 0);
      int right = themeProxy.GetInt(path + "\\Right", 0);
      int bottom = themeProxy.GetInt(path + "\\Bottom", 0);
      return new Padding(left, top, right, bottom);
    }

    internal static bool HasThemeKey(ThemeReader reader, string key) => reader.HasValue(key);
  }
}
