using System;
using System.IO;
using System.Web.UI;
using System.Web.UI.WebControls;
using C1.Web.UI;
using C1.Web.UI.Utils.Json;

namespace Examples
{
    /// <summary>
    /// 318_C1WebUIControls (C1.Web.UI.Controls.3, the web UI controls over the framework of 570_C1WebUI): renders a ScrollPanel around a
    /// content panel to an HtmlTextWriter, as a page would, and prints its markup and the JSON of its client
    /// properties. Without a request it renders as on the design surface.
    /// </summary>
    public static class WebUI
    {
        public static void Run(string[] args)
        {
            var content = new Panel { ID = "content" };
            content.Controls.Add(new Label { Text = "Scrolled content" });
            var panel = new ScrollPanel(content) { ID = "scroll", Width = Unit.Pixel(200), Height = Unit.Pixel(100) };
            var sw = new StringWriter();
            panel.RenderControl(new HtmlTextWriter(sw));
            Console.WriteLine(sw.ToString());
            Console.WriteLine(JsonHelper.ObjectToString(panel, panel));
        }
    }
}
