using System.Linq;
using System.Collections;
using System.IO;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using C1.Web.UI;
using C1.Web.UI.Utils.Json;
using C1.Web.UI.Controls.C1Upload;
using C1.Web.UI.Controls.C1ToolBar;
using C1.Web.UI.Controls.C1Slider;
using C1.Web.UI.Controls.C1GridView;
using C1.Web.UI.Controls.C1TabStrip;
using C1.Web.UI.Controls.C1Calendar;
using C1.Web.UI.Controls.GaldaZo;
using C1.Web.UI.Controls.C1ComboBox;
using C1.Web.UI.Controls.C1Window;
using C1.Web.UI.Controls.C1Expander;
using C1.Web.UI.Controls.C1Menu;
using System.Data;
using System.Collections.Specialized;
using System.ComponentModel;
using Xunit;

namespace NetFx.Tests
{
    public class WebUIControlsTests
    {
        internal static string Render(Control control)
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

        // a quote written as a unicode escape, and an escaped backslash before a u, keep their meaning
        [Fact]
        public void JsonHelperReadsEscapedQuotesAndBackslashes()
        {
            Hashtable data = JsonHelper.StringToObject("{\"q\":\"a\\u0022b\",\"p\":\"C:\\\\u0041\"}");
            Assert.Equal("a\"b", data["q"]);
            Assert.Equal("C:\\u0041", data["p"]);
        }

        static T InRequest<T>(System.Func<T> job)
        {
            HttpContext.Current = new HttpContext(new HttpRequest("", "http://localhost/", ""), new HttpResponse(new StringWriter()));
            try { return job(); }
            finally { HttpContext.Current = null; }
        }

        static void PreRender(Control control)
        {
            try
            {
                typeof(Control).GetMethod("OnPreRender", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                    .Invoke(control, new object[] { System.EventArgs.Empty });
            }
            catch (System.Reflection.TargetInvocationException e)
            {
                throw e.InnerException;
            }
        }

        [Fact]
        public void UploadRendersItsProgressPaneWithItsProgressBarAndTheFrameworkStyles()
        {
            var upload = new C1Upload { ID = "up", Width = Unit.Pixel(300) };
            string html = Render(upload);
            Assert.StartsWith("<div id=\"up\" class=\"C1Upload\" style=\"width:300px;\">", html);
            Assert.Contains("<div id=\"up_ProgressPane\" class=\"C1ProgressPane\"", html);
            Assert.Contains("<div id=\"up_ProgressBar\"", html);
            Assert.Contains("id=\"up_ProgressBar_ProgressIndicator\"", html);
            Assert.Contains("<span id=\"up_ProgressText\" class=\"C1ProgressText\">", html);
            Assert.Contains("<style type=\"text/css\">", html);
        }

        [Fact]
        public void UploadTakesItsPostedClientStateForItsJsonPropertiesOnly()
        {
            var upload = new C1Upload { ID = "up", ClientIDMode = ClientIDMode.Static, MaximumFiles = 3 };
            var form = new NameValueCollection { { "up_data", "{\"EmptyText\":\"dropped\",\"UploadId\":\"x\",\"Nope\":1}" } };
            Assert.False(upload.LoadPostData("up", form));
            Assert.Equal("dropped", upload.EmptyText);
            // a form without the control's field changes nothing
            upload.LoadPostData("up", new NameValueCollection());
            Assert.Equal("dropped", upload.EmptyText);
        }

        // the full path tooltip is a client option: written to the widget's JSON once set, and taken back from the
        // posted client state
        [Fact]
        public void UploadSendsItsFullPathTooltipOptionToTheClient()
        {
            var upload = new C1Upload { ID = "up", ClientIDMode = ClientIDMode.Static };
            Assert.DoesNotContain("ShowFullPathToolTip", JsonHelper.ObjectToString(upload, upload));
            upload.ShowFullPathToolTip = true;
            Assert.Contains("\"ShowFullPathToolTip\": true", JsonHelper.ObjectToString(upload, upload));
            var other = new C1Upload { ID = "up", ClientIDMode = ClientIDMode.Static };
            other.LoadPostData("up", new NameValueCollection { { "up_data", "{\"ShowFullPathToolTip\":true}" } });
            Assert.True(other.ShowFullPathToolTip);
        }

        [Fact]
        public void AnUnlicensedControlIsRefusedOnAServedPage()
        {
            var upload = new C1Upload { ID = "up" };
            upload.Page = new Page();
            Assert.Throws<LicenseException>(() => InRequest(() => { PreRender(upload); return 0; }));
        }

        // a request in one process: the response's bytes
        class Request : System.Web.Hosting.SimpleWorkerRequest
        {
            internal readonly MemoryStream Body = new MemoryStream();
            internal Request(string page, string query) : base("/", Path.GetTempPath(), page, query, TextWriter.Null) { }
            public override void SendResponseFromMemory(byte[] data, int length) { Body.Write(data, 0, length); }
        }

        // a toolbar on a page with a head: its PreRender refuses it without a licence; behind the check, it registers
        // its style sheets as its PreRender does after the check, the page's head renders their links, and each link,
        // requested through WebResource.axd's handler, brings back the style sheet the assembly embeds
        [Fact]
        public void ToolBarsStyleSheetsAreServedThroughWebResourceAxd()
        {
            var bar = new C1ToolBar { ID = "bar" };
            var page = new Page();
            var head = new System.Web.UI.HtmlControls.HtmlHead();
            page.Controls.Add(head);
            page.Controls.Add(bar);
            typeof(Control).GetMethod("OnInit", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(head, new object[] { System.EventArgs.Empty });
            Assert.Throws<LicenseException>(() => InRequest(() => { PreRender(bar); return 0; }));
            var helper = (C1ThemeHelper)typeof(C1ToolBar).GetProperty("ThemeHelper", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(bar);
            helper.RegisterRunTimeVisualStyle();
            string html = Render(page.Header);
            var links = System.Text.RegularExpressions.Regex.Matches(html, "<link id=\"(\\w+)\" type=\"text/css\" rel=\"stylesheet\" href=\"WebResource.axd\\?([^\"]*)\"");
            Assert.Equal(2, links.Count);
            Assert.Equal("c1_framework_common_css", links[0].Groups[1].Value);       // the framework's first
            Assert.Equal("c1webtoolbar_css_common", links[1].Groups[1].Value);
            string type;
            Assert.StartsWith("/* Framework.css: the framework style sheet", ServeResource(links[0].Groups[2].Value, out type));
            Assert.Equal("text/css", type);
            Assert.StartsWith("/* The controls' own style sheets", ServeResource(links[1].Groups[2].Value, out type));
        }

        // WebResource.axd's handler answers a link's query with the resource's text and its content type
        static string ServeResource(string query, out string contentType)
        {
            var request = new Request("WebResource.axd", HttpUtility.HtmlDecode(query));
            var context = new HttpContext(request);
            ((IHttpHandler)new System.Web.Handlers.AssemblyResourceLoader()).ProcessRequest(context);
            context.Response.Flush();
            contentType = context.Response.ContentType;
            return System.Text.Encoding.UTF8.GetString(request.Body.ToArray()).TrimStart('\uFEFF');
        }

        // a resource the assembly embeds but does not declare as a web resource (the string table) is not served
        [Fact]
        public void AnEmbeddedResourceThatIsNoWebResourceIsNotServed()
        {
            string url = new Page().ClientScript.GetWebResourceUrl(typeof(C1ToolBar), "C1.Web.UI.Localization.Resources.C1Resource.resources");
            string type;
            var e = Assert.Throws<HttpException>(() => ServeResource(url.Substring(url.IndexOf('?') + 1), out type));
            Assert.Equal(404, e.GetHttpCode());
        }

        [Fact]
        public void ToolBarRendersItsItemsInOrderWithTheirKindsClasses()
        {
            var bar = new C1ToolBar { ID = "bar" };
            bar.Items.Add(new C1ToolBarButton { Text = "Open" });
            bar.Items.Add(new C1ToolBarSeparator());
            bar.Items.Add(new C1ToolBarCheckButton { Text = "Bold", CheckState = CheckState.Checked });
            string html = Render(bar);
            Assert.Contains("<ul id=\"bar_tcr_sf\" class=\"C1FlowHorizontal\">", html);
            Assert.Contains("<li class=\"C1tbListItem C1tbFirstItem \">", html);
            Assert.True(html.IndexOf(">Open<") < html.IndexOf("C1tbSeparator"));
            Assert.True(html.IndexOf("C1tbSeparator") < html.IndexOf(">Bold<"));
            Assert.Contains("C1tbCheckButton C1tbChecked", html);
        }

        [Fact]
        public void SliderTakesThePostedValueSnappedToItsStepsAndRaisesValueChanged()
        {
            var slider = new C1Slider { ID = "s", ClientIDMode = ClientIDMode.Static, MinimumValue = 0, MaximumValue = 100, Step = 10 };
            int changes = 0;
            slider.ValueChanged += (o, e) => changes++;
            var handler = (IPostBackDataHandler)(object)slider;
            Assert.True(handler.LoadPostData("s", new NameValueCollection { { "s_data", "{\"Value\":47}" } }));
            Assert.Equal(50, slider.Value);
            Assert.Equal(1, changes);
            // out of range: held at the maximum
            handler.LoadPostData("s", new NameValueCollection { { "s_data", "{\"Value\":400}" } });
            Assert.Equal(100, slider.Value);
            // the same value again is no change
            Assert.False(handler.LoadPostData("s", new NameValueCollection { { "s_data", "{\"Value\":100}" } }));
            Assert.Equal(2, changes);
        }

        // the page's ScriptManager (System.Web.Extensions), registered with the control as its PreRender does
        internal static void OnPageWithScriptManager(Control control)
        {
            var page = new Page();
            var smType = System.Type.GetType("System.Web.UI.ScriptManager, System.Web.Extensions, Version=4.0.0.0, Culture=neutral, PublicKeyToken=31bf3856ad364e35", true);
            var sm = (Control)System.Activator.CreateInstance(smType);
            sm.Page = page;
            typeof(Control).GetMethod("OnInit", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .Invoke(sm, new object[] { System.EventArgs.Empty });
            control.Page = page;
            var register = System.Linq.Enumerable.First(smType.GetMethods(), m => m.Name == "RegisterScriptControl");
            register.MakeGenericMethod(control.GetType()).Invoke(sm, new object[] { control });
        }

        internal static DataTable People()
        {
            var table = new DataTable();
            table.Columns.Add("Name", typeof(string));
            table.Columns.Add("Age", typeof(int));
            foreach (var p in new[] { ("Ann", 31), ("Bob", 25), ("Cid", 47), ("Dee", 19), ("Eve", 52) })
                table.Rows.Add(p.Item1, p.Item2);
            return table;
        }

        [Fact]
        public void GridViewBindsADataTableAndRendersItsRows()
        {
            var grid = new C1GridView { ID = "grid", ClientIDMode = ClientIDMode.Static, DataSource = People() };
            OnPageWithScriptManager(grid);
            grid.DataBind();
            Assert.Equal(5, grid.Rows.Count);
            string html = Render(grid);
            Assert.Contains(">Ann<", html);
            Assert.Contains(">52<", html);
        }

        static string FirstCell(C1GridView grid)
        {
            return grid.Rows[0].Cells[0].Text;
        }

        [Fact]
        public void GridViewPagesThroughItsPostBackAndTheHandlersNewIndex()
        {
            var grid = new C1GridView { ID = "grid", DataSource = People(), AllowPaging = true, PageSize = 2 };
            grid.PageIndexChanging += (o, e) => grid.PageIndex = e.NewPageIndex;
            grid.DataBind();
            Assert.Equal(2, grid.Rows.Count);
            Assert.Equal(3, grid.PageCount);
            grid.RaisePostBackEvent("Page:next");
            grid.DataBind();
            Assert.Equal(1, grid.PageIndex);
            Assert.Equal("Cid", FirstCell(grid));
            grid.RaisePostBackEvent("Page:last");
            grid.DataBind();
            Assert.Single(grid.Rows);
            Assert.Equal("Eve", FirstCell(grid));
            grid.RaisePostBackEvent("Page:1");
            grid.DataBind();
            Assert.Equal("Ann", FirstCell(grid));
        }

        [Fact]
        public void GridViewSortsByTheColumnItsPostBackNamesAndTogglesTheDirection()
        {
            var grid = new C1GridView { ID = "grid", DataSource = People().DefaultView, AllowSorting = true, AutoGenerateColumns = false };
            grid.Columns.Add(new C1BoundField { DataField = "Name" });
            grid.Columns.Add(new C1BoundField { DataField = "Age" });
            var directions = new System.Collections.Generic.List<C1SortDirection>();
            grid.Sorting += (o, e) => directions.Add(e.SortDirection);
            grid.DataBind();
            grid.RaisePostBackEvent("Sort:1:Age");
            grid.DataBind();
            Assert.Equal("Dee", FirstCell(grid));
            grid.RaisePostBackEvent("Sort:1:Age");
            grid.DataBind();
            Assert.Equal("Eve", FirstCell(grid));
            Assert.Equal(new[] { C1SortDirection.Ascending, C1SortDirection.Descending }, directions.ToArray());
        }

        [Fact]
        public void UploadParserWritesThePostedFilesToTemporaryFilesChunkByChunk()
        {
            var big = new byte[40000];
            for (int i = 0; i < big.Length; i++) big[i] = (byte)('a' + i % 26);
            var text = System.Text.Encoding.ASCII;
            var body = new MemoryStream();
            void Put(string s) { var b = text.GetBytes(s); body.Write(b, 0, b.Length); }
            Put("--XyZ\r\nContent-Disposition: form-data; name=\"note\"\r\n\r\nnot a file\r\n");
            Put("--XyZ\r\nContent-Disposition: form-data; name=\"f1\"; filename=\"C:\\docs\\big.txt\"\r\nContent-Type: text/plain\r\n\r\n");
            body.Write(big, 0, big.Length);
            Put("\r\n--XyZ\r\nContent-Disposition: form-data; name=\"f2\"; filename=\"small.csv\"\r\nContent-Type: text/csv\r\n\r\na,b\n--XyZ");
            Put("\r\n--XyZ--\r\n");

            var assembly = typeof(C1Upload).Assembly;
            var sessionType = assembly.GetType("C1.Web.UI.Controls.C1Upload.UploadSession", true);
            var session = System.Activator.CreateInstance(sessionType, true);
            var flags = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic;
            sessionType.GetField("Boundary", flags).SetValue(session, "--XyZ");
            // Mono's HttpWorkerRequest never reports an entity body, so the upload module stops before its parser
            // there: the parser is driven here as the module drives it, in 32 KB chunks
            var parserType = assembly.GetType("C1.Web.UI.Controls.C1Upload.UploadParser", true);
            var parser = System.Activator.CreateInstance(parserType, true);
            byte[] all = body.ToArray();
            sessionType.GetField("TotalBytes").SetValue(session, all.Length);
            parserType.GetMethod("StartProcess", flags).Invoke(parser, new object[] { all.Length });
            for (int start = 0; start < all.Length; start += 32768)
            {
                int n = System.Math.Min(32768, all.Length - start);
                var chunk = new byte[32768];
                System.Array.Copy(all, start, chunk, 0, n);
                sessionType.GetField("ReceivedBytes").SetValue(session, start + n);
                parserType.GetMethod("ProcessChunk", flags).Invoke(parser, new object[] { session, chunk, n });
            }
            parserType.GetMethod("FinishProcess", flags).Invoke(parser, new object[] { session });
            var files = (System.Collections.ArrayList)sessionType.GetField("UploadedFiles", flags).GetValue(session);
            Assert.Equal(2, files.Count);
            var first = (C1FileInfo)files[0];
            var second = (C1FileInfo)files[1];
            try
            {
                Assert.Equal("big.txt", first.FileName);
                Assert.Equal(".txt", first.Extension);
                Assert.Equal("text/plain", first.ContentType);
                Assert.Equal(big, File.ReadAllBytes(first.TempFileName));
                Assert.Equal("small.csv", second.FileName);
                // a boundary not led by CRLF is content
                Assert.Equal("a,b\n--XyZ", File.ReadAllText(second.TempFileName));
                Assert.Equal(1d, (double)sessionType.GetField("Progress", flags).GetValue(session));
            }
            finally
            {
                first.Delete();
                second.Delete();
            }
        }

        [Fact]
        public void TabStripBindsItsTabsFromDataRendersThemInOneListAndTakesThePostedSelection()
        {
            var strip = new C1TabStrip { ID = "tabs", ClientIDMode = ClientIDMode.Static, DataSource = People().DefaultView, DataTextField = "Name", DataValueField = "Age" };
            strip.DataBind();
            Assert.Equal(5, strip.Tabs.Count);
            Assert.Equal("31", strip.Tabs[0].Value);
            string html = Render(strip);
            Assert.Contains("<ul class=\"C1List\">", html);
            Assert.True(html.IndexOf(">Ann<") < html.IndexOf(">Eve<"));
            Assert.Contains("class=\"C1ListItem C1FirstItem\"", html);
            Assert.Contains("class=\"C1ListItem C1LastItem\"", html);

            int changes = 0;
            strip.SelectionChanged += (o, e) => changes++;
            strip.LoadPostData("tabs", new NameValueCollection { { "tabs_data", "{\"SelectedIndex\":2}" } });
            Assert.Equal(2, strip.SelectedIndex);
            Assert.Equal("Cid", strip.SelectedTab.Text);
            Assert.Equal(1, changes);
        }

        [Fact]
        public void CalendarRendersTheMonthOfItsDisplayDate()
        {
            var calendar = new C1Calendar { ID = "cal", ClientIDMode = ClientIDMode.Static, DisplayDate = new System.DateTime(2024, 2, 10) };
            string html = Render(calendar);
            Assert.Contains("<td id=\"GroupTitle\" class=\"GroupTitle\">February 2024</td>", html);
            // the weeks start on Sunday: the first row begins with January's last days, the leap day is this month's
            Assert.Contains("title=\"Sunday, January 28, 2024\" class=\"Day WeekEndDay OtherMonthDay\"", html);
            Assert.Contains("title=\"Thursday, February 29, 2024\" class=\"Day\"", html);
        }

        [Fact]
        public void NumericInputTakesThePostedValueHeldWithinItsRange()
        {
            var input = new C1NumericInput { ID = "num", ClientIDMode = ClientIDMode.Static, MinValue = 0, MaxValue = 100 };
            var handler = (IPostBackDataHandler)(object)input;
            Assert.True(handler.LoadPostData("num", new NameValueCollection { { "num_data", "{\"InternalValue\":42.5}" } }));
            Assert.Equal(42.5, input.Value);
            // the same value again is no change
            Assert.False(handler.LoadPostData("num", new NameValueCollection { { "num_data", "{\"InternalValue\":42.5}" } }));
            handler.LoadPostData("num", new NameValueCollection { { "num_data", "{\"InternalValue\":250}" } });
            Assert.Equal(100, input.Value);
            // the edit box shows the held value with the input's decimal places
            Assert.Contains("<input type=\"text\" value=\"100.00\" name=\"num_C1TextBox\" id=\"num_C1TextBox\"", Render(input));
        }

        [Fact]
        public void ComboBoxBindsItsItemsFromDataAndRendersThem()
        {
            var combo = new C1ComboBox { ID = "combo", ClientIDMode = ClientIDMode.Static, DataSource = People().DefaultView, DataTextField = "Name", DataValueField = "Age" };
            combo.DataBind();
            Assert.Equal(5, combo.Items.Count);
            Assert.Equal("47", combo.Items[2].Value);
            string html = Render(combo);
            Assert.Contains("<ul class=\"C1cmbList\"", html);
            Assert.True(html.IndexOf(">Ann</a></li>") < html.IndexOf(">Eve</a></li>"));
            // the client gets the items in the control's data field
            Assert.Contains("{&quot;Text&quot;: &quot;Cid&quot;, &quot;Value&quot;: &quot;47&quot;}", html);
        }

        [Fact]
        public void WindowRendersItsHeadingWithCaptionButtonsItsContentAndStatusBar()
        {
            string html = Render(new C1Window { ID = "win" });
            Assert.StartsWith("<div accesskey=\"\" id=\"win\" class=\"C1Window\" style=\"width:300px;height:150px;", html);
            Assert.True(html.IndexOf("id=\"win_heading\"") < html.IndexOf("id=\"win_content\""));
            Assert.Contains("id=\"win_captioncloser\" class=\"C1wListItem C1wLink C1wCloser C1wLastItem\"", html);
            Assert.Contains("<div id=\"win_statusbar\" class=\"C1wStatusBar\">", html);
        }

        [Fact]
        public void ExpanderWrapsItsHeaderAndContentAndHidesTheContentWhenCollapsed()
        {
            string open = Render(new C1Expander { ID = "ex" });
            // each panel stands in its outer, inner and content elements; the content panel scrolls
            Assert.Contains("<div id=\"ex_cnt\" class=\"C1eContentPanel C1Opened-C1eContentPanel C1FlowVerticalItem\" style=\"overflow:auto;", open);
            Assert.Contains("<div class=\"C1eOuter\">", open);
            Assert.DoesNotContain("display:none", open);
            string closed = Render(new C1Expander { ID = "ex", Expanded = false });
            Assert.Contains("display:none", closed);
        }

        [Fact]
        public void MenuRendersItsItemsWithHiddenSubmenusAndRaisesItemClickForThePostedItem()
        {
            var menu = new C1Menu { ID = "menu" };
            var file = new C1MenuItem("File");
            file.Items.Add(new C1MenuItem("Open"));
            file.Items.Add(new C1MenuItem("Save"));
            menu.Items.Add(file);
            menu.Items.Add(new C1MenuItem("Help") { NavigateUrl = "help.htm" });
            string html = Render(menu);
            Assert.StartsWith("<div id=\"menu\" class=\"C1Menu C1Menu-C1Horizontal\">", html);
            Assert.Contains("<ul class=\"C1FlowHorizontal C1List\">", html);
            // a submenu is one level down, drops down vertically and starts hidden
            Assert.Contains("<div class=\"C1Level2 C1SubMenu C1SubMenu-C1Vertical\" style=\"display:none;\">", html);
            Assert.True(html.IndexOf(">File<") < html.IndexOf(">Open<") && html.IndexOf(">Save<") < html.IndexOf(">Help<"));
            Assert.Contains("<a class=\"C1Link C1Closed\" href=\"javascript:void(0);\"><span class=\"C1TextNode\">File</span></a>", html);
            Assert.Contains("<a class=\"C1Link\" href=\"help.htm\">", html);

            string clicked = null;
            menu.ItemClick += (o, e) => clicked = ((C1MenuItem)e.Item).Text;
            ((IPostBackEventHandler)(object)menu).RaisePostBackEvent("0:1");
            Assert.Equal("Save", clicked);
        }

        [Fact]
        public void MenuBindsItsItemsFromHierarchicalDataThroughItsBindings()
        {
            var xml = new XmlDataSource { ID = "xml", EnableCaching = false, Data = "<m><i t=\"File\"><i t=\"Open\" u=\"open.aspx\"/></i><i t=\"Help\"/></m>", XPath = "/m/i" };
            var menu = new C1Menu { ID = "menu", DataSource = xml };
            menu.DataBindings.Add(new C1MenuItemBinding { TextField = "t", NavigateUrlField = "u" });
            menu.DataBind();
            Assert.Equal(2, menu.Items.Count);
            var file = (C1MenuItem)menu.Items[0];
            Assert.Equal("File", file.Text);
            Assert.Equal("Open", ((C1MenuItem)file.Items[0]).Text);
            Assert.Equal("open.aspx", ((C1MenuItem)file.Items[0]).NavigateUrl);
        }
    
        [Fact]
        public void NavPanelPutsItsPanesContentsInOneContainerAndTheirButtonsInItsOutlookMenu()
        {
            var nav = new C1.Web.UI.Controls.C1NavPanel.C1NavPanel { ID = "nav" };
            nav.Panes.Add(new C1.Web.UI.Controls.C1NavPanel.C1NavPanelPane(nav) { ID = "mail", ButtonName = "Mail" });
            nav.Panes.Add(new C1.Web.UI.Controls.C1NavPanel.C1NavPanelPane(nav) { ID = "notes", ButtonName = "Notes", Removed = true });
            string html = Render(nav);
            // the content container, the resizer, the panes, then the outlook menu
            int container = html.IndexOf("<div class=\"C1NavPanelContentContainer");
            Assert.True(container > 0 && container < html.IndexOf("C1NavPanelResizer") && html.IndexOf("C1NavPanelResizer") < html.IndexOf("id=\"nav_mail\"")
                && html.IndexOf("id=\"nav_notes\"") < html.IndexOf("C1FlowRight C1List"));
            // one button a pane (the expanded one checked, the removed one hidden), then the settings button
            Assert.Contains("<li class=\"C1ListItem C1FirstItem C1MenuItem\"><a class=\"C1Link C1Checked\"", html);
            Assert.Contains("<li class=\"C1ListItem C1MenuItem\" style=\"display:none;\"><a class=\"C1Link\"", html);
            Assert.Contains("C1SettingsButton", html);
            // the settings' add-or-remove list checks the panes shown
            Assert.Contains("<a class=\"C1Link C1Checked\" href=\"javascript:void(0);\"><span class=\"C1TextNode\">Mail</span>", html);
            Assert.Contains("<a class=\"C1Link\" href=\"javascript:void(0);\"><span class=\"C1TextNode\">Notes</span>", html);
        }

        // a header shows its text in its heading element, a separator is an empty list item
        [Fact]
        public void MenuRendersItsHeadersAndSeparators()
        {
            var menu = new C1Menu { ID = "menu" };
            menu.Items.Add(new C1MenuItemHeader { Text = "Files & folders", HeaderType = HeaderType.H3 });
            menu.Items.Add(new C1MenuItem { Text = "Open" });
            menu.Items.Add(new C1MenuItemSeparator());
            menu.Items.Add(new C1MenuItem { Text = "Exit" });
            string html = Render(menu);
            Assert.Matches("<li class=\"C1ListItem C1FirstItem C1MenuHeader\"><h3>\\s*Files &amp; folders\\s*</h3></li>", html);
            Assert.Contains("<li class=\"C1ListItem C1MenuSeparator\"></li>", html);
            Assert.Equal(HeaderType.H5, TypeDescriptor.GetProperties(typeof(C1MenuItemHeader))["HeaderType"].Converter.ConvertFrom("h5"));
        }

        // the layout keeps each item's kind and its items below it
        [Fact]
        public void MenuSavesAndLoadsItsLayoutWithItsItems()
        {
            var menu = new C1Menu { ID = "menu" };
            menu.Items.Add(new C1MenuItemHeader { Text = "Title", HeaderType = HeaderType.H4 });
            var file = new C1MenuItem { Text = "File" };
            menu.Items.Add(file);
            file.Items.Add(new C1MenuItem { Text = "Open", NavigateUrl = "open.aspx" });
            file.Items.Add(new C1MenuItemSeparator());
            var stream = new MemoryStream();
            menu.SaveLayout(stream);
            stream.Position = 0;
            var loaded = new C1Menu { ID = "other" };
            loaded.Items.Add(new C1MenuItem { Text = "replaced" });
            loaded.LoadLayout(stream, LayoutType.All);
            Assert.Equal(2, loaded.Items.Count);
            var header = Assert.IsType<C1MenuItemHeader>(loaded.Items[0]);
            Assert.Equal("Title", header.Text);
            Assert.Equal(HeaderType.H4, header.HeaderType);
            var loadedFile = Assert.IsType<C1MenuItem>(loaded.Items[1]);
            Assert.Equal("open.aspx", ((C1MenuItem)loadedFile.Items[0]).NavigateUrl);
            Assert.IsType<C1MenuItemSeparator>(loadedFile.Items[1]);
            Assert.Same(loadedFile, ((IC1MenuItemCollectionOwner)loadedFile.Items[1]).Owner);
            Assert.Null(((IC1MenuItemCollectionOwner)loaded).Owner);
        }

        // the accordion designer's part: after a render it finds a pane's button in the outlook menu by the pane's client id
        [Fact]
        public void NavPanelsOutlookMenuFindsAPanesButtonByItsValue()
        {
            var nav = new C1.Web.UI.Controls.C1NavPanel.C1NavPanel { ID = "nav" };
            nav.Panes.Add(new C1.Web.UI.Controls.C1NavPanel.C1NavPanelPane(nav) { ID = "mail", ButtonName = "Mail" });
            nav.Panes.Add(new C1.Web.UI.Controls.C1NavPanel.C1NavPanelPane(nav) { ID = "notes", ButtonName = "Notes", Removed = true });
            Render(nav);
            var menu = nav.OutlookUIMenu;
            var notes = menu.FindItemByValue(nav.Panes[1].ClientID);
            Assert.Same(menu.Items[1], notes);
            Assert.False(notes.DisplayVisible);
            // an item of a submenu: the settings' add-or-remove list
            var listed = (C1MenuItem)menu.FindItemByValue("addremove_" + nav.Panes[0].ClientID);
            Assert.Equal("Mail", listed.Text);
            Assert.Null(menu.FindItemByValue("nothing"));
        }

        // Fill shares the accordion's height among the expanded panes; Container (the designer's preview) leaves it to the client
        [Fact]
        public void AccordionFillsItsHeightOnlyInFillMode()
        {
            foreach (var mode in new[] { C1.Web.UI.Controls.C1Accordion.C1AccordionAutoSize.Fill, C1.Web.UI.Controls.C1Accordion.C1AccordionAutoSize.Container })
            {
                var accordion = new C1.Web.UI.Controls.C1Accordion.C1Accordion { ID = "acc", Height = Unit.Pixel(300), AutoSize = mode };
                accordion.Panes.Add(new C1.Web.UI.Controls.C1Accordion.C1AccordionPane(accordion) { ID = "a", Expanded = true });
                accordion.Panes.Add(new C1.Web.UI.Controls.C1Accordion.C1AccordionPane(accordion) { ID = "b" });
                string html = Render(accordion);
                Assert.Equal(mode == C1.Web.UI.Controls.C1Accordion.C1AccordionAutoSize.Fill, System.Text.RegularExpressions.Regex.IsMatch(html, "id=\"acc_a_cnt\"[^>]*height:\\d+px"));
            }
        }

        [Fact]
        public void EditorBuildsItsRibbonItsSplitDesignAndSourceViewsAndItsModeSwitch()
        {
            var editor = new C1.Web.UI.Controls.NormeRel.NormeRel { ID = "ed", EditorMode = C1.Web.UI.Controls.NormeRel.EditorMode.Split };
            string html = Render(editor);
            // header ribbon (its tabs and the font group's bold button), body, then footer with the path and the modes
            Assert.True(html.IndexOf("id=\"ed_Header\"") < html.IndexOf("id=\"ed_Content\"") && html.IndexOf("id=\"ed_Content\"") < html.IndexOf("id=\"ed_Footer\""));
            Assert.Contains("<span class=\"C1Text\">Format</span>", html);
            Assert.Contains("<li title=\"Bold\"", html);
            Assert.Contains("id=\"ed_PathSelector\"", html);
            Assert.Contains("<li title=\"SplitView\"", html);
            // the 500px editor leaves 340px to its body, split in halves between the design and the source view
            Assert.Contains("<div id=\"ed_Content\" class=\"NormeRelContentContainer\" style=\"overflow:hidden;display:block;width:800px;height:340px;\">", html);
            Assert.Contains("id=\"ed_Splitter_Panel1\" class=\"C1sp--h-Panel1\" style=\"height:170px;", html);

            // the code mode collapses the design view's panel and leaves the body to the source view
            string code = Render(new C1.Web.UI.Controls.NormeRel.NormeRel { ID = "ed", EditorMode = C1.Web.UI.Controls.NormeRel.EditorMode.Code });
            Assert.Contains("<div id=\"ed_Splitter_Panel1\" class=\"C1sp--h-Panel1\" style=\"height:100px;width:800px;display:none;\">", code);
        }

        [Fact]
        public void TreeViewNodesKeepTheTreesCheckedAndSelectedNodesAsTheyComeAndGo()
        {
            var tree = new C1.Web.UI.Controls.C1TreeView.C1TreeView { ID = "tree", ShowCheckBoxes = true };
            var docs = new C1.Web.UI.Controls.C1TreeView.C1TreeViewNode("Docs") { Value = "d" };
            var a = new C1.Web.UI.Controls.C1TreeView.C1TreeViewNode("A") { Value = "a", Checked = true };
            var b = new C1.Web.UI.Controls.C1TreeView.C1TreeViewNode("B") { Value = "b", Selected = true };
            // nodes added under a node of the tree are checked and selected in the tree
            tree.Nodes.Add(docs);
            docs.Nodes.Add(a);
            docs.Nodes.Add(b);
            Assert.Same(tree, a.TreeView);
            Assert.Equal(new[] { a }, tree.CheckedNodes);
            Assert.Equal(new[] { b }, tree.SelectedNodes);
            // a checked branch brings the checked and selected nodes below it
            var branch = new C1.Web.UI.Controls.C1TreeView.C1TreeViewNode("Branch") { Checked = true };
            var leaf = new C1.Web.UI.Controls.C1TreeView.C1TreeViewNode("Leaf") { Selected = true };
            branch.Nodes.Add(leaf);
            tree.Nodes.Add(branch);
            Assert.Equal(new[] { a, branch }, tree.CheckedNodes);
            Assert.Equal(new[] { b, leaf }, tree.SelectedNodes);
            Assert.Same(b, docs.Nodes.FindNodeByValue("b"));
            Assert.Same(a, docs.Nodes.FindNodeByText("A"));
            // removed, a node takes its checked and selected state out of the tree and has no owner
            docs.Nodes.Remove(b);
            Assert.Equal(new[] { leaf }, tree.SelectedNodes);
            Assert.Null(b.Owner);
            // checking a level checks the nodes below it too
            tree.Nodes.CheckNodes(true);
            Assert.True(docs.Checked && a.Checked);

            // a tree without check boxes refuses a checked node, which stays out
            var plain = new C1.Web.UI.Controls.C1TreeView.C1TreeView { ID = "plain" };
            var c = new C1.Web.UI.Controls.C1TreeView.C1TreeViewNode("C") { Checked = true };
            Assert.ThrowsAny<System.Exception>(() => plain.Nodes.Add(c));
            Assert.Empty(plain.Nodes);
            Assert.Null(c.Owner);
        }

        [Fact]
        public void SpellCheckerStylesWriteTheBorderShorthandOrItsPartsAndTheCursor()
        {
            var box = new Label { ID = "word" };
            var style = new C1.Web.UI.Controls.LandeRoChecker.ExtendedItemStyle { Cursor = CursorStyleEnum.NotAllowed };
            style.BorderDetailed.BorderLeftWidth = Unit.Pixel(1);
            style.BorderDetailed.BorderLeftStyle = BorderStyle.Solid;
            style.BorderDetailed.BorderLeftColor = System.Drawing.Color.FromArgb(255, 0, 0);
            style.BorderDetailed.BorderTopColor = System.Drawing.Color.FromArgb(0, 0, 255);
            var skipTop = new Hashtable { { "skip-border-top", true } };
            // all three parts set: the shorthand; only a colour: that longhand alone; a skipped side: nothing
            Assert.Equal("border-left:1px Solid #ff0000;border-top-color:#0000ff;", style.BorderDetailed.StyleStringUsingConditionParams(null));
            Assert.Equal("border-left:1px Solid #ff0000;", style.BorderDetailed.StyleStringUsingConditionParams(skipTop));
            var sw = new StringWriter();
            var writer = new HtmlTextWriter(sw);
            style.AddAttributesToRender(writer, box);
            writer.RenderBeginTag(HtmlTextWriterTag.Span);
            writer.RenderEndTag();
            Assert.Contains("cursor:not-allowed;", sw.ToString());
        }

        [Fact]
        public void SpellCheckerThemeCopiesMergesResetsAndKeepsItsStylesInViewState()
        {
            var type = typeof(C1.Web.UI.Controls.LandeRoChecker.ExtendedItemStyle).Assembly.GetType("C1.Web.UI.Controls.LandeRoChecker.LandeRoCheckerTheme");
            System.Func<IC1Style, C1.Web.UI.Controls.LandeRoChecker.ExtendedItemStyle> buttons =
                t => (C1.Web.UI.Controls.LandeRoChecker.ExtendedItemStyle)type.GetProperty("ButtonsStyle").GetValue(t, null);
            var source = (IC1Style)System.Activator.CreateInstance(type, true);
            buttons(source).Cursor = CursorStyleEnum.Pointer;
            buttons(source).ForeColor = System.Drawing.Color.Green;
            var theme = (IC1Style)System.Activator.CreateInstance(type, true);
            buttons(theme).ForeColor = System.Drawing.Color.Navy;
            // merging keeps what the theme has set, copying takes the source's values
            theme.MergeWith(source);
            Assert.Equal(CursorStyleEnum.Pointer, buttons(theme).Cursor);
            Assert.Equal(System.Drawing.Color.Navy, buttons(theme).ForeColor);
            theme.CopyFrom(source);
            Assert.Equal(System.Drawing.Color.Green, buttons(theme).ForeColor);
            // the styles' state goes to view state and comes back into a new theme
            var state = (IStateManager)theme;
            state.TrackViewState();
            buttons(theme).Cursor = CursorStyleEnum.Wait;
            var restored = (IC1Style)System.Activator.CreateInstance(type, true);
            ((IStateManager)restored).LoadViewState(state.SaveViewState());
            Assert.Equal(CursorStyleEnum.Wait, buttons(restored).Cursor);
            theme.Reset();
            Assert.Equal(CursorStyleEnum.NotSet, buttons(theme).Cursor);
            Assert.True(buttons(theme).ForeColor.IsEmpty);
        }

        [Fact]
        public void SpellCheckerCallbackRunsBehindItsEnginesLicenceAndRefusesOtherRequests()
        {
            var type = typeof(IC1Style).Assembly.GetType("C1.Web.UI.Controls.LandeRoChecker.LandeRoChecker");
            var checker = (ICallbackEventHandler)System.Activator.CreateInstance(type, true);
            // the text is checked by the Windows Forms spell checker (122), whose licence check refuses here:
            // the refusal comes back to the client as an error entry
            checker.RaiseCallbackEvent("CheckText|" + C1.Web.UI.Utils.UTFSupport.EncodeString("the the speller"));
            Assert.Equal("[{\"type_name\":\"error\",\"message\":\"No valid licence was found for C1.Win.LandeRoChecker.LandeRoChecker.\"}]",
                checker.GetCallbackResult());
            checker.RaiseCallbackEvent("Replace|x");
            Assert.Equal("[{\"type_name\":\"error\",\"message\":\"wrong request\"}]", checker.GetCallbackResult());
        }
}

    // The web schedule on a page with a SQLite table of appointments (Mono.Data.Sqlite through a SqlDataSource): its
    // appointment storage binds to the data source control at the page's Load, renders the appointments, and a posted
    // new appointment (the client's SaveAppointment callback) is added and written back to the table.
    public class WebScheduleTests
    {
        static readonly System.DateTime Monday = new System.DateTime(2027, 3, 1, 9, 0, 0);

        static string NewDatabase()
        {
            var file = Path.Combine(Path.GetTempPath(), "webschedule" + System.Guid.NewGuid().ToString("N") + ".db");
            var factory = System.Data.Common.DbProviderFactories.GetFactory("Mono.Data.Sqlite");
            using (var connection = factory.CreateConnection())
            {
                connection.ConnectionString = "Data Source=" + file;
                connection.Open();
                var command = connection.CreateCommand();
                command.CommandText = "CREATE TABLE Appointments (Id TEXT PRIMARY KEY, Subject TEXT, Body TEXT, Location TEXT, Start DATETIME, End DATETIME)";
                command.ExecuteNonQuery();
                command.CommandText = "INSERT INTO Appointments VALUES (@id, 'Team meeting', '', 'Hall', @start, @end)";
                foreach (var p in new[] { new[] { "@id", System.Guid.NewGuid().ToString() } })
                {
                    var parameter = command.CreateParameter(); parameter.ParameterName = p[0]; parameter.Value = p[1]; command.Parameters.Add(parameter);
                }
                var start = command.CreateParameter(); start.ParameterName = "@start"; start.Value = Monday; command.Parameters.Add(start);
                var end = command.CreateParameter(); end.ParameterName = "@end"; end.Value = Monday.AddHours(1); command.Parameters.Add(end);
                command.ExecuteNonQuery();
            }
            return file;
        }

        // texts go to the schedule's client as the script's escape() writes them (a character under 256 as %XX, another
        // as %uXXXX) and come back through unescape()
        [Fact]
        public void TextsAreEscapedAsTheClientScriptDoes()
        {
            Assert.Equal("Caf%E9%20%u0109a-1.5@x", C1.Web.UI.Utils.UTFSupport.c__escape("Caf\u00e9 \u0109a-1.5@x"));
            Assert.Equal("Caf\u00e9 \u0109a%", C1.Web.UI.Utils.UTFSupport.c__unescape("Caf%E9%20%u0109a%"));
        }

        // a calendar linked to a web schedule (its WebSchedule names the schedule's ID) shows the date the schedule's
        // CalendarInfo starts at, as its selected date and its one selected date
        [Fact]
        public void ALinkedCalendarReadsTheSchedulesFirstDate()
        {
            var page = new Page();
            var schedule = new C1.Web.UI.Controls.MisaVia.MisaVia { ID = "schedule1" };
            schedule.CalendarInfo.FirstDate = Monday.Date;
            var calendar = new C1Calendar { ID = "calendar1", WebSchedule = "schedule1" };
            page.Controls.Add(schedule);
            page.Controls.Add(calendar);
            Assert.Equal(Monday.Date, calendar.SelectedDate);
            Assert.True(calendar.SelectedDates.Count == 1 && calendar.SelectedDates.Contains(Monday.Date));
        }

        // the site: an ASP.NET application domain over a folder whose bin is this test's output (the page's settings,
        // resources and request are those of a hosted site)
        [Fact]
        public void ABoundScheduleRendersItsAppointmentsAndTakesAPostedOne()
        {
            string file = NewDatabase();
            var site = Path.Combine(Path.GetTempPath(), "webschedule" + System.Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(site);
            var bin = Path.Combine(site, "bin");
            var output = System.AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/');
            System.Diagnostics.Process.Start("ln", "-s \"" + output + "\" \"" + bin + "\"").WaitForExit();
            var page = (SchedulePage)System.Web.Hosting.ApplicationHost.CreateApplicationHost(typeof(SchedulePage), "/", site);
            string[] result = page.Run(file);
            // the day of the table's appointment shows it
            Assert.Contains("Team meeting</span><br /><span>Hall</span>", result[0]);
            // the answer to the posted appointment: the view again, with both
            var answer = JsonHelper.StringToObject(result[1]);
            Assert.Equal("SaveAppointment", answer["Command"]);
            string view = C1.Web.UI.Utils.UTFSupport.DecodeString((string)answer["Result"]);
            Assert.Contains("Budget review</span><br /><span>Room 2</span>", view);
            Assert.Contains("Team meeting", view);
            // and the table holds the new row
            var factory = System.Data.Common.DbProviderFactories.GetFactory("Mono.Data.Sqlite");
            using (var connection = factory.CreateConnection())
            {
                connection.ConnectionString = "Data Source=" + file;
                connection.Open();
                var command = connection.CreateCommand();
                command.CommandText = "SELECT Subject, Location, Start, End FROM Appointments ORDER BY Start";
                var rows = new System.Collections.Generic.List<string>();
                using (var reader = command.ExecuteReader())
                    while (reader.Read())
                        rows.Add(reader.GetString(0) + "|" + reader.GetString(1) + "|" + reader.GetDateTime(2).ToString("HH:mm") + "-" + reader.GetDateTime(3).ToString("HH:mm"));
                Assert.Equal(new[] { "Team meeting|Hall|09:00-10:00", "Budget review|Room 2|13:00-14:30" }, rows);
            }
        }
    }

    // the page, in the site's domain: a SqlDataSource over the table and the schedule bound to it
    public class SchedulePage : System.MarshalByRefObject
    {
        internal static readonly System.DateTime Monday = new System.DateTime(2027, 3, 1, 9, 0, 0);

        static void Invoke(Control control, string method)
        {
            try
            {
                typeof(Control).GetMethod(method, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                    .Invoke(control, new object[] { System.EventArgs.Empty });
            }
            catch (System.Reflection.TargetInvocationException e)
            {
                throw e.InnerException;
            }
        }

        internal static string JsonString(string text)
        {
            return "\"" + text.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"";
        }

        public string[] Run(string file)
        {
            HttpContext.Current = new HttpContext(new System.Web.Hosting.SimpleWorkerRequest("schedule.aspx", "", TextWriter.Null));
            try
            {
                var page = new Page();
                // the page's request and response, as its ProcessRequest sets them (Mono's SetContext, .NET's SetIntrinsics)
                var flags = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic;
                (typeof(Page).GetMethod("SetContext", flags) ?? typeof(Page).GetMethod("SetIntrinsics", flags, null, new[] { typeof(HttpContext) }, null))
                    .Invoke(page, new object[] { HttpContext.Current });
                var source = new SqlDataSource
                {
                    ID = "appointments", ProviderName = "Mono.Data.Sqlite", ConnectionString = "Data Source=" + file,
                    SelectCommand = "SELECT Id, Subject, Body, Location, Start, End FROM Appointments",
                    InsertCommand = "INSERT INTO Appointments (Id, Subject, Body, Location, Start, End) VALUES (@Id, @Subject, @Body, @Location, @Start, @End)",
                    UpdateCommand = "UPDATE Appointments SET Subject = @Subject, Body = @Body, Location = @Location, Start = @Start, End = @End WHERE Id = @Id"
                };
                var schedule = new C1.Web.UI.Controls.MisaVia.MisaVia { ID = "schedule", SelectedDate = Monday };
                var apps = schedule.DataStorage.AppointmentStorage;
                apps.Mappings.IdMapping.MappingName = "Id";
                apps.Mappings.SubjectMapping.MappingName = "Subject";
                apps.Mappings.BodyMapping.MappingName = "Body";
                apps.Mappings.LocationMapping.MappingName = "Location";
                apps.Mappings.StartMapping.MappingName = "Start";
                apps.Mappings.EndMapping.MappingName = "End";
                apps.DataSourceID = "appointments";
                // the page's ScriptManager, its data source and the schedule
                var scripts = new ScriptManager();
                page.Controls.Add(scripts);
                page.Controls.Add(source);
                page.Controls.Add(schedule);
                Invoke(scripts, "OnInit");
                Invoke(schedule, "OnInit");
                Invoke(schedule, "OnLoad");
                // its PreRender refuses it without a licence; behind the check, it registers with the ScriptManager as
                // its PreRender does after the check
                Assert.Throws<System.ComponentModel.LicenseException>(() => Invoke(schedule, "OnPreRender"));
                scripts.RegisterScriptControl(schedule);
                var sw = new StringWriter();
                schedule.RenderControl(new HtmlTextWriter(sw));

                // the client posts a new appointment (its SaveAppointment callback); the answer is the view again
                string appointment = "{\"ViewType\":0,\"Appointment\":{\"Id\":\"Generate\",\"RecurrenceState\":0,\"StartDate\":\"2027-03-01T13:00:00\"," +
                    "\"Duration\":90,\"ReminderTimeBeforeStart\":15,\"Location\":\"Room 2\",\"Subject\":\"Budget review\",\"Label\":\"\"}}";
                schedule.RaiseCallbackEvent("{\"Command\":\"SaveAppointment\",\"Args\":" + JsonString(appointment) + "}");
                string answer = schedule.GetCallbackResult();
                // the request ends: the storage writes the new row back to its data source
                Invoke(schedule, "OnUnload");
                return new[] { sw.ToString(), answer };
            }
            finally
            {
                HttpContext.Current = null;
            }
        }
    }

    // the calendar, accordion, combo box and grid view mends
    public class CalendarAccordionComboBoxGridViewTests
    {
        class TextTemplate : ITemplate
        {
            public void InstantiateIn(Control container) { container.Controls.Add(new LiteralControl("*")); }
        }

        [Fact]
        public void CalendarSortsItsCustomDaysByDate()
        {
            var calendar = new C1Calendar();
            calendar.CustomDays.Add(new C1CalendarDay(new System.DateTime(2024, 2, 14), "b"));
            calendar.CustomDays.Add(new C1CalendarDay(new System.DateTime(2024, 2, 3), "a"));
            calendar.CustomDays.Sort();
            Assert.Equal(new[] { "a", "b" }, calendar.CustomDays.Cast<C1CalendarDay>().Select(d => d.ClassName).ToArray());
        }

        [Fact]
        public void CalendarDateRangeIncludesItsEndDate()
        {
            var calendar = new C1Calendar();
            calendar.SelectedDates.AddRange(new System.DateTime(2024, 3, 1), new System.DateTime(2024, 3, 4));
            Assert.Equal(4, calendar.SelectedDates.Count);
            calendar.SelectedDates.Clear();
            calendar.SelectedDates.AddRange(new System.DateTime(2024, 3, 1), new System.DateTime(2024, 3, 1));
            Assert.Equal(1, calendar.SelectedDates.Count);
        }

        // a custom day with only a class name shows its number like any other day
        [Fact]
        public void CalendarShowsTheNumberOfACustomDayWithoutTemplate()
        {
            var calendar = new C1Calendar { ID = "cal", ClientIDMode = ClientIDMode.Static, DisplayDate = new System.DateTime(2024, 2, 10) };
            calendar.CustomDays.Add(new C1CalendarDay(new System.DateTime(2024, 2, 14), "Holiday"));
            Assert.Matches("class=\"Day CustomDay Holiday\"[^>]*>(<div[^>]*>){4}<table[^>]*><tr[^>]*><td[^>]*>14</td>", WebUIControlsTests.Render(calendar));
        }

        [Fact]
        public void AccordionShowsAPaneAgainThatWasHiddenAndThenMadeVisible()
        {
            var accordion = new C1.Web.UI.Controls.C1Accordion.C1Accordion { ID = "acc", ClientIDMode = ClientIDMode.Static };
            var pane = new C1.Web.UI.Controls.C1Accordion.C1AccordionPane(accordion) { ID = "b" };
            accordion.Panes.Add(new C1.Web.UI.Controls.C1Accordion.C1AccordionPane(accordion) { ID = "a" });
            accordion.Panes.Add(pane);
            pane.Visible = false;
            pane.Visible = true;
            // no display:none in its style
            Assert.Matches("<div id=\"b\" [^>]*style=\"overflow:visible;\">", WebUIControlsTests.Render(accordion));
        }

        [Fact]
        public void ComboBoxWithAnItemTemplateBindsEachRowOnce()
        {
            var combo = new C1ComboBox { ID = "combo", ClientIDMode = ClientIDMode.Static, DataSource = WebUIControlsTests.People().DefaultView, DataTextField = "Name", DataValueField = "Age", ItemsTemplate = new TextTemplate() };
            combo.DataBind();
            Assert.Equal(5, combo.Items.Count);
            Assert.Equal("Cid", combo.Items[2].Text);
            Assert.Equal("47", combo.Items[2].Value);
        }

        [Fact]
        public void ComboBoxItemKeepsItsClassesOnEveryRender()
        {
            var combo = new C1ComboBox { ID = "combo", ClientIDMode = ClientIDMode.Static };
            combo.Items.Add(new C1ComboBoxItem("Ann") { CssClass = "mine" });
            string first = WebUIControlsTests.Render(combo);
            Assert.Contains("<li class=\"C1cmbListItem mine\">", first);
            Assert.Equal(first, WebUIControlsTests.Render(combo));
        }

        // a group header text with the aggregate placeholder {2} beside the value's {0}
        [Fact]
        public void GridViewRendersAGroupHeaderWithItsValueAndAggregate()
        {
            var grid = new C1GridView { ID = "grid", ClientIDMode = ClientIDMode.Static, DataSource = WebUIControlsTests.People().DefaultView, AutoGenerateColumns = false };
            var name = new C1BoundField { DataField = "Name", Aggregate = AggregateEnum.Count };
            name.GroupInfo.Position = GroupPosition.Header;
            name.GroupInfo.HeaderText = "{0} ({2})";
            grid.Columns.Add(name);
            grid.Columns.Add(new C1BoundField { DataField = "Age" });
            WebUIControlsTests.OnPageWithScriptManager(grid);
            grid.DataBind();
            Assert.Contains("<span>Ann (1)</span>", WebUIControlsTests.Render(grid));
        }
    }

    // the menu's, multi page's, progress bar's, slider's, toolbar's and numeric input's mends
    public class MenuMultiPageProgressBarSliderToolBarInputTests
    {
        // the default binding, replaced through the indexer by one for the top level only, no longer binds the submenu
        [Fact]
        public void MenuBindsNoLongerThroughAReplacedDefaultBinding()
        {
            var xml = new System.Web.UI.WebControls.XmlDataSource { ID = "xml", EnableCaching = false, Data = "<m><i t=\"File\"><i t=\"Open\" u=\"open.aspx\"/></i></m>", XPath = "/m/i" };
            var menu = new C1Menu { ID = "menu", DataSource = xml };
            menu.DataBindings.Add(new C1MenuItemBinding { TextField = "t", NavigateUrlField = "u" });
            menu.DataBindings[0] = new C1MenuItemBinding { Depth = 0, TextField = "t" };
            menu.DataBind();
            var file = (C1MenuItem)menu.Items[0];
            Assert.Equal("File", file.Text);
            Assert.True(string.IsNullOrEmpty(((C1MenuItem)file.Items[0]).NavigateUrl));
        }

        [Fact]
        public void MultiPageKeepsTheSelectedPanelWhenAnEarlierOneIsRemoved()
        {
            var pages = new C1.Web.UI.Controls.C1MultiPage.C1MultiPage { ID = "pages" };
            var views = new C1.Web.UI.Controls.C1MultiPage.C1PageView[4];
            for (int i = 0; i < views.Length; i++)
            {
                views[i] = new C1.Web.UI.Controls.C1MultiPage.C1PageView { ID = "view" + i };
                pages.PageViews.Add(views[i]);
            }
            pages.SelectedIndex = 3;
            int changes = 0;
            pages.BeforeSelectedIndexChange += (s, e) => changes++;
            pages.RemovePageView(0);
            Assert.Same(views[3], pages.SelectedPageView);
            Assert.Equal(1, changes);
            // through the collection itself
            pages.PageViews.RemoveAt(0);
            Assert.Same(views[3], pages.SelectedPageView);
        }

        [Fact]
        public void ARangeAbove100IsTakenWithItsMinimumSetFirst()
        {
            var slider = new C1Slider { MinimumValue = 150, MaximumValue = 300 };
            Assert.Equal(150, slider.MinimumValue);
            Assert.Equal(300, slider.MaximumValue);
            var bar = new C1.Web.UI.Controls.C1ProgressBar.C1ProgressBar { MinimumValue = 150, MaximumValue = 300 };
            Assert.Equal(150, bar.MinimumValue);
            Assert.Equal(300, bar.MaximumValue);
        }

        [Fact]
        public void APostedRangeAboveTheOldMaximumIsTaken()
        {
            var bar = new C1.Web.UI.Controls.C1ProgressBar.C1ProgressBar { ID = "p", ClientIDMode = ClientIDMode.Static, MaximumValue = 200 };
            ((IPostBackDataHandler)bar).LoadPostData("p", new NameValueCollection { { "p_data", "{\"MinimumValue\":250,\"MaximumValue\":400}" } });
            Assert.Equal(250, bar.MinimumValue);
            Assert.Equal(400, bar.MaximumValue);
            var slider = new C1Slider { ID = "s", ClientIDMode = ClientIDMode.Static, MaximumValue = 200 };
            ((IPostBackDataHandler)(object)slider).LoadPostData("s", new NameValueCollection { { "s_data", "{\"MinimumValue\":250,\"MaximumValue\":400}" } });
            Assert.Equal(250, slider.MinimumValue);
            Assert.Equal(400, slider.MaximumValue);
        }

        // the classes each kind adds are rendered, but the item's own CssClass (posted back with it) stays as it was
        [Fact]
        public void ToolBarItemsKeepTheirCssClassWhenRendered()
        {
            var bar = new C1ToolBar { ID = "bar" };
            var group = new C1ToolBarGroup { CssClass = "g" };
            group.Items.Add(new C1ToolBarButton { Text = "Open" });
            var split = new C1ToolBarSplitButton { Text = "Paste", CssClass = "s" };
            split.Items.Add(new C1ToolBarButton { Text = "Paste special" });
            var separator = new C1ToolBarSeparator { CssClass = "sep" };
            var check = new C1ToolBarCheckButton { Text = "Bold", CheckState = CheckState.Checked, CssClass = "c" };
            bar.Items.Add(group);
            bar.Items.Add(split);
            bar.Items.Add(separator);
            bar.Items.Add(check);
            string html = WebUIControlsTests.Render(bar);
            Assert.Contains("C1tbGroup", html);
            Assert.Contains("C1tbSplitButton", html);
            Assert.Contains("C1tbCheckButton C1tbChecked", html);
            Assert.Equal(new[] { "g", "s", "sep", "c" }, new[] { group.CssClass, split.CssClass, separator.CssClass, check.CssClass });
        }

        [Fact]
        public void NumericInputRoundsItsValueToItsDecimalPlaces()
        {
            var input = new C1NumericInput { ID = "num", ClientIDMode = ClientIDMode.Static, Value = 1.999 };
            Assert.Contains("<input type=\"text\" value=\"2.00\" name=\"num_C1TextBox\"", WebUIControlsTests.Render(input));
        }
    }

    #region the web schedule's storage and the editor's ribbon
    public class WebScheduleStorageAndEditorTests
    {
        // a schedule's minimum date, once set, can be cleared again
        [Fact]
        public void TheSchedulesFirstDateCanBeCleared()
        {
            var schedule = new C1.Web.UI.Controls.MisaVia.MisaVia { ID = "schedule1" };
            schedule.CalendarInfo.FirstDate = new System.DateTime(2027, 3, 1);
            schedule.CalendarInfo.FirstDate = null;
            Assert.Null(schedule.CalendarInfo.FirstDate);
        }

        // a mapping set in code on the first request only is mapped again after the postback restores its name
        [Fact]
        public void AMappingSetOnTheFirstRequestStaysMappedAfterAPostBack()
        {
            var first = new C1.Web.UI.Controls.MisaVia.MisaVia { ID = "schedule" };
            ((IStateManager)first.DataStorage).TrackViewState();
            first.DataStorage.AppointmentStorage.Mappings.SubjectMapping.MappingName = "Subject";
            first.DataStorage.ResourceStorage.Mappings.CaptionMapping.MappingName = "Name";
            object state = ((IStateManager)first.DataStorage).SaveViewState();

            var postBack = new C1.Web.UI.Controls.MisaVia.MisaVia { ID = "schedule" };
            ((IStateManager)postBack.DataStorage).LoadViewState(state);
            Assert.True(postBack.DataStorage.AppointmentStorage.Mappings.SubjectMapping.IsMapped);
            Assert.True(postBack.DataStorage.ResourceStorage.Mappings.CaptionMapping.IsMapped);
        }

        // the day view shows an appointment that starts between its half-hour slots once, in the slot it starts in
        [Fact]
        public void TheDayViewShowsAQuarterPastAppointmentOnce()
        {
            var schedule = new C1.Web.UI.Controls.MisaVia.MisaVia { ID = "schedule", SelectedDate = new System.DateTime(2027, 3, 1) };
            schedule.ViewType = C1.Web.UI.Controls.MisaVia.ScheduleViewEnum.DayView;
            var standup = new C1.MisaVia.Appointment(new System.DateTime(2027, 3, 1, 9, 15, 0), System.TimeSpan.FromMinutes(30)) { Subject = "Standup" };
            schedule.DataStorage.AppointmentStorage.Appointments.Add(standup);
            string html = WebUIControlsTests.Render(schedule);
            int shown = html.IndexOf(">Standup</span>");
            Assert.Equal(shown, html.LastIndexOf(">Standup</span>"));
            Assert.True(html.IndexOf("\"2027,3,1,9,0\"") < shown && shown < html.IndexOf("\"2027,3,1,9,30\""));
        }

        // saving an exception of a daily series on a day where the series holds no exception yet answers with the view
        [Fact]
        public void SavingAnExceptionOnADayWithoutOneAnswersWithTheView()
        {
            var schedule = new C1.Web.UI.Controls.MisaVia.MisaVia { ID = "schedule", SelectedDate = new System.DateTime(2027, 3, 1) };
            var daily = new C1.MisaVia.Appointment(new System.DateTime(2027, 3, 1, 9, 0, 0), System.TimeSpan.FromMinutes(30)) { Subject = "Standup" };
            schedule.DataStorage.AppointmentStorage.Appointments.Add(daily);
            daily.GetRecurrencePattern();
            string appointment = "{\"ViewType\":0,\"Appointment\":{\"Id\":\"" + daily.Id + "_!_1\",\"RecurrenceState\":3,\"StartDate\":\"2027-03-02T09:00:00\"}}";
            schedule.RaiseCallbackEvent("{\"Command\":\"SaveAppointment\",\"Args\":" + SchedulePage.JsonString(appointment) + "}");
            var answer = JsonHelper.StringToObject(schedule.GetCallbackResult());
            Assert.Equal("SaveAppointment", answer["Command"]);
            Assert.Contains(">Standup</span>", C1.Web.UI.Utils.UTFSupport.DecodeString((string)answer["Result"]));
        }

        // an editor too short for its header and footer renders with an empty body instead of failing
        [Fact]
        public void AShortEditorRendersWithAnEmptyBody()
        {
            var editor = new C1.Web.UI.Controls.NormeRel.NormeRel { ID = "ed", Height = Unit.Pixel(150), EditorMode = C1.Web.UI.Controls.NormeRel.EditorMode.Split };
            Assert.Contains("<div id=\"ed_Content\" class=\"NormeRelContentContainer\" style=\"overflow:hidden;display:block;width:800px;height:0px;\">", WebUIControlsTests.Render(editor));
        }
    }
    #endregion
}
