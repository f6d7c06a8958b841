using System;
using C1.Win.BeldaTor;
using C1.Win.FlexReport;

namespace Examples
{
    /// <summary>
    /// 371_C1WinFlexReport (C1.Win.FlexReport.4: only the report's event data builds; the report class and its object
    /// model need the report engine, in no Windows Forms part): a script error's data as the report raises it, handled
    /// by default when it is not fatal; a page event outside any section; with 443's ForFlexReport.cs in its build, a
    /// field link that runs a script, encoded as "CA:" text and parsed back.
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
        }
    }
}
