using System;
using System.IO;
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

        static string MakeFolder()
        {
            var folder = Path.Combine(Path.GetTempPath(), "pdfapi" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "two.pdf"),
                "%PDF-1.4\n1 0 obj << /Type /Catalog /Pages 2 0 R >> endobj\n2 0 obj << /Type /Pages /Kids [3 0 R 4 0 R] /Count 2 >> endobj\n" +
                "3 0 obj << /Type /Page /Parent 2 0 R >> endobj\n4 0 obj << /Type/Page /Parent 2 0 R >> endobj\ntrailer << /Root 1 0 R >>\n%%EOF\n",
                Encoding.ASCII);
            File.WriteAllText(Path.Combine(folder, "bad.pdf"), "not a PDF");
            // the application's start: app.UsePdfProviders().Add(name, provider)
            new AppBuilder().UsePdfProviders().Add("files", new PdfDocumentProvider(new DiskStorageProvider(folder)));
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
            // file that is no PDF is refused by the engine first); loading the document then checks the licence
            AssertRefusedByLicence(Get("api/pdf/files/two.pdf/$pdf"));
            var bad = Get("api/pdf/files/bad.pdf/$pdf");
            Assert.Equal("System.IO.InvalidDataException", (string)JObject.Parse(bad.Content.ReadAsStringAsync().Result)["ExceptionType"]);
            // the provider has no such file: a source that reads from storage is made, and is checked first as well
            AssertRefusedByLicence(Get("api/pdf/files/none.pdf/$pdf/features"));
        }

        [Fact]
        public void PathRoutesTakeTheDocumentPathBeforeTheCommand()
        {
            AssertRefusedByLicence(Get("api/pdf/files/sub/two.pdf/$pdf/status"));
            AssertRefusedByLicence(Get("api/pdf/files/sub/two.pdf/$pdf/supportedformats"));
            Assert.Equal(HttpStatusCode.NotFound, Get("api/pdf/files/sub/two.pdf/$pdf/unknown").StatusCode);
            Assert.Equal(HttpStatusCode.NotFound, Get("api/pdf/$pdf/status").StatusCode);
            Assert.Equal(HttpStatusCode.NotFound, Get("api/pdf/files/sub/two.pdf").StatusCode);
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
