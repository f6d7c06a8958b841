using System;
using System.Linq;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Reflection;
using System.Runtime.Serialization;
using System.Windows.Forms;
using C1.Win.C1TrueDBGrid;
using C1.Win.C1TrueDBGrid.Util;
using Xunit;

namespace NetFx.Tests
{
    public class C1TrueDBGridTests
    {
        private static readonly Type Aggregator =
            typeof(GridLines).Assembly.GetType("C1.Win.C1TrueDBGrid.ColumnAggregator");

        private static object Aggregate(params string[] cells)
        {
            object agg = Activator.CreateInstance(Aggregator, true);
            MethodInfo add = Aggregator.GetMethod("AddValue");
            foreach (string c in cells)
                add.Invoke(agg, new object[] { c });
            return agg;
        }

        private static double Calc(object agg, AggregateEnum a)
        {
            return (double)Aggregator.GetMethod("Calculate").Invoke(agg, new object[] { a });
        }

        private static string Format(object agg, AggregateEnum a)
        {
            return (string)Aggregator.GetMethod("FormatResult").Invoke(agg, new object[] { a });
        }

        [Fact]
        public void GroupFooterAggregatesSumAverageAndSpreadTheNumbersOfAColumn()
        {
            // the cell texts of one group's column, as the group footer hands them in
            object agg = Aggregate("2", "4", "", null, "50%");
            Assert.Equal(6.5, Calc(agg, AggregateEnum.Sum), 10);
            Assert.Equal(3.0, Calc(agg, AggregateEnum.Count));
            Assert.Equal(6.5 / 3, Calc(agg, AggregateEnum.Average), 10);
            Assert.Equal(0.5, Calc(agg, AggregateEnum.Min));
            Assert.Equal(4.0, Calc(agg, AggregateEnum.Max));

            object two = Aggregate("2", "4");
            Assert.Equal(1.0, Calc(two, AggregateEnum.VarPop), 10);
            Assert.Equal(2.0, Calc(two, AggregateEnum.Var), 10);
            Assert.Equal(Math.Sqrt(2.0), Calc(two, AggregateEnum.Std), 10);
            // one value has no spread
            Assert.Equal(0.0, Calc(Aggregate("7"), AggregateEnum.Var));
            Assert.Equal(string.Format("{0:#,##0.00}", 6.5), Format(agg, AggregateEnum.Sum));
            Assert.Equal("3", Format(agg, AggregateEnum.Count));
        }

        [Fact]
        public void GroupFooterAggregatesOfTextAndDatesGiveOnlyMinMaxAndCount()
        {
            object text = Aggregate("pear", "apple", "fig");
            Assert.Equal("apple", Format(text, AggregateEnum.Min));
            Assert.Equal("pear", Format(text, AggregateEnum.Max));
            Assert.Equal("3", Format(text, AggregateEnum.Count));
            Assert.Equal("", Format(text, AggregateEnum.Sum));

            var d1 = new DateTime(2020, 5, 1);
            var d2 = new DateTime(2021, 1, 2);
            object dates = Aggregate(d2.ToString(), d1.ToString());
            Assert.Equal(string.Format("{0:d}", d1), Format(dates, AggregateEnum.Min));
            Assert.Equal(string.Format("{0:d}", d2), Format(dates, AggregateEnum.Max));
            // an empty group shows nothing
            Assert.Equal("", Format(Aggregate(), AggregateEnum.Max));
        }

        [Fact]
        public void ColumnDividerLinesGoToTextAndBackForTheSavedLayout()
        {
            TypeConverter conv = TypeDescriptor.GetConverter(typeof(GridLines));
            Assert.IsType<GridLinesTypeConverter>(conv);

            var lines = new GridLines { Color = Color.FromArgb(64, 64, 64), Style = LineStyleEnum.Double };
            string text = conv.ConvertToString(lines);
            Assert.Equal("64, 64, 64,Double", text);

            var back = (GridLines)conv.ConvertFromString(text);
            Assert.Equal(Color.FromArgb(64, 64, 64).ToArgb(), back.Color.ToArgb());
            Assert.Equal(LineStyleEnum.Double, back.Style);
            // empty text gives the default lines
            Assert.Equal(new GridLines().Style, ((GridLines)conv.ConvertFromString("")).Style);
        }

        // a property grid's context: its services hold no GridLines
        private class GridContext : ITypeDescriptorContext
        {
            public IContainer Container { get { return null; } }
            public object Instance { get { return null; } }
            public PropertyDescriptor PropertyDescriptor { get { return null; } }
            public bool OnComponentChanging() { return true; }
            public void OnComponentChanged() { }
            public object GetService(Type serviceType) { return null; }
        }

        [Fact]
        public void ColumnDividerLinesTypedInThePropertyGridAreRead()
        {
            TypeConverter conv = TypeDescriptor.GetConverter(typeof(GridLines));
            var back = (GridLines)conv.ConvertFrom(new GridContext(), null, "64, 64, 64,Double");
            Assert.Equal(Color.FromArgb(64, 64, 64).ToArgb(), back.Color.ToArgb());
            Assert.Equal(LineStyleEnum.Double, back.Style);
        }

        private static object ValueEditor(Control control, Type type)
        {
            Type t = typeof(GridLines).Assembly.GetType("C1.Win.C1TrueDBGrid.ConditionValueEditor");
            return Activator.CreateInstance(t, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new object[] { control, type }, null);
        }

        private static object Get(object editor)
        {
            try { return editor.GetType().GetMethod("GetValue").Invoke(editor, null); }
            catch (TargetInvocationException e) { throw e.InnerException; }
        }

        [Fact]
        public void ConditionFilterOperandsAreReadInTheColumnsTypeFromAValuePropertyOrTheText()
        {
            // a text box: the operand goes through its text, converted to the column's type
            var box = new TextBox();
            object ed = ValueEditor(box, typeof(int));
            ed.GetType().GetMethod("SetValue").Invoke(ed, new object[] { 42 });
            Assert.Equal("42", box.Text);
            box.Text = "17";
            Assert.Equal(17, Get(ed));
            box.Text = "abc";
            Assert.Throws<FormatException>(() => Get(ed));
            // enums parse without regard to case
            box.Text = "monday";
            Assert.Equal(DayOfWeek.Monday, Get(ValueEditor(box, typeof(DayOfWeek))));

            // a picker whose Value has the column's type is read and written through Value
            var picker = new DateTimePicker();
            var day = new DateTime(2021, 3, 4);
            object pe = ValueEditor(picker, typeof(DateTime));
            pe.GetType().GetMethod("SetValue").Invoke(pe, new object[] { day });
            Assert.Equal(day, picker.Value);
            Assert.Equal(day, Get(pe));
            // a Value of another type (decimal for an int column) is passed over for the text
            var spin = new NumericUpDown { Value = 5 };
            spin.Text = "8";
            Assert.Equal(8, Get(ValueEditor(spin, typeof(int))));
        }

        [Fact]
        public void CellNumberFormatsFormatByNameOrPatternAndMarkValuesThatDoNotConvert()
        {
            Type nf = typeof(GridLines).Assembly.GetType("C1.Win.C1TrueDBGrid.Util.NumberFormat");
            MethodInfo doFormat = nf.GetMethod("DoFormat", BindingFlags.Static | BindingFlags.NonPublic);
            Func<object, string, PropertyDescriptor, string> format = (v, f, pd) => (string)doFormat.Invoke(null, new object[] { v, f, pd });

            Assert.Equal("Yes", format(true, "Yes/No", null));
            Assert.Equal("Off", format(false, "On/Off", null));
            Assert.Equal(1.5.ToString("f"), format(1.5, "Fixed", null));
            Assert.Equal(0.256.ToString("0.00%"), format(0.256, "0.00%", null));
            // a time span under a time format is that time of today
            Assert.Equal(DateTime.Today.AddHours(13.5).ToString("t"), format(TimeSpan.FromHours(13.5), "Short Time", null));
            // a pattern that is no format name formats the number, or the field's value when its descriptor is given
            Assert.Equal(3.14159.ToString("0.0"), format(3.14159, "0.0", null));
            PropertyDescriptor when = TypeDescriptor.GetProperties(typeof(Holder))["When"];
            Assert.Equal(new DateTime(2020, 2, 1).ToString("yyyy/MM"), format(new DateTime(2020, 2, 1).ToString(), "yyyy/MM", when));
            // null, DBNull and empty text show as nothing; text that does not convert as ???
            Assert.Equal("", format(DBNull.Value, "Fixed", null));
            Assert.Equal("???", format("abc", "Currency", null));
            Assert.Equal("???", format("abc", "0.0", null));
        }

        private static readonly Type MultiBorder =
            typeof(GridLines).Assembly.GetType("C1.Win.C1TrueDBGrid.Styles.Borders.MultiBorder");

        [Fact]
        public void MultiLevelBorderLeavesItsContentInsideEveryLineAndGap()
        {
            // three lines of 1 pixel with gaps of 2: 7 pixels on each side
            object border = Activator.CreateInstance(MultiBorder, Color.Navy, 3, 1, 2);
            var content = (Rectangle)MultiBorder.GetMethod("GetContentRectangle").Invoke(border, new object[] { new Rectangle(10, 20, 100, 50) });
            Assert.Equal(new Rectangle(17, 27, 86, 36), content);
            // from thicknesses: line, gap, line; a last value without its pair is not painted
            border = Activator.CreateInstance(MultiBorder, Color.Navy, new[] { 1, 2, 1, 3 });
            var m = (System.Drawing.Printing.Margins)MultiBorder.GetMethod("GetMargins").Invoke(border, null);
            Assert.Equal(4, m.Left);
            Assert.Equal(4, m.Bottom);
        }

        [Fact]
        public void MultiLevelBorderRefusesFewerThanTwoLines()
        {
            var e = Assert.Throws<TargetInvocationException>(() => Activator.CreateInstance(MultiBorder, Color.Navy, new[] { 1, 2 }));
            Assert.IsType<ArgumentException>(e.InnerException);
            Assert.Contains("at least three values", e.InnerException.Message);
            e = Assert.Throws<TargetInvocationException>(() => Activator.CreateInstance(MultiBorder, Color.Navy, 1, 1));
            Assert.IsType<ArgumentException>(e.InnerException);
        }

        [Fact]
        public void SortDescriptionsBecomeTheSortClauseThatADataViewTakes()
        {
            var table = new System.Data.DataTable();
            table.Columns.Add("Customer", typeof(string));
            table.Columns.Add("Amount", typeof(int));
            table.Rows.Add("b", 1); table.Rows.Add("a", 2); table.Rows.Add("b", 3);
            PropertyDescriptorCollection props = ((ITypedList)table.DefaultView).GetItemProperties(null);
            var sorts = new ListSortDescriptionCollection(new[] {
                new ListSortDescription(props["Customer"], ListSortDirection.Ascending),
                new ListSortDescription(props["Amount"], ListSortDirection.Descending) });
            Type conv = typeof(GridLines).Assembly.GetType("C1.Win.C1TrueDBGrid.Util.ListSortDescriptionCollectionConverter");
            string clause = (string)conv.GetMethod("ToString", new[] { typeof(ListSortDescriptionCollection) }).Invoke(null, new object[] { sorts });
            Assert.Equal("Customer, Amount Desc", clause);
            var view = new System.Data.DataView(table) { Sort = clause };
            Assert.Equal(new[] { 2, 3, 1 }, view.Cast<System.Data.DataRowView>().Select(r => (int)r["Amount"]).ToArray());
        }

        [Fact]
        public void MergedRangeDictionaryGrowsToACellIgnoresNegativeOnesAndTakesNullAsAbsent()
        {
            var d = (System.Collections.IDictionary)Activator.CreateInstance(
                typeof(GridLines).Assembly.GetType("C1.Win.C1TrueDBGrid.Util.MergedRangeDictionary"), true);
            d[new Point(2, 3)] = "x";
            Assert.Equal("x", d[new Point(2, 3)]);
            Assert.False(d.Contains(new Point(1, 3)));      // filled with null on the way
            Assert.Null(d[new Point(5, 9)]);
            d[new Point(-1, 0)] = "ignored";
            Assert.Equal(4, ((System.Collections.ICollection)d).Count);
            Assert.Throws<NotSupportedException>(() => d.Remove(new Point(2, 3)));
        }

        [Fact]
        public void ColumnMergeConverterReadsALegacyTrueAsFreeAndNamesAsTheEnum()
        {
            var conv = new ColumnMergeTypeConverter();
            Assert.Equal(ColumnMergeEnum.Free, conv.ConvertFrom("True"));
            Assert.Equal(ColumnMergeEnum.Restricted, conv.ConvertFrom("Restricted"));
            Assert.Equal(ColumnMergeEnum.None, conv.ConvertFrom("None"));
            // a legacy False is no member name
            Assert.ThrowsAny<Exception>(() => conv.ConvertFrom("False"));
        }

        private static readonly Assembly Grid = typeof(GridLines).Assembly;

        [Fact]
        public void MaskedCellEditorShowsLiteralsButItsContentIsTheTypedCharacters()
        {
            using (var box = (TextBox)Activator.CreateInstance(Grid.GetType("C1.Win.C1TrueDBGrid.Util.BaseControls.MaskedTextBox"), true))
            {
                Type t = box.GetType();
                t.GetProperty("Mask").SetValue(box, "000-0000");
                t.GetMethod("SetText", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(box, new object[] { "5551234" });
                Assert.Equal("555-1234", box.Text);
                Assert.Equal("5551234", t.GetProperty("Content").GetValue(box));
                MethodInfo match = t.GetMethod("charMatch", BindingFlags.Instance | BindingFlags.NonPublic);
                Assert.True((bool)match.Invoke(box, new object[] { '7', 0 }));
                Assert.False((bool)match.Invoke(box, new object[] { 'x', 0 }));   // a digit slot refuses a letter
            }
        }

        [Fact]
        public void MaskedCellEditorKeepsItsTextUnderANewMask()
        {
            using (var box = (TextBox)Activator.CreateInstance(Grid.GetType("C1.Win.C1TrueDBGrid.Util.BaseControls.MaskedTextBox"), true))
            {
                PropertyInfo mask = box.GetType().GetProperty("Mask");
                box.Text = "5551234";
                // the text the box holds goes through the mask it is given
                mask.SetValue(box, "000-0000");
                Assert.Equal("555-1234", box.Text);
            }
        }

        [Fact]
        public void DatePickerCellEditorTakesTheColumnFormatClampsTheValueAndGrowsOverTheCell()
        {
            Type t = Grid.GetType("C1.Win.C1TrueDBGrid.GridEditorDatePicker");
            using (var host = new Form())
            using (var picker = (DateTimePicker)Activator.CreateInstance(t, true))
            {
                host.Controls.Add(picker);
                var atts = new System.Collections.Hashtable { { "Format", "Short Date" } };
                t.GetMethod("NormeRelInitialize").Invoke(picker, new object[] { new DateTime(1000, 1, 1), atts });
                Assert.Equal(DateTimePickerFormat.Custom, picker.Format);
                Assert.Equal(System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern, picker.CustomFormat);
                Assert.Equal(picker.MinDate, picker.Value);                 // below MinDate: clamped
                Assert.Equal(picker.Value, t.GetMethod("NormeRelGetValue").Invoke(picker, null));

                // a DBNull cell is a new row and starts at today
                t.GetMethod("NormeRelInitialize").Invoke(picker, new object[] { DBNull.Value, new System.Collections.Hashtable() });
                Assert.True((bool)t.GetField("_inAddNew", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(picker));
                Assert.Equal(DateTime.Today, picker.Value);

                t.GetMethod("NormeRelUpdateBounds").Invoke(picker, new object[] { new Rectangle(10, 10, 100, 20) });
                // two pixels over the cell on each side (the picker keeps its own height)
                Assert.Equal(new Point(8, 8), picker.Location);
                Assert.Equal(104, picker.Width);
            }
        }

        private static object Conv(string method, params object[] args)
        {
            Type t = Grid.GetType("App.Drag.ValueConverter");
            try { return t.GetMethod(method, BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, args); }
            catch (TargetInvocationException e) { throw e.InnerException; }
        }

        [Fact]
        public void ValueConverterReadsPercentagesComparesNullsFirstAndRefusesText()
        {
            Assert.Equal(0.5, (double)Conv("ParseNumber", "50%"), 10);
            Assert.True((bool)Conv("IsNumericText", "12%"));
            Assert.False((bool)Conv("IsNumericText", "%"));
            Assert.True((bool)Conv("IsNumericType", typeof(decimal?)));
            Assert.False((bool)Conv("IsNumericType", typeof(string)));
            // a value the parse refuses is an invalid cast, with the localized message
            var e = Assert.Throws<InvalidCastException>(() => Conv("ParseNumber", "abc"));
            Assert.Equal("Not a number", e.Message);
            // DBNull sorts as null, before any value; values of other types cannot be ordered
            Assert.Equal(-1, (int)Conv("CompareValues", DBNull.Value, 3));
            Assert.Equal(0, (int)Conv("CompareValues", null, DBNull.Value));
            Assert.Equal(-2, (int)Conv("CompareValues", 3, "x"));
            // "50%" to an integer goes through the number: 0
            Assert.Equal(0, Conv("ConvertToType", "50%", typeof(int)));
            Assert.Null(Conv("ConvertValue", "", typeof(int?), null));
        }

        [Fact]
        public void ValueConverterQuotesAFieldAndReadsAKeyOutsideQuotesBack()
        {
            string q = (string)Conv("QuoteField", "ab\"c\td");
            Assert.Equal("\"ab\"\"c d\"", q);
            string data = "Font:" + q + ";Name:x;";
            Assert.Equal("ab\"c d", Conv("ReadKeyValue", data, "Font"));
            Assert.Equal("x", Conv("ReadKeyValue", data, "Name"));
            // a key inside a quoted value is skipped; a last item without ';' is absent
            Assert.Null(Conv("ReadKeyValue", "A:\"B:1;\";", "B"));
            Assert.Null(Conv("ReadKeyValue", "A:1", "A"));
        }

        // A code range spanning two gaps keeps the ranges past its end.
        [Fact]
        public void CodeRangeOverTwoGapsKeepsTheRangesPastIt()
        {
            var set = new C1.Util.CodeRanges();
            set.Add('a', 'c');
            set.Add('k', 'm');
            set.Add('x', 'z');
            set.Add('e', 'p');
            Assert.Equal("abcefghijklmnopxyz", new string(set.GetGlyphs()));
        }

        private class Holder { public DateTime When { get; set; } }
    }

    public class C1TrueDBGridJobTests
    {
        // The grid behind its licence check, the way 086's tests reach theirs: the public constructor runs on an
        // uninitialized object and refuses after the field initializers and the base constructor (Frame: columns,
        // splits, styles, views) ran; then Construct(), which the constructor calls after the check, finishes it.
        internal static C1TrueDBGrid NewGrid(Form form)
        {
            var grid = (C1TrueDBGrid)FormatterServices.GetUninitializedObject(typeof(C1TrueDBGrid));
            var e = Assert.Throws<TargetInvocationException>(() => typeof(C1TrueDBGrid).GetConstructor(Type.EmptyTypes).Invoke(grid, null));
            Assert.IsType<LicenseException>(e.InnerException);
            typeof(C1TrueDBGrid).GetMethod("Construct", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(grid, null);
            grid.Size = new Size(400, 250);
            form.Controls.Add(grid);
            return grid;
        }

        // Id, Name, Price: (1, Cherry, 3), (2, Apple, 1), (3, Banana, 2)
        internal static DataTable Fruit()
        {
            var t = new DataTable("Fruit");
            t.Columns.AddRange(new[] { new DataColumn("Id", typeof(int)), new DataColumn("Name", typeof(string)), new DataColumn("Price", typeof(decimal)) });
            foreach (object[] row in new[] { new object[] { 1, "Cherry", 3m }, new object[] { 2, "Apple", 1m }, new object[] { 3, "Banana", 2m } })
                t.Rows.Add(row);
            return t;
        }

        [Fact]
        public void BoundToADataTableTheGridShowsItsRows()
        {
            using (var form = new Form())
            {
                var grid = NewGrid(form);
                form.Show();
                grid.DataSource = Fruit();
                Assert.Equal(3, grid.Columns.Count);
                Assert.Equal(3, grid.RowCount);
                Assert.Equal("Name", grid.Columns[1].Caption);
                Assert.Equal("Apple", grid.Columns[1].CellText(1));
                Assert.Equal("2", grid.Columns[0].CellText(1));
            }
        }

        private const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        internal static object Call(object o, string name, params object[] args)
        {
            try
            {
                return o.GetType().GetMethods(Any).First(m => m.Name == name && m.GetParameters().Length == args.Length).Invoke(o, args);
            }
            catch (TargetInvocationException e)
            {
                throw e.InnerException;
            }
        }

        private static string[] Names(C1TrueDBGrid grid, int col = 1)
        {
            return Enumerable.Range(0, grid.RowCount).Select(r => grid.Columns[col].CellText(r)).ToArray();
        }

        internal static C1TrueDBGrid Bound(Form form, DataTable table = null)
        {
            var grid = NewGrid(form);
            form.Show();
            grid.DataSource = table ?? Fruit();
            return grid;
        }

        [Fact]
        public void TheHeadersDefaultActionSortsTheBoundRowsAndTurnsTheDirection()
        {
            using (var form = new Form())
            {
                var grid = Bound(form);
                Call(grid.Splits[0], "SortOn", 1);
                Assert.Equal(new[] { "Apple", "Banana", "Cherry" }, Names(grid));
                Assert.Equal(SortDirEnum.Ascending, grid.Columns[1].SortDirection);
                Call(grid.Splits[0], "SortOn", 1);
                Assert.Equal(new[] { "Cherry", "Banana", "Apple" }, Names(grid));
                // sorting by another column clears the first one's direction
                Call(grid.Splits[0], "SortOn", 2);
                Assert.Equal(SortDirEnum.None, grid.Columns[1].SortDirection);
                Assert.Equal(new[] { "Apple", "Banana", "Cherry" }, Names(grid));
            }
        }

        [Fact]
        public void FilterBarTextHidesTheRowsThatDoNotBeginWithIt()
        {
            using (var form = new Form())
            {
                var grid = Bound(form);
                grid.Columns[1].FilterText = "b";
                Assert.Equal(1, (int)Call(grid, "getMaxViewRows"));
                grid.Columns[1].FilterText = "";
                Assert.Equal(3, (int)Call(grid, "getMaxViewRows"));
                // a number column matches the whole text
                grid.Columns[2].FilterText = "2";
                Assert.Equal(1, (int)Call(grid, "getMaxViewRows"));
            }
        }

        [Fact]
        public void GroupingByAColumnPutsItsEqualValuesTogether()
        {
            var orders = new DataTable("Orders");
            orders.Columns.Add("Customer", typeof(string));
            orders.Columns.Add("Amount", typeof(decimal));
            orders.Rows.Add("Bob", 80m);
            orders.Rows.Add("Ann", 120m);
            orders.Rows.Add("Bob", 20m);
            orders.Rows.Add("Ann", 30m);
            using (var form = new Form())
            {
                var grid = Bound(form, orders);
                grid.DataView = DataViewEnum.GroupBy;
                grid.GroupedColumns.Add(grid.Columns[0]);
                Assert.Same(grid.Columns[0], grid.GroupedColumns[0]);
                Assert.Equal(new[] { "Ann", "Ann", "Bob", "Bob" }, Names(grid, 0));
                Assert.Equal("GroupByView", grid.Splits[0].GetType().Name);
            }
        }

        [Fact]
        public void ASecondSplitShowsTheSameRowsAndFollowsTheCurrentRow()
        {
            using (var form = new Form())
            {
                var grid = Bound(form);
                // as the user drags the splitter down: a split row is inserted at half the height
                typeof(C1TrueDBGrid).BaseType.GetField("m_insertingSplit", Any).SetValue(grid, true);
                Call(grid, "resizeVerticalView", 0, grid.Height / 2);
                typeof(C1TrueDBGrid).BaseType.GetField("m_insertingSplit", Any).SetValue(grid, false);
                Assert.Equal(2, grid.Splits.Count);
                Split top = grid.Splits[0], bottom = grid.Splits[1];
                Assert.True(bottom.GetCellBounds(0, 0).Top > top.GetCellBounds(0, 0).Top);
                Assert.Equal(top.DisplayColumns.Count, bottom.DisplayColumns.Count);
                Assert.Equal("Banana", bottom.DisplayColumns[1].DataColumn.CellText(2));
                grid.Row = 2;
                Assert.Equal("Banana", grid.Columns[1].Text);
            }
        }

        [Fact]
        public void EditingACellWithValueItemsStoresTheValueOfTheTextTyped()
        {
            var t = Fruit();
            t.Columns.Add("Grade", typeof(int));
            foreach (DataRow r in t.Rows) r["Grade"] = 1;
            using (var form = new Form())
            {
                var grid = Bound(form, t);
                ValueItems vi = grid.Columns[3].ValueItems;
                vi.Values.Add(new ValueItem("1", "Low"));
                vi.Values.Add(new ValueItem("2", "High"));
                vi.Translate = true;
                Assert.Equal("Low", grid.Columns[3].CellText(0));

                // the keys: down to the second row, right to the grade, F2 edits, Enter in the editor commits
                Action<Control, Keys> key = (c, k) => c.GetType().GetMethod("OnKeyDown", Any).Invoke(c, new object[] { new KeyEventArgs(k) });
                key(grid, Keys.Down);
                for (int i = 0; i < 3; i++)
                    key(grid, Keys.Right);
                key(grid, Keys.F2);
                Assert.Equal("Low", grid.Columns[3].Text);
                Control editor = grid.Controls.Cast<Control>().Single(c => c is TextBox && c.Visible);
                editor.Text = "High";
                key(editor, Keys.Enter);
                Assert.False(editor.Visible);
                Assert.Equal(2, t.Rows[1]["Grade"]);
                Assert.Equal("High", grid.Columns[3].CellText(1));
                // Escape drops what was typed
                key(grid, Keys.F2);
                editor.Text = "Low";
                key(editor, Keys.Escape);
                Assert.Equal(2, t.Rows[1]["Grade"]);
            }
        }

        [Fact]
        public void AStyleSetOnTheNormalStylePaintsTheCells()
        {
            using (var form = new Form())
            {
                var grid = Bound(form);
                grid.Styles["Normal"].BackColor = Color.FromArgb(255, 200, 0);
                Rectangle cell = grid.Splits[0].GetCellBounds(1, 1);
                using (var bmp = new Bitmap(grid.Width, grid.Height))
                {
                    // as Windows asks the grid to paint
                    using (var g = Graphics.FromImage(bmp))
                        Call(grid, "OnPaint", new PaintEventArgs(g, grid.ClientRectangle));
                    Assert.Equal(Color.FromArgb(255, 200, 0).ToArgb(), bmp.GetPixel(cell.X + cell.Width / 2, cell.Y + cell.Height / 2).ToArgb());
                    // the heading keeps its own colour
                    Rectangle head = grid.Splits[0].GetCellBounds(0, 1);
                    Assert.NotEqual(Color.FromArgb(255, 200, 0).ToArgb(), bmp.GetPixel(head.X + head.Width / 2, 5).ToArgb());
                }
            }
        }

        [Fact]
        public void ASavedLayoutIsXmlThatAnotherGridLoadsBack()
        {
            using (var form = new Form())
            {
                var grid = Bound(form);
                grid.Columns[1].Caption = "Fruit name";
                grid.Splits[0].DisplayColumns[2].Width = 123;
                grid.Styles["Normal"].ForeColor = Color.Navy;
                var stream = new System.IO.MemoryStream();
                grid.SaveLayout(stream);
                var xml = System.Xml.Linq.XDocument.Parse(System.Text.Encoding.UTF8.GetString(stream.ToArray()).TrimStart('\uFEFF'));
                Assert.Contains("Fruit name", xml.ToString());

                var other = Bound(form);
                other.LoadLayout(new System.IO.MemoryStream(stream.ToArray()));
                Assert.Equal("Fruit name", other.Columns[1].Caption);
                Assert.Equal(123, other.Splits[0].DisplayColumns[2].Width);
                Assert.Equal(Color.Navy.ToArgb(), other.Styles["Normal"].ForeColor.ToArgb());
                Assert.Equal("Apple", other.Columns[1].CellText(1));
            }
        }

        [Fact]
        public void AChildGridShowsTheDetailRowsOfTheMastersCurrentRow()
        {
            var ds = CustomersAndOrders();
            using (var form = new Form())
            {
                var master = NewGrid(form);
                var detail = NewGrid(form);
                form.Show();
                master.DataSource = ds;
                master.DataMember = "Customers";
                detail.DataSource = ds;
                detail.DataMember = "Customers.CustomerOrders";
                master.ChildGrid = detail;
                Assert.False(detail.Visible);
                Assert.Equal(new[] { "pen" }, Enumerable.Range(0, detail.RowCount).Select(r => detail.Columns[1].CellText(r)).ToArray());
                master.Row = 1;
                Assert.Equal(new[] { "ink", "pad" }, Enumerable.Range(0, detail.RowCount).Select(r => detail.Columns[1].CellText(r)).ToArray());
            }
        }

        [Fact]
        public void ThePropertyBagCannotBeSetAtRunTimeAndALayoutNeedsAFileName()
        {
            using (var form = new Form())
            {
                var grid = Bound(form);
                typeof(C1TrueDBGrid).BaseType.GetField("m_initComplete", Any).SetValue(grid, true);
                Assert.Throws<Exception>(() => grid.PropBag = "<Blob />");
                Assert.Throws<Exception>(() => grid.SaveLayout(""));
            }
        }

        [Fact]
        public void AnEmptyGridPrintsNothingUnlessAskedTo()
        {
            using (var form = new Form())
            {
                var grid = Bound(form, Fruit().Clone());
                grid.PrintInfo.ShowProgressForm = false;
                Assert.False(grid.PrintInfo.SaveAs(new System.IO.MemoryStream(), false));
                grid.PrintInfo.PrintEmptyGrid = true;
                var stream = new System.IO.MemoryStream();
                Assert.True(grid.PrintInfo.SaveAs(stream, false));
                var xml = System.Xml.Linq.XDocument.Parse(System.Text.Encoding.UTF8.GetString(stream.ToArray()).TrimStart('\uFEFF'));
                // the column headers only
                Assert.Equal(new[] { "Id", "Name", "Price" }, xml.Descendants("RenderTable").Single().Element("Children").Elements("RenderText").Select(e => e.Attribute("Text").Value).ToArray());
            }
        }

        [Fact]
        public void ALayoutLeavesOutWhatEqualsItsDefaultUnlessAskedForDefaults()
        {
            using (var form = new Form())
            {
                var grid = Bound(form);
                var brief = new System.IO.MemoryStream();
                grid.SaveLayout(brief);
                var full = new System.IO.MemoryStream();
                grid.SaveLayout(full, true);
                // what the brief layout writes, the full one writes too, and more
                Func<System.IO.MemoryStream, string[]> names = m => System.Xml.Linq.XDocument.Parse(System.Text.Encoding.UTF8.GetString(m.ToArray()).TrimStart('\uFEFF'))
                    .Root.Elements().Select(e => e.Name.LocalName).ToArray();
                Assert.Subset(new System.Collections.Generic.HashSet<string>(names(full)), new System.Collections.Generic.HashSet<string>(names(brief)));
                Assert.True(names(full).Length > names(brief).Length);
            }
        }

        [Fact]
        public void ThePrintDocumentHoldsTheCaptionTheHeadersAndEveryRow()
        {
            using (var form = new Form())
            {
                var grid = Bound(form);
                grid.Caption = "Fruit list";
                grid.PrintInfo.ShowProgressForm = false;
                var stream = new System.IO.MemoryStream();
                Assert.True(grid.PrintInfo.SaveAs(stream, false));
                var xml = System.Xml.Linq.XDocument.Parse(System.Text.Encoding.UTF8.GetString(stream.ToArray()).TrimStart('\uFEFF'));
                var texts = xml.Descendants("RenderTable").Single().Element("Children").Elements("RenderText").Select(e => e.Attribute("Text").Value).ToArray();
                Assert.Equal(new[] { "Id", "Name", "Price", "1", "Cherry", "3", "2", "Apple", "1", "3", "Banana", "2" }, texts);
                // the grid's caption comes first, above the table
                Assert.Equal("Fruit list", (string)xml.Descendants("Body").Single().Element("Children").Elements().First().Attribute("Text"));
            }
        }

        // Customers Ann (pen), Bob (ink, pad), Cy (no orders), related by CustomerOrders
        private static DataSet CustomersAndOrders()
        {
            var ds = new DataSet();
            DataTable customers = ds.Tables.Add("Customers");
            customers.Columns.Add("Id", typeof(int));
            customers.Columns.Add("Name", typeof(string));
            customers.Rows.Add(1, "Ann");
            customers.Rows.Add(2, "Bob");
            customers.Rows.Add(3, "Cy");
            DataTable orders = ds.Tables.Add("Orders");
            orders.Columns.Add("Customer", typeof(int));
            orders.Columns.Add("Item", typeof(string));
            orders.Rows.Add(1, "pen");
            orders.Rows.Add(2, "ink");
            orders.Rows.Add(2, "pad");
            ds.Relations.Add("CustomerOrders", customers.Columns["Id"], orders.Columns["Customer"]);
            return ds;
        }

        private static C1TrueDBGrid Hierarchical(Form form)
        {
            var grid = NewGrid(form);
            form.Show();
            grid.DataView = DataViewEnum.Hierarchical;
            grid.DataSource = CustomersAndOrders();
            grid.DataMember = "Customers";
            return grid;
        }

        // a left press on a master row's expand icon, left of its first column, as the grid hands it to its split
        internal static void PressExpander(C1TrueDBGrid grid, int row)
        {
            Rectangle cell = grid.Splits[0].GetCellBounds(row, 0);
            Call(grid, "doMouseDown", new MouseEventArgs(MouseButtons.Left, 1, cell.X - 8, cell.Y + cell.Height / 2, 0));
        }

        [Fact]
        public void AHierarchicalGridOpensAMasterRowsChildBandBelowItAndClosesIt()
        {
            using (var form = new Form())
            {
                var grid = Hierarchical(form);
                Split split = grid.Splits[0];
                Assert.Equal(3, split.Rows.Count);
                // the child columns are not the master rows' own
                Assert.False(split.DisplayColumns["Item"].Visible);
                PressExpander(grid, 1);
                // Bob's band: the child columns' captions, then his two orders, under him and before Cy
                Assert.Equal(6, split.Rows.Count);
                Assert.Equal(new[] { "Item", "ink", "pad" }, new[] { 2, 3, 4 }.Select(r => (string)Call(split, "GetBandText", r, 1)).ToArray());
                Assert.Equal(new[] { 1, 1, 1, 2 }, new[] { 2, 3, 4, 5 }.Select(r => split.Rows[r].DataRowIndex).ToArray());
                // the grid's rows are its view rows: Cy is now the sixth
                Assert.Equal("Cy", grid.Columns[1].CellText(5));
                Assert.True(split.GetCellBounds(5, 1).Y > split.GetCellBounds(4, 1).Y);
                // painted: the band's header row in the Heading style, indented under the master's first column
                grid.Styles["Heading"].BackColor = Color.FromArgb(0, 120, 255);
                Rectangle header = split.GetCellBounds(2, 0);
                using (var bmp = new Bitmap(grid.Width, grid.Height))
                {
                    using (var g = Graphics.FromImage(bmp))
                        Call(grid, "OnPaint", new PaintEventArgs(g, grid.ClientRectangle));
                    Assert.Equal(Color.FromArgb(0, 120, 255).ToArgb(), bmp.GetPixel(header.X + 16 + header.Width - 8, header.Y + 3).ToArgb());
                }
                PressExpander(grid, 1);
                Assert.Equal(3, split.Rows.Count);
                Assert.Equal(2, split.Rows[2].DataRowIndex);
            }
        }

        // a third table under the orders: Bob's ink has two lines, his pad none
        internal static C1TrueDBGrid ThreeLevels(Form form)
        {
            DataSet ds = CustomersAndOrders();
            DataTable orders = ds.Tables["Orders"];
            orders.Columns.Add("Id", typeof(int));
            for (int i = 0; i < orders.Rows.Count; i++)
                orders.Rows[i]["Id"] = 10 + i;
            DataTable lines = ds.Tables.Add("Lines");
            lines.Columns.Add("Order", typeof(int));
            lines.Columns.Add("Qty", typeof(int));
            lines.Rows.Add(11, 5);
            lines.Rows.Add(11, 7);
            ds.Relations.Add("OrderLines", orders.Columns["Id"], lines.Columns["Order"]);
            var grid = NewGrid(form);
            form.Show();
            grid.DataView = DataViewEnum.Hierarchical;
            grid.DataSource = ds;
            grid.DataMember = "Customers";
            return grid;
        }

        [Fact]
        public void ABandsChildRowOpensItsOwnBandAndClosingTheMasterRemovesBoth()
        {
            using (var form = new Form())
            {
                var grid = ThreeLevels(form);
                Split split = grid.Splits[0];
                PressExpander(grid, 1);
                Assert.Equal(6, split.Rows.Count);
                // a press on the ink row's expand icon (in the indent under the master's first column) opens its lines under it
                Rectangle ink = split.GetCellBounds(3, 0);
                Call(grid, "doMouseDown", new MouseEventArgs(MouseButtons.Left, 1, ink.X + 8, ink.Y + ink.Height / 2, 0));
                Assert.Equal(9, split.Rows.Count);
                Assert.Equal(new[] { "ink", "Qty", "5", "7", "pad" }, new[] { 3, 4, 5, 6, 7 }
                    .Select(r => (string)Call(split, "GetBandText", r, 1)).ToArray());
                Assert.Equal(2, split.Rows[8].DataRowIndex);
                // painted: the lines' header row in the Heading style, two indents under the master's first column
                grid.Styles["Heading"].BackColor = Color.FromArgb(0, 120, 255);
                using (var bmp = new Bitmap(grid.Width, grid.Height))
                {
                    using (var g = Graphics.FromImage(bmp))
                        Call(grid, "OnPaint", new PaintEventArgs(g, grid.ClientRectangle));
                    Rectangle header = split.GetCellBounds(4, 0);
                    Assert.Equal(Color.FromArgb(0, 120, 255).ToArgb(), bmp.GetPixel(header.X + 32 + 4, header.Y + 3).ToArgb());
                    Assert.NotEqual(Color.FromArgb(0, 120, 255).ToArgb(), bmp.GetPixel(header.X + 16 + 4, header.Y + 3).ToArgb());
                }
                // the pad has no lines: nothing opens
                Rectangle pad = split.GetCellBounds(7, 0);
                Call(grid, "doMouseDown", new MouseEventArgs(MouseButtons.Left, 1, pad.X + 8, pad.Y + pad.Height / 2, 0));
                Assert.Equal(9, split.Rows.Count);
                // closing Bob removes his band and the lines' band in it; opened again, only his band is back
                PressExpander(grid, 1);
                Assert.Equal(3, split.Rows.Count);
                PressExpander(grid, 1);
                Assert.Equal(6, split.Rows.Count);
            }
        }

        [Fact]
        public void ABandOpensOnlyOnARowWithChildrenAndClosesOnlyWhenOpen()
        {
            using (var form = new Form())
            {
                var grid = Hierarchical(form);
                Split split = grid.Splits[0];
                // closing a closed row and opening a row without children change nothing
                Assert.False((bool)Call(split, "SetExpanded", 0, false, true));
                Assert.False((bool)Call(split, "SetExpanded", 2, true, true));
                Assert.Equal(3, split.Rows.Count);
                // the arrow keys go from master to master over an open band
                PressExpander(grid, 1);
                grid.Row = 1;
                typeof(Control).GetMethod("OnKeyDown", Any).Invoke(grid, new object[] { new KeyEventArgs(Keys.Down) });
                Assert.Equal(5, grid.Row);
                Assert.Equal("Cy", grid.Columns[1].Text);
                // every band at once, and closed again
                Assert.True((bool)Call(split, "CollapseBand", 0));
                Assert.True((bool)Call(split, "ExpandBand", 0));
                Assert.Equal(3 + 2 + 3, split.Rows.Count);
                Assert.False((bool)Call(split, "ExpandBand", 1));
            }
        }

        [Fact]
        public void SplitsSideBySideHoldTheirOwnColumnsAndScrollApartOverTheSameRows()
        {
            using (var form = new Form())
            {
                var grid = Bound(form);
                grid.InsertHorizontalSplit(1);
                Assert.Equal(1, grid.Splits.RowCount);
                Assert.Equal(2, grid.Splits.ColCount);
                Split left = grid.Splits[0, 0], right = grid.Splits[0, 1];
                // the left split 120 pixels wide; the right one begins after it and the gap
                left.SplitSizeMode = SizeModeEnum.Exact;
                left.SplitSize = 120;
                right.DisplayColumns[0].Visible = false;
                right.LeftCol = 2;
                Assert.True(left.DisplayColumns[0].Visible);
                Assert.Equal(0, left.LeftCol);
                Assert.Equal(17, left.GetCellBounds(0, 0).X);
                Assert.Equal(120 + 5 + 17, right.GetCellBounds(0, 2).X);
                Assert.Equal(left.GetCellBounds(2, 0).Y, right.GetCellBounds(2, 2).Y);
                // the rows are shared: scrolling one split scrolls its neighbour
                right.FirstRow = 1;
                Assert.Equal(1, left.FirstRow);
                using (var bmp = new Bitmap(grid.Width, grid.Height))
                {
                    grid.Styles["Normal"].BackColor = Color.FromArgb(255, 200, 0);
                    using (var g = Graphics.FromImage(bmp))
                        Call(grid, "OnPaint", new PaintEventArgs(g, grid.ClientRectangle));
                    // the left split's Name column, scrolled out of it, is not painted into the gap or the right split
                    Rectangle name = left.GetCellBounds(1, 1);
                    Assert.NotEqual(Color.FromArgb(255, 200, 0).ToArgb(), bmp.GetPixel(122, name.Y + 3).ToArgb());
                    Rectangle price = right.GetCellBounds(1, 2);
                    Assert.Equal(Color.FromArgb(255, 200, 0).ToArgb(), bmp.GetPixel(price.X + 4, price.Y + 3).ToArgb());
                }
                // a saved layout brings both splits, their sizes and scroll positions (and the right split's own styles)
                var stream = new System.IO.MemoryStream();
                grid.SaveLayout(stream);
                var other = Bound(form);
                other.LoadLayout(new System.IO.MemoryStream(stream.ToArray()));
                Assert.Equal(2, other.Splits.ColCount);
                Assert.Equal(120 + 5 + 17, other.Splits[0, 1].GetCellBounds(0, 2).X);
            }
        }

        [Fact]
        public void RemovingSplitsKeepsTheLastOne()
        {
            using (var form = new Form())
            {
                var grid = Bound(form);
                grid.InsertHorizontalSplit(0);
                grid.InsertVerticalSplit(1);
                Assert.Equal(4, grid.Splits.Count);
                Assert.True(grid.Splits[1, 0].GetCellBounds(0, 0).Y > grid.Splits[0, 0].GetCellBounds(0, 0).Y);
                grid.RemoveVerticalSplit(0);
                grid.RemoveHorizontalSplit(1);
                Assert.Single(grid.Splits);
                Assert.Throws<InvalidOperationException>(() => grid.RemoveHorizontalSplit(0));
                Assert.Throws<InvalidOperationException>(() => grid.RemoveVerticalSplit(0));
                Assert.Throws<ArgumentOutOfRangeException>(() => grid.InsertHorizontalSplit(3));
                // the one split left fills the grid again
                Assert.Equal(17, grid.Splits[0].GetCellBounds(0, 0).X);
                Assert.Equal("Banana", grid.Splits[0].DisplayColumns[1].DataColumn.CellText(2));
            }
        }

        [Fact]
        public void ARowErrorSetOnASortedGridLandsOnTheRowShown()
        {
            using (var form = new Form())
            {
                var t = Fruit();
                var grid = Bound(form, t);
                Call(grid.Splits[0], "SortOn", 1);
                Assert.Equal("Apple", grid.Columns[1].CellText(0));
                grid.Splits[0].Rows[0].RowError = "too cheap";
                Assert.Equal("too cheap", grid.Splits[0].Rows[0].RowError);
                Assert.Equal("too cheap", t.Select("Name = 'Apple'")[0].RowError);
                Assert.Equal("", t.Select("Name = 'Cherry'")[0].RowError);
            }
        }

        [Fact]
        public void TheOffice2007ColorTableStartsBlueAndSwitchesItsSchemes()
        {
            // 131's Office 2007 colour tables (the ribbon look's), filled by the table's schemes
            Type tableType = typeof(GridLines).Assembly.GetType("C1.Win.VisualStyles.Office2007ColorTable");
            object table = Activator.CreateInstance(tableType, true);
            Func<string, object> field = n => tableType.GetField(n).GetValue(table);
            Func<object, string, object> of = (o, n) => o.GetType().GetField(n).GetValue(o);
            Action<string> apply = n => tableType.GetMethod(n, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(table, null);

            object button = field("SystemButton");
            Assert.Equal(Color.FromArgb(0x65, 0x65, 0x65), of(of(button, "Default"), "DarkShade"));
            apply("ApplyBlackScheme");
            Assert.Equal(Color.FromArgb(0x81, 0x80, 0x80), of(of(field("SystemButton"), "Default"), "DarkShade"));
            object top = of(field("ItemGroup"), "TopBackground");
            Assert.NotNull(top);
            Assert.False((bool)top.GetType().GetProperty("IsEmpty").GetValue(top));
            apply("ApplyBlueScheme");
            Assert.Equal(Color.FromArgb(0x65, 0x65, 0x65), of(of(field("SystemButton"), "Default"), "DarkShade"));
        }

        [Fact]
        public void TheColorTablesReadSixHexDigitsAndRefuseFewer()
        {
            MethodInfo fromString = typeof(GridLines).Assembly.GetType("C1.Win.VisualStyles.HexColorConverter").GetMethod("FromString");
            Assert.Equal(Color.FromArgb(242, 148, 54), fromString.Invoke(null, new object[] { "F29436" }));
            Assert.Equal(Color.Empty, fromString.Invoke(null, new object[] { "" }));
            var e = Assert.Throws<TargetInvocationException>(() => fromString.Invoke(null, new object[] { "F294" }));
            Assert.IsType<ArgumentOutOfRangeException>(e.InnerException);
        }

        [Fact]
        public void UnselectingAColumnKeepsItInTheSplit()
        {
            using (var form = new Form())
            {
                var grid = Bound(form);
                grid.SelectedCols.Add(grid.Columns[1]);
                grid.SelectedCols.RemoveAt(0);
                Assert.Equal(0, grid.SelectedCols.Count);
                Assert.Equal(3, grid.Splits[0].DisplayColumns.Count);
                Assert.Equal("Apple", grid.Splits[0].DisplayColumns[1].DataColumn.CellText(1));
            }
        }

        private static int changes;
        private static void Changed(object sender, EventArgs e) { changes++; }

        [Fact]
        public void EditingAnInsertedValueItemTellsItsColumn()
        {
            using (var form = new Form())
            {
                var grid = Bound(form);
                var item = new ValueItem("1", "Low");
                grid.Columns[0].ValueItems.Values.Insert(0, item);
                EventInfo ev = typeof(C1DataColumn).GetEvent("DataColumnChanged", Any);
                ev.AddMethod.Invoke(grid.Columns[0], new object[] { Delegate.CreateDelegate(ev.EventHandlerType, typeof(C1TrueDBGridJobTests).GetMethod("Changed", BindingFlags.Static | BindingFlags.NonPublic)) });
                changes = 0;
                item.DisplayValue = "High";
                Assert.Equal(1, changes);
            }
        }
    }

    // The grid's printing and print preview over the report engine: PrintInfo's ReflectedPreview loads the engine
    // (C1.TalleRen.4 with C1.Win.TalleRen.4 beside it) by name and hands it the grid's document saved in the C1d form.
    public class C1TrueDBGridPrintingTests
    {
        private static C1TrueDBGrid Bound(Form form)
        {
            var grid = C1TrueDBGridJobTests.NewGrid(form);
            form.Show();
            grid.DataSource = C1TrueDBGridJobTests.Fruit();
            grid.PrintInfo.ShowProgressForm = false;
            grid.PrintInfo.ShowOptionsDialog = false;
            return grid;
        }

        // the engine's document behind its licence check, as 155's tests make it
        private static C1.FenleVel.C1PrintDocument EngineDocument()
        {
            C1.FenleVel.C1PrintDocument.UsePrinterForDefaultPageSettings = false;
            var t = typeof(C1.FenleVel.C1PrintDocument);
            var doc = (C1.FenleVel.C1PrintDocument)FormatterServices.GetUninitializedObject(t);
            var e = Assert.Throws<TargetInvocationException>(() => t.GetConstructor(Type.EmptyTypes).Invoke(doc, null));
            Assert.IsType<LicenseException>(e.InnerException);
            t.GetMethod("InitDocument", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(doc, null);
            return doc;
        }

        [Fact]
        public void ExportPrintAndPreviewReachTheEngineWhoseDocumentRefusesTheGridsRender()
        {
            C1.FenleVel.C1PrintDocument.UsePrinterForDefaultPageSettings = false;
            using (var form = new Form())
            {
                var grid = Bound(form);
                // the preview: refused before its form opens
                grid.PrintInfo.PreviewFormClassName = typeof(ClosingPreviewForm).FullName;
                ClosingPreviewForm.Last = null;
                var p = Assert.Throws<TargetInvocationException>(() => grid.PrintInfo.PrintPreview());
                Assert.IsType<LicenseException>(p.InnerException);
                Assert.Null(ClosingPreviewForm.Last);
                string file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "grid14_" + Guid.NewGuid().ToString("N") + ".c1d");
                MethodInfo exportTo = typeof(PrintInfo).GetMethod("ExportTo", BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { typeof(string) }, null);
                var e = Assert.Throws<TargetInvocationException>(() => exportTo.Invoke(grid.PrintInfo, new object[] { file }));
                // the pair was found and the engine's document made with its public constructor: its licence check refuses
                Type preview = typeof(C1TrueDBGrid).Assembly.GetType("C1.Win.C1TrueDBGrid.ReflectedPreview");
                Assert.True((bool)preview.GetProperty("Loaded").GetValue(null, null));
                Assert.IsType<LicenseException>(e.InnerException.InnerException);
                Assert.False(System.IO.File.Exists(file));
                // printing goes the same way up to the printer
                e = Assert.Throws<TargetInvocationException>(() => grid.PrintInfo.Print(new System.Drawing.Printing.PrinterSettings()));
                Assert.IsType<LicenseException>(e.InnerException);
            }
        }

        // ReflectedPreview.Print hands the engine's document to the print manager's Print(PrinterSettings): with none
        // set, the manager refuses
        [Fact]
        public void ThePrintManagerPrintsOnlyWithADocument()
        {
            MethodInfo print = typeof(C1.FenleVel.C1PrintManager).GetMethod("Print", new[] { typeof(System.Drawing.Printing.PrinterSettings) });
            var e = Assert.Throws<TargetInvocationException>(() => print.Invoke(new C1.FenleVel.C1PrintManager(), new object[] { null }));
            Assert.IsType<InvalidOperationException>(e.InnerException);
        }

        // The preview: ReflectedPreview shows the engine's document in 106's C1PrintPreviewControl, docked in
        // the grid's preview form (PreviewFormClassName) at PreviewInfo's zoom. Behind the engine's check and the
        // control's (its constructor run on an uninitialized control, then Init, as 106's tests make the dialog), the
        // grid's document rendered as ReflectedPreview renders it (saved, loaded, generated) goes to its showing step.
        // On Mono a C1PrintDocument's page metafiles fail (no dpi): the control's thumbnail view, which draws each
        // page's metafile as the document is set, is detached, and the form notes what it holds and closes on Load,
        // before the pane paints.
        [Fact]
        public void ThePreviewShowsTheGridsGeneratedDocumentInItsForm()
        {
            using (var form = new Form())
            {
                var grid = Bound(form);
                grid.PrintInfo.PreviewFormClassName = typeof(ClosingPreviewForm).FullName;
                grid.PreviewInfo.ZoomFactor = 50;
                grid.PreviewInfo.ToolBars = false;
                var doc = EngineDocument();
                doc.Load(grid.PrintInfo.PrintToStream());
                doc.Generate();
                var t = typeof(C1.Win.FenleVel.C1PrintPreviewControl);
                var control = (C1.Win.FenleVel.C1PrintPreviewControl)FormatterServices.GetUninitializedObject(t);
                var e = Assert.Throws<TargetInvocationException>(() => t.GetConstructor(Type.EmptyTypes).Invoke(control, null));
                Assert.IsType<LicenseException>(e.InnerException);
                t.GetMethod("Init", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, new object[] { null });
                control.PreviewThumbnailView.PreviewPane = null;
                Type reflected = typeof(C1TrueDBGrid).Assembly.GetType("C1.Win.C1TrueDBGrid.ReflectedPreview");
                reflected.GetMethod("Show", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(Activator.CreateInstance(reflected, grid.PrintInfo), new object[] { doc, control });
                var shown = ClosingPreviewForm.Last;
                Assert.Same(doc, shown.Document);
                Assert.Single(doc.Pages);
                Assert.Equal(1, shown.Pages);
                Assert.Equal(0.5, shown.Zoom, 3);
                Assert.False(shown.FileBarShown);
                Assert.True(control.IsDisposed);
            }
        }

        [Fact]
        public void TheGridsDocumentLoadsIntoTheEngineAndGeneratesItsCells()
        {
            using (var form = new Form())
            {
                var grid = Bound(form);
                grid.Caption = "Fruit list";
                // the C1d form, as ReflectedPreview saves it for the engine
                var stream = grid.PrintInfo.PrintToStream();
                var doc = EngineDocument();
                doc.Load(stream);
                Assert.Equal("Fruit list", ((C1.FenleVel.RenderText)doc.Body.Children[0]).Text);
                var table = doc.Body.Children.OfType<C1.FenleVel.RenderTable>().Single();
                Assert.Equal("Name", ((C1.FenleVel.RenderText)table.Cells[0, 1].RenderObject).Text);
                Assert.Equal("Banana", ((C1.FenleVel.RenderText)table.Cells[3, 1].RenderObject).Text);
                doc.Generate();
                Assert.Equal(1, doc.Pages.Count);
            }
        }
    }

    // a preview form named by class name: it notes the preview control it holds when it loads, then closes
    public class ClosingPreviewForm : C1.Win.C1TrueDBGrid.PrintForm
    {
        internal static ClosingPreviewForm Last;
        internal object Document;
        internal int Pages;
        internal double Zoom;
        internal bool FileBarShown;

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            Last = this;
            var preview = Controls.OfType<C1.Win.FenleVel.C1PrintPreviewControl>().Single();
            Document = preview.Document;
            Pages = preview.PreviewPane.Pages.Count;
            Zoom = preview.PreviewPane.ZoomFactor;
            FileBarShown = preview.ToolBars.File.Visible;
            Close();
        }
    }
}
