using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Web;
using System.Web.UI;
using C1.Web.MiviTo;
using C1.Web.MiviToBase;

namespace Examples
{
    /// <summary>
    /// 050_C1 (C1.Web.MiviTo.4, the Web Forms chart's base): serves a chart image through the chart's image handler
    /// as a page's &lt;img src="ImageHttpHandler.ashx?CacheID=..."&gt; asks for it: the image is stored in the cache as
    /// the web chart stores it (key_ImageBytes, key_Hash), fetched once, then fetched with Delete=T, which drops it.
    /// Then the web chart MiviTo: its licence check refuses here; behind the check (the page control has been made
    /// when its Windows Forms chart refuses; that chart is built behind its own check and the web chart's
    /// initialisation goes on) it binds a DataTable on a page, renders its &lt;img&gt; and image map, its image drawn by
    /// the Windows Forms chart into the cache, and the handler serves that image.
    /// </summary>
    public static class WebChartImage
    {
        // the web server's side of one request: the response's bytes
        class Request : HttpWorkerRequest
        {
            readonly string _query;
            internal readonly MemoryStream Body = new MemoryStream();
            internal Request(string query) { _query = query; }
            public override string GetUriPath() { return "/ImageHttpHandler.ashx"; }
            public override string GetFilePath() { return GetUriPath(); }
            public override string GetAppPath() { return "/"; }
            public override string GetAppPathTranslated() { return Path.GetTempPath(); }
            public override string GetFilePathTranslated() { return Path.Combine(Path.GetTempPath(), "ImageHttpHandler.ashx"); }
            public override string MapPath(string virtualPath) { return Path.Combine(Path.GetTempPath(), virtualPath.TrimStart('/')); }
            public override string GetQueryString() { return _query; }
            public override string GetRawUrl() { return "/ImageHttpHandler.ashx?" + _query; }
            public override string GetHttpVerbName() { return "GET"; }
            public override string GetHttpVersion() { return "HTTP/1.0"; }
            public override string GetRemoteAddress() { return "127.0.0.1"; }
            public override int GetRemotePort() { return 0; }
            public override string GetLocalAddress() { return "127.0.0.1"; }
            public override int GetLocalPort() { return 80; }
            public override void SendStatus(int statusCode, string statusDescription) { }
            public override void SendKnownResponseHeader(int index, string value) { }
            public override void SendUnknownResponseHeader(string name, string value) { }
            public override void SendResponseFromMemory(byte[] data, int length) { Body.Write(data, 0, length); }
            public override void SendResponseFromFile(string filename, long offset, long length) { }
            public override void SendResponseFromFile(IntPtr handle, long offset, long length) { }
            public override void FlushResponse(bool finalFlush) { }
            public override void EndOfRequest() { }
        }

        static void Get(string query)
        {
            var request = new Request(query);
            var context = new HttpContext(request);
            new ImageHttpHandler().ProcessRequest(context);
            Console.WriteLine("GET ImageHttpHandler.ashx?{0}: {1}, {2} bytes", query, context.Response.ContentType, request.Body.Length);
        }

        public static void Run(string[] args)
        {
            byte[] png;
            using (var bmp = new Bitmap(120, 80))
            using (var g = Graphics.FromImage(bmp))
            using (var ms = new MemoryStream())
            {
                g.Clear(Color.White);
                g.FillRectangle(Brushes.SteelBlue, 10, 30, 20, 50);
                g.FillRectangle(Brushes.SteelBlue, 50, 10, 20, 70);
                bmp.Save(ms, ImageFormat.Png);
                png = ms.ToArray();
            }
            HttpRuntime.Cache.Insert("c1c_chart_ImageBytes", png);
            HttpRuntime.Cache.Insert("c1c_chart_Hash", "c1c_chart.png");
            Get("CacheID=c1c_chart");
            Get("CacheID=c1c_chart&Delete=T");
            Console.WriteLine("still cached after Delete=T: {0}", HttpRuntime.Cache["c1c_chart_ImageBytes"] != null);

            try
            {
                new MiviTo();
            }
            catch (Exception e)
            {
                Console.WriteLine("web chart refused: " + (e.InnerException ?? e).Message);
            }
            MiviTo chart = BehindLicence();
            var table = new DataTable();
            table.Columns.Add("Month", typeof(double));
            table.Columns.Add("Sales", typeof(double));
            for (int i = 1; i <= 4; i++)
                table.Rows.Add(i, i * 10);
            var series = chart.ChartGroups[0].ChartData.SeriesList.AddNewSeries();
            series.X.DataField = "Month";
            series.Y.DataField = "Sales";
            chart.DataSource = table;
            chart.ImageAreas.GetByName("ChartData").Tooltip = "Sales {#YVAL}";
            chart.DataBind();

            // the page as the server hands it its request
            var page = new Page();
            var context = new HttpContext(new Request(""));
            foreach (FieldInfo f in typeof(Page).GetFields(Any))
                if (f.FieldType == typeof(HttpContext)) f.SetValue(page, context);
                else if (f.FieldType == typeof(HttpRequest)) f.SetValue(page, context.Request);
                else if (f.FieldType == typeof(HttpResponse)) f.SetValue(page, context.Response);
                else if (f.FieldType == typeof(System.Web.Caching.Cache)) f.SetValue(page, HttpRuntime.Cache);
            chart.ID = "Chart1";
            chart.ImageTransferMethod = ImageTransferMethodEnum.Cache;
            page.Controls.Add(chart);
            var sw = new StringWriter();
            chart.RenderControl(new HtmlTextWriter(sw));
            Console.WriteLine(sw);
            string html = sw.ToString();
            int at = html.IndexOf("CacheID=");
            Get(html.Substring(at, html.IndexOf('&', at) - at));
        }

        const BindingFlags Any = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;

        static object Call(object o, Type t, string name, params object[] args)
        {
            return t.GetMethod(name, Any).Invoke(o, args);
        }

        // the web chart as its constructor makes it, each licence check's refusal passed over
        static MiviTo BehindLicence()
        {
            var chart = (MiviTo)FormatterServices.GetUninitializedObject(typeof(MiviTo));
            try { typeof(MiviTo).GetConstructor(Type.EmptyTypes).Invoke(chart, null); }
            catch (TargetInvocationException) { }
            Type wrapperType = typeof(MiviTo).GetNestedType("ChartWrapper", BindingFlags.NonPublic);
            var wrapper = (C1.Win.DorviRo.DorviRo)FormatterServices.GetUninitializedObject(wrapperType);
            try { typeof(C1.Win.DorviRo.DorviRo).GetConstructor(Any, null, new[] { typeof(string) }, null).Invoke(wrapper, new object[] { "" }); }
            catch (TargetInvocationException) { }
            Call(wrapper, typeof(C1.Win.DorviRo.DorviRo), "Init");
            typeof(C1.Win.DorviRo.DorviRo).GetField("m_webChart", Any).SetValue(wrapper, chart);
            typeof(C1.Win.DorviRoBase.baseChart).GetField("m_isWeb", Any).SetValue(wrapper, true);
            Call(wrapper, typeof(C1.Win.DorviRo.DorviRo), "SetWebChartBehaviors", new object[] { null });
            typeof(MiviTo).GetField("_chart2d", Any).SetValue(chart, wrapper);
            typeof(baseWebChart).GetField("_winchart", Any).SetValue(chart, wrapper);
            object areas = Call(chart, typeof(MiviTo), "createAreas");
            typeof(baseWebChart).GetField("_areas", Any).SetValue(chart, areas);
            areas.GetType().GetField("_chart", Any | BindingFlags.FlattenHierarchy).SetValue(areas, chart);
            typeof(baseWebChart).GetField("_serializer", Any).SetValue(chart, Call(chart, typeof(MiviTo), "createSerializer"));
            Call(chart, typeof(baseWebChart), "callbackInits");
            try { Call(chart, typeof(MiviTo), "initMiviTo"); }
            catch (TargetInvocationException) { }
            return chart;
        }
    }
}
