/*
 * Helpers for member-name matching and enum text; the case changes touch only the first character,
 * so "URLPath".ToCamelCase() gives "uRLPath".
 */
using System;
using System.Text.RegularExpressions;
using SmartAssembly.Attributes;

namespace C1.JsonNet
{
  [DoNotObfuscate]
  internal static class Extensions
  {
    /// <summary>
    /// Matches an uppercase letter at the start or after a comma, so flags text "Bold, Italic"
    /// becomes "bold, italic".
    /// </summary>
    static Regex _re = new Regex(@"^\p{Lu}|,\s*\p{Lu}");

    public static string ToCamelCase(this string value)
    {
      if (!string.IsNullOrEmpty((string)value)) 
        value = char.ToLowerInvariant(value[0]) + value.Substring(1);
      return value;
    }

    public static string ToPascalCase(this string value)
    {
      if (!string.IsNullOrEmpty((string)value))
        value = char.ToUpperInvariant(value[0]) + value.Substring(1);
      return value;
    }

    [DoNotObfuscate]
    public static string FromHexUnicode(this string value)
    {
      if (!string.IsNullOrEmpty(value))
        value = JsonUtility.ConvertFromHexUnicode(value);
      return value;
    }

    /// <summary>
    /// An instance call value.ToString() binds to Enum.ToString, so this runs only with an explicit
    /// bool argument or as a static call.
    /// </summary>
    public static string ToString(this Enum value, bool isCamel = true)
    {
      var s = value.ToString();
      if (isCamel)
        return _re.Replace(s, delegate(Match match) { return match.Value.ToLower(); });
      return s;
    }
  }
}
