/*
 * Builds the fixed list of themes the wizard dialog offers. The version flag adds two more themes
 * at the end. The view model fills its theme picker from this list and passes the selected entry
 * to TemplateParameterHelper, which turns its fields into replacement entries. A new list is built
 * on every call, so callers may change it without affecting other callers.
 */
using System.Collections.Generic;

namespace C1.WPF.Wizard
{
    internal class ThemeHelper
    {
        internal static List<Theme> GetC1Themes(bool isGreaterThanOrEqual462)
        {
            // Holds twenty-one themes in a fixed order, and the view model picks index 1 (C1Blue)
            // as the default, so inserting an entry earlier in the list changes that default.
            // Several themes share a ReferenceName, such as the three Office2007 variants, so they
            // produce the same reference but different class names. Series links pair Cosmopolitan
            // with CosmopolitanDark and ExpressionLight with ExpressionDark. Each Office2016
            // variant points to Office2016Black, and Office2016Black points back to Office2016.
            List<Theme> themes = new List<Theme>
            {
                new Theme { Name = "BureauBlack", HasRibbon = false, HasSeries = false, ReferenceName = "BureauBlack", SeriesReferences = null },
                new Theme { Name = "C1Blue", HasRibbon = false, HasSeries = false, ReferenceName = "C1Blue", SeriesReferences = null },
                new Theme { Name = "Cosmopolitan", HasRibbon = true, HasSeries = true, ReferenceName = "Cosmopolitan", SeriesReferences = new string[] { "CosmopolitanDark" } },
                new Theme { Name = "CosmopolitanDark", HasRibbon = true, HasSeries = true, ReferenceName = "CosmopolitanDark", SeriesReferences = new string[] { "Cosmopolitan" } },
                new Theme { Name = "ExpressionLight", HasRibbon = false, HasSeries = true, ReferenceName = "ExpressionLight", SeriesReferences = new string[] { "ExpressionDark" } },
                new Theme { Name = "ExpressionDark", HasRibbon = false, HasSeries = true, ReferenceName = "ExpressionDark", SeriesReferences = new string[] { "ExpressionLight" } },
                new Theme { Name = "Office2007Black", HasRibbon = false, HasSeries = false, ReferenceName = "Office2007", SeriesReferences = null },
                new Theme { Name = "Office2007Blue", HasRibbon = false, HasSeries = false, ReferenceName = "Office2007", SeriesReferences = null },
                new Theme { Name = "Office2007Silver", HasRibbon = false, HasSeries = false, ReferenceName = "Office2007", SeriesReferences = null },
                new Theme { Name = "Office2010Black", HasRibbon = false, HasSeries = false, ReferenceName = "Office2010", SeriesReferences = null },
                new Theme { Name = "Office2010Blue", HasRibbon = false, HasSeries = false, ReferenceName = "Office2010", SeriesReferences = null },
                new Theme { Name = "Office2010Silver", HasRibbon = false, HasSeries = false, ReferenceName = "Office2010", SeriesReferences = null },
                new Theme { Name = "Office2013DarkGray", HasRibbon = true, HasSeries = false, ReferenceName = "Office2013", SeriesReferences = null },
                new Theme { Name = "Office2013LightGray", HasRibbon = true, HasSeries = false, ReferenceName = "Office2013", SeriesReferences = null },
                new Theme { Name = "Office2013White", HasRibbon = true, HasSeries = false, ReferenceName = "Office2013", SeriesReferences = null },
                new Theme { Name = "Office2016Colorful", HasRibbon = true, HasSeries = true, ReferenceName = "Office2016", SeriesReferences = new string[] { "Office2016Black" } },
                new Theme { Name = "Office2016DarkGray", HasRibbon = true, HasSeries = true, ReferenceName = "Office2016", SeriesReferences = new string[] { "Office2016Black" } },
                new Theme { Name = "Office2016White", HasRibbon = true, HasSeries = true, ReferenceName = "Office2016", SeriesReferences = new string[] { "Office2016Black" } },
                new Theme { Name = "Office2016Black", HasRibbon = true, HasSeries = true, ReferenceName = "Office2016Black", SeriesReferences = new string[] { "Office2016" } },
                new Theme { Name = "ShinyBlue", HasRibbon = false, HasSeries = false, ReferenceName = "ShinyBlue", SeriesReferences = null },
                new Theme { Name = "WhistlerBlue", HasRibbon = false, HasSeries = false, ReferenceName = "WhistlerBlue", SeriesReferences = null }
            };

            // The two Material themes are appended only for targets at or above 4.6.2. They are
            // marked HasSeries, but because they have no SeriesReferences, their series
            // replacement entries come out empty.
            if (isGreaterThanOrEqual462)
            {
                themes.Add(new Theme { Name = "Material", HasRibbon = true, HasSeries = true, ReferenceName = "Material", SeriesReferences = null });
                themes.Add(new Theme { Name = "MaterialDark", HasRibbon = true, HasSeries = true, ReferenceName = "MaterialDark", SeriesReferences = null });
            }
            return themes;
        }
    }
}
