using System;
using System.Collections.Generic;
using System.IO;
using System.Data;
using C1.DataEngine;
using C1.FlexPivot;

namespace Examples
{
    // The data engine: a workspace in a folder, two small tables loaded through ObjectConnector,
    // a grouped query (sum, count, average by region) and a join, their results printed.
    // The engine checks its licence when the workspace is created. Before it, the pivot engine (C1FlexPivotEngine)
    // summarizes a DataTable: amount by region and product, with the grand totals, then only the South.
    public static class DataEngine
    {
        public class Sale
        {
            public string Region { get; set; }
            public double Amount { get; set; }
        }

        public class RegionInfo
        {
            public string Region { get; set; }
            public string Manager { get; set; }
        }

        public static void Run(string[] args)
        {
            Pivot();
            string dir = Path.Combine(Path.GetTempPath(), "DataEngineExample");
            Directory.CreateDirectory(dir);
            Workspace ws;
            try
            {
                ws = new Workspace();
            }
            catch (UnauthorizedAccessException e)
            {
                Console.WriteLine("DataEngine: workspace refused by the licence check: " + e.Message);
                return;
            }
            ws.Init(dir);
            var sales = new List<Sale>
            {
                new Sale { Region = "North", Amount = 10 },
                new Sale { Region = "North", Amount = 30 },
                new Sale { Region = "South", Amount = 5 },
            };
            var regions = new List<RegionInfo>
            {
                new RegionInfo { Region = "North", Manager = "Ann" },
                new RegionInfo { Region = "South", Manager = "Bob" },
            };
            new ObjectConnector<Sale>(ws, sales).GetData("Sales");
            new ObjectConnector<RegionInfo>(ws, regions).GetData("Regions");

            dynamic s = ws.table("Sales");
            dynamic r = ws.table("Regions");
            dynamic byRegion = ws.query("ByRegion", new { s.Region, Total = Op.Sum(s.Amount), Rows = Op.Count(s.Amount), Mean = Op.Avg(s.Amount) });
            byRegion.Table.Execute();
            Print("ByRegion", ws.GetQueryData("ByRegion"));

            dynamic joined = ws.join("SalesManagers", s, new { s.Region, s.Amount, Manager = r.Manager | (s.Region == r.Region) });
            joined.Table.Execute();
            Print("SalesManagers", ws.GetQueryData("SalesManagers"));
            ws.Save();
        }

        static void Pivot()
        {
            var t = new DataTable();
            t.Columns.Add("Region", typeof(string));
            t.Columns.Add("Product", typeof(string));
            t.Columns.Add("Amount", typeof(double));
            t.Rows.Add("North", "Apples", 10.0);
            t.Rows.Add("North", "Pears", 5.0);
            t.Rows.Add("South", "Apples", 7.0);
            var fp = new C1FlexPivotEngine { DataSource = t.DefaultView };
            fp.BeginUpdate();
            fp.RowFields.Add("Region");
            fp.ColumnFields.Add("Product");
            fp.ValueFields.Add("Amount");
            fp.EndUpdate();
            Print("Pivot", fp.FlexPivotTable);
            fp.RowFields["Region"].Filter.ShowValues = new object[] { "South" };
            Print("Pivot of the South", fp.FlexPivotTable);
        }

        static void Print(string name, DataTable table)
        {
            Console.WriteLine(name + ":");
            var names = new List<string>();
            foreach (DataColumn c in table.Columns)
                names.Add(c.ColumnName);
            Console.WriteLine("  " + string.Join(" | ", names));
            foreach (DataRow row in table.Rows)
                Console.WriteLine("  " + string.Join(" | ", row.ItemArray));
        }

        static void Print(string name, IDataList data)
        {
            Console.WriteLine(name + ":");
            while (data.Read())
            {
                var cells = new object[data.FieldCount];
                data.GetValues(cells);
                Console.WriteLine("  " + string.Join(", ", cells));
            }
        }
    }
}
