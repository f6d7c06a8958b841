using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Web.Http;
using System.Net.Sockets;
using System.Threading;
using System.Web.UI.WebControls;
using Image = System.Drawing.Image;
using C1.Web.Wijmo.ExportService.Grid.Models;
using Newtonsoft.Json;
using Xunit;

namespace NetFx.Tests
{
	public class WijmoExportServiceTests
	{
		// a row of the grid model the client posts with an export request, its CSS styles as the browser computed them
		const string PostedRow = @"{
			""type"": ""GroupHeader"", ""templateType"": ""GroupHeaderTemplate"", ""groupLevel"": 1, ""height"": 24,
			""style"": { ""backgroundColor"": ""rgba(255, 0, 0, 0.5)"", ""color"": ""#00ff00"", ""borderTopStyle"": ""dashed"",
			            ""borderTopWidth"": 2, ""textAlign"": ""end"", ""verticalAlign"": ""middle"", ""fontWeight"": ""700"" },
			""cells"": [ { ""text"": ""Beverages"", ""colIndex"": 0, ""colSpan"": 3, ""rowSpan"": 1,
			              ""style"": { ""backgroundColor"": ""rgb(300, 20, -5)"", ""borderTopStyle"": ""groove-ish"" } } ]
		}";

		[Fact]
		public void PostedGridRowIsReadWithItsCssStyles()
		{
			var row = JsonConvert.DeserializeObject<Row>(PostedRow);

			Assert.Equal(RowType.GroupHeader, row.Type);
			Assert.Equal(RowTemplateType.GroupHeaderTemplate, row.TemplateType);
			Assert.Equal(24f, row.Height);
			var style = row.Style;
			Assert.Equal(Color.FromArgb(128, 255, 0, 0).ToArgb(), style.BackgroundColor.ToArgb());
			Assert.Equal(Color.FromArgb(255, 0, 255, 0).ToArgb(), style.Color.ToArgb());
			Assert.Equal(BorderStyle.Dashed, style.BorderTopStyle);
			Assert.Equal(2f, style.BorderTopWidth);
			Assert.Equal(HorizontalAlign.Right, style.TextAlign);
			Assert.Equal(VerticalAlign.Middle, style.VerticalAlign);

			var cell = Assert.Single(row.Cells);
			Assert.Equal("Beverages", cell.Text);
			Assert.Equal(3, cell.ColSpan);
			// rgb channels are clamped to 0..255; an unknown border style is read as none
			Assert.Equal(Color.FromArgb(255, 255, 20, 0).ToArgb(), cell.Style.BackgroundColor.ToArgb());
			Assert.Equal(BorderStyle.None, cell.Style.BorderTopStyle);
		}

		// the export service downloads the images of a grid's image cells on its limited scheduler; GetImage waits for them
		[Fact]
		public void ImageCellsAreDownloadedAndBadUrlsGiveNoImage()
		{
			var listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			int port = ((IPEndPoint)listener.LocalEndpoint).Port;
			listener.Stop();
			byte[] png;
			using (var bmp = new Bitmap(7, 5))
			using (var ms = new MemoryStream())
			{
				bmp.Save(ms, ImageFormat.Png);
				png = ms.ToArray();
			}
			var http = new HttpListener();
			http.Prefixes.Add("http://127.0.0.1:" + port + "/");
			http.Start();
			var server = new Thread(() =>
			{
				for (int i = 0; i < 3; i++)
				{
					var ctx = http.GetContext();
					bool found = ctx.Request.Url.AbsolutePath == "/logo.png";
					ctx.Response.StatusCode = found ? 200 : 404;
					if (found) ctx.Response.OutputStream.Write(png, 0, png.Length);
					ctx.Response.Close();
				}
			}) { IsBackground = true };
			server.Start();
			try
			{
				// a first download outside the manager, so that the runtime's HTTP stack is loaded before the
				// manager's one-second wait starts
				using (var warm = new WebClient())
					Assert.Equal(png, warm.DownloadData("http://127.0.0.1:" + port + "/logo.png"));
				var type = typeof(Row).Assembly.GetType("C1.Web.Wijmo.ExportService.Grid.Models.ImageRes.ImageResourceManager");
				object manager = Activator.CreateInstance(type, true);
				Func<string, Image> get = url =>
				{
					type.GetMethod("RegistImage").Invoke(manager, new object[] { url });
					return (Image)type.GetMethod("GetImage").Invoke(manager, new object[] { url });
				};
				var image = get("http://127.0.0.1:" + port + "/logo.png");
				Assert.NotNull(image);
				Assert.Equal(new Size(7, 5), image.Size);
				Assert.Null(get("http://127.0.0.1:" + port + "/missing.png"));
				Assert.Null(get("not a url"));
				Assert.Null(type.GetMethod("GetImage").Invoke(manager, new object[] { "http://127.0.0.1/never-registered.png" }));
			}
			finally
			{
				http.Close();
			}
		}

		// a grid as its client posts it for export: two columns, a header row and three data rows, on A4 turned
		// landscape, through the service's GridController and the formatter registered for the file type
		static string PostedGrid(string fileType, int rows)
		{
			var body = new System.Text.StringBuilder();
			for (int i = 0; i < rows; i++)
				body.AppendFormat(@"{0}{{ ""type"": ""Row"", ""height"": 20, ""style"": {{}}, ""cells"": [
					{{ ""text"": ""Product {1}"", ""style"": {{ ""borderBottomStyle"": ""solid"", ""borderBottomWidth"": 1, ""borderBottomColor"": ""#000000"" }} }},
					{{ ""text"": ""{2}"", ""value"": {2}, ""style"": {{ ""textAlign"": ""right"", ""backgroundColor"": ""#ffff00"" }} }} ] }}",
					i == 0 ? "" : ",", i, 10 * i + 5);
			return @"{ ""fileName"": ""orders"", ""exportFileType"": """ + fileType + @""",
				""pdf"": { ""paperKind"": ""A4"", ""landscape"": true, ""autoFitWidth"": false, ""margins"": { ""left"": 36, ""top"": 36, ""right"": 36, ""bottom"": 36 } },
				""environmentInfo"": { ""culture"": ""en-US"", ""baseUrl"": ""http://localhost/"" },
				""grid"": { ""width"": 300, ""colWidths"": [ 200, 100 ], ""style"": { ""fontFamily"": ""DejaVu Sans"", ""fontSize"": 12, ""color"": ""#000000"" },
					""header"": { ""style"": {}, ""height"": 20, ""colInfos"": [ { ""type"": ""Text"" }, { ""type"": ""Text"" } ],
						""rows"": [ { ""type"": ""Row"", ""height"": 20, ""style"": {}, ""cells"": [ { ""text"": ""Product"", ""style"": {} }, { ""text"": ""Price"", ""style"": {} } ] } ] },
					""body"": { ""style"": {}, ""height"": " + 20 * rows + @", ""colInfos"": [ { ""type"": ""Text"" }, { ""type"": ""Text"", ""dataType"": ""Number"" } ], ""rows"": [ " + body + @" ] }, ""footer"": { ""style"": {}, ""rows"": [] } } }";
		}

		static HttpResponseMessage Export(string json)
		{
			var config = new HttpConfiguration();
			config.Services.Replace(typeof(System.Web.Http.Dispatcher.IAssembliesResolver), new ExportServiceAssemblies());
			config.Routes.MapHttpRoute("export", "api/export/{controller}/{action}", new { action = "Post" });
			// the service's formatters, as its host registers them
			foreach (var name in new[] { "PdfFormatter", "ExcelFormatter" })
				config.Formatters.Add((System.Net.Http.Formatting.MediaTypeFormatter)Activator.CreateInstance(
					typeof(Row).Assembly.GetType("C1.Web.Wijmo.ExportService.Grid.Formatters." + name), true));
			config.IncludeErrorDetailPolicy = IncludeErrorDetailPolicy.Always;
			// the request as ASP.NET hosts it: the licence helper keeps its detector in the application's state
			System.Web.HttpContext.Current = new System.Web.HttpContext(new System.Web.HttpRequest("", "http://localhost/api/export/grid", ""),
				new System.Web.HttpResponse(new StringWriter()));
			try
			{
				using (var client = new HttpClient(new HttpServer(config)))
					return client.PostAsync("http://localhost/api/export/grid", new StringContent(json, System.Text.Encoding.UTF8, "application/json")).Result;
			}
			finally
			{
				System.Web.HttpContext.Current = null;
			}
		}

		sealed class ExportServiceAssemblies : System.Web.Http.Dispatcher.IAssembliesResolver
		{
			public System.Collections.Generic.ICollection<System.Reflection.Assembly> GetAssemblies()
			{
				return new[] { typeof(Row).Assembly };
			}
		}

		[Fact]
		public void APostedGridExportsToPdf()
		{
			var response = Export(PostedGrid("Pdf", 3));
			var pdf = response.Content.ReadAsByteArrayAsync().Result;
			Assert.True(response.IsSuccessStatusCode, System.Text.Encoding.UTF8.GetString(pdf));
			Assert.Equal("application/pdf", response.Content.Headers.ContentType.MediaType);
			Assert.Equal("orders.pdf", response.Content.Headers.ContentDisposition.FileName);
			var text = System.Text.Encoding.GetEncoding(28591).GetString(pdf);
			Assert.StartsWith("%PDF-", text);
			// one A4 page turned landscape
			Assert.Single(System.Text.RegularExpressions.Regex.Matches(text, @"/Type\s*/Page\b"));
			Assert.Matches(@"/MediaBox\s*\[\s*0\s+0\s+842\s+595\s*\]", text);
		}

		[Fact]
		public void APostedGridExportsToXlsxUpToTheWorkbooksLicenceCheck()
		{
			// the XLSX formatter is found for the file type and writes the workbook as the response is read; making the
			// workbook meets its licence check, which refuses
			var e = Assert.ThrowsAny<Exception>(() => Export(PostedGrid("Xlsx", 3)));
			while (e.InnerException != null)
				e = e.InnerException;
			Assert.Equal("LicenseException", e.GetType().Name);
		}

		[Fact]
		public void RowsThatOverrunAPageGoOnTheNext()
		{
			// A4 landscape less 36pt margins leaves 523pt: the 20pt header and 25 rows of 20pt a page, so 60 rows take 3 pages
			var response = Export(PostedGrid("Pdf", 60));
			var text = System.Text.Encoding.GetEncoding(28591).GetString(response.Content.ReadAsByteArrayAsync().Result);
			Assert.Equal(3, System.Text.RegularExpressions.Regex.Matches(text, @"/Type\s*/Page\b").Count);
		}

		[Fact]
		public void ARowTallerThanAPageIsCutAtThePageBottom()
		{
			// 523pt a page: a 600pt row fits on no page, so it is placed alone and cut, and the next row goes on page 2
			var grid = Newtonsoft.Json.Linq.JObject.Parse(PostedGrid("Pdf", 2));
			grid["grid"]["body"]["rows"][0]["height"] = 600;
			var export = System.Threading.Tasks.Task.Run(() => Export(grid.ToString()).Content.ReadAsByteArrayAsync().Result);
			Assert.True(export.Wait(TimeSpan.FromSeconds(60)), "the export keeps adding pages");
			var text = System.Text.Encoding.GetEncoding(28591).GetString(export.Result);
			Assert.Equal(2, System.Text.RegularExpressions.Regex.Matches(text, @"/Type\s*/Page\b").Count);
		}

		[Fact]
		public void AnAltTemplateRowWithoutAPlainOneExports()
		{
			// the first body row is the alternate rows' template, with a cell for the first column only
			var grid = Newtonsoft.Json.Linq.JObject.Parse(PostedGrid("Pdf", 3));
			var template = grid["grid"]["body"]["rows"][0];
			template["templateType"] = "AltTemplate";
			((Newtonsoft.Json.Linq.JArray)template["cells"]).RemoveAt(1);
			var response = Export(grid.ToString());
			var pdf = response.Content.ReadAsByteArrayAsync().Result;
			Assert.True(response.IsSuccessStatusCode, System.Text.Encoding.UTF8.GetString(pdf));
			Assert.StartsWith("%PDF-", System.Text.Encoding.GetEncoding(28591).GetString(pdf));
		}

		// an image cell may name a file of the server by its file address, whose path is escaped (a space as %20)
		[Fact]
		public void ALocalImageIsReadFromAFileAddressWithASpace()
		{
			var dir = Path.Combine(Path.GetTempPath(), "export images " + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			try
			{
				var path = Path.Combine(dir, "logo.png");
				using (var bmp = new Bitmap(7, 5))
					bmp.Save(path, ImageFormat.Png);
				var type = typeof(Row).Assembly.GetType("C1.Web.Wijmo.ExportService.Grid.Models.ImageRes.ImageResourceManager");
				object manager = Activator.CreateInstance(type, true);
				var url = new Uri(path).AbsoluteUri;
				type.GetMethod("RegistImage").Invoke(manager, new object[] { url });
				using (var image = (Image)type.GetMethod("GetImage").Invoke(manager, new object[] { url }))
				{
					Assert.NotNull(image);
					Assert.Equal(new Size(7, 5), image.Size);
				}
			}
			finally
			{
				Directory.Delete(dir, true);
			}
		}
	}
}
