using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using C1.Xaml.Document;
using C1.Xaml.Ssrs;
using C1.Xaml.Ssrs.RplReader.Recs;
using C1.Xaml.SsrsViewer;

namespace Examples
{
    /// <summary>
    /// The UWP SSRS viewer's parts that run here (540_C1XamlSsrsViewer over 446's SSRS document source and 580_C1Xaml's
    /// report session): a report on a server (args[0], default the stand-in report server of stubs/ReportServer, started
    /// here on 127.0.0.1) at a path (args[1], default /Sales/Summary) is opened by the viewer's document source, which
    /// takes its parameters; their values are sent in German (a multi-value region, a minimum amount) and the server's
    /// pages are read as RPL records, the page records the viewer imports. The viewer's model over the report: the rows
    /// of its bookmarks list for the document map, a print page range over the report's pages, a number read as the
    /// parameter section reads it in the report's language. The viewer's navigation target for the report is kept as a
    /// string and in a page's state, as the viewer does when the app is suspended, and read back.
    /// </summary>
    public static class SsrsViewer
    {
        public static void Run(string[] args)
        {
            using var standIn = args.Length > 0 ? null : new ReportServer.ReportServerHost();
            string server = args.Length > 0 ? args[0] : standIn.Url;
            string path = args.Length > 1 ? args[1] : "/Sales/Summary";

            using var source = new C1SSRSDocumentSource { Language = new CultureInfo("de-DE") };
            source.DocumentLocation = new SSRSReportLocation(server, path);
            source.ValidateParameters();
            Console.WriteLine("SsrsViewer: {0} on {1}, execution {2}, page {3:0} x {4:0} mm", source.ReportSession.ReportPath, server,
                source.ReportSession.ExecutionID, source.PageSettings.Width.Convert(UnitTypeEnum.Mm), source.PageSettings.Height.Convert(UnitTypeEnum.Mm));
            foreach (var p in source.Parameters)
                Console.WriteLine("  parameter {0} ({1}{2}) = {3}", p.Name, p.DataType, p.MultiValue ? ", several" : "",
                    p.Value is object[] values ? string.Join(", ", values) : p.Value);

            if (source.Parameters["Region"] != null)
            {
                source.Parameters["Region"].Value = new object[] { "North", "East" };
                source.Parameters["MinAmount"].Value = 250.75;
                var errors = source.ValidateParameters();
                Console.WriteLine("  sent Region = North, East and MinAmount = {0}: {1} error(s)",
                    source.ReportSession.ParameterValueToString(250.75), errors.Count);
            }

            // The first page is fetched first, as the document source does: the page count then needs no other rendering.
            var session = source.ReportSession;
            byte[] first = session.GetContent(0, 1, ReportSession.ReportFormat.Rpl, null, null, null, default);
            int pages = session.GetPageCount(ReportSession.ReportFormat.Rpl, null, default);
            for (int i = 0; i < pages; i++)
            {
                byte[] rpl = i == 0 ? first : session.GetContent(i, 1, ReportSession.ReportFormat.Rpl, null, null, null, default);
                var page = (PageContent_10_3)new C1.Xaml.Ssrs.RplReader.RplReader(new MemoryStream(rpl), null).ReadPage();
                var header = (PageHeaderElement)((Page)page.Children.FindByRecType(PageContent_10_3.c_PageDef)).Children.FindByRecType(Page.c_PageHeader);
                var area = (BodyAreaElement)page.Children.FindByRecType(PageContent_10_3.c_BodyArea);
                var body = (BodyElement)area.GetChildren(SubReport.c_Body).Single().Child;
                var items = body.GetChildren(RplRec.c_ReportItems).ToList();
                var tablix = items.Select(c => c.Child).OfType<Tablix>().FirstOrDefault();
                Console.WriteLine("  page {0} of {1} ({2} bytes of RPL): header \"{3}\", {4} body item(s), {5} table row(s)", i + 1, pages,
                    rpl.Length, header == null ? "" : Text(header.GetChildren(RplRec.c_RichTextBox).First().Child),
                    items.Count, tablix == null ? 0 : tablix.Structure.Rows.Count);
                if (tablix != null && i == 0)
                    foreach (var row in tablix.BodyRows.Values.OrderBy(r => r.RowIndex).Take(3))
                        Console.WriteLine("    {0}", string.Join(" | ", row.Cells.Select(c => Text(tablix.ReportItems[c.GetValue<long>(TablixCellBase.c_CellContent)]))));
            }

            // The viewer's model over the report (the control itself is XAML, which needs Windows): the rows of its
            // bookmarks list for the report's document map, a page range typed in the print UI, and the numbers a
            // parameter section reads in the report's language.
            var map = session.GetDocumentMap(default);
            var rows = new List<BookmarkModel>();
            if (map != null)
                AddRows(rows, map, 0);
            foreach (var row in rows)
                Console.WriteLine("  bookmark {0}\"{1}\" ({2} pt, {3}, indent {4})", new string(' ', row.Level * 2), row.Caption, row.FontSize,
                    row.FontWeight, row.BorderMargin.Left);
            var range = new C1SsrsViewer.CustomPageRange("3-1, 2", (uint)pages);
            Console.WriteLine("  print range \"3-1, 2\" of {0} page(s): {1}", pages, range.IsValid ? string.Join(", ", range.PageMapping) : "not valid");
            var ui = CultureInfo.CurrentUICulture;
            CultureInfo.CurrentUICulture = source.Language;
            var amount = new FloatParamSection();
            Console.WriteLine("  MinAmount typed as \"250,75\" reads {0}; as \"250.75\" reads {1}",
                amount.TryStringToDouble("250,75", out double typed) ? typed.ToString(CultureInfo.InvariantCulture) : "nothing",
                amount.TryStringToDouble("250.75", out typed) ? typed.ToString(CultureInfo.InvariantCulture) : "nothing");
            CultureInfo.CurrentUICulture = ui;

            string text = "SSRSReportLocation;" + server + ";" + session.ExecutionID + ";" + path + ";2;1.25;0;120;" +
                          Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes("Sales summary"));
            var state = new Dictionary<string, object>();
            SsrsNavigationTarget.DecodeFromString(text).SaveToPageState(state, "viewer.");
            var restored = SsrsNavigationTarget.LoadFromPageState(state, "viewer.");
            Console.WriteLine("  navigation target kept as: {0} ({1})", restored.EncodeAsString(),
                source.DocumentLocation.Equals(restored.Location) ? "same location" : "another location");

            var options = new ConnectionOptions { Credential = new NetworkCredential("reader", "secret"), AuthenticationType = AuthenticationType.NTLM };
            Console.WriteLine("  connection options: {0} authentication, saved: {1}", options.AuthenticationType, options.ShouldSerialize());
        }

        // A document map node and its children as the viewer's bookmark rows, depth first (the source's outline holds
        // the map the same way: captions, children).
        static void AddRows(List<BookmarkModel> rows, C1.Xaml.ImportServices.ReportExecutionXaml.DocumentMapNode node, int level)
        {
            rows.Add(new BookmarkModel(null, new OutlineNode(node.Label), level));
            foreach (var child in node.Children ?? new C1.Xaml.ImportServices.ReportExecutionXaml.DocumentMapNode[0])
                AddRows(rows, child, level + 1);
        }

        // The text of a text box: its runs' values.
        static string Text(RplRec item) =>
            string.Concat(((RichTextBox)item).Children.OfType<TextRun>()
                .Select(r => ((TextRunProperties)r.Children.FindByRecType(TextRun.c_Properties)).GetValue<string>(TextRunProperties.c_Value)));
    }
}
