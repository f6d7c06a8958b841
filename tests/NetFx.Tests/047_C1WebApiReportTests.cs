using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Web.Http;
using C1.Web.Api.Report;
using C1.Web.Api.Report.Models;
using Newtonsoft.Json.Linq;
using Owin;
using Xunit;

namespace NetFx.Tests
{
    public class WebApiReportTests
    {
        // a definition file of two reports in a folder that the application registers as the report storage "reports"
        static readonly string Folder = MakeFolder();

        internal const string Definition = "<Reports><FormatVersion>1.0 1.0.0.0</FormatVersion>" + "{0}{1}</Reports>";

        // a report of one page: its header's text
        static string Report(string name, string text)
        {
            return "<Report><Name>" + name + "</Name><DataSources><DataSource><Name>Main</Name></DataSource></DataSources><Sections>" +
                "<Section><Name>Detail</Name><SubSections><SubSection /></SubSections><Type>Detail</Type></Section>" +
                "<Section><Name>Header</Name><SubSections><SubSection><Height>400</Height></SubSection></SubSections><Type>Header</Type></Section>" +
                "<Section><Name>Footer</Name><SubSections><SubSection /></SubSections><Type>Footer</Type></Section>" +
                "<Section><Name>PageHeader</Name><SubSections><SubSection /></SubSections><Type>PageHeader</Type></Section>" +
                "<Section><Name>PageFooter</Name><SubSections><SubSection /></SubSections><Type>PageFooter</Type></Section></Sections><Fields type=\"C1.Win.FlexReport.ReportFields\"><Field><Name>title</Name><Section>Header</Section>" +
                "<Left>0</Left><Top>0</Top><Width>4000</Width><Height>400</Height><Text><Expression>\"" + text + "\"</Expression></Text></Field>" +
                "</Fields></Report>";
        }

        static string MakeFolder()
        {
            var folder = Path.Combine(Path.GetTempPath(), "reportapi" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "sales.flxr"), string.Format(Definition, Report("Summary", "Quarterly sales"), Report("Detail", "Every order")));
            File.WriteAllText(Path.Combine(folder, "notes.txt"), "not a report");
            // the application's start: app.UseReportProviders().AddFlexReportDiskStorage(name, folder)
            new Microsoft.Owin.Builder.AppBuilder().UseReportProviders().AddFlexReportDiskStorage("reports", folder);
            return folder;
        }

        // the Web API host: attribute routes of the report service's controllers, answered in process
        internal static HttpResponseMessage Get(string path)
        {
            Assert.NotNull(Folder);
            var config = new HttpConfiguration();
            config.Services.Replace(typeof(System.Web.Http.Dispatcher.IAssembliesResolver), new ReportServiceAssemblies());
            config.MapHttpAttributeRoutes();
            config.IncludeErrorDetailPolicy = IncludeErrorDetailPolicy.Always;
            config.EnsureInitialized();
            using (var client = new HttpClient(new HttpServer(config)))
                return client.GetAsync("http://localhost/" + path).Result;
        }

        static JToken Json(HttpResponseMessage response)
        {
            var body = response.Content.ReadAsStringAsync().Result;
            Assert.True(response.StatusCode == HttpStatusCode.OK, response.StatusCode + " " + body);
            return JToken.Parse(body);
        }

        [Fact]
        public void TheStoragesReportsAreListedAndLoadingOneMeetsTheLicenceCheck()
        {
            // the definition file's reports, read by the FlexReport engine from the storage
            var file = Json(Get("api/reports/reports/sales.flxr"));
            Assert.Equal((int)CatalogItemType.File, (int)file["Type"]);
            Assert.Equal(new[] { "reports/sales.flxr/Summary", "reports/sales.flxr/Detail" }, file["Items"].Select(i => (string)i["Path"]).ToArray());
            // the storage's folder lists the definition files only
            var folder = Json(Get("api/reports/reports"));
            Assert.Equal(new[] { "sales.flxr" }, folder["Items"].Select(i => (string)i["Name"]).ToArray());
            Assert.Equal("Detail", (string)Json(Get("api/reports/reports/sales.flxr/detail"))["Name"]);
            // loading a report (and exporting it) meets the service's licence check, which refuses
            foreach (var command in new[] { "load", "export?ExportOptions[format]=pdf" })
            {
                var response = Get("api/report/reports/sales.flxr/Summary/" + command);
                var body = response.Content.ReadAsStringAsync().Result;
                Assert.True(response.StatusCode == HttpStatusCode.InternalServerError, body);
                Assert.Equal("C1.Util.Licensing.LicenseException", (string)JObject.Parse(body)["ExceptionType"]);
            }
        }

        // a definition file or a report that the storage does not hold is answered 404, as a missing parameter
        [Fact]
        public void AFileOrReportThatIsNotThereIsNotFound()
        {
            foreach (var path in new[] { "api/reports/reports/sales.flxr/Nope", "api/reports/reports/none.flxr" })
                Assert.Equal(HttpStatusCode.NotFound, Get(path).StatusCode);
        }

        // a report as Load reads it from its provider after the licence check, kept in the cache as the load command
        // keeps it: the cache's commands render it and export it
        [Fact]
        public void ALoadedReportIsRenderedAndExportedThroughItsCache()
        {
            Assert.NotNull(Folder);
            var report = ReportProviderManager.Current.CreateReport("reports/sales.flxr/Detail", null);
            Assert.IsType<C1.Web.Api.Report.Models.FlexReport>(report);
            var cache = CacheManager.Register(report, null);
            var id = cache.CacheId;
            Assert.Equal("Loaded", (string)Json(Get("api/reportcache/" + id))["status"]);
            var status = Json(Get("api/reportcache/" + id + "/render"));
            Assert.True((string)status["status"] == "Completed", status.ToString());
            Assert.Equal(1, (int)status["completedPageCount"]);
            Assert.Contains(Json(Get("api/reportcache/" + id + "/supportedformats")), f => (string)f["format"] == "pdf");

            // the PDF library (424) writes only the 128-bit security handler, and refuses the service's default (40-bit) even
            // without a password
            var pdf = Get("api/reportcache/" + id + "/export?options.format=pdf&options.encryptionType=Standard128");
            Assert.True(pdf.StatusCode == HttpStatusCode.OK, pdf.Content.ReadAsStringAsync().Result);
            Assert.Equal("Detail.pdf", pdf.Content.Headers.ContentDisposition.FileName);
            var path = Path.Combine(Folder, "detail.pdf");
            File.WriteAllBytes(path, pdf.Content.ReadAsByteArrayAsync().Result);
            Assert.Contains("Every order", FlexReportTextOf(path));
        }

        // an image export of one page is that page's file; of all pages or a run of them, a zip of their files (the
        // range read by the document engine's OutputRange)
        [Fact]
        public void AnImageExportOfOnePageIsNoZip()
        {
            Func<string, string> extension = range => ExportFilterOptions.Create(new Dictionary<string, string> { { "format", "png" }, { "outputRange", range } }).Extension;
            Assert.Equal("png", extension("2"));
            Assert.Equal("zip", extension("2-3"));
            Assert.Equal("zip", extension("All"));
            Assert.Equal("zip", extension("x"));
            Assert.Equal("3-1", new C1.Win.BeldaTor.OutputRange(3, 1).ToString());
        }

        static string FlexReportTextOf(string file)
        {
            var p = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("pdftotext", "\"" + file + "\" -") { RedirectStandardOutput = true, UseShellExecute = false });
            string text = p.StandardOutput.ReadToEnd();
            p.WaitForExit();
            return text;
        }

        sealed class ReportServiceAssemblies : System.Web.Http.Dispatcher.IAssembliesResolver
        {
            public ICollection<System.Reflection.Assembly> GetAssemblies()
            {
                return new[] { typeof(ReportController).Assembly };
            }
        }
    }
}
