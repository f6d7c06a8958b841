using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Text;
using System.Threading;
using C1.Xaml.ImportServices.ReportExecutionXaml;
using C1.Xaml.Ssrs;
using C1.Xaml.Ssrs.RplReader;
using C1.Xaml.Ssrs.RplReader.Recs;
using ReportServer;
using Xunit;

// The UWP SSRS connection library (580_C1Xaml): a connection's options and binding, report parameter values to and
// from text in the connection's language, server addresses, the execution header, the binary reader base, the RPL
// reader, and a report session and the server connection talking to the stand-in report server (stubs/ReportServer).
public class SsrsConnectionTests
{
    // The binding's client credential follows the authentication: Basic sends none without a credential, NTLM sends NTLM.
    [Fact]
    public void BindsWithTheOptionsAuthentication()
    {
        var c = new ServerConnection();
        var options = new ConnectionOptions();
        c.SetConnectionOptions("http://server/ReportServer", options);
        Assert.False(options.ShouldSerialize());
        Assert.Equal(HttpClientCredentialType.None, ((BasicHttpBinding)c.CreateBinding()).Security.Transport.ClientCredentialType);

        options.Credential = new NetworkCredential("user", "secret");
        var binding = (BasicHttpBinding)c.CreateBinding();
        Assert.Equal(HttpClientCredentialType.Basic, binding.Security.Transport.ClientCredentialType);
        Assert.Equal(BasicHttpSecurityMode.TransportCredentialOnly, binding.Security.Mode);

        options.AuthenticationType = AuthenticationType.NTLM;
        Assert.True(options.ShouldSerialize());
        Assert.Equal(HttpClientCredentialType.Ntlm, ((BasicHttpBinding)c.CreateBinding()).Security.Transport.ClientCredentialType);
    }

    // Parameter values are written and read in the connection's language; what does not parse as its type is refused.
    [Fact]
    public void ConvertsParameterValuesInTheConnectionsLanguage()
    {
        var c = new ServerConnection { Language = new CultureInfo("de-DE") };
        Assert.Equal("1,5", c.ParameterValueToString(1.5));
        Assert.Equal("true", c.ParameterValueToString(true));
        Assert.Null(c.ParameterValueToString(null));

        Assert.True(c.TryParameterValueFromString("2,25", ParameterTypeEnum.Float, out object v));
        Assert.Equal(2.25, v);
        Assert.True(c.TryParameterValueFromString("1.234", ParameterTypeEnum.Integer, out v));
        Assert.Equal(1234, v);
        Assert.True(c.TryParameterValueFromString("TRUE", ParameterTypeEnum.Boolean, out v));
        Assert.Equal(true, v);
        Assert.False(c.TryParameterValueFromString("yes", ParameterTypeEnum.Boolean, out v));
        Assert.False(c.TryParameterValueFromString("abc", ParameterTypeEnum.Float, out v));
        Assert.True(c.TryParameterValueFromString("abc", ParameterTypeEnum.String, out v));
        Assert.Equal("abc", v);
    }

    // A service's address is joined to the server's with one slash between them.
    [Fact]
    public void JoinsServerAddresses()
    {
        Assert.Equal("http://server/ReportServer/ReportService2005.asmx", ConnectionBase.Combine("http://server/ReportServer", "ReportService2005.asmx"));
        Assert.Equal("http://server/a/b", ConnectionBase.Combine("http://server/a/", "/b"));
        Assert.Equal("b", ConnectionBase.Combine(null, "b"));
        Assert.Equal("a", ConnectionBase.Combine("a", ""));
    }

    // The execution header names the report's execution in the report server's namespace.
    [Fact]
    public void WritesTheExecutionHeader()
    {
        var message = Message.CreateMessage(MessageVersion.Soap11, "Render");
        message.Headers.Add(new ExecutionHeader { ExecutionID = "abc123" }.CreateMessageHeader());
        string xml = message.ToString();
        Assert.Contains("<ExecutionHeader xmlns=\"http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices\">", xml);
        Assert.Contains("<ExecutionID>abc123</ExecutionID>", xml);
    }

    class Reader : ReaderBase
    {
        public Reader(Stream s) : base(s, null) { }
        protected override void Init() { }
    }

    // The reader reads a string as its UTF-16 byte count in 7-bit groups, then the bytes; a stream it cannot seek is refused.
    [Fact]
    public void ReadsLengthPrefixedStrings()
    {
        string longText = new string('x', 100);
        var ms = new MemoryStream();
        ms.WriteByte(10);
        var rplif = Encoding.Unicode.GetBytes("RPLIF");
        ms.Write(rplif);
        ms.WriteByte(200 | 0x80); ms.WriteByte(1);   // 200 bytes: 0xC8 0x01
        ms.Write(Encoding.Unicode.GetBytes(longText));
        ms.Write(BitConverter.GetBytes(7));
        ms.Position = 0;

        var r = new Reader(ms);
        Assert.Equal("RPLIF", r.ReadString());
        Assert.Equal(longText, r.ReadString());
        Assert.Equal(7, r.ReadInt32());
        Assert.True(r.Eof);

        Assert.Throws<ArgumentException>(() => new Reader(new UnseekableStream()));
    }

    class UnseekableStream : MemoryStream
    {
        public override bool CanSeek => false;
    }

    // The place of an item of the test's pages: 50 by 6 mm, at a top.
    static RplWriter.Place Place(long offset, float top) => new RplWriter.Place { T = top, W = 50, H = 6, Offset = offset };

    static string Text(RichTextBox box) =>
        ((TextRunProperties)box.Children.OfType<TextRun>().Single().Children.FindByRecType(TextRun.c_Properties)).GetValue<string>(TextRunProperties.c_Value);

    // The RPL reader reads a page: the body area and its body placed by their measurements, two text boxes, the second
    // naming by offset the shared properties (name, bold style) the first wrote, and each paragraph's text run.
    [Fact]
    public void ReadsAPageOfRplRecords()
    {
        var w = new RplWriter();
        w.S("RPLIF"); w.B(10, 3); w.I(0);                  // version 10.3.0
        w.B(0x00, 0x02); w.S(15, "Sales"); w.B(0xFF);      // the report and its name
        w.B(0x13, 0x03, 0xFF);                             // a page content; its page without properties
        long area = w.At, shared = 0;
        w.B(0x11);
        long body = w.At;
        w.B(0x06);
        var boxes = new long[2];
        for (int i = 0; i < 2; i++)
        {
            boxes[i] = w.At;
            w.B(0x07, 0x0F);
            if (i == 0) { w.B(0x00); shared = w.At; w.S(2, "Cell"); w.B(6, 22, 6, 0xFF, 0xFF); }
            else { w.B(0x02); w.L(shared); }
            w.B(0x01); w.S(0, "c" + i); w.B(0xFF, 0xFF);
            long run = w.At;
            w.B(23, 0x0F, 0x01); w.S(24, "text " + i); w.B(0xFF, 0xFF, 0xFF);
            w.B(22, 24); w.I(1); w.L(run); w.B(0xFF, 0xFF);
        }
        w.Measurements(Place(boxes[0], 0), Place(boxes[1], 7)); w.B(0xFF);
        w.Measurements(Place(body, 0)); w.B(0xFF);
        w.Measurements(Place(area, 0)); w.B(0xFF, 0x12);

        var reader = new RplReader(new MemoryStream(w.Bytes), null);
        var page = Assert.IsType<PageContent_10_3>(reader.ReadPage());
        var bodyArea = (BodyAreaElement)page.Children.FindByRecType(PageContent_10_3.c_BodyArea);
        var items = ((BodyElement)Assert.Single(bodyArea.GetChildren(SubReport.c_Body)).Child).GetChildren(RplRec.c_ReportItems).ToList();
        Assert.Equal(new[] { 0f, 7f }, items.Select(m => m.Measurement.Top));
        var first = (RichTextBox)items[0].Child;
        var second = (RichTextBox)items[1].Child;
        Assert.Equal(("c1", "Cell"), (second.Properties.UniqueName, second.Properties.Name));
        Assert.Same(first.Properties.Shared, second.Properties.Shared);
        Assert.Equal(FontWeight.Bold, second.Properties.GetSharedStyle().Props.GetValue<FontWeight>(StyleProps.c_FontWeight));
        Assert.Equal(RplFontStyle.Normal, second.Properties.GetSharedStyle().Props.GetValue<RplFontStyle>(StyleProps.c_FontStyle));
        Assert.Equal(second.Children.OfType<TextRun>().Single().Offset, second.Children.OfType<Paragraph>().Single().Offsets[0]);
        Assert.Equal("text 1", Text(second));
        Assert.Null(reader.ReadPage());                    // the pages' offsets end the pages
    }

    // A stream that is no RPL, and a record of a kind its container does not hold, are refused.
    [Fact]
    public void RefusesWhatIsNoRpl()
    {
        var w = new RplWriter();
        w.S("PDF");
        Assert.Throws<RplParsingException>(() => new RplReader(new MemoryStream(w.Bytes), null));
        w = new RplWriter();
        w.S("RPLIF"); w.B(10, 3); w.I(0); w.B(0x00, 0x02, 0xFF, 0x13, 0x07);
        var reader = new RplReader(new MemoryStream(w.Bytes), null);
        Assert.Contains("0x07", Assert.Throws<RplParsingException>(() => reader.ReadPage()).Message);
    }

    // The rows of the page's tablix, each the texts of its cells, as the structure's rows name the body rows.
    static List<string[]> TablixRows(byte[] rpl)
    {
        var page = (PageContent_10_3)new RplReader(new MemoryStream(rpl), null).ReadPage();
        var area = (BodyAreaElement)page.Children.FindByRecType(PageContent_10_3.c_BodyArea);
        var body = (BodyElement)area.GetChildren(SubReport.c_Body).Single().Child;
        var tablix = (Tablix)body.GetChildren(RplRec.c_Tablix).Single().Child;
        return tablix.Structure.Rows.SelectMany(r => r.Children.OfType<TablixBodyRowCells>())
            .Select(c => tablix.BodyRows[c.Offset].Cells.Select(cell => Text((RichTextBox)tablix.ReportItems[cell.GetValue<long>(TablixCellBase.c_CellContent)])).ToArray())
            .ToList();
    }

    static readonly CancellationToken None = CancellationToken.None;

    // A report session opens a report on the server, takes its parameters and layout, sends values (written in its
    // language, a multi-value parameter once a value) and reads the records of the pages the server then renders.
    [Fact]
    public void OpensAReportSendsItsParametersAndReadsItsPages()
    {
        using var server = new ReportServerHost();
        using var session = new ReportSession { Language = new CultureInfo("de-DE") };
        session.SetConnectionOptions(server.Url, new ConnectionOptions());
        session.Open(new ReportAddress("/Sales/Summary"), None);
        Assert.Equal("/Sales/Summary", session.ReportPath);
        Assert.Equal(210, session.DefaultPageLayout.PageWidth, 0);
        var region = session.Parameters.Single(p => p.Name == "Region");
        Assert.True(region.MultiValue);
        Assert.Equal(new[] { "North", "South", "East", "West" }, region.ValidValues.Select(v => v.Value));
        Assert.Equal(3, session.GetPageCount(ReportSession.ReportFormat.Rpl, null, None));   // 44 rows, 20 a page

        session.ApplyParameterValues(new[]
        {
            new ParameterValue { Name = "Region", Value = "North" }, new ParameterValue { Name = "Region", Value = "East" },
            new ParameterValue { Name = "MinAmount", Value = session.ParameterValueToString(500.5) },
        }, None);
        Assert.Equal(new[] { "North", "East" }, session.Parameters.Single(p => p.Name == "Region").DefaultValues);
        var rows = TablixRows(session.GetContent(0, 1, ReportSession.ReportFormat.Rpl, null, null, null, None));
        Assert.Equal(new[] { "North", "East" }, rows.Where(r => r[1] == "").Select(r => r[0]));
        var orders = rows.Where(r => r[1] != "").ToList();
        Assert.NotEmpty(orders);
        Assert.All(orders, r => Assert.True(r[1] is "North" or "East" && double.Parse(r[2], CultureInfo.InvariantCulture) >= 500.5));
        Assert.Equal(1, session.GetPageCount(ReportSession.ReportFormat.Rpl, null, None));
        Assert.Empty(session.GetContent(1, 1, ReportSession.ReportFormat.Rpl, null, null, null, None));   // past the end
    }

    // A value the server can't take leaves its parameter without a valid value and an error, and the report unrendered.
    [Fact]
    public void AnInvalidParameterIsMarkedAndStopsRendering()
    {
        using var server = new ReportServerHost();
        using var session = new ReportSession();
        session.SetConnectionOptions(server.Url, new ConnectionOptions());
        session.Open(new ReportAddress("/Sales/Summary"), None);
        session.RefreshParameters(new[] { new ParameterValue { Name = "MinAmount", Value = "lots" } }, None);
        var min = session.Parameters.Single(p => p.Name == "MinAmount");
        Assert.Equal(ParameterStateEnum.MissingValidValue, min.State);
        Assert.Contains("not valid", min.ErrorMessage);
        Assert.Contains("rsReportParameterValueNotSet", Assert.Throws<FaultException>(
            () => session.GetContent(0, 1, ReportSession.ReportFormat.Rpl, null, null, null, None)).Message);
        Assert.Throws<FaultException>(() => session.Open(new ReportAddress("/Sales/None"), None));
    }

    // The session's interactive calls: the document map and its pages, a bookmark, a toggle that hides the detail rows,
    // a sort, a drill-through that opens another report in a new execution (from a shown order), and an execution taken up
    // by its identifier.
    [Fact]
    public void TogglesSortsAndNavigatesThroughTheServer()
    {
        using var server = new ReportServerHost();
        using var session = new ReportSession();
        session.SetConnectionOptions(server.Url, new ConnectionOptions());
        session.Open(new ReportAddress("/Sales/Summary"), None);
        var map = session.GetDocumentMap(None);
        Assert.Equal(new[] { "North", "South", "East", "West" }, map.Children.Select(n => n.Label));
        Assert.Equal(1, session.NavigateDocumentMap(map.Children[3].UniqueName, None).PageIndex);   // West's total is row 36
        var bookmark = session.NavigateBookmark("Customer D", None);
        Assert.Equal(1, bookmark.PageIndex);   // West's first order, row 37
        Assert.Null(session.NavigateBookmark("Nobody", None));

        session.Sort("AmountHeader", SortDirectionEnum.Descending, true, None);
        var amounts = TablixRows(session.GetContent(0, 1, ReportSession.ReportFormat.Rpl, null, null, null, None))
            .Skip(1).TakeWhile(r => r[1] != "").Select(r => double.Parse(r[2], CultureInfo.InvariantCulture)).ToList();
        Assert.Equal(amounts.OrderByDescending(a => a), amounts);

        using var detail = new ReportSession();
        detail.SetConnectionOptions(server.Url, new ConnectionOptions());
        detail.Open(new DrillthroughReportAddress(session.ExecutionID, "dt_Customer D"), None);
        Assert.Equal("/Sales/Customer", detail.ReportPath);
        Assert.NotEqual(session.ExecutionID, detail.ExecutionID);
        Assert.All(TablixRows(detail.GetContent(0, 1, ReportSession.ReportFormat.Rpl, null, null, null, None)), r => Assert.Equal("Customer D", r[0]));

        Assert.True(session.ToggleItem("ShowDetails", None));
        Assert.Equal(4, TablixRows(session.GetContent(0, 1, ReportSession.ReportFormat.Rpl, null, null, null, None)).Count);
        Assert.Equal(1, session.GetPageCount(ReportSession.ReportFormat.Rpl, null, None));
        Assert.False(session.ToggleItem("Nothing", None));

        using var again = new ReportSession();
        again.SetConnectionOptions(server.Url, new ConnectionOptions());
        again.Open(new SessionReportAddress(session.ExecutionID), None);
        Assert.Equal(("/Sales/Summary", 1), (again.ReportPath, again.GetPageCount(ReportSession.ReportFormat.Rpl, null, None)));
    }

    // The server connection lists a folder's items, and its subfolders' when asked.
    [Fact]
    public void ListsTheServersReports()
    {
        using var server = new ReportServerHost();
        using var connection = new ServerConnection();
        connection.SetConnectionOptions(server.Url, new ConnectionOptions());
        var items = connection.ListChildren("/Sales", false, None);
        Assert.Equal(new[] { "/Sales/Summary", "/Sales/Customer" }, items.Select(i => i.Path));
        Assert.All(items, i => Assert.Equal(C1.Xaml.ImportServices.ReportingServiceXaml.ItemTypeEnum.Report, i.Type));
        Assert.Equal(3, connection.ListChildrenAsync("/", true, None).Result.Length);
        Assert.Equal(C1.Xaml.ImportServices.ReportingServiceXaml.ItemTypeEnum.Folder, connection.ListChildren("/", false, None).Single().Type);
    }
}
