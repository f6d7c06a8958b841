using System;
using System.Data;
using System.Linq;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;
using C1.Olap;
using C1.Win.Olap;
using Xunit;

namespace NetFx.Tests.Olap
{
    // The OLAP engine of C1.Win.Olap (C1OlapEngine over a DataTable's view): pivoting, totals, aggregates,
    // filters, key order and formats, and the view definition's XML.
    public class C1OlapEngineTests
    {
        static DataTable Sales()
        {
            var dt = new DataTable("Sales");
            dt.Columns.Add("Region", typeof(string));
            dt.Columns.Add("Product", typeof(string));
            dt.Columns.Add("Amount", typeof(double));
            dt.Columns.Add("Date", typeof(DateTime));
            dt.Rows.Add("North", "Apples", 10.0, new DateTime(2020, 1, 5));
            dt.Rows.Add("North", "Pears", 4.0, new DateTime(2020, 1, 20));
            dt.Rows.Add("North", "Apples", 6.0, new DateTime(2020, 2, 3));
            dt.Rows.Add("South", "Plums", 7.0, new DateTime(2020, 2, 9));
            dt.Rows.Add("South", "Pears", 3.0, new DateTime(2020, 3, 1));
            return dt;
        }

        static C1OlapEngine Pivot(string row, string col, string value)
        {
            var engine = new C1OlapEngine();
            engine.DataSource = Sales().DefaultView;
            engine.BeginUpdate();
            engine.RowFields.Add(row);
            if (col != null) engine.ColumnFields.Add(col);
            engine.ValueFields.Add(value);
            engine.EndUpdate();
            return engine;
        }

        // the cell of the output table for a row label and a column label ("Total" for the grand totals)
        static object Cell(C1OlapEngine engine, string row, string col)
        {
            var dt = engine.OlapTable;
            var r = dt.Rows.Cast<DataRow>().Single(x => Label(engine.GetOlapKey(x)) == row);
            var c = dt.Columns.Cast<DataColumn>().Single(x => Label(engine.GetOlapKey(x)) == col);
            return r[c];
        }

        static string Label(C1OlapKey key)
        {
            return key.Values.Length == 0 ? "Total" : key.GetFormattedValue(key.Values.Length - 1);
        }

        [Fact]
        public void PivotSumsValuesByRowAndColumnFieldsWithGrandTotals()
        {
            var engine = Pivot("Region", "Product", "Amount");

            Assert.Equal(new[] { "Amount", "Date", "Product", "Region" }, engine.Fields.Select(f => f.Name));
            Assert.Equal(5, engine.ItemCount);
            Assert.Equal(3, engine.OlapTable.Rows.Count);        // North, South, Total
            Assert.Equal(4, engine.OlapTable.Columns.Count);     // Apples, Pears, Plums, Total
            Assert.Equal(16.0, Cell(engine, "North", "Apples"));
            Assert.Equal(0.0, Cell(engine, "South", "Apples"));  // no data: zero, as ShowZeros says
            Assert.Equal(20.0, Cell(engine, "North", "Total"));
            Assert.Equal(7.0, Cell(engine, "Total", "Pears"));
            Assert.Equal(30.0, Cell(engine, "Total", "Total"));
            Assert.Equal("Amount by Region and Product", engine.GetViewTitle());

            // the pivot follows changes to its source table
            var table = ((DataView)engine.DataSource).Table;
            table.Rows.Add("South", "Apples", 5.0, new DateTime(2020, 4, 1));
            Assert.Equal(5.0, Cell(engine, "South", "Apples"));
            Assert.Equal(35.0, Cell(engine, "Total", "Total"));
            table.Rows[table.Rows.Count - 1].Delete();
            Assert.Equal(30.0, Cell(engine, "Total", "Total"));

            // the items behind a cell
            var north = engine.OlapTable.Rows.Cast<DataRow>().First(r => Label(engine.GetOlapKey(r)) == "North");
            var apples = engine.OlapTable.Columns.Cast<DataColumn>().First(c => Label(engine.GetOlapKey(c)) == "Apples");
            Assert.Equal(2, engine.GetDetail(north, apples).Count);
        }

        [Fact]
        public void TotalsFollowShowTotalsAndEmptyCellsFollowShowZeros()
        {
            var engine = Pivot("Region", "Product", "Amount");
            engine.ShowTotalsRows = ShowTotals.None;
            engine.ShowTotalsColumns = ShowTotals.None;
            Assert.Equal(2, engine.OlapTable.Rows.Count);
            Assert.Equal(3, engine.OlapTable.Columns.Count);

            engine.ShowZeros = false;
            Assert.Equal(DBNull.Value, Cell(engine, "South", "Apples"));

            // subtotals on two row levels: one subtotal row a region, and the grand total
            engine.BeginUpdate();
            engine.ColumnFields.Clear();
            engine.RowFields.Add("Product");
            engine.ShowTotalsRows = ShowTotals.Subtotals;
            engine.EndUpdate();
            Assert.Equal(4 + 2 + 1, engine.OlapTable.Rows.Count);
            Assert.Equal(3, engine.OlapTable.Rows.Cast<DataRow>().Count(r => engine.GetOlapKey(r).Values.Length < 2));
        }

        [Fact]
        public void ValueFieldSubtotalChoosesTheAggregate()
        {
            var engine = Pivot("Region", null, "Amount");
            var amount = engine.ValueFields[0];
            amount.Subtotal = Subtotal.Count;
            Assert.Equal(3.0, Cell(engine, "North", "Total"));
            amount.Subtotal = Subtotal.Average;
            Assert.Equal(5.0, Cell(engine, "South", "Total"));
            amount.Subtotal = Subtotal.Max;
            Assert.Equal(10.0, Cell(engine, "Total", "Total"));
            amount.Subtotal = Subtotal.Min;
            Assert.Equal(3.0, Cell(engine, "Total", "Total"));
            amount.Subtotal = Subtotal.VarP;
            Assert.Equal(Math.Pow(20.0 / 3 - 10, 2) / 3 + (Math.Pow(4 - 20.0 / 3, 2) + Math.Pow(6 - 20.0 / 3, 2)) / 3,
                (double)Cell(engine, "North", "Total"), 9);
        }

        [Fact]
        public void FiltersLeaveOutItemsByValueListAndByCondition()
        {
            var engine = Pivot("Region", "Product", "Amount");
            var product = engine.Fields["Product"];
            product.Filter.ShowValues = new object[] { "Apples", "Pears" };
            Assert.Equal(4, engine.FilteredItemCount);
            Assert.Equal(23.0, Cell(engine, "Total", "Total"));
            Assert.DoesNotContain(engine.OlapTable.Columns.Cast<DataColumn>(), c => Label(engine.GetOlapKey(c)) == "Plums");

            product.Filter.Clear();
            Assert.False(product.Filter.IsActive);
            Assert.Equal(30.0, Cell(engine, "Total", "Total"));

            // a condition on a field in no pivot list filters nothing; in the filter list it does
            var date = engine.Fields["Date"];
            date.Filter.Condition1.Operator = ConditionOperator.GreaterThan;
            date.Filter.Condition1.Parameter = new DateTime(2020, 2, 1);
            Assert.Equal(30.0, Cell(engine, "Total", "Total"));
            engine.FilterFields.Add("Date");
            Assert.Equal(16.0, Cell(engine, "Total", "Total"));

            // two conditions, joined by "and" (the default) or by "or"
            var region = engine.Fields["Region"];
            region.Filter.Condition1.Operator = ConditionOperator.BeginsWith;
            region.Filter.Condition1.Parameter = "no";
            region.Filter.Condition2.Operator = ConditionOperator.EndsWith;
            region.Filter.Condition2.Parameter = "TH";
            Assert.Equal(6.0, Cell(engine, "Total", "Total"));
            region.Filter.AndConditions = false;
            Assert.Equal(16.0, Cell(engine, "Total", "Total"));
            Assert.Equal(3, engine.FilteredItemCount);
        }

        [Fact]
        public void KeysSortByValueAndFormatWithTheFieldFormat()
        {
            var engine = Pivot("Date", null, "Amount");
            engine.Fields["Date"].Format = "yyyy-MM";
            // one row a month (dates group by their formatted text), in date order, then the total
            var labels = engine.OlapTable.Rows.Cast<DataRow>().Select(r => Label(engine.GetOlapKey(r))).ToArray();
            Assert.Equal(new[] { "2020-01", "2020-02", "2020-03", "Total" }, labels);
            Assert.Equal(14.0, Cell(engine, "2020-01", "Total"));
        }

        [Fact]
        public void ViewDefinitionRoundTripsTheLayout()
        {
            var engine = Pivot("Region", "Product", "Amount");
            engine.ValueFields[0].Subtotal = Subtotal.Average;
            engine.Fields["Product"].Filter.ShowValues = new object[] { "Pears" };
            engine.ShowTotalsRows = ShowTotals.None;
            var xml = engine.ViewDefinition;

            var other = new C1OlapEngine();
            other.DataSource = Sales().DefaultView;
            other.ViewDefinition = xml;
            Assert.Equal(new[] { "Region" }, other.RowFields.Select(f => f.Name));
            Assert.Equal(new[] { "Product" }, other.ColumnFields.Select(f => f.Name));
            Assert.Equal(Subtotal.Average, other.ValueFields[0].Subtotal);
            Assert.Equal(ShowTotals.None, other.ShowTotalsRows);
            Assert.Equal(2, other.OlapTable.Rows.Count);
            Assert.Equal(4.0, Cell(other, "North", "Total"));    // Pears only
            Assert.Equal(3.0, Cell(other, "South", "Total"));
        }

        [Fact]
        public void ValueListsKeepOneFieldAndAFieldStandsInOneList()
        {
            var engine = Pivot("Region", "Product", "Amount");
            engine.ValueFields.Add("Date");
            Assert.Equal(new[] { "Date" }, engine.ValueFields.Select(f => f.Name));
            engine.ColumnFields.Add("Region");
            Assert.Empty(engine.RowFields);
            Assert.True(engine.IsViewDefined);
        }

        [Fact]
        public void ConditionalStylesApplyAboveOrBelowTheirThreshold()
        {
            var engine = Pivot("Region", null, "Amount");
            var high = engine.ValueFields[0].StyleHigh;
            high.BackColor = System.Drawing.Color.Red;
            Assert.False(high.AppliesTo(100, 0, 10));       // no condition: empty style
            high.ConditionType = ConditionType.Percentage;
            high.Value = 0.75;
            Assert.True(high.AppliesTo(40, 10, 50));
            Assert.False(high.AppliesTo(30, 10, 50));
            var low = engine.ValueFields[0].StyleLow;
            low.ForeColor = System.Drawing.Color.Blue;
            low.ConditionType = ConditionType.Absolute;
            low.Value = 5;
            Assert.True(low.AppliesTo(4, 0, 10));
            Assert.False(low.AppliesTo(5, 0, 10));
        }
    }

    // The field settings dialog of C1.Win.Olap (what the panel's "Field Settings" command shows): its filter
    // editor lists the field's values with check boxes, and OK hands the filter, subtotal and format to the field.
    public class C1OlapFieldDialogTests
    {
        const BindingFlags Private = BindingFlags.Instance | BindingFlags.NonPublic;

        static object Get(object o, string name)
        {
            return o.GetType().GetField(name, Private).GetValue(o);
        }

        [Fact]
        public void OkAppliesTheCheckedValuesSubtotalAndFormatToTheField()
        {
            var dt = new DataTable();
            dt.Columns.Add("Region", typeof(string));
            dt.Columns.Add("Product", typeof(string));
            dt.Columns.Add("Amount", typeof(double));
            dt.Rows.Add("North", "Apples", 10.0);
            dt.Rows.Add("North", "Pears", 4.0);
            dt.Rows.Add("South", "Plums", 7.0);
            var engine = new C1OlapEngine();
            engine.DataSource = dt.DefaultView;
            engine.RowFields.Add("Region");
            engine.ColumnFields.Add("Product");
            engine.ValueFields.Add("Amount");

            using (var dlg = new C1OlapFieldDialog(engine.Fields["Product"]))
            {
                dlg.Show();
                var editor = Get(dlg, "_filterEditor");
                var list = (ListBox)Get(editor, "_listValues");
                Assert.Equal(new[] { "Apples", "Pears", "Plums" }, list.Items.Cast<object>().Skip(1).Select(o => o.ToString()));
                var setChecked = list.GetType().GetMethod("SetItemChecked");
                setChecked.Invoke(list, new object[] { list.Items.IndexOf("Plums"), false });
                // the list hands its checks to the filter when it loses the focus
                editor.GetType().GetMethod("_listValues_Validating", Private).Invoke(editor, new object[] { list, new CancelEventArgs() });
                ((Button)Get(dlg, "_btnOK")).PerformClick();
                Assert.Equal(DialogResult.OK, dlg.DialogResult);
            }
            Assert.Equal(new object[] { "Apples", "Pears" }, engine.Fields["Product"].Filter.ShowValues.OrderBy(v => v));
            Assert.Equal(2, engine.FilteredItemCount);
            Assert.Equal(2, engine.OlapTable.Rows.Count);          // North and the total: South had only plums

            using (var dlg = new C1OlapFieldDialog(engine.Fields["Amount"]))
            {
                dlg.Show();
                var subtotals = (ListBox)Get(dlg, "_lstSubtotal");
                subtotals.SelectedItem = "Average";
                Get(dlg, "_formatEditor").GetType().GetProperty("Format").SetValue(Get(dlg, "_formatEditor"), "n1");
                ((Button)Get(dlg, "_btnOK")).PerformClick();
            }
            Assert.Equal(Subtotal.Average, engine.Fields["Amount"].Subtotal);
            Assert.Equal("n1", engine.Fields["Amount"].Format);
            var total = engine.OlapTable.Rows.Cast<DataRow>().Last();
            Assert.Equal(7.0, total[engine.OlapTable.Columns.Count - 1]);
        }

        [Fact]
        public void BetweenFilterTakesItsBoundsFromTheCustomFilterDialog()
        {
            var dt = new DataTable();
            dt.Columns.Add("Region", typeof(string));
            dt.Columns.Add("Amount", typeof(double));
            foreach (var v in new[] { 10.0, 4.0, 6.0, 7.0, 3.0 })
                dt.Rows.Add("North", v);
            var engine = new C1OlapEngine();
            engine.DataSource = dt.DefaultView;
            engine.RowFields.Add("Region");
            engine.ValueFields.Add("Amount");

            using (var dlg = new C1OlapFieldDialog(engine.Fields["Amount"]))
            using (var timer = new Timer { Interval = 50 })
            {
                dlg.Show();
                var editor = Get(dlg, "_filterEditor");
                // the modal custom filter dialog is answered by a timer: bounds 5 and 8, then OK
                timer.Tick += delegate
                {
                    var form = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "CustomFilterDialog");
                    if (form == null) return;
                    timer.Stop();
                    var boxes = form.Controls.OfType<TextBox>().ToArray();
                    boxes[0].Text = "5";
                    boxes[1].Text = "8";
                    ((Button)form.AcceptButton).PerformClick();
                };
                timer.Start();
                var between = (ToolStripItem)Get(editor, "_mnuBetween");
                editor.GetType().GetMethod("_mnuFilter_DropDownItemClicked", Private)
                    .Invoke(editor, new object[] { null, new ToolStripItemClickedEventArgs(between) });
                ((Button)Get(dlg, "_btnOK")).PerformClick();
            }
            var filter = engine.Fields["Amount"].Filter;
            Assert.Equal(ConditionOperator.GreaterThanOrEqualTo, filter.Condition1.Operator);
            Assert.Equal(5.0, filter.Condition1.Parameter);
            Assert.Equal(ConditionOperator.LessThanOrEqualTo, filter.Condition2.Operator);
            Assert.True(filter.AndConditions);
            Assert.Equal(2, engine.FilteredItemCount);
            Assert.Equal(13.0, engine.OlapTable.Rows[engine.OlapTable.Rows.Count - 1][0]);
        }
    }
}
