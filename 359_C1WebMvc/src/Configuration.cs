using Microsoft.AspNetCore.Html;
using SmartAssembly.Attributes;
using C1.Util.Licensing;

namespace C1.Web.Mvc
{
  /// <summary>
  /// Manages application global settings.
  /// </summary>
  [DoNotObfuscate]
  public sealed partial class Configuration
  {
    /// <summary>
    /// Single shared instance; each method returns it so calls can be chained.
    /// </summary>
    internal static readonly Configuration Instance = new Configuration();

    #region Constructor

    private Configuration()
    {
    }

    #endregion

    /// <summary>
    /// Enables deferred scripts for all C1Mvc controls.
    /// </summary>
    /// <returns>A C1Web.Mvc.Configuration object that is the singleton representing all 
    /// assembly-level settings.</returns>
    public Configuration EnableDeferredScripts()
    {
      // Sets a process-wide flag that applies to every request.
      DeferredScriptsManager.Global = true;
      return Instance;
    }

    /// <summary>
    /// Specifies the theme to be used by all C1Mvc controls.
    /// </summary>
    /// <param name="value">A C1Mvc theme name. There are several themes included:
	/// "aristo", "arctic", "cristal", "dark", "light", "metro", "modern", 
	/// "office", "office2013", "precision", "rain" and "slider".
    /// You can also search your evauation version for years from 2013 to 2019.10. 
    /// For example, precision.dark.v2016.css.</param>
    /// <returns>A C1Web.Mvc.Configuration object that is the singleton representing all 
    /// assembly-level settings.</returns>
    public Configuration Theme(string value)
    {
      // Global setting; a null value is stored as given.
      ThemeManager.Global = value;
      return Instance;
    }

    /// <summary>
    /// Configures current application settings with <see cref="IConfiguration"/> settings specified.
    /// </summary>
    /// <param name="config">The configuration that holds the theme and deferred scripts settings.</param>
    /// <returns>A C1Web.Mvc.Configuration object that is the singleton representing all 
    /// assembly-level settings.</returns>
    public Configuration Configure(Microsoft.Extensions.Configuration.IConfiguration config)
    {
      // Missing keys leave the current theme unchanged.
      if (config["C1:Theme"] != null)
        ThemeManager.Global = config["C1:Theme"];

      var enableDS = config["C1:EnableDeferredScripts"];
      bool bEnableDS;
      // Values that are not "true" or "false" (any case) are ignored and the current setting is
      // kept.
      if (enableDS != null && bool.TryParse(enableDS, out bEnableDS))
        DeferredScriptsManager.Global = bEnableDS;

      return Instance;
    }
  }
}
