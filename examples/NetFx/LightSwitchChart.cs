using System;
using System.Collections.Generic;
using System.Linq;
using C1.LightSwitch.Chart;
using Microsoft.LightSwitch.Model;

namespace Examples
{
    /// <summary>
    /// The chart extension's model helpers (C1.LightSwitch.Chart.Common), as the designer and the chart's client
    /// call them: the chart types, themes, aggregates, palettes and legend positions offered, and for a few
    /// LightSwitch data types whether a data series takes them and the value that stands in for an empty one.
    /// </summary>
    public static class LightSwitchChart
    {
        class DataType : IDataType
        {
            public DataType(string name) { Name = name; }
            public string Id { get { return "Microsoft.LightSwitch:" + Name; } }
            public string Name { get; private set; }
            public IEnumerable<IPropertyDefinition> Properties { get { return Enumerable.Empty<IPropertyDefinition>(); } }
        }

        public static void Run(string[] args)
        {
            Console.WriteLine("chart types: " + string.Join(", ", C1.LightSwitch.Chart.Util.GetChartTypes(false)));
            Console.WriteLine("themes: " + string.Join(", ", C1.LightSwitch.Chart.Util.GetChartThemes()));
            Console.WriteLine("aggregates: " + string.Join(", ", C1.LightSwitch.Chart.Util.GetAggregates()));
            Console.WriteLine("palettes: " + string.Join(", ", C1.LightSwitch.Chart.Util.GetPalettes()));
            Console.WriteLine("legend: " + string.Join(", ", C1.LightSwitch.Chart.Util.GetLegendPositions()));
            foreach (var name in new[] { "Int32?", "Money", "String", "DateTime", "Customer" })
            {
                var type = new DataType(name);
                var empty = C1.LightSwitch.Chart.Util.GetTargetNullValue(type);
                Console.WriteLine("{0}: {1} data series, empty value {2}", name,
                    C1.LightSwitch.Chart.Util.IsLsTypeGoodForDataSeries(type) ? "feeds a" : "feeds no",
                    empty == null ? "null" : "\"" + empty + "\"");
            }
        }
    }
}
