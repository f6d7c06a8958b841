/*
 * Builds a theme from its own assembly under the name CosmopolitanDark, plus an optional caller
 * assembly and overrides string.
 */
using System.Reflection;

namespace C1.Silverlight.Theming.CosmopolitanDark
{
  public class C1ThemeCosmopolitanDark : C1Theme
  {
    /// <summary>
    /// Default form passes a null assembly and an empty overrides string.
    /// </summary>
    public C1ThemeCosmopolitanDark() : this((Assembly)null, string.Empty) { }
    public C1ThemeCosmopolitanDark(Assembly assembly, string overrides)
      : base(typeof(C1ThemeCosmopolitanDark).Assembly, "CosmopolitanDark", assembly, overrides) { }
  }
}
