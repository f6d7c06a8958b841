using System.Drawing;
using System.Web.UI.WebControls;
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
	}
}
