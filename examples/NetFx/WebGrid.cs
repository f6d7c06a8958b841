using System;
using System.Data;
using System.IO;
using System.Web.UI;
using System.Web.UI.WebControls;
using C1.Web.C1WebGrid;

namespace Examples
{
    /// <summary>
    /// 055_C1Web (C1.Web.C1WebGrid, the Web Forms grid): binds a grid to a DataTable with declared bound, hyperlink,
    /// button, template and edit-command columns, pages it through its pager's Page command, sorts it through a
    /// header's Sort command, groups its rows by a column with a sum in each group header, puts a row in edit mode
    /// and writes the edited text back to the table; prints the HTML of each state. The grid is unlicensed here, so it
    /// runs as its evaluation version (its notice is registered with the page).
    /// </summary>
    public static class WebGrid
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

        // the grid's page lifecycle as a served page runs it: init, bind, pre-render, render
        static string Render(C1WebGrid grid)
        {
            typeof(Control).GetMethod("OnPreRender", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .Invoke(grid, new object[] { EventArgs.Empty });
            var sw = new StringWriter();
            grid.RenderControl(new HtmlTextWriter(sw));
            return sw.ToString();
        }

        // a command of the grid's rows, bubbled up from a control in a cell as a click does
        static void Click(C1GridItem row, string command, string argument)
        {
            var e = new CommandEventArgs(command, argument);
            typeof(Control).GetMethod("RaiseBubbleEvent", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .Invoke(row.Cells[0], new object[] { row.Cells[0], e });
        }

        public static void Run(string[] args)
        {
            DataTable table = Sales();
            var page = new Page { EnableEventValidation = false };
            var grid = new C1WebGrid { ID = "grid", AutoGenerateColumns = false, AllowPaging = true, PageSize = 3, AllowSorting = true,
                AllowAutoSort = true, DataKeyField = "Id" };
            grid.Page = page;
            grid.Columns.Add(new C1BoundColumn { DataField = "Region", HeaderText = "Region" });
            grid.Columns.Add(new C1BoundColumn { DataField = "Product", HeaderText = "Product" });
            grid.Columns.Add(new C1BoundColumn { DataField = "Amount", HeaderText = "Amount", DataFormatString = "{0:0.00}", Aggregate = AggregateEnum.Sum });
            grid.Columns.Add(new C1HyperLinkColumn { DataTextField = "Id", DataNavigateUrlField = "Id", DataNavigateUrlFormatString = "sale.aspx?id={0}" });
            grid.Columns.Add(new C1ButtonColumn { Text = "Select", CommandName = "Select" });
            grid.Columns.Add(new C1EditCommandColumn());
            grid.PageIndexChanged += (o, e) => { grid.CurrentPageIndex = e.NewPageIndex; grid.DataSource = table.DefaultView; grid.DataBind(); };
            grid.SortCommand += (o, e) => { grid.DataSource = table.DefaultView; grid.DataBind(); };
            grid.EditCommand += (o, e) => { grid.EditItemIndex = e.Item.ItemIndex; grid.DataSource = table.DefaultView; grid.DataBind(); };
            grid.UpdateCommand += (o, e) => { grid.Update(); grid.EditItemIndex = -1; grid.DataSource = table.DefaultView; grid.DataBind(); };

            grid.DataSource = table.DefaultView;
            grid.DataBind();
            Console.WriteLine("page 1 of " + grid.PageCount + ", " + grid.Items.Count + " rows");
            Console.WriteLine(Render(grid));

            // the pager's "2" link
            Click(grid.Items[0], "Page", "2");
            Console.WriteLine("page " + (grid.CurrentPageIndex + 1) + ": " + grid.Items.Count + " rows, first " + grid.Items[0].Cells[1].Text);

            // the Amount header's sort link, twice: descending
            grid.CurrentPageIndex = 0;
            Click(grid.Items[0], "Sort_2", "Amount");
            Click(grid.Items[0], "Sort_2", "Amount");
            Console.WriteLine("sorted by Amount " + grid.Columns[2].SortDirection + ", first " + grid.Items[0].Cells[2].Text);

            // edit the first row and write its product back
            Click(grid.Items[0], "Edit", "");
            ((TextBox)grid.Items[0].Cells[1].Controls[0]).Text = "Renamed";
            Click(grid.Items[0], "Update", "");
            Console.WriteLine("after update: " + table.Select("Product = 'Renamed'").Length + " renamed row");

            // group by Region, all rows on one page, each group header with the sum of its amounts
            grid.AllowPaging = false;
            grid.Columns[2].SortDirection = C1SortDirection.NotSet;
            grid.Columns[0].SortDirection = C1SortDirection.Ascending;
            grid.Columns[0].GroupInfo.Position = GroupPositionEnum.Header;
            grid.Columns[0].GroupInfo.HeaderText = "{0}";
            grid.DataSource = table.DefaultView;
            grid.DataBind();
            Console.WriteLine(Render(grid));
        }
    }
}
