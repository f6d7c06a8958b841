using System.Globalization;
using System.Threading;
using C1.LightSwitch.PdfViewer.Classes;
using C1.LightSwitch.PdfViewer.ReportingService;
using Xunit;
using RsParameter = C1.LightSwitch.PdfViewer.ReportingService.ReportParameter;
using ViewerParameter = C1.LightSwitch.PdfViewer.Classes.ReportParameter;

public class C1LightSwitchPdfViewer294Tests
{
    // the report tree the viewer fills from the server's catalog: a report path makes its folders once
    [Fact]
    public void FindOrAddBuildsFoldersOnceAndFindsTheReportAgain()
    {
        var reports = new ReportItemList();
        var q1 = reports.FindOrAdd("/Sales/2020/Q1", ItemTypeEnum.Report);
        var q2 = reports.FindOrAdd("/Sales/2020/Q2", ItemTypeEnum.Report);

        Assert.Single(reports);
        var sales = reports[0];
        Assert.Equal("Sales", sales.Name);
        Assert.Single(sales.Children);
        Assert.Equal(new[] { q1, q2 }, sales.Children[0].Children);
        Assert.Equal("/Sales/2020/Q1", q1.Path);
        Assert.Equal(ItemTypeEnum.Report, q1.ItemType);
        Assert.Same(q1, reports.FindOrAdd("/Sales/2020/Q1", ItemTypeEnum.Report));
    }

    // a folder made on the way to a report is a folder with its own path, found by path and type
    [Fact]
    public void FoldersMadeForAReportAreFoundByPath()
    {
        var reports = new ReportItemList();
        reports.FindOrAdd("/Sales/Q1", ItemTypeEnum.Report);
        Assert.Same(reports[0], reports.FindByPath("/Sales", ItemTypeEnum.Folder));
    }

    // only reports and folders go into the tree
    [Fact]
    public void FindOrAddSkipsOtherCatalogItems()
    {
        var reports = new ReportItemList();
        var ci = new CatalogItem { Name = "Db", Path = "/Data/Db", Type = ItemTypeEnum.DataSource };
        Assert.Null(reports.FindOrAdd(ci));
        Assert.Empty(reports);
    }

    // a report's parameter values go to the execution service one value each: typed in the user's culture, sent in the invariant one
    [Fact]
    public void GetParameterValuesSendsEachValueInvariant()
    {
        var old = Thread.CurrentThread.CurrentCulture;
        Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
        try
        {
            var info = new RsParameter { Name = "Rate", Type = ParameterTypeEnum.Float };
            var item = new ReportItem();
            item.Parameters.Add(new ViewerParameter(info, new[] { "1,5", "3" }));

            var values = item.GetParameterValues();

            Assert.Equal(new[] { "Rate", "Rate" }, new[] { values[0].Name, values[1].Name });
            Assert.Equal(new[] { "1.5", "3" }, new[] { values[0].Value, values[1].Value });
        }
        finally
        {
            Thread.CurrentThread.CurrentCulture = old;
        }
    }

    // values sent in the invariant form read back the same in a culture that writes 1,5 and puts the day first
    [Fact]
    public void InvariantValuesReadBackInTheUsersCulture()
    {
        var old = Thread.CurrentThread.CurrentCulture;
        Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
        try
        {
            var rate = new RsParameter { Name = "Rate", Type = ParameterTypeEnum.Float };
            var day = new RsParameter { Name = "Day", Type = ParameterTypeEnum.DateTime };
            var date = new System.DateTime(2020, 1, 2);
            Assert.Equal(1.5, ViewerParameter.StringToParameterValue(rate, ViewerParameter.ParameterValueToString(rate, 1.5)));
            Assert.Equal(date, ViewerParameter.StringToParameterValue(day, ViewerParameter.ParameterValueToString(day, date)));
        }
        finally
        {
            Thread.CurrentThread.CurrentCulture = old;
        }
    }

    // a value that fails to parse is kept as null, so it matches no valid value and the parameter is invalid
    [Fact]
    public void UnparsableValueFailsTheValidValues()
    {
        var info = new RsParameter
        {
            Name = "Year",
            Type = ParameterTypeEnum.Integer,
            ValidValues = new[] { new ValidValue { Label = "2020", Value = "2020" } },
        };
        var good = new ViewerParameter(info, new[] { "2020" });
        var bad = new ViewerParameter(info, new[] { "next" });

        Assert.True(good.IsValid());
        Assert.Single(bad.Values);
        Assert.Null(bad.Value);
        Assert.False(new ReportParameterList { good, bad }.IsValid());
    }

    // no value at all is valid only for a nullable parameter; "0" and "false" read as false
    [Fact]
    public void EmptyParameterFollowsNullableAndBooleanTextReads()
    {
        var info = new RsParameter { Name = "Flag", Type = ParameterTypeEnum.Boolean };
        Assert.False(new ViewerParameter(info, null).IsValid());
        info.Nullable = true;
        Assert.True(new ViewerParameter(info, null).IsValid());
        Assert.Equal(false, ViewerParameter.StringToParameterValue(info, "0"));
        Assert.Equal(true, ViewerParameter.StringToParameterValue(info, "yes"));
    }
}

public class C1LightSwitchPdfViewer294ClientTests
{
    // the viewer's first call: the catalog client lists the server's reports over SOAP and raises ListChildrenCompleted
    [Fact]
    public void ListChildrenReadsTheCatalogFromTheServer()
    {
        var listener = new System.Net.HttpListener();
        int port = 0;
        for (int p = 18294; p < 18394 && port == 0; p++)
        {
            try { listener.Prefixes.Clear(); listener.Prefixes.Add("http://127.0.0.1:" + p + "/"); listener.Start(); port = p; }
            catch (System.Net.HttpListenerException) { listener = new System.Net.HttpListener(); }
        }
        string soapAction = null;
        var server = System.Threading.Tasks.Task.Run(() =>
        {
            var ctx = listener.GetContext();
            soapAction = ctx.Request.Headers["SOAPAction"];
            var body = System.Text.Encoding.UTF8.GetBytes(
                "<s:Envelope xmlns:s=\"http://schemas.xmlsoap.org/soap/envelope/\"><s:Body>" +
                "<ListChildrenResponse xmlns=\"http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices\"><CatalogItems>" +
                "<CatalogItem><Name>Q1</Name><Path>/Sales/Q1</Path><Type>Report</Type></CatalogItem>" +
                "</CatalogItems></ListChildrenResponse></s:Body></s:Envelope>");
            ctx.Response.ContentType = "text/xml; charset=utf-8";
            ctx.Response.OutputStream.Write(body, 0, body.Length);
            ctx.Response.Close();
        });
        try
        {
            SynchronizationContext.SetSynchronizationContext(null);
            var client = new ReportingService2005SoapClient(new System.ServiceModel.BasicHttpBinding(),
                new System.ServiceModel.EndpointAddress("http://127.0.0.1:" + port + "/ReportService2005.asmx"));
            ListChildrenCompletedEventArgs result = null;
            var done = new ManualResetEvent(false);
            client.ListChildrenCompleted += (s, e) => { result = e; done.Set(); };
            client.ListChildrenAsync("/", true);

            Assert.True(done.WaitOne(20000));
            Assert.Null(result.Error);
            Assert.Contains("ListChildren", soapAction);
            var item = Assert.Single(result.Result);
            Assert.Equal("/Sales/Q1", item.Path);
            Assert.Equal(ItemTypeEnum.Report, item.Type);
        }
        finally
        {
            listener.Close();
        }
    }
}
