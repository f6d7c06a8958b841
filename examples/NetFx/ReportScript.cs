using System;
using C1.Win.TalleRen.Util.ScriptEngine;

namespace Examples
{
    /// <summary>
    /// The classic report engine's script engine (108_C1, C1.Win.TalleRen): a report's VBScript-like
    /// statements run and its field expressions evaluate over the values of one record.
    /// </summary>
    public static class ReportScript
    {
        public static void Run(string[] args)
        {
            var engine = new ScriptEngine();
            engine.Reset();
            // the values of the current record, as the report hands them to its expressions
            engine.AddScriptObject("ProductName", "Chai");
            engine.AddScriptObject("UnitPrice", 18.0);
            engine.AddScriptObject("Quantity", 12);

            // a section's OnFormat script
            engine.Execute("total = UnitPrice * Quantity\r\nIf total > 200 Then level = \"high\" Else level = \"low\"\r\n" +
                           "n = 0\r\nFor i = 1 To 4\r\nn = n + i\r\nNext");

            foreach (var expr in new[]
            {
                "ProductName & \" x \" & Quantity",
                "total",
                "level",
                "n",
                "Format(UnitPrice, \"#,##0.00\")",
                "IIf(Quantity > 10, \"bulk\", \"single\")",
                "UCase(Left(ProductName, 2)) & Len(ProductName)",
            })
            {
                Console.WriteLine("{0} = {1}", expr, engine.Evaluate(expr));
            }
            try
            {
                engine.Evaluate("(1 + ");
            }
            catch (Exception ex)
            {
                Console.WriteLine("(1 +  -> {0}: {1}", ex.GetType().Name, ex.Message);
            }
        }
    }
}
