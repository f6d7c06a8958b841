using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Runtime.CompilerServices;
using C1.Xaml.FlexReport;
using C1.Xaml.FlexReport.ScriptEngine;

namespace Examples
{
    /// <summary>
    /// The UWP report engine (476_C1XamlFlexReport, C1.UWP.FlexReport) over a list of orders, as a report built in code
    /// binds to its data: the data source sorted by price (descending), each record read through a field's expression,
    /// the records grouped by category with each group's Sum/Avg, the report's total; then the identifier parser a
    /// report renames a field with in its expressions (args[0], default Price, to args[1], default [Unit Price]).
    /// The report is made as its constructor makes it up to its last step, the sections' normalization: sections and
    /// fields take their borders' colours from Windows.UI.Colors, which needs the Windows runtime (as do generating the
    /// pages, which measures text through DirectWrite, and loading a definition through Windows.Data.Xml.Dom).
    /// </summary>
    public static class FlexReport
    {
        public class Order
        {
            public string Product { get; set; }
            public string Category { get; set; }
            public double Price { get; set; }
        }

        public static void Run(string[] args)
        {
            var report = (BraneLia)RuntimeHelpers.GetUninitializedObject(typeof(BraneLia));
            try
            {
                typeof(BraneLia).GetConstructor(Type.EmptyTypes).Invoke(report, null);
            }
            catch (TargetInvocationException e)
            {
                Console.WriteLine("FlexReport: report made up to its sections ({0})", e.InnerException.GetType().Name);
            }
            report.DataSource.Recordset = new List<Order>
            {
                new Order { Product = "Chai", Category = "Beverages", Price = 18 },
                new Order { Product = "Aniseed Syrup", Category = "Condiments", Price = 10 },
                new Order { Product = "Chang", Category = "Beverages", Price = 19 },
                new Order { Product = "Ikura", Category = "Seafood", Price = 31 },
            };
            report.DataSource.SortDefinitions.Add(new SortDefinition("Price", SortDirection.Descending));
            report.DataSource.Open(null);
            var dh = report.DataSource.DataHandler;
            var sc = report.ScriptContext;
            sc.SetDataScope(new DataHandlerDataScope(dh, report, "Report"));
            object v;
            for (dh.MoveFirst(); !dh.EOF(); dh.MoveNext())
            {
                sc.Evaluate("Product & \": \" & Format(Price, \"0.00\")", null, out v);
                Console.WriteLine("FlexReport: detail  {0}", v);
            }
            var nodes = dh.Group(new GroupDefList { new GroupDef { Source = report, GroupName = "ByCategory", Expression = "Category", Sorting = SortEnum.Ascending } }, sc);
            for (int i = 0; i < nodes.Count; i++)
            {
                var node = nodes.GetNode(i);
                var saved = sc.SetDataScope(new GroupDataScope(report, "ByCategory", node, dh));
                sc.Evaluate("Count(Price) & \" orders, sum \" & Sum(Price) & \", avg \" & Avg(Price)", null, out v);
                Console.WriteLine("FlexReport: group   {0,-11} {1}", node.Value, v);
                sc.SetDataScope(saved);
            }
            sc.Evaluate("Sum(Price)", null, out v);
            Console.WriteLine("FlexReport: total   {0}", Convert.ToString(v, CultureInfo.InvariantCulture));

            string oldName = args.Length > 0 ? args[0] : "Price";
            string newName = StringParser.Bracket(args.Length > 1 ? args[1] : "Unit Price");
            foreach (string e in new[] { "Price * Quantity", "IIf(price > 100, \"Price is high\", \"ok\")", "Sum(UnitPrice) / Count(*)" })
            {
                bool reads = StringParser.ContainsIdent(e, oldName);
                Console.WriteLine("FlexReport: {0,-45} reads {1}: {2,-5} -> {3}", e, oldName, reads,
                    reads ? StringParser.ReplaceIdent(e, oldName, newName, StringParser.Params.DefaultIgnoreCase) : e);
            }
        }
    }
}
