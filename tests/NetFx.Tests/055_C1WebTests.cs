using System;
using System.Collections;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Web.UI;
using System.Web.UI.WebControls;
using C1.Web.C1WebGrid;
using Xunit;

namespace NetFx.Tests
{
    public class WebGridTests
    {
        static DataTable Sales()
        {
            var table = new DataTable();
            table.Columns.Add("Id", typeof(int));
            table.Columns.Add("Region", typeof(string));
            table.Columns.Add("Product", typeof(string));
            table.Columns.Add("Amount", typeof(decimal));
            string[] regions = { "East", "West", "East", "North", "West", "East", "North" };
            for (int i = 0; i < regions.Length; i++)
                table.Rows.Add(i + 1, regions[i], "Item " + (i + 1), (i + 1) * 10m);
            return table;
        }

        // a grid on a page (not served: it renders as on the page's first request)
        static C1WebGrid Grid(params C1Column[] columns)
        {
            var grid = new C1WebGrid { ID = "grid", Page = new Page { EnableEventValidation = false } };
            grid.AutoGenerateColumns = columns.Length == 0;
            foreach (C1Column column in columns)
                grid.Columns.Add(column);
            return grid;
        }

        static object Call(object target, Type type, string method, params object[] args)
        {
            try
            {
                return type.GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                throw e.InnerException;
            }
        }

        // pre-render and render, as the page does
        static string Render(C1WebGrid grid)
        {
            Call(grid, typeof(Control), "OnPreRender", EventArgs.Empty);
            var sw = new StringWriter();
            grid.RenderControl(new HtmlTextWriter(sw));
            return sw.ToString();
        }

        // a command bubbled up from a cell of a row, as a click on a link in it does
        static void Click(C1GridItem row, string command, string argument)
        {
            Call(row.Cells[0], typeof(Control), "RaiseBubbleEvent", row.Cells[0], new CommandEventArgs(command, argument));
        }

        static C1BoundColumn Bound(string field, string header = null)
        {
            return new C1BoundColumn { DataField = field, HeaderText = header ?? field };
        }

        [Fact]
        public void BindsItsColumnsToADataTableAndRendersTheRows()
        {
            var grid = Grid(Bound("Product"), new C1HyperLinkColumn { DataTextField = "Id", DataNavigateUrlField = "Id", DataNavigateUrlFormatString = "sale.aspx?id={0}" },
                new C1ButtonColumn { Text = "Pick", CommandName = "Select" }, new C1EditCommandColumn());
            grid.DataSource = Sales();
            grid.DataBind();
            Assert.Equal(7, grid.Items.Count);
            Assert.Equal(C1ListItemType.AlternatingItem, grid.Items[1].ItemType);
            string html = Render(grid);
            Assert.Contains("<th scope=\"col\" style=\"font-weight:normal;\">Product</th>", html);
            Assert.Contains("<td>Item 7</td>", html);
            Assert.Contains("href=\"sale.aspx?id=3\">3</a>", html);
            Assert.Contains(">Pick</a>", html);
            Assert.Contains(">Edit</a>", html);
        }

        [Fact]
        public void GeneratesAColumnForEachFieldWhenAskedTo()
        {
            var grid = Grid();
            grid.DataSource = Sales();
            grid.DataBind();
            Assert.Equal("North", grid.Items[6].Cells[1].Text);
            Assert.Equal("70", grid.Items[6].Cells[3].Text);
            string html = Render(grid);
            Assert.Contains(">Id</th>", html);
            Assert.Contains(">Amount</th>", html);
        }

        [Fact]
        public void PagesThroughItsPagerCommandAndTheHandlersRebind()
        {
            DataTable table = Sales();
            var grid = Grid(Bound("Product"));
            grid.AllowPaging = true;
            grid.PageSize = 3;
            grid.PagerStyle.Mode = PagerMode.NumericPages;
            int raised = -1;
            grid.PageIndexChanged += (o, e) => { raised = e.NewPageIndex; grid.CurrentPageIndex = e.NewPageIndex; grid.DataSource = table; grid.DataBind(); };
            grid.DataSource = table;
            grid.DataBind();
            Assert.Equal(3, grid.PageCount);
            string html = Render(grid);
            // the current page as text, the others as links
            Assert.Contains("<span>1</span>", html);
            Assert.Contains(">3</a>", html);
            Click(grid.Items[0], "Page", "3");
            Assert.Equal(2, raised);
            Assert.Single(grid.Items.Cast<C1GridItem>());
            Assert.Equal("Item 7", grid.Items[0].Cells[0].Text);
            // "Next" from the first page, "Prev" back
            grid.CurrentPageIndex = 0;
            Click(grid.Items[0], "Page", "Next");
            Assert.Equal(1, raised);
            Click(grid.Items[0], "Page", "Prev");
            Assert.Equal(0, raised);
        }

        [Fact]
        public void APageIndexBeyondThePagesIsRefused()
        {
            var grid = Grid(Bound("Product"));
            grid.AllowPaging = true;
            grid.PageSize = 5;
            grid.CurrentPageIndex = 2;
            grid.DataSource = Sales();
            Assert.ThrowsAny<Exception>(() => grid.DataBind());
        }

        [Fact]
        public void SortsItsDataViewThroughTheHeadersSortCommand()
        {
            DataTable table = Sales();
            var grid = Grid(Bound("Region"), Bound("Amount"));
            grid.AllowSorting = true;
            grid.AllowAutoSort = true;
            C1Column sorted = null;
            grid.SortCommand += (o, e) => { sorted = e.Column; grid.DataSource = table.DefaultView; grid.DataBind(); };
            grid.DataSource = table.DefaultView;
            grid.DataBind();
            Click(grid.Items[0], "Sort_1", "Amount");
            Assert.Same(grid.Columns[1], sorted);
            Assert.Equal(C1SortDirection.Ascending, grid.Columns[1].SortDirection);
            Assert.Equal("10", grid.Items[0].Cells[1].Text.Substring(0, 2));
            Click(grid.Items[0], "Sort_1", "Amount");
            Assert.Equal(C1SortDirection.Descending, grid.Columns[1].SortDirection);
            Assert.Equal("70", grid.Items[0].Cells[1].Text);
            // sorting another column resets the first
            Click(grid.Items[0], "Sort_0", "Region");
            Assert.Equal(C1SortDirection.NotSet, grid.Columns[1].SortDirection);
            Assert.Equal("Region", table.DefaultView.Sort);
            Assert.Equal("East", grid.Items[0].Cells[0].Text);
        }

        [Fact]
        public void GroupsItsRowsUnderHeadersWithTheSumOfEachGroup()
        {
            DataTable table = Sales();
            var amount = new C1BoundColumn { DataField = "Amount", HeaderText = "Amount", DataFormatString = "{0:0.00}", Aggregate = AggregateEnum.Sum };
            var region = Bound("Region");
            region.SortDirection = C1SortDirection.Ascending;
            region.GroupInfo.Position = GroupPositionEnum.Header;
            region.GroupInfo.HeaderText = "Region {0}";
            var grid = Grid(region, Bound("Product"), amount);
            grid.AllowAutoSort = true;
            grid.DataSource = table.DefaultView;
            grid.DataBind();
            string html = Render(grid);
            Assert.Contains("<span>Region East</span></td><td>100.00</td>", html);
            Assert.Contains("<span>Region North</span></td><td>110.00</td>", html);
            Assert.Contains("<span>Region West</span></td><td>70.00</td>", html);
            Assert.True(html.IndexOf("Region North") < html.IndexOf("Item 4") && html.IndexOf("Item 4") < html.IndexOf("Region West"));
        }

        [Fact]
        public void AGroupThatStartsCollapsedHidesItsRowsUnderACollapsedImage()
        {
            var region = Bound("Region");
            region.SortDirection = C1SortDirection.Ascending;
            region.GroupInfo.Position = GroupPositionEnum.Header;
            region.GroupInfo.OutlineMode = OutlineModeEnum.StartCollapsed;
            var grid = Grid(region, Bound("Product"));
            grid.AllowAutoSort = true;
            grid.DataSource = Sales().DefaultView;
            grid.DataBind();
            string html = Render(grid);
            Assert.Contains("src=\"" + region.GroupInfo.ImageCollapsed + "\"", html);
            Assert.Contains("<tr id=\"grid_R0\" style=\"display:none;\">", html);
        }

        [Fact]
        public void TakesThePostedColumnWidthsAndGridWidth()
        {
            var grid = Grid(Bound("Region"), Bound("Product"));
            grid.Columns[0].Visible = false;
            var form = new System.Collections.Specialized.NameValueCollection { { "__grid_ResizedColumns", "0:80px:600px" } };
            Assert.True(grid.LoadPostData("grid", form));
            // the posted index counts visible columns only
            Assert.Equal(Unit.Pixel(80), grid.Columns[1].ItemStyle.Width);
            Assert.Equal(Unit.Pixel(600), grid.Width);
            Assert.False(grid.LoadPostData("grid", new System.Collections.Specialized.NameValueCollection()));
        }

        [Fact]
        public void InteractiveGroupingHidesTheGroupedColumnAndShowsItInTheGroupArea()
        {
            var grid = Grid(Bound("Region"), Bound("Product"));
            grid.AllowGrouping = true;
            grid.AllowAutoSort = true;
            grid.GroupedColumns.Add(grid.Columns[0]);
            Assert.False(grid.Columns[0].Visible);
            Assert.Equal(0, grid.Columns[0].GroupedIndex);
            grid.DataSource = Sales().DefaultView;
            grid.DataBind();
            string html = Render(grid);
            Assert.Contains("id=\"grid_Group\"", html);
            Assert.Contains("Region: East", html);
            // ungrouping from the group area's header shows the column again
            grid.RaisePostBackEvent("GroupHeadClick:0:0");
            Assert.Empty(grid.GroupedColumns.Cast<C1Column>());
            Assert.True(grid.Columns[0].Visible);
            Assert.Equal(-1, grid.Columns[0].GroupedIndex);
        }

        [Fact]
        public void GroupedColumnsAreFoundWhenTheGroupedIndexesLeaveAGap()
        {
            var grid = Grid(Bound("Region"), Bound("Product"), Bound("Amount"));
            grid.Columns[0].GroupedIndex = 0;
            grid.Columns[2].GroupedIndex = 2;
            GroupColumnCollection grouped = null;
            var thread = new System.Threading.Thread(() => grouped = grid.GroupedColumns) { IsBackground = true };
            thread.Start();
            Assert.True(thread.Join(10000), "the grouped columns were never gathered");
            Assert.Same(grid.Columns[0], grouped[0]);
        }

        [Fact]
        public void EditsARowAndWritesItsTextBackToTheKeyedDataRow()
        {
            DataTable table = Sales();
            var product = Bound("Product");
            var region = Bound("Region");
            region.ValueList = new Hashtable { { "East", "Eastern" }, { "West", "Western" }, { "North", "Northern" } };
            var id = Bound("Id");
            id.ReadOnly = true;
            var grid = Grid(id, region, product, new C1EditCommandColumn());
            grid.DataKeyField = "Id";
            grid.EditCommand += (o, e) => { grid.EditItemIndex = e.Item.ItemIndex; grid.DataSource = table; grid.DataBind(); };
            grid.UpdateCommand += (o, e) => grid.Update();
            grid.DataSource = table;
            grid.DataBind();
            Assert.Equal("Eastern", grid.Items[0].Cells[1].Text);
            Click(grid.Items[2], "Edit", "");
            C1GridItem row = grid.Items[2];
            Assert.Equal(C1ListItemType.EditItem, row.ItemType);
            Assert.Equal("3", row.Cells[0].Text);
            Assert.IsType<TextBox>(row.Cells[2].Controls[0]);
            ((TextBox)row.Cells[2].Controls[0]).Text = "Renamed";
            // the shown text goes back through the value list, ignoring case on a second pass
            ((TextBox)row.Cells[1].Controls[0]).Text = "western";
            Click(row, "Update", "");
            Assert.Equal("Renamed", table.Rows[2]["Product"]);
            Assert.Equal("West", table.Rows[2]["Region"]);
            // a text no entry shows is stored empty
            ((TextBox)row.Cells[1].Controls[0]).Text = "Southern";
            grid.Update();
            Assert.Equal("", table.Rows[2]["Region"]);
        }

        [Fact]
        public void UpdateWithoutKeysIsRefused()
        {
            var grid = Grid(Bound("Product"));
            grid.DataSource = Sales();
            grid.EditItemIndex = 0;
            grid.DataBind();
            Assert.Throws<Exception>(() => grid.Update());
        }

        [Fact]
        public void TemplateColumnInstantiatesItsTemplatesAndItsBindingsUpdateTheRow()
        {
            DataTable table = Sales();
            var template = new C1TemplateColumn { HeaderText = "Name" };
            template.ItemTemplate = new CompiledTemplateBuilder(c => c.Controls.Add(new Label { ID = "shown", Text = "item" }));
            template.EditItemTemplate = new CompiledTemplateBuilder(c => c.Controls.Add(new TextBox { ID = "name", Text = "typed" }));
            template.UpdateBindings.Add(new GridUpdateBinding { UpdateField = "Product", ControlProperty = "name.Text" });
            var grid = Grid(template);
            grid.DataKeyField = "Id";
            grid.EditItemIndex = 1;
            grid.DataSource = table;
            grid.DataBind();
            Assert.IsType<Label>(grid.Items[0].Cells[0].FindControl("shown"));
            Assert.NotNull(grid.Items[1].Cells[0].FindControl("name"));
            grid.Update();
            Assert.Equal("typed", table.Rows[1]["Product"]);
        }

        [Fact]
        public void MergesRunsOfEqualValuesInAColumnWithRowMerge()
        {
            DataTable table = Sales();
            table.DefaultView.Sort = "Region";
            var region = Bound("Region");
            region.RowMerge = RowMergeEnum.Free;
            var grid = Grid(region, Bound("Product"));
            grid.DataSource = table.DefaultView;
            grid.DataBind();
            string html = Render(grid);
            Assert.Contains("<td rowspan=\"3\">East</td>", html);
            Assert.Contains("<td rowspan=\"2\">North</td>", html);
            Assert.False(grid.Items[1].Cells[0].Visible);
        }

        [Fact]
        public void AFixedColumnSplitsTheGridIntoItsFourScrollingPanes()
        {
            var region = Bound("Region");
            region.Fixed = true;
            var grid = Grid(region, Bound("Product"));
            grid.VScrollBarStyle = C1ScrollBarStyle.Automatic;
            grid.Width = Unit.Pixel(300);
            grid.Height = Unit.Pixel(120);
            grid.DataSource = Sales();
            grid.DataBind();
            string html = Render(grid);
            Assert.Contains("id=\"grid_scrolldiv\"", html);
            Assert.Contains("Spliting=\"true\" FixedColIndex=\"0\"", html);
            // the fixed pane holds the Region cells, the scrolling one the Product cells
            int fixedPane = html.IndexOf("id=\"grid_grid10\""), scrollingPane = html.IndexOf("id=\"grid_grid11\"");
            Assert.True(fixedPane < html.IndexOf(">West<") && html.IndexOf(">West<") < scrollingPane);
            Assert.True(scrollingPane < html.IndexOf(">Item 2<"));
        }

        [Fact]
        public void HiddenColumnsBeforeTheFixedColumnAreLeftOutOfItsVisibleIndex()
        {
            var region = Bound("Region");
            region.Fixed = true;
            var grid = Grid(Bound("Id"), Bound("Amount"), region, Bound("Product"));
            grid.Columns[0].Visible = false;
            grid.Columns[1].Visible = false;
            grid.VScrollBarStyle = C1ScrollBarStyle.Automatic;
            grid.Width = Unit.Pixel(300);
            grid.Height = Unit.Pixel(120);
            grid.DataSource = Sales();
            grid.DataBind();
            string html = Render(grid);
            // Region is the first visible column
            Assert.Contains("Spliting=\"true\" FixedColIndex=\"0\"", html);
        }

        [Fact]
        public void KeepsItsPagingAndColumnsInViewStateAndRebuildsItsRowsOnPostBack()
        {
            // the page starts tracking the grid's state after its declared columns are made
            var grid = Grid(Bound("Product"));
            Call(grid, typeof(C1WebGrid), "TrackViewState");
            grid.AllowPaging = true;
            grid.PageSize = 3;
            grid.CurrentPageIndex = 1;
            grid.Columns[0].SortDirection = C1SortDirection.Descending;
            grid.DataSource = Sales();
            grid.DataBind();
            object state = Call(grid, typeof(C1WebGrid), "SaveViewState");

            // the next request: the same declared column, no data source
            var next = Grid(Bound("Product"));
            Call(next, typeof(C1WebGrid), "TrackViewState");
            Call(next, typeof(C1WebGrid), "LoadViewState", state);
            Assert.Equal(3, next.PageCount);
            Assert.Equal(1, next.CurrentPageIndex);
            Assert.True(next.AllowPaging);
            Assert.Equal(C1SortDirection.Descending, next.Columns[0].SortDirection);
            // the rows come back as placeholders for their controls' own state
            Assert.NotEmpty(next.Controls.Cast<Control>());
            Assert.Equal(3, next.Items.Count);
        }

        [Fact]
        public void SavesItsLayoutAndLoadsItIntoAnotherGrid()
        {
            var grid = Grid(Bound("Region"), Bound("Product"));
            grid.AllowSorting = true;
            grid.PageSize = 4;
            grid.HeaderStyle.BackColor = System.Drawing.Color.Navy;
            var stream = new MemoryStream();
            grid.SaveLayout(stream);
            stream.Position = 0;
            var other = Grid();
            other.LoadLayout(stream);
            Assert.True(other.AllowSorting);
            Assert.Equal(4, other.PageSize);
            Assert.Equal(System.Drawing.Color.Navy, other.HeaderStyle.BackColor);
            Assert.Equal(2, other.Columns.Count);
            Assert.Equal("Product", ((C1BoundColumn)other.Columns[1]).DataField);
        }

        // a page holding the grid (paged by 3, numeric pager), bound on its first request; its pager rebinds. Outside a
        // hosted site a form cannot render (it asks the request's browser), so the page keeps its view state itself and
        // renders its postback links without one
        class GridPage : Page
        {
            internal static object State;
            protected override void SavePageStateToPersistenceMedium(object state) { State = state; }
            protected override object LoadPageStateFromPersistenceMedium() { return State; }
            public override void VerifyRenderingInServerForm(Control control) { }

            protected override void OnInit(EventArgs e)
            {
                EnableEventValidation = false;
                RegisterViewStateHandler();             // as a form does
                var grid = new C1WebGrid { ID = "grid", AllowPaging = true, PageSize = 3, AutoGenerateColumns = false };
                grid.Columns.Add(Bound("Product"));
                grid.PagerStyle.Mode = PagerMode.NumericPages;
                grid.PageIndexChanged += (o, a) => { grid.CurrentPageIndex = a.NewPageIndex; grid.DataSource = Sales(); grid.DataBind(); };
                Load += (o, a) => { if (!IsPostBack) { grid.DataSource = Sales(); grid.DataBind(); } };
                Controls.Add(grid);
                base.OnInit(e);
            }
        }

        // the page served for a request in one process (the form posted in the query, as a GET form does); its HTML
        static string Serve(string query)
        {
            var body = new StringWriter();
            var context = new System.Web.HttpContext(new System.Web.Hosting.SimpleWorkerRequest("/", Path.GetTempPath(), "grid.aspx", query, body));
            new GridPage().ProcessRequest(context);
            context.Response.Flush();
            return body.ToString();
        }

        [Fact]
        public void PagesThroughItsPagersPostBackOnAServedPage()
        {
            string first = Serve("");
            Assert.Contains("<td>Item 3</td>", first);
            Assert.DoesNotContain("Item 4", first);
            // the pager's "3" link posts back its own name; the grid's rows come back from the view state, the link
            // raises the Page command, the handler rebinds on the last page
            string target = System.Text.RegularExpressions.Regex.Match(first, "__doPostBack\\(&#39;([^&]+)&#39;,&#39;&#39;\\)\">3<").Groups[1].Value;
            string next = Serve("__EVENTTARGET=" + System.Web.HttpUtility.UrlEncode(target) + "&__EVENTARGUMENT=");
            Assert.Contains("<td>Item 7</td>", next);
            Assert.DoesNotContain("Item 1<", next);
            Assert.Contains("<span>3</span>", next);
        }

        [Fact]
        public void AnUnlicensedGridShowsItsEvaluationNoticeOnTheFirstRequest()
        {
            var grid = Grid(Bound("Product"));
            grid.DataSource = Sales();
            grid.DataBind();
            Render(grid);
            Assert.True(grid.Page.IsClientScriptBlockRegistered("Beta" + grid.ClientID));
        }
    }
}
