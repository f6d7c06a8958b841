/*
 * Holds fixed name-to-description tables for chart types, themes, aggregates, palettes and legend
 * positions. Their getters return only the names; no shown method reads the descriptions. It also
 * classifies LightSwitch data types by name. GetTypeInfo strips trailing '?' and looks the name up
 * in s_lsTypes, falling back to TypeInfo.Empty. IsLsTypeGoodForDataSeries tests the Numeric flag
 * of the result, and GetTargetNullValue returns its TargetNullValue. None of the tables is changed
 * after static initialization, so the getters can hand out their key collections directly.
 */
using System.Collections.Generic;
using Microsoft.LightSwitch.Model;

namespace C1.LightSwitch.Chart
{
    public static class Util
    {
        /// <summary>
        /// Keys are the chart type names offered to callers. "Default" is the only key
        /// GetChartTypes can leave out, so renaming it silently breaks that filter.
        /// </summary>
        private static readonly Dictionary<string, string> s_chartTypes = new Dictionary<string, string>
        {
            {"Default", "Default chart type."},
            {"Bar", "Default bar chart."},
            {"BarStacked", "Stacked bar chart."},
            {"BarStacked100pc", "100% stacked bar chart."},
            {"Column", "Default column chart."},
            {"ColumnStacked", "Stacked column chart."},
            {"ColumnStacked100pc", "100% stacked column chart."},
            {"Line", "Default line chart."},
            {"LineSmoothed", "Smoothed line chart."},
            {"LineStacked", "Stacked line chart."},
            {"LineStacked100pc", "100% stacked line chart."},
            {"LineSymbols", "Line chart with symbols."},
            {"LineSymbolsStacked", "Stacked line chart with symbols."},
            {"LineSymbolsStacked100pc", "100% stacked line chart with symbols."},
            {"LineSymbolsSmoothed", "Smoothed line chart with symbols."},
            {"Area", "Default area chart."},
            {"AreaStacked", "Stacked area chart."},
            {"AreaStacked100pc", "100% stacked area chart."},
            {"AreaSmoothed", "Smoothed area chart."},
            {"Pie", "Default pie chart."},
            {"PieExploded", "Exploded pie chart."},
            {"PieDoughnut", "Doughnut pie chart."},
            {"PieExplodedDoughnut", "Exploded doughnut pie chart."},
            {"PieStacked", "Stacked pie chart."},
            {"XYPlot", "Scatter(point) plot in Cartesian coordinates."},
            {"Radar", "Default radar chart."},
            {"RadarSymbols", "Radar chart with symbols."},
            {"RadarFilled", "Filled(area) radar chart."},
            {"Gantt", "Gantt chart. Use HighLowSeries to specify data for the chart."},
            {"Step", "Step chart."},
            {"StepSymbols", "Step chart with symbols."},
            {"StepArea", "Step area chart."},
            {"StepAreaStacked", "Stacked step area chart."},
            {"PolarLines", "Polar line chart."},
            {"PolarSymbols", "Polar symbol chart."},
            {"PolarLinesSymbols", "Polar line chart with symbols."},
            {"Polygon", "Polygon chart."},
            {"PolygonFilled", "Filled polygon chart."},
        };

        /// <summary>
        /// GetChartThemes returns all fourteen keys, including "None" and "Custom", without
        /// filtering.
        /// </summary>
        private static readonly Dictionary<string, string> s_chartThemes = new Dictionary<string, string>
        {
            {"None", "Theme is not set."},
            {"Custom", "User-defined theme is set with C1.Silverlight.Chart.DorviRo.CustomTheme property."},
            {"DuskBlue", "Built-in DuskBlue theme."},
            {"DuskGreen", "Built-in DuskGreen theme."},
            {"MediaPlayer", "Built-in MediaPlayer theme."},
            {"Office2003Blue", "Built-in Office2003Blue theme."},
            {"Office2003Classic", "Built-in Office2003Classic theme."},
            {"Office2003Olive", "Built-in Office2003Olive theme."},
            {"Office2003Royale", "Built-in Office2003Royale theme."},
            {"Office2003Silver", "Built-in Office2003Silver theme."},
            {"Office2007Black", "Built-in Office2007Black theme."},
            {"Office2007Blue", "Built-in Office2007Blue theme."},
            {"Office2007Silver", "Built-in Office2007Silver theme."},
            {"Vista", "Built-in Vista theme."}
        };

        /// <summary>
        /// Names the ten aggregation modes. Each "Pop" entry is the population form of the sample
        /// statistic listed before it, and "None" keeps raw values.
        /// </summary>
        private static readonly Dictionary<string, string> s_aggregates = new Dictionary<string, string>
        {
            { "None", "Raw values (no aggregation)." },
            { "Sum", "Sum all values for each point." },
            { "Count", "Number of values for each point." },
            { "Average", "Average all values for each point." },
            { "Minimum", "Get the minimum value for each point." },
            { "Maximum", "Get the maximum value for each point." },
            { "Variance", "Gets the variance of the values for each point (sample)." },
            { "VariancePop", "Gets the variance of the values for each point (population)." },
            { "StandardDeviation", "Gets the standard deviation of the values for each point (sample)." },
            { "StandardDeviationPop", "Gets the standard deviation of the values for each point (population)." }
        };

        /// <summary>
        /// Palette names are returned unfiltered by GetPalettes; the description strings differ
        /// only in the palette name.
        /// </summary>
        private static readonly Dictionary<string, string> s_palettes = new Dictionary<string, string>
        {
            { "Default", "Specifies the Default color theme used in the Chart's data series." },
            { "Standard", "Specifies the Standard color theme used in the Chart's data series." },
            { "Office", "Specifies the Office color theme used in the Chart's data series." },
            { "GrayScale", "Specifies the GrayScale color theme used in the Chart's data series." },
            { "Apex", "Specifies the Apex color theme used in the Chart's data series." },
            { "Aspect", "Specifies the Aspect color theme used in the Chart's data series." },
            { "Civic", "Specifies the Civic color theme used in the Chart's data series." },
            { "Concourse", "Specifies the Concourse color theme used in the Chart's data series." },
            { "Equity", "Specifies the Equity color theme used in the Chart's data series." },
            { "Flow", "Specifies the Flow color theme used in the Chart's data series." },
            { "Foundry", "Specifies the Foundry color theme used in the Chart's data series." },
            { "Median", "Specifies the Median color theme used in the Chart's data series." },
            { "Metro", "Specifies the Metro color theme used in the Chart's data series." },
            { "Module", "Specifies the Module color theme used in the Chart's data series." },
            { "Opulent", "Specifies the Opulent color theme used in the Chart's data series." },
            { "Oriel", "Specifies the Oriel color theme used in the Chart's data series." },
            { "Origin", "Specifies the Origin color theme used in the Chart's data series." },
            { "Paper", "Specifies the Paper color theme used in the Chart's data series." },
            { "Solstice", "Specifies the Solstice color theme used in the Chart's data series." },
            { "Technic", "Specifies the Technic color theme used in the Chart's data series." },
            { "Trek", "Specifies the Trek color theme used in the Chart's data series." },
            { "Urban", "Specifies the Urban color theme used in the Chart's data series." },
            { "Verve", "Specifies the Verve color theme used in the Chart's data series." }
        };

        /// <summary>
        /// The four legend placements returned by GetLegendPositions.
        /// </summary>
        private static readonly Dictionary<string, string> s_legendPositions = new Dictionary<string, string>
        {
            { "Left", "Legend is to the left of the chart." },
            { "Right", "Legend is to the right of the chart" },
            { "Top", "Legend is above the chart" },
            { "Bottom", "Legend is below the chart" }
        };

        /// <summary>
        /// Pairs a type's capability flags with the value GetTargetNullValue reports for it.
        /// </summary>
        private class TypeInfo
        {
            /// <summary>
            /// Values are powers of two so they can be combined and tested with a bitwise AND. Each
            /// table entry uses a single flag or None.
            /// </summary>
            [System.Flags]
            public enum TypeFlags
            {
                None = 0,
                Numeric = 1,
                String = 2
            }

            /// <summary>
            /// Shared result for any type name not in s_lsTypes. With no flags and a null target
            /// value, an unknown type is never accepted as series data and maps to null.
            /// </summary>
            public static readonly TypeInfo Empty = new TypeInfo(TypeFlags.None, null);

            public TypeFlags Flags { get; private set; }
            /// <summary>
            /// Table values are null, string.Empty, or a plain object instance. The Binary and
            /// Image instances are each created once at type initialization, so repeated calls for
            /// the same type return the same reference, and the two types never share one.
            /// </summary>
            public object TargetNullValue { get; private set; }

            public TypeInfo(TypeFlags flags, object targetNullValue)
            {
                Flags = flags;
                TargetNullValue = targetNullValue;
            }
        }

        /// <summary>
        /// Keys are bare type names without the nullable '?', matched case-sensitively by the
        /// default comparer. Only Decimal, Double, Int16, Int32, Int64, SByte, Single and Money
        /// carry the Numeric flag; String is the only entry flagged String.
        /// </summary>
        private static readonly Dictionary<string, TypeInfo> s_lsTypes = new Dictionary<string, TypeInfo>
        {
            {"Binary", new TypeInfo(TypeInfo.TypeFlags.None, new object())},
            {"Boolean", new TypeInfo(TypeInfo.TypeFlags.None, null)},
            {"Byte", new TypeInfo(TypeInfo.TypeFlags.None, null)},
            {"DateTime", new TypeInfo(TypeInfo.TypeFlags.None, null)},
            {"Date", new TypeInfo(TypeInfo.TypeFlags.None, null)},
            {"Decimal", new TypeInfo(TypeInfo.TypeFlags.Numeric, null)},
            {"Double", new TypeInfo(TypeInfo.TypeFlags.Numeric, null)},
            {"Guid", new TypeInfo(TypeInfo.TypeFlags.None, null)},
            {"Int16", new TypeInfo(TypeInfo.TypeFlags.Numeric, null)},
            {"Int32", new TypeInfo(TypeInfo.TypeFlags.Numeric, null)},
            {"Int64", new TypeInfo(TypeInfo.TypeFlags.Numeric, null)},
            {"SByte", new TypeInfo(TypeInfo.TypeFlags.Numeric, null)},
            {"Single", new TypeInfo(TypeInfo.TypeFlags.Numeric, null)},
            {"String", new TypeInfo(TypeInfo.TypeFlags.String, string.Empty)},
            {"TimeSpan", new TypeInfo(TypeInfo.TypeFlags.None, null)},
            {"EmailAddress", new TypeInfo(TypeInfo.TypeFlags.None, string.Empty)},
            {"Image", new TypeInfo(TypeInfo.TypeFlags.None, new object())},
            {"Money", new TypeInfo(TypeInfo.TypeFlags.Numeric, null)},
            {"PhoneNumber", new TypeInfo(TypeInfo.TypeFlags.None, string.Empty)}
        };

        /// <param name="includeDefault">
        /// If <see langword="false"/>, returns chart types exclusive of "Default".
        /// </param>
        public static IEnumerable<string> GetChartTypes(bool includeDefault)
        {
            // This is an iterator, so the filter runs lazily and each new enumeration walks the
            // dictionary again. Names come out in the dictionary's key order.
            foreach (var key in s_chartTypes.Keys)
            {
                // With includeDefault false, "Default" is skipped and every other name is yielded;
                // with true, all names including "Default" are yielded.
                if (includeDefault || key != "Default")
                {
                    yield return key;
                }
            }
        }

        public static IEnumerable<string> GetChartThemes()
        {
            // Returns the dictionary's key collection itself rather than a copy.
            return s_chartThemes.Keys;
        }

        public static IEnumerable<string> GetAggregates()
        {
            return s_aggregates.Keys;
        }

        public static IEnumerable<string> GetPalettes()
        {
            return s_palettes.Keys;
        }

        public static IEnumerable<string> GetLegendPositions()
        {
            return s_legendPositions.Keys;
        }

        private static TypeInfo GetTypeInfo(IDataType dataType)
        {
            // TrimEnd removes every trailing '?', not just one. A null dataType or Name throws a
            // NullReferenceException here.
            var typeName = dataType.Name.TrimEnd('?'); // (e.g: "Int32?" -> "Int32")

            // Lookup is case-sensitive, so "int32" is not found and falls through to the shared
            // Empty instead of throwing.
            if (s_lsTypes.ContainsKey(typeName))
            {
                return s_lsTypes[typeName];
            }
            return TypeInfo.Empty;
        }

        public static bool IsLsTypeGoodForDataSeries(IDataType dataType)
        {
            // The Numeric bit decides acceptance. "Money?" becomes "Money", whose flags are 1, and
            // 1 & 1 is non-zero, so it is accepted. "String" has flags 2, and 2 & 1 is 0, so it is
            // rejected. An unknown name gets Empty with 0 and is also rejected.
            return (GetTypeInfo(dataType).Flags & TypeInfo.TypeFlags.Numeric) != 0;
        }

        public static object GetTargetNullValue(IDataType dataType)
        {
            // For example, "String?" gives string.Empty, "Int32" gives null, "Image" gives its
            // shared object instance, and an unknown name gives null from Empty.
            return GetTypeInfo(dataType).TargetNullValue;
        }
    }
}
