using System;
using System.Globalization;
using C1.Win.BeldaTor;
using C1.Win.FlexReport;
using C1.Win.FlexReport.ScriptEngine;

namespace Examples
{
    /// <summary>
    /// 371_C1WinFlexReport (C1.Win.FlexReport.4: only the report's event data builds; the report class and its object
    /// model need the report engine, in no Windows Forms part): a script error's data as the report raises it, handled
    /// by default when it is not fatal; a page event outside any section; with 443's ForFlexReport.cs in its build, a
    /// field link that runs a script, encoded as "CA:" text and parsed back; the report's script engine (linked from
    /// 476) evaluating a field's expressions over a record and running a global script's function.
    /// </summary>
    public static class FlexReport
    {
        public static void Run(string[] args)
        {
            var error = new InvalidOperationException("Field1.Text: unknown name 'Qty'");
            var warning = new ReportErrorEventArgs(1, error, false);
            var fatal = new ReportErrorEventArgs(1, error, true);
            Console.WriteLine("script error on page {0}: \"{1}\"; generation goes on: non-fatal {2}, fatal {3}",
                warning.Page, error.Message, warning.Handled, fatal.Handled);
            var pageEvent = new ReportEventArgs(2);
            Console.WriteLine("page {0} event outside a section: section {1}", pageEvent.Page, pageEvent.Section);
            var link = new C1LinkTarget(new ExecuteScriptAction("Detail.Visible = Not Detail.Visible"), null);
            string s = link.Encode();
            var back = (ExecuteScriptAction)C1LinkTargetBase.Parse(s).DocumentAction;
            Console.WriteLine("script link saved as {0}... ({1} chars), read back: \"{2}\"", s.Substring(0, 12), s.Length, back.Script);

            var engine = new ScriptEngine { Context = new Record() };
            engine.Execute(new Script("Function Discounted(ByVal p)\nDiscounted = p * 0.8\nEnd Function", "Report.GlobalScripts", true));
            foreach (var expr in new[] { "Product & \" x \" & Qty", "Format(Price * Qty, \"#,##0.00\")", "IIf(Qty > 10, \"bulk\", \"single\")", "Discounted(Price)" })
                Console.WriteLine("{0} = {1}", expr, engine.Evaluate(expr));
        }

        // The current record's fields, as the report's script context hands them to the engine.
        private class Record : ScriptEngineContext
        {
            public override object GetObjectByName(string name)
            {
                if (ScriptEngine.CompareIdent(name, "Product") == 0) return "Chai";
                if (ScriptEngine.CompareIdent(name, "Price") == 0) return 18.0;
                if (ScriptEngine.CompareIdent(name, "Qty") == 0) return 120;
                return null;
            }

            public override CultureInfo Culture { get { return CultureInfo.InvariantCulture; } }
        }
    }
}
