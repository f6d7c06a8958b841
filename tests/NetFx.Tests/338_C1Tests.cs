using System;
using System.Data;
using System.Linq;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Runtime.Serialization;
using System.Xml;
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

        internal static C1OlapEngine Pivot(string row, string col, string value, DataTable source = null)
        {
            var engine = new C1OlapEngine();
            engine.DataSource = (source ?? Sales()).DefaultView;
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

        // a saved view that another reader holds open (read sharing only) still loads.
        [Fact]
        public void ViewFileLoadsWhileAnotherReaderHoldsItOpen()
        {
            var path = Path.GetTempFileName();
            try
            {
                Pivot("Region", "Product", "Amount").WriteXml(path);
                var other = new C1OlapEngine();
                other.DataSource = Sales().DefaultView;
                using (new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    other.ReadXml(path);
                }
                Assert.Equal(new[] { "Region" }, other.RowFields.Select(f => f.Name));
            }
            finally
            {
                File.Delete(path);
            }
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

        [Fact]
        public void WeightedVarianceWeighsEachSquareOnceAndEqualValuesSpreadByZero()
        {
            var dt = new DataTable();
            dt.Columns.Add("Group", typeof(string));
            dt.Columns.Add("Value", typeof(double));
            dt.Columns.Add("Weight", typeof(double));
            dt.Rows.Add("A", 2.0, 1.0);
            dt.Rows.Add("A", 4.0, 3.0);
            dt.Rows.Add("B", 0.1, 1.0);
            dt.Rows.Add("B", 0.1, 1.0);
            dt.Rows.Add("B", 0.1, 1.0);
            var engine = Pivot("Group", null, "Value", dt);
            engine.ValueFields[0].WeightField = engine.Fields["Weight"];
            engine.ValueFields[0].Subtotal = Subtotal.VarP;
            // 2 once and 4 three times: mean 3.5, mean of squares 13
            Assert.Equal(0.75, (double)Cell(engine, "A", "Total"), 9);
            engine.ValueFields[0].Subtotal = Subtotal.StdP;
            Assert.Equal(0.0, (double)Cell(engine, "B", "Total"));
        }

        [Fact]
        public void PercentKeysSortBesideAnEmptyValue()
        {
            var dt = new DataTable();
            dt.Columns.Add("Rate", typeof(double));
            dt.Columns.Add("Amount", typeof(double));
            dt.Rows.Add(0.5, 1.0);
            dt.Rows.Add(DBNull.Value, 2.0);
            dt.Rows.Add(0.25, 4.0);
            var engine = Pivot("Rate", null, "Amount", dt);
            engine.Fields["Rate"].Format = "p0";
            Assert.Equal(4, engine.OlapTable.Rows.Count);
            Assert.Equal(7.0, Cell(engine, "Total", "Total"));
        }

        [Fact]
        public void AFieldReadsItsOwnElementAndLeavesTheNextOne()
        {
            var engine = Pivot("Region", null, "Amount");
            var xr = XmlReader.Create(new StringReader(
                "<Fields><Field name=\"Region\" caption=\"Area\"></Field><Field name=\"Product\" caption=\"Item\"></Field></Fields>"));
            xr.ReadToFollowing("Field");
            engine.Fields["Region"].ReadXml(xr);
            Assert.Equal("Area", engine.Fields["Region"].Caption);
            Assert.True(xr.Read());
            Assert.Equal("Product", xr.GetAttribute("name"));
        }

        [Fact]
        public void UpdateEndsForASourceWithoutFieldsAndForAnUpdatingHandlerThatChangesTheView()
        {
            var empty = new C1OlapEngine();
            empty.DataSource = new System.Collections.ArrayList();
            Assert.Empty(empty.Fields);

            var engine = Pivot("Region", null, "Amount");
            int calls = 0;
            engine.Updating += (s, e) =>
            {
                calls++;
                engine.ValueFields[0].Subtotal = calls % 2 == 1 ? Subtotal.Min : Subtotal.Max;
            };
            engine.ShowZeros = false;
            Assert.Equal(1, calls);
            Assert.Equal(3.0, Cell(engine, "Total", "Total"));      // the handler's Min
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

        // a custom condition confirmed with OK replaces the checked values list.
        [Fact]
        public void CustomConditionReplacesTheCheckedValues()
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
            engine.Fields["Amount"].Filter.ShowValues = new object[] { 10.0, 4.0, 6.0 };

            using (var dlg = new C1OlapFieldDialog(engine.Fields["Amount"]))
            using (var timer = new Timer { Interval = 50 })
            {
                dlg.Show();
                var editor = Get(dlg, "_filterEditor");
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
            Assert.Null(engine.Fields["Amount"].Filter.ShowValues);
            Assert.Equal(2, engine.FilteredItemCount);
        }
    }

    // 149's OLAP chart, page and report over the engine. The chart, panel and page check their licence in their
    // constructors and refuse; the chart's jobs run behind that refusal: the constructors run up to the check, then
    // the chart's own Init builds its area, legend and groups as it does once the check has passed, and a refused
    // panel is given its engine.
    public class C1OlapChartTests
    {
        const BindingFlags Private = BindingFlags.Instance | BindingFlags.NonPublic;

        // Region rows, Product columns, summed Amount: North apples 16, pears 4; South plums 7, pears 3
        static C1OlapEngine Engine()
        {
            return C1OlapEngineTests.Pivot("Region", "Product", "Amount");
        }

        static T Refused<T>()
        {
            var obj = (T)FormatterServices.GetUninitializedObject(typeof(T));
            var e = Assert.Throws<TargetInvocationException>(() => typeof(T).GetConstructor(Type.EmptyTypes).Invoke(obj, null));
            Assert.IsType<LicenseException>(e.InnerException);
            return obj;
        }

        static C1OlapChart Chart(C1OlapEngine engine)
        {
            var panel = Refused<C1OlapPanel>();
            typeof(C1OlapPanel).GetField("_olap", Private).SetValue(panel, engine);
            var chart = Refused<C1OlapChart>();
            typeof(C1.Win.DorviRo.DorviRo).GetMethod("Init", Private).Invoke(chart, null);
            chart.Size = new Size(400, 300);
            chart.ChartType = ChartType.Column;
            chart.ShowLegend = ShowLegend.Automatic;
            chart.ColorGeneration = C1.Win.DorviRo.ColorGeneration.System;
            chart.DataSource = panel;
            chart.Update();
            return chart;
        }

        [Fact]
        public void LicenceCheckRefusesTheChartPanelAndPage()
        {
            Assert.Throws<LicenseException>(() => new C1OlapChart());
            Assert.Throws<LicenseException>(() => new C1OlapPage());
        }

        [Fact]
        public void ChartShowsOneSeriesAColumnOverTheRowsOfThePivot()
        {
            var engine = Engine();
            engine.Fields["Amount"].Format = "n1";
            using (var chart = Chart(engine))
            {
                var series = chart.ChartGroups.Group0.ChartData.SeriesList;
                Assert.Equal(new[] { "Apples", "Pears", "Plums" }, series.Cast<C1.Win.DorviRo.ChartDataSeries>().Select(s => s.Label));
                // North, South: apples 16 and none, pears 4 and 3
                Assert.Equal(16f, ((PointF)series[0].PointData[0]).Y);
                Assert.Equal(3f, ((PointF)series[1].PointData[1]).Y);
                Assert.Equal(new[] { "North", "South" }, chart.ChartArea.AxisX.ValueLabels.Cast<C1.Win.DorviRo.ValueLabel>().Select(l => l.Text));
                Assert.True(chart.Legend.Visible);
                // the value field's format labels the y axis (UserDefined: the chart's manual numeric format)
                Assert.Equal(C1.Win.DorviRo.FormatEnum.NumericManual, chart.ChartArea.AxisY.AnnoFormat);
                Assert.Equal("n1", chart.ChartArea.AxisY.AnnoFormatString);
                // System keeps the chart's own colours: the series differ
                Assert.NotEqual(series[0].LineStyle.Color, series[1].LineStyle.Color);
            }
        }

        [Fact]
        public void ChartTotalsShowOneSeriesAValueFieldAndTheViewFollowsTheEngine()
        {
            var engine = Engine();
            using (var chart = Chart(engine))
            {
                chart.ChartTotals = true;
                var series = chart.ChartGroups.Group0.ChartData.SeriesList;
                Assert.Single(series);
                Assert.Equal(20f, ((PointF)series[0].PointData[0]).Y);
                Assert.False(chart.Legend.Visible);

                // the chart's settings survive their XML; the palette is read back by name
                var sw = new StringWriter();
                using (var xw = XmlWriter.Create(sw)) chart.WriteXml(xw);
                Assert.Contains("ColorGeneration=\"System\"", sw.ToString());
                chart.ChartTotals = false;
                chart.ColorGeneration = C1.Win.DorviRo.ColorGeneration.Office;
                chart.ReadXml(XmlReader.Create(new StringReader(sw.ToString())));
                Assert.True(chart.ChartTotals);
                Assert.Equal(C1.Win.DorviRo.ColorGeneration.System, chart.ColorGeneration);
                // read from inside a larger document, the chart takes its own element and leaves the next one
                var xr = XmlReader.Create(new StringReader("<View><C1OlapChart ChartTotals=\"False\" /><C1OlapChart ChartTotals=\"True\" /></View>"));
                xr.ReadToFollowing("C1OlapChart");
                chart.ReadXml(xr);
                Assert.False(chart.ChartTotals);
                Assert.True(xr.Read());
                Assert.Equal("True", xr.GetAttribute("ChartTotals"));
            }
        }

        [Fact]
        public void ReportReadsItsLayoutFromItsXmlWithDefaultsForWhatIsMissingOrUnreadable()
        {
            // (the page settings element and the print run need an installed printer, which Mono here lacks)
            const string xml = "<C1OlapPrintDocument>" +
                "<Header Text=\"Sales\" Separator=\"False\" FontName=\"Arial\" FontSize=\"12.5\" FontStyle=\"Bold\" />" +
                "<Footer Text=\"end\" Separator=\"True\" />" +
                "<Grid ShowGrid=\"False\" GridOptions=\"66\" />" +
                "<RawData ShowRawData=\"True\" RawDataOptions=\"wide\" />" +
                "</C1OlapPrintDocument>";
            using (var doc = new C1OlapPrintDocument())
            {
                doc.ReadXml(XmlReader.Create(new StringReader(xml)));
                Assert.Equal("Sales", doc.HeaderText);
                Assert.False(doc.HeaderSeparator);
                Assert.Equal(12.5f, doc.HeaderFont.Size);
                Assert.True(doc.HeaderFont.Bold);
                // no font saved: the document's Arial 9
                Assert.Equal(9f, doc.FooterFont.Size);
                Assert.True(doc.FooterSeparator);
                Assert.False(doc.ShowGrid);
                Assert.Equal(C1.Win.BrateTra.PrintGridFlags.FitToPage | C1.Win.BrateTra.PrintGridFlags.ExtendLastCol, doc.GridOptions);
                Assert.True(doc.ShowRawData);
                Assert.Equal(C1.Win.BrateTra.PrintGridFlags.FitToPageWidth, doc.RawDataOptions);
            }
        }

        // the page's undo history (UndoStack, under 338's ViewDefinitionToolbarBinding and the page's OlapPageUndoStack)
        class History : UndoStack
        {
            public string Value = "a";
            public override object GetValue() { return Value; }
            public override void SetValue(object value)
            {
                Value = (string)value;
                SaveState(); // as the page's change event does: not kept while undoing
            }
            public void Change(string value) { SaveState(); Value = value; }
        }

        [Fact]
        public void UndoPutsBackEarlierViewsAndANewChangeDropsTheRedo()
        {
            var h = new History();
            Assert.False(h.CanUndo());
            h.Change("b");
            h.Change("c");
            h.Undo();
            Assert.Equal("b", h.Value);
            h.Undo();
            Assert.Equal("a", h.Value);
            Assert.False(h.CanUndo());
            h.Redo();
            Assert.Equal("b", h.Value);
            h.Change("d");
            Assert.False(h.CanRedo());
            h.Refresh();
            Assert.False(h.CanUndo());
        }
    }
}

namespace NetFx.Tests.Olap
{
    // The panel's field lists (C1OlapFieldListPanel over C1OlapFieldListBox, as C1OlapPanel binds them to the
    // engine's Fields, RowFields, … lists): a field's check box is whether it stands in the pivot, the values list
    // names each field with its subtotal.
    public class C1OlapFieldPanelTests
    {
        static string Text(C1ListBox list, int i)
        {
            return (string)typeof(C1OlapFieldListBox).GetMethod("GetObjectString", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(list, new[] { list.Items[i] });
        }

        [Fact]
        public void CheckingAFieldPutsItInThePivotAndTheValuesListShowsSubtotals()
        {
            var engine = C1OlapEngineTests.Pivot("Region", "Product", "Amount");
            using (var form = new Form())
            using (var fields = new C1OlapFieldListPanel { ShowCheckBoxes = true })
            using (var values = new C1OlapFieldListPanel { ShowSubtotals = true })
            {
                form.Controls.Add(fields);
                form.Controls.Add(values);
                fields.DataSource = engine.Fields;
                values.DataSource = engine.ValueFields;
                var list = fields.ListBox;
                int product = list.Items.IndexOf(engine.Fields["Product"]);
                int date = list.Items.IndexOf(engine.Fields["Date"]);
                Assert.True(list.GetItemChecked(product));
                Assert.False(list.GetItemChecked(date));

                // unchecking Product takes it off the columns: the table keeps one column, the amount
                int before = engine.OlapTable.Columns.Count;
                list.SetItemChecked(product, false);
                Assert.Empty(engine.ColumnFields);
                Assert.True(before > 1);
                Assert.Equal(1, engine.OlapTable.Columns.Count);
                // a date (not numeric) checked goes to the rows
                list.SetItemChecked(date, true);
                Assert.Equal(new[] { "Region", "Date" }, engine.RowFields.Cast<C1OlapField>().Select(f => f.Name));

                Assert.Equal("Amount (Sum)", Text(values.ListBox, 0));
                engine.ValueFields[0].Subtotal = Subtotal.Average;
                Assert.Equal("Amount (Average)", Text(values.ListBox, 0));
            }
        }
    }
}
