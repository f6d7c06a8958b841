using System.IO;
using System.Text;
using System.Web;
using C1.Web.MiviTo;
using Xunit;

namespace NetFx.Tests
{
    public class WebChartTests
    {
        // the web chart stores a rendered image under its key in the cache (key_ImageBytes, key_Hash = the file
        // name with its format) and points the <img> at the handler with ?CacheID=key
        // the response's bytes as the web server gets them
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

        [Fact]
        public void ImageHandlerWritesNothingForARequestWithoutAnImageKey()
        {
            string type;
            Assert.Equal("", Serve("Other=1", out type));
            Assert.Equal("text/html", type);
        }
    }
}
