using System;
using System.Collections.Generic;
using System.IO;
using C1.DataEngine;

namespace Examples
{
    // The data engine: a workspace in a folder, two small tables loaded through ObjectConnector,
    // a grouped query (sum, count, average by region) and a join, their results printed.
    // The engine checks its licence when the workspace is created.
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
