using System.Collections;
using System.IO;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using C1.Web.UI;
using C1.Web.UI.Utils.Json;
using Xunit;

namespace NetFx.Tests
{
    public class WebUITests
    {
        static string Render(Control control)
        {
            var sw = new StringWriter();
            control.RenderControl(new HtmlTextWriter(sw));
            return sw.ToString();
        }

        [Fact]
        public void ScrollPanelRendersItsContentClippedAndPositionedAtRunTime()
        {
            // a request without a web host: the client ids are fixed so that no web.config is looked up
            var content = new Panel { ID = "content", ClientIDMode = ClientIDMode.Static };
            var panel = new ScrollPanel(content) { ID = "scroll", Width = Unit.Pixel(200), ClientIDMode = ClientIDMode.Static };
            var sw = new StringWriter();
            HttpContext.Current = new HttpContext(new HttpRequest("", "http://localhost/", ""), new HttpResponse(sw));
            try
            {
                string html = Render(panel);
                Assert.StartsWith("<div id=\"scroll\"", html);
                Assert.Contains("overflow:hidden", html);
                Assert.Contains("position:relative", html);
                Assert.Contains("<div id=\"content\" style=\"position:relative;\">", html);
            }
            finally
            {
                HttpContext.Current = null;
            }
        }

        [Fact]
        public void ScrollPanelWithoutRequestOrSizeNeitherClipsNorPositions()
        {
            string html = Render(new ScrollPanel(new Panel()));
            Assert.DoesNotContain("overflow", html);
            Assert.DoesNotContain("position", html);
        }

        [Fact]
        public void JsonHelperWritesTheJsonPropertiesAndReadsThemBack()
        {
            var panel = new ScrollPanel(new Panel { ID = "content" }) { ID = "scroll" };
            string json = JsonHelper.ObjectToString(panel, panel);
            Hashtable data = JsonHelper.StringToObject(json);
            Assert.Equal("scroll", data["ClientID"]);
            Assert.Equal("content", data["ScrollContentID"]);
            Assert.Null(JsonHelper.StringToObject("[1,2]"));
            Assert.Equal("\u00e9", JsonHelper.StringToObject("{\"a\":\"\\u00e9\"}")["a"]);
        }
    }
}
