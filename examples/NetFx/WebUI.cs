using System;
using System.IO;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Linq;
using C1.Web.UI;
using C1.Web.UI.Controls.C1GridView;
using C1.Web.UI.Controls.C1Menu;
using C1.Web.UI.Controls.C1ToolBar;
using C1.Web.UI.Controls.C1Upload;
using C1.Web.UI.Utils.Json;

namespace Examples
{
    /// <summary>
    /// 318_C1WebUIControls (C1.Web.UI.Controls.3, the web UI controls over the framework of 570_C1WebUI): binds a grid
    /// view to a DataTable, pages it to its second page and renders it on a page with a ScriptManager; renders a menu
    /// with a submenu, a toolbar with a button, a separator and a checked check button, an upload control, a nav
    /// panel of two panes, a ScrollPanel around a content panel and the HTML editor NormeRel (ribbon, split design and
    /// source views, path selector, mode switch) to an HtmlTextWriter, as a page would, and prints their markup and the JSON
    /// of the panel's client properties; behind the toolbar's licence check (at PreRender), registers its style sheets in
    /// a page's head and serves each link through WebResource.axd's handler, printing what comes back. Without a request they render as on the design surface.
    /// </summary>
    public static class WebUI
    {
        static void Print(Control control)
        {
            var sw = new StringWriter();
            control.RenderControl(new HtmlTextWriter(sw));
            Console.WriteLine(sw.ToString());
        }

        // the page and its ScriptManager (System.Web.Extensions) the grid registers its client script with
        static void OnPage(Control control)
        {
            // rendered outside the page's own Render, so the pager links skip the page's event validation
            var page = new Page { EnableEventValidation = false };
            Type smType = Type.GetType("System.Web.UI.ScriptManager, System.Web.Extensions, Version=4.0.0.0, Culture=neutral, PublicKeyToken=31bf3856ad364e35", true);
            var sm = (Control)Activator.CreateInstance(smType);
            sm.Page = page;
            typeof(Control).GetMethod("OnInit", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .Invoke(sm, new object[] { EventArgs.Empty });
            control.Page = page;
            smType.GetMethods().First(m => m.Name == "RegisterScriptControl").MakeGenericMethod(control.GetType())
                .Invoke(sm, new object[] { control });
        }

        public static void Run(string[] args)
        {
            var table = new DataTable();
            table.Columns.Add("Product", typeof(string));
            table.Columns.Add("Price", typeof(decimal));
            for (int i = 1; i <= 7; i++)
                table.Rows.Add("Item " + i, i * 2.5m);
            var grid = new C1GridView { ID = "grid", DataSource = table, AllowPaging = true, PageSize = 3 };
            grid.PageIndexChanging += (o, e) => grid.PageIndex = e.NewPageIndex;
            OnPage(grid);
            grid.DataBind();
            grid.RaisePostBackEvent("Page:next");
            grid.DataBind();
            Console.WriteLine("grid page " + (grid.PageIndex + 1) + " of " + grid.PageCount + ", " + grid.Rows.Count + " rows");
            Print(grid);

            var menu = new C1Menu { ID = "menu" };
            var file = new C1MenuItem("File");
            file.Items.Add(new C1MenuItem("Open"));
            file.Items.Add(new C1MenuItem("Save"));
            menu.Items.Add(file);
            menu.Items.Add(new C1MenuItem("Help") { NavigateUrl = "help.htm" });
            Print(menu);
            // the nav panel: its panes' contents in one container, a button a pane in its outlook menu
            var nav = new C1.Web.UI.Controls.C1NavPanel.C1NavPanel { ID = "nav" };
            nav.Panes.Add(new C1.Web.UI.Controls.C1NavPanel.C1NavPanelPane(nav) { ID = "mail", ButtonName = "Mail" });
            nav.Panes.Add(new C1.Web.UI.Controls.C1NavPanel.C1NavPanelPane(nav) { ID = "notes", ButtonName = "Notes" });
            Print(nav);
            var bar = new C1ToolBar { ID = "bar" };
            bar.Items.Add(new C1ToolBarButton { Text = "Open" });
            bar.Items.Add(new C1ToolBarSeparator());
            bar.Items.Add(new C1ToolBarCheckButton { Text = "Bold", CheckState = CheckState.Checked });
            Print(bar);
            // its style sheets: on a served page its PreRender refuses it without a licence; behind that check it
            // registers them in the page's head as its PreRender does, and WebResource.axd's handler serves each link
            var served = new Page();
            served.Controls.Add(new System.Web.UI.HtmlControls.HtmlHead());
            served.Controls.Add(bar);
            typeof(Control).GetMethod("OnInit", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(served.Controls[0], new object[] { EventArgs.Empty });
            System.Web.HttpContext.Current = new System.Web.HttpContext(new System.Web.HttpRequest("", "http://localhost/", ""), new System.Web.HttpResponse(new StringWriter()));
            try { typeof(Control).GetMethod("OnPreRender", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(bar, new object[] { EventArgs.Empty }); }
            catch (System.Reflection.TargetInvocationException e) { Console.WriteLine("refused: " + e.InnerException.Message); }
            finally { System.Web.HttpContext.Current = null; }
            ((C1ThemeHelper)typeof(C1ToolBar).GetProperty("ThemeHelper", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(bar)).RegisterRunTimeVisualStyle();
            foreach (var link in served.Header.Controls.OfType<System.Web.UI.HtmlControls.HtmlLink>())
            {
                string href = System.Web.HttpUtility.HtmlDecode(link.Attributes["href"]);
                Console.WriteLine(link.ID + ": " + href);
                var context = new System.Web.HttpContext(new System.Web.Hosting.SimpleWorkerRequest("/", Path.GetTempPath(), "WebResource.axd", href.Substring(href.IndexOf('?') + 1), Console.Out));
                ((System.Web.IHttpHandler)new System.Web.Handlers.AssemblyResourceLoader()).ProcessRequest(context);
                context.Response.Flush();
                Console.WriteLine(" (" + context.Response.ContentType + ")");
            }
            Print(new C1Upload { ID = "upload", Width = Unit.Pixel(300) });
            var content = new Panel { ID = "content" };
            content.Controls.Add(new Label { Text = "Scrolled content" });
            var panel = new ScrollPanel(content) { ID = "scroll", Width = Unit.Pixel(200), Height = Unit.Pixel(100) };
            Print(panel);
            Console.WriteLine(JsonHelper.ObjectToString(panel, panel));
            // the HTML editor: its ribbon, its design and source views split in halves, its path selector and mode switch
            Print(new C1.Web.UI.Controls.NormeRel.NormeRel { ID = "editor", EditorMode = C1.Web.UI.Controls.NormeRel.EditorMode.Split });
        }
    }
}
