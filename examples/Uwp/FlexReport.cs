using System;
using C1.Xaml.FlexReport;

namespace Examples
{
    /// <summary>
    /// The UWP report engine's identifier parser (476_C1XamlFlexReport, C1.UWP.FlexReport), as a report finds which of
    /// its fields' expressions read a data field or parameter and renames it in them: a field named args[0] (default
    /// Price) is renamed to args[1] (default [Unit Price], bracketed as a name with a space must be) in each expression;
    /// text in quotes and longer names that contain it are left alone. (The report class itself, which loads a
    /// definition and renders it, is not built: see the part's project.)
    /// </summary>
    public static class FlexReport
    {
        public static void Run(string[] args)
        {
            string oldName = args.Length > 0 ? args[0] : "Price";
            string newName = StringParser.Bracket(args.Length > 1 ? args[1] : "Unit Price");
            string[] expressions =
            {
                "Price * Quantity",
                "IIf(price > 100, \"Price is high\", \"ok\")",
                "Sum(UnitPrice) / Count(*)",
                "[Order Date] & \": \" & Format(Price, \"c\")",
            };
            foreach (string e in expressions)
            {
                bool reads = StringParser.ContainsIdent(e, oldName);
                Console.WriteLine("FlexReport: {0,-45} reads {1}: {2,-5} -> {3}", e, oldName, reads,
                    reads ? StringParser.ReplaceIdent(e, oldName, newName, StringParser.Params.DefaultIgnoreCase) : e);
            }
        }
    }
}
