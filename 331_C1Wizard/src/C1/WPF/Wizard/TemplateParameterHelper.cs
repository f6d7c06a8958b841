/*
 * Turns a chosen Theme and the project's target framework into the template replacement entries
 * that the project template substitutes. UpdateReferencesTheme fills the reference, class, using
 * and series entries, and reads "$targetframeworkversion$" to choose the assembly suffix, so that
 * key must already be in the dictionary. UpdataRibbonReferenceState fills the two ribbon entries
 * on its own, which lets the view model rerun it each time the theme or the ribbon checkbox
 * changes. Both methods write into the caller's dictionary and return nothing.
 */
using System.Collections.Generic;

namespace C1.WPF.Wizard
{
    internal class TemplateParameterHelper
    {
        /// <summary>
        /// Compares dotted numeric versions one part at a time. Missing parts on the shorter string
        /// count as 0, so "4.6" against "4.6.2" returns false. Examples: "4.7.2" against "4.6.2"
        /// gives true (7 &gt; 6), and "4.5.2" gives false (5 &lt; 6). int.Parse throws on any
        /// non-numeric part.
        /// </summary>
        internal static bool IsGreaterThanOrEqualToVersion(string currentVersion, string targetVersion)
        {
            string[] currentParts = currentVersion.Split('.');
            string[] targetParts = targetVersion.Split('.');
            for (int i = 0; i < currentParts.Length || i < targetParts.Length; i++)
            {
                int current = i < currentParts.Length ? int.Parse(currentParts[i]) : 0;
                int target = i < targetParts.Length ? int.Parse(targetParts[i]) : 0;
                if (current > target)
                {
                    return true;
                }
                if (current < target)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Writes "$isribbon$" as lowercase "true" or "false", and writes the ribbon class name
        /// only when apply is true. For a theme without ribbon support, RibbonClassName is already
        /// empty, so apply=true still leaves "$ribbonclassname$" empty.
        /// </summary>
        internal static void UpdataRibbonReferenceState(Dictionary<string, string> replace, bool apply, Theme selectedTheme)
        {
            replace["$isribbon$"] = apply.ToString().ToLower();
            replace["$ribbonclassname$"] = apply ? selectedTheme.RibbonClassName : "";
        }

        internal static void UpdateReferencesTheme(Dictionary<string, string> replace, Theme selectedTheme)
        {
            // For example, a target of "4.7.2" picks the ".4.6.2" reference suffix below, while
            // "4.5" picks ".4".
            bool isGreaterThan462 = IsGreaterThanOrEqualToVersion(replace["$targetframeworkversion$"], "4.6.2");
            bool hasSeries = selectedTheme.HasSeries;
            replace["$isseries$"] = hasSeries.ToString().ToLower();
            replace["$references$"] = selectedTheme.ReferenceName;
            replace["$classname$"] = selectedTheme.ClassName;
            replace["$usingname$"] = selectedTheme.UsingName;

            // Themes that have HasSeries set but null SeriesReferences, such as the two Material
            // themes, skip this block and get the empty entries below.
            if (hasSeries && selectedTheme.SeriesReferences != null)
            {
                string seriesReferences = "";
                string packageReferences = "";
                // Each series name adds one assembly Reference line and one PackageReference line,
                // and a separator goes in front of every entry after the first.
                foreach (string series in selectedTheme.SeriesReferences)
                {
                    if (!string.IsNullOrEmpty(seriesReferences))
                    {
                        seriesReferences += "/n";
                    }
                    if (!string.IsNullOrEmpty(packageReferences))
                    {
                        packageReferences += "/n";
                    }
                    seriesReferences += "<Reference Include=\"C1.WPF.Theming." + series + (isGreaterThan462 ? ".4.6.2\" />" : ".4\" />");
                    packageReferences += "<PackageReference Include=\"C1.Xaml.WPF.Theming." + series + "\" Version=\"4.6.20213.*\" />";
                }
                replace["$seriesrefernces$"] = seriesReferences;
                replace["$packageseriesReferences$"] = packageReferences;
                return;
            }

            replace["$seriesrefernces$"] = "";
            replace["$packageseriesReferences$"] = "";
        }
    }
}
