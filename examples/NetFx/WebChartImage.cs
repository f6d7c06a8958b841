using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Web;
using C1.Web.MiviTo;

namespace Examples
{
    /// <summary>
    /// 050_C1 (C1.Web.MiviTo.4, the Web Forms chart's base): serves a chart image through the chart's image handler
    /// as a page's &lt;img src="ImageHttpHandler.ashx?CacheID=..."&gt; asks for it: the image is stored in the cache as
    /// the web chart stores it (key_ImageBytes, key_Hash), fetched once, then fetched with Delete=T, which drops it.
    /// (The chart control MiviTo itself is not built yet: see README.)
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
        }
    }
}
