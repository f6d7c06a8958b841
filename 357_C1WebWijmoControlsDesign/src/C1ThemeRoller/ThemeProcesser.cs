using System.Text.RegularExpressions;
using System.Web.UI.Design;
using System;
namespace C1.Web.Wijmo.Controls.Design.C1ThemeRoller
{
    /// <summary>
    /// C1Theme define an theme model in the C1Theme framework
    /// </summary>
    internal class C1Theme
    {
        public C1Theme()
        {
            DisplayName = string.Empty;
            Kind = ThemeType.NotSet;
        }

        /// <summary>
        /// Display name of the theme
        /// </summary>
        public string DisplayName { get; set; }
        /// <summary>
        /// Kind of the theme. Indicate if it is an embedded theme of custom theme
        /// </summary>
        public ThemeType Kind { get; set; }
    }

    /// <summary>
    /// ThemeProcesser provide the function to parse theme information from an ThemeName or ThemePath
    /// </summary>
    internal static class ThemeProcesser
    {
        internal const string CUSTOM_THEMES_FOLDER = "~/Content/themes";
        internal const string RESX_THEME_ROOT = "C1.Web.Wijmo.Controls.Resources.themes";

        /// <summary>
        /// Reference to the embedded themes accessor
        /// </summary>
        internal static ThemesAccessor EmbeddedThemes =
            Utilites.GetResxThemesAccesor(typeof(C1TargetControlBase).Assembly, RESX_THEME_ROOT);

        internal static IWijmoScriptsAccessor WijmoScriptsAccessor =
            new WijmoScriptsAccessor();

        /// <summary>
        /// Get the theme information by theme name
        /// </summary>
        /// <param name="themeName">Theme name could be wijmo theme name, theme path and custom theme path</param>
        /// <returns>C1Theme object consist of theme DisplayName and kind</returns>
        public static C1Theme GetThemeFromName(string themeName)
        {
            var theme = new C1Theme();
            // The input is lowercased before matching, so custom display names come back in lower
            // case. A null themeName throws here.
            var lowerCaseInput = themeName.ToLower().Trim();
            if (!string.IsNullOrEmpty(lowerCaseInput))
            {
                // Inputs that look like paths are tried against the custom theme layout first. A
                // path that does not match still falls through to the embedded name lookup.
                if (lowerCaseInput.StartsWith("~/") || lowerCaseInput.StartsWith("http://") || lowerCaseInput.StartsWith("https://") || lowerCaseInput.EndsWith(".css"))
                {
                    //is theme path 
                    var regex =
                            new Regex(
                                @"^~/Content/themes/(?<themeName>.+?)/jquery-ui(.*)\.css$",
                                RegexOptions.IgnoreCase);
                    var matches = regex.Matches(lowerCaseInput);
                    if (matches.Count == 1)
                    {
                        theme.DisplayName = matches[0].Groups["themeName"].Value;
                        theme.Kind = ThemeType.Custom;
                        return theme;
                    }
                }
                if (EmbeddedThemes.GetThemeMapperByDisplayName(lowerCaseInput) != null)
                {
                    theme.DisplayName = lowerCaseInput;
                    theme.Kind = ThemeType.Wijmo;
                    return theme;
                }
            }
            // Empty or unknown input gives an empty display name with Kind NotSet.
            return theme;
        }

        /// <summary>
        /// Get theme css path by theme name and related information
        /// </summary>
        /// <param name="displayName">The DisplayName of theme</param>
        /// <param name="themeType">The theme kind indicate if it is an embedded theme or custom theme</param>
        /// <param name="rootProjectItem">Root project item indicate the current root project item, if the theme type is custom, the rootProjectItem will be used to search theme css path</param>
        /// <returns>theme css path </returns>
        public static string GetThemePath(string displayName, ThemeType themeType, IProjectItem rootProjectItem)
        {
            switch (themeType)
            {
                case ThemeType.Wijmo:
                    {
                        // For an embedded theme the display name itself serves as the path.
                        return displayName;
                    }
                case ThemeType.JQueryUI:
                    {
                        return string.Empty;
                    }
                case ThemeType.Custom:
                    {
                        var customThemesAccessor = Utilites.GetActiveProjectCustomThemesAccessor(
                            System.Diagnostics.Process.GetCurrentProcess().Id, rootProjectItem);
                        var themeMapper = customThemesAccessor.GetThemeMapperByDisplayName(displayName);
                        var path = themeMapper.CSS.HostName;
                        // Placeholder {1} is the folder and {0} the file, giving for example
                        // "~/Content/themes/mytheme/jquery-ui.css". A display name with no mapper
                        // throws on the CSS lookup.
                        return string.Format("~/Content/themes/{1}/{0}", path, displayName); ;
                    }
                default:
                    {
                        return string.Empty;
                    }
            }
        }
    }



    #region Scripts accessor
    internal class WijmoScriptsAccessor : IWijmoScriptsAccessor
    {
        /// <summary>
        /// Reads a whole embedded text resource from the controls assembly.
        /// </summary>
        static string GetResource(string name)
        {
            using (var stream = typeof(C1TargetControlBase).Assembly.GetManifestResourceStream(name))
            using (var reader = new System.IO.StreamReader(stream))
            {
                return reader.ReadToEnd();
            }
        }


        public string getJQueryJS()
        {
            // The file names here are passed through the dependency resolver, which gives the
            // manifest resource name that is actually loaded.
            return GetResource(WidgetDependenciesResolver.ResolveDependency("jquery-1.11.1.min.js", ".js"));
        }

        public string getJQueryUIJS()
        {
            return GetResource(WidgetDependenciesResolver.ResolveDependency("jquery-ui-1.11.0.custom.min.js", ".js"));
        }

        public string getWijmoOpenJS()
        {
            return GetResource(WidgetDependenciesResolver.ResolveDependency("jquery.wijmo-open.min.js", ".js"));
        }

        public string getWijmoProJS()
        {
            return GetResource(WidgetDependenciesResolver.ResolveDependency("jquery.wijmo-pro.min.js", ".js"));
        }

        public string getWijmoOpenCSS()
        {
            return GetResource(WidgetDependenciesResolver.ResolveDependency("jquery.wijmo-open.Controls.css", ".css"));
        }

        public string getWijmoProCSS()
        {
            return GetResource(WidgetDependenciesResolver.ResolveDependency("jquery.wijmo-pro.Controls.css", ".css"));
        }
    }
    #endregion
}
