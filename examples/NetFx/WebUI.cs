using System;
using System.IO;
using System.Web.UI;
using System.Web.UI.WebControls;
using C1.Web.UI;
using C1.Web.UI.Controls.C1ToolBar;
using C1.Web.UI.Controls.C1Upload;
using C1.Web.UI.Utils.Json;

namespace Examples
{
    /// <summary>
    /// 318_C1WebUIControls (C1.Web.UI.Controls.3, the web UI controls over the framework of 570_C1WebUI): renders a
    /// toolbar with a button, a separator and a checked check button, an upload control and a ScrollPanel around a
    /// content panel to an HtmlTextWriter, as a page would, and prints their markup and the JSON of the panel's client
    /// properties. Without a request they render as on the design surface.
    /// </summary>
    public static class WebUI
    {
        static void Print(Control control)
        {
            var sw = new StringWriter();
            control.RenderControl(new HtmlTextWriter(sw));
            Console.WriteLine(sw.ToString());
        }

        public static void Run(string[] args)
        {
            var bar = new C1ToolBar { ID = "bar" };
            bar.Items.Add(new C1ToolBarButton { Text = "Open" });
            bar.Items.Add(new C1ToolBarSeparator());
            bar.Items.Add(new C1ToolBarCheckButton { Text = "Bold", CheckState = CheckState.Checked });
            Print(bar);
            Print(new C1Upload { ID = "upload", Width = Unit.Pixel(300) });
            var content = new Panel { ID = "content" };
            content.Controls.Add(new Label { Text = "Scrolled content" });
            var panel = new ScrollPanel(content) { ID = "scroll", Width = Unit.Pixel(200), Height = Unit.Pixel(100) };
            Print(panel);
            Console.WriteLine(JsonHelper.ObjectToString(panel, panel));
        }
    }
}
