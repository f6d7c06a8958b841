using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Web.Http;
using C1.Web.Api.Pdf;
using C1.Web.Api.Storage;
using Newtonsoft.Json.Linq;
using Owin;
using Xunit;

namespace NetFx.Tests
{
    public class WebApiPdfTests
    {
        // a two-page PDF file (and one that is none) in a folder that the application registers as the PDF provider "files"
        static readonly string Folder = MakeFolder();

        // two pages, "Hello PDF" and "Second page word", written by 014's PDF writer
        static byte[] MakePdf()
        {
            var doc = new C1.TorveRex.TorveRexDocument();
            var font = new System.Drawing.Font("DejaVu Sans", 24f);
            doc.DrawString("Hello PDF", font, System.Drawing.Brushes.Black, new System.Drawing.PointF(72, 72));
            doc.NewPage();
            doc.DrawString("Second page word", font, System.Drawing.Brushes.Black, new System.Drawing.PointF(72, 72));
            var pdf = new MemoryStream();
            doc.Save(pdf);
            return pdf.ToArray();
        }

        static string MakeFolder()
        {
            var folder = Path.Combine(Path.GetTempPath(), "pdfapi" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            File.WriteAllBytes(Path.Combine(folder, "two.pdf"), MakePdf());
            File.WriteAllText(Path.Combine(folder, "bad.pdf"), "not a PDF");
            // the application's start: app.UsePdfProviders().Add(name, provider)
            new Microsoft.Owin.Builder.AppBuilder().UsePdfProviders().Add("files", new PdfDocumentProvider(new DiskStorageProvider(folder)));
            return folder;
        }

        // the Web API host: attribute routes of the controllers in the loaded assemblies, answered in process
        static HttpResponseMessage Get(string path)
        {
            Assert.NotNull(Folder);
            var config = new HttpConfiguration();
            // the controllers are looked for in the PDF service's assembly alone: the other loaded assemblies hold WPF
            // types, which Mono cannot load
            config.Services.Replace(typeof(System.Web.Http.Dispatcher.IAssembliesResolver), new PdfServiceAssemblies());
            config.MapHttpAttributeRoutes();
            config.IncludeErrorDetailPolicy = IncludeErrorDetailPolicy.Always;
            config.EnsureInitialized();
            using (var client = new HttpClient(new HttpServer(config)))
            {
                return client.GetAsync("http://localhost/" + path).Result;
            }
        }

        // the answer of a request that reached the document's licence check, which refuses
        static void AssertRefusedByLicence(HttpResponseMessage response)
        {
            var body = response.Content.ReadAsStringAsync().Result;
            Assert.True(response.StatusCode == HttpStatusCode.InternalServerError, response.StatusCode + " " + body);
            Assert.Equal("C1.Util.Licensing.LicenseException", (string)JObject.Parse(body)["ExceptionType"]);
        }

        [Fact]
        public void PdfInfoReadsTheDocumentFromItsProviderUpToTheLicenceCheck()
        {
            // the controller, the request context, the cache manager, the provider and the storage read the file (a
            // file that is no PDF is refused by the engine, 443's PDF source, first); loading the document then checks the licence
            AssertRefusedByLicence(Get("api/pdf/files/two.pdf/$pdf"));
            var bad = Get("api/pdf/files/bad.pdf/$pdf");
            Assert.Equal("C1.Win.BeldaTor.BeldaTorSourceException", (string)JObject.Parse(bad.Content.ReadAsStringAsync().Result)["ExceptionType"]);
            // the provider has no such file: a source that reads from storage is made, and is checked first as well
            AssertRefusedByLicence(Get("api/pdf/files/none.pdf/$pdf/features"));
        }

        [Fact]
        public void PathRoutesTakeTheDocumentPathBeforeTheCommand()
        {
            AssertRefusedByLicence(Get("api/pdf/files/sub/two.pdf/$pdf/status"));
            AssertRefusedByLicence(Get("api/pdf/files/sub/two.pdf/$pdf/supportedformats"));
            AssertRefusedByLicence(Get("api/pdf/files/two.pdf/$pdf/search?text=Hello"));
            Assert.Equal(HttpStatusCode.NotFound, Get("api/pdf/files/sub/two.pdf/$pdf/unknown").StatusCode);
            Assert.Equal(HttpStatusCode.NotFound, Get("api/pdf/$pdf/status").StatusCode);
            Assert.Equal(HttpStatusCode.NotFound, Get("api/pdf/files/sub/two.pdf").StatusCode);
        }

        // the provider as the application registers it, its loading of a document made callable
        sealed class Provider : PdfDocumentProvider
        {
            public Provider(string folder) : base(new DiskStorageProvider(folder)) { }

            public C1.Win.BeldaTor.TorveRexDocumentSource Create(string path)
            {
                return CreatePdfDocument(path, null);
            }
        }

        // a document whose source the provider loaded, as Load's InternalLoad sets it after the service's licence check
        // (Load is not called: the check refuses here); its export and search are the document base's (605)
        sealed class LoadedPdf : C1.Web.Api.Document.Models.Document
        {
            public LoadedPdf(C1.Win.BeldaTor.TorveRexDocumentSource source) : base("files/two.pdf")
            {
                DocumentSource = source;
            }

            internal override Type LicenseDetectorType { get { return typeof(LicenseDetector); } }
            public override bool HasOutlines { get { return false; } }
            internal override C1.Web.Api.Document.Models.IDocumentFeatures GetFeatures() { return null; }
            protected override void InternalLoad() { }
        }

        // the request context's export, as the controller's ExportPdf calls it
        sealed class Context : C1.Web.Api.Document.DocumentRequestContext<LoadedPdf>
        {
            readonly LoadedPdf _document;
            public Context(LoadedPdf document) { _document = document; }
            protected override LoadedPdf GetDocument() { return _document; }
        }

        // the names of a zip archive's entries, from its local file headers ("PK\x03\x04", name length at 26, extra at 28,
        // compressed size at 18)
        static string[] ZipEntryNames(byte[] zip)
        {
            var names = new System.Collections.Generic.List<string>();
            for (int at = 0; BitConverter.ToInt32(zip, at) == 0x04034b50; )
            {
                int nameLength = BitConverter.ToUInt16(zip, at + 26), extra = BitConverter.ToUInt16(zip, at + 28);
                names.Add(Encoding.ASCII.GetString(zip, at + 30, nameLength));
                at += 30 + nameLength + extra + BitConverter.ToInt32(zip, at + 18);
            }
            return names.ToArray();
        }

        // the first entry's content (deflated)
        static Stream FirstZipEntry(byte[] zip)
        {
            int start = 30 + BitConverter.ToUInt16(zip, 26) + BitConverter.ToUInt16(zip, 28);
            var content = new MemoryStream();
            using (var inflate = new System.IO.Compression.DeflateStream(new MemoryStream(zip, start, BitConverter.ToInt32(zip, 18)), System.IO.Compression.CompressionMode.Decompress))
                inflate.CopyTo(content);
            content.Position = 0;
            return content;
        }

        [Fact]
        public void TheLoadedDocumentsPagesAreExportedAsImagesAndItsTextSearched()
        {
            using (var source = new Provider(Folder).Create("two.pdf"))
            {
                Assert.Equal(2, source.PageCount);
                var document = new LoadedPdf(source);
                Assert.Equal(2, document.GetStatus().PageCount);
                var context = new Context(document);
                Assert.Contains(context.GetSupportedFormats(), f => f.Format == "png");
                // a format of any case; the image filters' file a page goes into one zip
                var options = context.GetExportFilterOptions(new System.Collections.Generic.Dictionary<string, string> { { "format", "PNG" } });
                Assert.Equal("two.zip", context.GetExportFullFileName(null, options));
                var zip = new MemoryStream();
                context.Export(context.GetExportFilter(options), options).CopyTo(zip);
                Assert.Equal(new[] { "page1.png", "page2.png" }, ZipEntryNames(zip.ToArray()));
                using (var png = new System.Drawing.Bitmap(FirstZipEntry(zip.ToArray())))
                    Assert.True(png.Width > 600 && png.Height > png.Width, png.Size.ToString());
                // a format the source has no export for is refused
                Assert.Throws<NotSupportedException>(() => context.GetExportFilterOptions(new System.Collections.Generic.Dictionary<string, string> { { "format", "docx" } }));
                // the text found on each page, whole words, case ignored unless asked for
                var found = document.Search(1, C1.Web.Api.Document.Models.SearchScope.AllPages,
                    new C1.Web.Api.Document.Models.SearchOptions { Text = "page" });
                Assert.Equal(new[] { 1 }, found.Select(r => r.PageIndex).ToArray());
                Assert.Contains("Second page word", found.Single().NearText);
                Assert.Single(document.Search(0, C1.Web.Api.Document.Models.SearchScope.AllPages, new C1.Web.Api.Document.Models.SearchOptions { Text = "hello" }));
                Assert.Empty(document.Search(0, C1.Web.Api.Document.Models.SearchScope.AllPages, new C1.Web.Api.Document.Models.SearchOptions { Text = "hello", MatchCase = true }));
                Assert.Empty(document.Search(0, C1.Web.Api.Document.Models.SearchScope.AllPages, new C1.Web.Api.Document.Models.SearchOptions { Text = "Sec", WholeWord = true }));
            }
            // a pdf in a subfolder of the storage is loaded too
            Directory.CreateDirectory(Path.Combine(Folder, "sub"));
            File.Copy(Path.Combine(Folder, "two.pdf"), Path.Combine(Folder, "sub", "two.pdf"), true);
            using (var source = new Provider(Folder).Create("sub/two.pdf"))
                Assert.Equal(2, source.PageCount);
        }

        sealed class PdfServiceAssemblies : System.Web.Http.Dispatcher.IAssembliesResolver
        {
            public System.Collections.Generic.ICollection<System.Reflection.Assembly> GetAssemblies()
            {
                return new[] { typeof(C1.Web.Api.Pdf.PdfController).Assembly };
            }
        }
    }
}
