using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Reflection;
using C1.Win.C1TrueDBGrid;
using C1.Win.C1TrueDBGrid.Util;

namespace Examples
{
    /// <summary>
    /// 292_C1 (C1.Win.C1TrueDBGrid.4): what of the grid compiles so far. The control, its splits and views
    /// are not built yet (README); this runs the pieces that are: the group footer aggregates over a
    /// DataTable grouped by a column, and a column divider saved to its layout text and read back.
    /// </summary>
    public static class TrueDBGrid
    {
        public static void Run(string[] args)
        {
            var orders = new DataTable("Orders");
            orders.Columns.Add("Customer", typeof(string));
            orders.Columns.Add("Amount", typeof(decimal));
            orders.Rows.Add("Ann", 120.5m);
            orders.Rows.Add("Bob", 80m);
            orders.Rows.Add("Ann", 99.5m);
            orders.Rows.Add("Bob", 20m);
            orders.Rows.Add("Ann", 30m);

            // one aggregator a group, fed with the cell texts as the group footer shows them
            Type aggType = typeof(GridLines).Assembly.GetType("C1.Win.C1TrueDBGrid.ColumnAggregator");
            foreach (var group in orders.Rows.Cast<DataRow>().GroupBy(r => (string)r["Customer"]))
            {
                object agg = Activator.CreateInstance(aggType, true);
                foreach (DataRow r in group)
                    aggType.GetMethod("AddValue").Invoke(agg, new object[] { Convert.ToString(r["Amount"]) });
                Func<AggregateEnum, string> footer = a => (string)aggType.GetMethod("FormatResult").Invoke(agg, new object[] { a });
                Console.WriteLine("{0}: count {1}, sum {2}, average {3}, max {4}", group.Key,
                    footer(AggregateEnum.Count), footer(AggregateEnum.Sum), footer(AggregateEnum.Average), footer(AggregateEnum.Max));
            }

            var divider = new GridLines { Color = Color.SteelBlue, Style = LineStyleEnum.Double };
            TypeConverter conv = TypeDescriptor.GetConverter(divider);
            string text = conv.ConvertToString(divider);
            var back = (GridLines)conv.ConvertFromString(text);
            Console.WriteLine("column divider: \"{0}\" -> {1} {2}", text, back.Color.Name, back.Style);
        }
    }
}
