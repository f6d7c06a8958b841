using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Net;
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
	}
}
