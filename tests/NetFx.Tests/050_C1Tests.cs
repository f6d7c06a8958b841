using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text;
using System.Web;
using System.Web.UI;
using C1.Web.MiviTo;
using C1.Web.MiviToBase;
using Xunit;

namespace NetFx.Tests
{
    public class WebChartTests
    {
        // the web chart stores a rendered image under its key in the cache (key_ImageBytes, key_Hash = the file
        // name with its format) and points the <img> at the handler with ?CacheID=key
        // the response's bytes as the web server gets them
        internal class Request : HttpWorkerRequest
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
            public override void SendResponseFromFile(System.IntPtr handle, long offset, long length) { }
            public override void FlushResponse(bool finalFlush) { }
            public override void EndOfRequest() { }
        }

        static string Serve(string query, out string contentType)
        {
            var request = new Request(query);
            var context = new HttpContext(request);
            new ImageHttpHandler().ProcessRequest(context);
            contentType = context.Response.ContentType;
            return Encoding.ASCII.GetString(request.Body.ToArray());
        }

        [Fact]
        public void ImageHandlerServesTheCachedChartImageAndDeletesItWhenAsked()
        {
            var cache = HttpRuntime.Cache;
            cache.Insert("chart1_ImageBytes", Encoding.ASCII.GetBytes("GIF89a-chart"));
            cache.Insert("chart1_Hash", "chart1.gif");

            string type;
            Assert.Equal("GIF89a-chart", Serve("CacheID=chart1", out type));
            Assert.Equal("image/gif", type);
            Assert.NotNull(cache["chart1_ImageBytes"]);

            Assert.Equal("GIF89a-chart", Serve("CacheID=chart1&Delete=T", out type));
            Assert.Null(cache["chart1_ImageBytes"]);
            Assert.Null(cache["chart1_Hash"]);
        }

        // with file transfer the chart writes its image in the site's image folder and points the <img> at the handler
        // with ?FileID=folder/name.png; it sets Delete=T only for a file named by its unique id (a Guid's 32 hex digits)
        [Fact]
        public void ImageHandlerDeletesOnlyTheChartsUniqueImageFilesWhenAsked()
        {
            string folder = "MiviToTemp" + Guid.NewGuid().ToString("N");
            string dir = Path.Combine(Path.GetTempPath(), folder);
            Directory.CreateDirectory(dir);
            // the application's virtual path, which the server gives the application's domain (the handler maps the
            // file's path against it)
            object appPath = AppDomain.CurrentDomain.GetData(".appVPath");
            AppDomain.CurrentDomain.SetData(".appVPath", "/");
            try
            {
                string unique = Guid.NewGuid().ToString("N") + ".png";
                File.WriteAllText(Path.Combine(dir, unique), "PNG-chart");
                File.WriteAllText(Path.Combine(dir, "logo.png"), "PNG-logo");

                string type;
                Assert.Equal("PNG-logo", Serve("FileID=" + folder + "/logo.png&Delete=T", out type));
                Assert.Equal("image/png", type);
                Assert.True(File.Exists(Path.Combine(dir, "logo.png")));

                Assert.Equal("PNG-chart", Serve("FileID=" + folder + "/" + unique + "&Delete=T", out type));
                Assert.False(File.Exists(Path.Combine(dir, unique)));
            }
            finally
            {
                AppDomain.CurrentDomain.SetData(".appVPath", appPath);
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void ImageHandlerWritesNothingForARequestWithoutAnImageKey()
        {
            string type;
            Assert.Equal("", Serve("Other=1", out type));
            Assert.Equal("text/html", type);
        }
    }

    // The web chart MiviTo creates its Windows Forms chart (its ChartWrapper, a DorviRo) in its constructor, and that
    // chart checks its licence: with no licence to be had the web chart is refused. Its jobs are tested behind that
    // refusal: the constructor runs up to the check, then the wrapper is built as the 2D chart's tests build it and
    // the rest of the web chart's initialisation (areas, serializer, callback helper, its own licence handler) runs.
    public class WebChartControlTests
    {
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;

        static object Call(object o, Type t, string name, params object[] args)
        {
            return t.GetMethod(name, Any).Invoke(o, args);
        }

        static MiviTo NewWebChart()
        {
            var chart = (MiviTo)FormatterServices.GetUninitializedObject(typeof(MiviTo));
            var e = Assert.Throws<TargetInvocationException>(() => typeof(MiviTo).GetConstructor(Type.EmptyTypes).Invoke(chart, null));
            Assert.IsType<LicenseException>(e.InnerException);

            Type wrapperType = typeof(MiviTo).GetNestedType("ChartWrapper", BindingFlags.NonPublic);
            var wrapper = (C1.Win.DorviRo.DorviRo)FormatterServices.GetUninitializedObject(wrapperType);
            var baseCtor = typeof(C1.Win.DorviRo.DorviRo).GetConstructor(Any, null, new[] { typeof(string) }, null);
            Assert.Throws<TargetInvocationException>(() => baseCtor.Invoke(wrapper, new object[] { "" }));
            Call(wrapper, typeof(C1.Win.DorviRo.DorviRo), "Init");
            // the wrapper's constructor body
            wrapper.m_webChart = chart;
            typeof(C1.Win.DorviRoBase.baseChart).GetField("m_isWeb", Any).SetValue(wrapper, true);
            Call(wrapper, typeof(C1.Win.DorviRo.DorviRo), "SetWebChartBehaviors", new object[] { null });

            // the rest of the web chart's initialisation
            typeof(MiviTo).GetField("_chart2d", Any).SetValue(chart, wrapper);
            typeof(baseWebChart).GetField("_winchart", Any).SetValue(chart, wrapper);
            object areas = Call(chart, typeof(MiviTo), "createAreas");
            typeof(baseWebChart).GetField("_areas", Any).SetValue(chart, areas);
            areas.GetType().GetField("_chart", Any | BindingFlags.FlattenHierarchy).SetValue(areas, chart);
            typeof(baseWebChart).GetField("_serializer", Any).SetValue(chart, Call(chart, typeof(MiviTo), "createSerializer"));
            Call(chart, typeof(baseWebChart), "callbackInits");
            // the web chart's own licence check refuses too; its handler is kept
            e = Assert.Throws<TargetInvocationException>(() => Call(chart, typeof(MiviTo), "initMiviTo"));
            Assert.IsType<LicenseException>(e.InnerException);
            return chart;
        }

        // renders the chart as a page requested at /charts.aspx does, its image kept in the cache
        static string RenderOnPage(MiviTo chart)
        {
            var page = new Page();
            var context = new HttpContext(new WebChartTests.Request(""));
            HttpContext.Current = null;
            // the page as the server hands it its request (ProcessRequest does that on a served page)
            foreach (FieldInfo f in typeof(Page).GetFields(Any))
                if (f.FieldType == typeof(HttpContext)) f.SetValue(page, context);
                else if (f.FieldType == typeof(HttpRequest)) f.SetValue(page, context.Request);
                else if (f.FieldType == typeof(HttpResponse)) f.SetValue(page, context.Response);
                else if (f.FieldType == typeof(System.Web.Caching.Cache)) f.SetValue(page, HttpRuntime.Cache);
            page.AppRelativeTemplateSourceDirectory = "~/";
            chart.ID = "Chart1";
            chart.ImageTransferMethod = ImageTransferMethodEnum.Cache;
            page.Controls.Add(chart);
            var sw = new StringWriter();
            chart.RenderControl(new HtmlTextWriter(sw));
            return sw.ToString();
        }

        [Fact]
        public void LicenceCheckRefusesTheWebChart()
        {
            var e = Assert.ThrowsAny<Exception>(() => new MiviTo());
            Assert.IsType<LicenseException>(e is TargetInvocationException ? e.InnerException : e);
        }

        static MiviTo BoundChart()
        {
            MiviTo chart = NewWebChart();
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
            return chart;
        }

        // the strings the callback answers, packed as "length,text" pairs
        static string[] Unpack(string value)
        {
            var list = new System.Collections.Generic.List<string>();
            while (value.Length > 0)
            {
                int pos = value.IndexOf(',');
                int len = int.Parse(value.Substring(0, pos));
                list.Add(value.Substring(pos + 1, len));
                value = value.Substring(pos + 1 + len);
            }
            return list.ToArray();
        }

        [Fact]
        public void BoundChartRendersItsImageAndImageMap()
        {
            MiviTo chart = BoundChart();
            Assert.Equal(40.0, Convert.ToDouble(chart.ChartGroups[0].ChartData.SeriesList[0].Y[3]));

            string html = RenderOnPage(chart);
            var img = System.Text.RegularExpressions.Regex.Match(html, "<img USEMAP=\"#Chart1_MAP\" id=\"Chart1\" src=\"\\?CacheID=(\\w+)&amp;Delete=T\"");
            Assert.True(img.Success, html);
            var bytes = (byte[])HttpRuntime.Cache[img.Groups[1].Value + "_ImageBytes"];
            using (var bmp = new Bitmap(new MemoryStream(bytes)))
                Assert.Equal(new Size(200, 150), bmp.Size);

            Assert.Contains("<map NAME=\"Chart1_MAP\"", html);
            for (int i = 1; i <= 4; i++)
                Assert.Contains("TITLE=\"Sales " + (i * 10) + "\"", html);
        }

        [Fact]
        public void CachesItsImageUntilAnAbsoluteExpirationTime()
        {
            MiviTo chart = BoundChart();
            chart.AbsoluteExpiration = DateTime.Now.AddMinutes(5);
            // an image cached by another test for the same chart would not be stored again
            foreach (System.Collections.DictionaryEntry entry in HttpRuntime.Cache) HttpRuntime.Cache.Remove((string)entry.Key);
            string html = RenderOnPage(chart);
            var img = System.Text.RegularExpressions.Regex.Match(html, "src=\"\\?CacheID=(\\w+)&amp;");
            Assert.True(img.Success, html);
            Assert.NotNull(HttpRuntime.Cache[img.Groups[1].Value + "_ImageBytes"]);
        }

        [Fact]
        public void ClickCallbackIsRaisedAndAnsweredWithTheImageAndMap()
        {
            MiviTo chart = BoundChart();
            RenderOnPage(chart);
            System.Web.UI.ImageClickEventArgs click = null;
            chart.Click += (sender, e) => click = e;

            var callback = (ICallbackEventHandler)chart;
            callback.RaiseCallbackEvent("5,30,405,click");
            // the chart's saved state differs at the callback, so the answer's image is stored anew; Mono's cache loses its
            // list node when an entry is replaced, so the first render's entries go first
            foreach (System.Collections.DictionaryEntry entry in HttpRuntime.Cache) HttpRuntime.Cache.Remove((string)entry.Key);
            Assert.Equal(30, click.X);
            Assert.Equal(40, click.Y);

            // the application's virtual path, which the server gives the application's domain (the answer's image url
            // is resolved against it)
            object appPath = AppDomain.CurrentDomain.GetData(".appVPath");
            AppDomain.CurrentDomain.SetData(".appVPath", "/");
            string[] answer;
            try
            {
                answer = Unpack(Unpack(callback.GetCallbackResult())[0]);
            }
            finally
            {
                AppDomain.CurrentDomain.SetData(".appVPath", appPath);
            }
            Assert.Equal(5, answer.Length);
            Assert.Contains("CacheID=", answer[0]);
            Assert.Contains("TITLE=\"Sales 30\"", answer[3]);
        }

        [Fact]
        public void AClickPostedWithFractionalCoordinatesIsRaisedAtTheirWholePart()
        {
            MiviTo chart = BoundChart();
            RenderOnPage(chart);
            System.Web.UI.ImageClickEventArgs click = null;
            chart.Click += (sender, e) => click = e;
            // a zoomed browser posts the image input's click position with fractions
            var form = new System.Collections.Specialized.NameValueCollection { { "Chart1.x", "30.5" }, { "Chart1.y", "40.25" } };
            ((IPostBackDataHandler)chart).LoadPostData("Chart1", form);
            ((IPostBackEventHandler)chart).RaisePostBackEvent("");
            Assert.Equal(30, click.X);
            Assert.Equal(40, click.Y);
        }
    }
}
