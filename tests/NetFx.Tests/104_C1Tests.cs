using System;
using System.Linq;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Reflection;
using System.Runtime.Serialization;
using System.Windows.Forms;
using C1.Win.C1List;
using Xunit;

namespace NetFx.Tests
{
    public class C1ListTests
    {
        private static object Call(object target, string method, params object[] args)
        {
            return target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(target, args);
        }

        [Fact]
        public void LicenceCheckRefusesTheListAndTheComboAtRunTimeAndOnADesignSurface()
        {
            Assert.Throws<LicenseException>(() => new C1List());
            Assert.Throws<LicenseException>(() => new C1Combo());
            using (var surface = new DesignSurface())
            {
                surface.BeginLoad(typeof(Form));
                var host = (IDesignerHost)surface.GetService(typeof(IDesignerHost));
                Exception e = Record.Exception(() => host.CreateComponent(typeof(C1List)));
                while (e != null && e.InnerException != null) e = e.InnerException;
                Assert.IsType<LicenseException>(e);
            }
        }

        // The list behind its licence check, the way 086's tests reach the grid: the constructor runs on an
        // uninitialized object and refuses after the field initializers and the base constructors (which
        // build the columns, splits, styles and views) ran; then Construct(), which the constructor calls
        // after the check, finishes it. The print settings the constructor makes inline stay null.
        internal static C1List NewList(Form form)
        {
            var list = (C1List)FormatterServices.GetUninitializedObject(typeof(C1List));
            var e = Assert.Throws<TargetInvocationException>(() => typeof(C1List).GetConstructor(Type.EmptyTypes).Invoke(list, null));
            Assert.IsType<LicenseException>(e.InnerException);
            Call(list, "Construct");
            list.Size = new System.Drawing.Size(300, 200);
            form.Controls.Add(list);
            return list;
        }

        // the list on a shown form, bound to the table with Name as its display member
        private static C1List BoundList(Form form, System.Data.DataTable table = null)
        {
            C1List list = NewList(form);
            form.Show();
            list.DataSource = table ?? Fruit();
            list.DisplayMember = "Name";
            return list;
        }

        private static System.Data.DataTable Fruit()
        {
            var t = new System.Data.DataTable("Fruit");
            t.Columns.Add("Id", typeof(int));
            t.Columns.Add("Name", typeof(string));
            t.Columns.Add("Price", typeof(decimal));
            t.Rows.Add(1, "Cherry", 3m);
            t.Rows.Add(2, "Apple", 1m);
            t.Rows.Add(3, "Banana", 2m);
            t.Rows.Add(4, "Apricot", 4m);
            return t;
        }

        // a click on a data row, as the list's mouse handling passes it on
        private static void ClickRow(C1List list, int row)
        {
            var p = new System.Drawing.Point(20, list.RowTop(row) + 2);
            Assert.True((bool)Call(list, "handleMouseDown", p));
        }

        [Fact]
        public void ListBoundToADataTableMakesItsColumnsAndShowsTheRows()
        {
            var fruit = Fruit();
            using (var form = new Form())
            using (var list = BoundList(form, fruit))
            {
                Assert.Equal("C1List .Net", list.Caption);
                Assert.Equal(new[] { "Id", "Name", "Price" }, list.Columns.Cast<C1DataColumn>().Select(c => c.Caption));
                Assert.Equal(4, list.ListCount);
                Assert.Equal("Banana", list.GetItemText(2, "Name"));
                Assert.Equal("3", list.GetDisplayText(0, 2));
                // a row added to the table is shown and laid out: a click on it selects it
                fruit.Rows.Add(5, "Date", 5m);
                Assert.Equal(5, list.ListCount);
                ClickRow(list, 4);
                Assert.Equal("Date", list.SelectedText);
            }
        }

        [Fact]
        public void SingleSelectionKeepsOneRowAndMultiSimpleTogglesEachClickedRow()
        {
            using (var form = new Form())
            using (var list = BoundList(form))
            {
                ClickRow(list, 1);
                ClickRow(list, 3);
                Assert.Equal(3, list.SelectedIndex);
                Assert.Equal(new[] { 3 }, list.SelectedIndices.Cast<int>());
                Assert.Equal("Apricot", list.SelectedText);

                list.SelectionMode = SelectionModeEnum.MultiSimple;
                ClickRow(list, 0);
                ClickRow(list, 2);
                Assert.True(list.GetSelected(0) && list.GetSelected(2) && list.GetSelected(3));
                ClickRow(list, 2);          // a second click takes the row out again
                Assert.False(list.GetSelected(2));
                Assert.Equal(2, list.SelectedIndices.Count);

                // back to One: the rows picked are cleared
                list.SelectionMode = SelectionModeEnum.One;
                Assert.Equal(0, list.SelectedIndices.Count);
            }
        }

        [Fact]
        public void BoundListPaintsItsRowsInTheirStylesAndTheSelectedRowInTheSelectedStyle()
        {
            using (var form = new Form())
            using (var list = BoundList(form))
            using (var bmp = new System.Drawing.Bitmap(300, 200))
            {
                list.AlternatingRows = true;
                list.EvenRowStyle.BackColor = System.Drawing.Color.Yellow;
                list.OddRowStyle.BackColor = System.Drawing.Color.Green;
                list.SelectedStyle.BackColor = System.Drawing.Color.Red;
                list.SelectedIndex = 2;
                list.DrawToBitmap(bmp, new System.Drawing.Rectangle(0, 0, 300, 200));
                Func<int, string> back = row => bmp.GetPixel(150, list.RowTop(row) + 3).Name;
                Assert.Equal(new[] { "ffffff00", "ff008000", "ffff0000", "ff008000" }, Enumerable.Range(0, 4).Select(back));
            }
        }

        private static void TypeKeys(C1List list, string keys)
        {
            foreach (char c in keys)
                Call(list, "OnKeyPress", new KeyPressEventArgs(c));
        }

        [Fact]
        public void IncrementalSearchMovesToTheRowTheTypedKeysBegin()
        {
            using (var form = new Form())
            using (var list = BoundList(form))
            {
                Assert.Equal("Cherry", list.SelectedText);   // binding selects the current row
                TypeKeys(list, "a");                 // MatchEntry None: typing searches nothing
                Assert.Equal("Cherry", list.SelectedText);

                list.MatchEntry = MatchEntryEnum.Standard;
                TypeKeys(list, "a");
                Assert.Equal("Apple", list.SelectedText);
                TypeKeys(list, "a");                 // the same key again steps to the next match
                Assert.Equal("Apricot", list.SelectedText);
                TypeKeys(list, "a");                 // and wraps round
                Assert.Equal("Apple", list.SelectedText);

                list.MatchEntry = MatchEntryEnum.Extended;
                TypeKeys(list, "ch");                // keys typed in quick succession make one prefix
                Assert.Equal("Cherry", list.SelectedText);
                TypeKeys(list, "z");                 // no match: the row stays
                Assert.Equal("Cherry", list.SelectedText);
            }
        }

        [Fact]
        public void SortingAColumnReordersTheBoundRows()
        {
            using (var form = new Form())
            using (var list = BoundList(form))
            {
                int sorted = 0;
                list.AfterSort += (s, e) => sorted++;
                list.Sort("Name", SortDirEnum.ASC);
                Assert.Equal(new[] { "Apple", "Apricot", "Banana", "Cherry" }, Enumerable.Range(0, 4).Select(r => list.GetItemText(r, "Name")));
                ClickRow(list, 2);               // the sorted list keeps its columns: a click still selects
                Assert.Equal("Banana", list.SelectedText);
                list.Sort(2, SortDirEnum.DESC);
                Assert.Equal(new[] { "Apricot", "Cherry", "Banana", "Apple" }, Enumerable.Range(0, 4).Select(r => list.GetItemText(r, "Name")));
                Assert.Equal(2, sorted);
                list.Sort(2, SortDirEnum.None);  // None removes the sort and raises no AfterSort
                Assert.Equal("Cherry", list.GetItemText(0, "Name"));
                Assert.Equal(2, sorted);
            }
        }

        [Fact]
        public void SortingByColumnNameWithNoneRemovesTheSort()
        {
            using (var form = new Form())
            using (var list = BoundList(form))
            {
                list.Sort("Name", SortDirEnum.ASC);
                Assert.Equal("Apple", list.GetItemText(0, "Name"));
                list.Sort("Name", SortDirEnum.None);
                Assert.Equal("Cherry", list.GetItemText(0, "Name"));
            }
        }

        [Fact]
        public void FindStringIgnoresCaseAndFindsNothingInAnUnknownFieldOrPastTheEnd()
        {
            using (var form = new Form())
            using (var list = BoundList(form))
            {
                Assert.Equal(1, list.FindString("AP"));
                Assert.Equal(3, list.FindString("ap", 2));
                Assert.Equal(-1, list.FindStringExact("Ap"));
                Assert.Equal(2, list.FindStringExact("banana"));
                Assert.Equal(-1, list.FindString("ap", 0, "NoSuchField"));
                Assert.Equal(-1, list.FindString("ap", 4));
            }
        }

        [Fact]
        public void ABoundColumnsValueItemsTranslateItsStoredValues()
        {
            using (var form = new Form())
            using (var list = BoundList(form))
            {
                ValueItems vis = list.Columns["Id"].ValueItems;
                vis.Values.Add(new ValueItem("1", "one"));
                vis.Values.Add(new ValueItem("2", "two"));
                MethodInfo text = typeof(C1List).GetMethod("GetTranslateDisplayText", BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { typeof(int), typeof(string) }, null);
                Assert.Equal("1", text.Invoke(list, new object[] { 0, "Id" }));
                vis.Translate = true;
                Assert.Equal("one", text.Invoke(list, new object[] { 0, "Id" }));
                Assert.Equal("3", text.Invoke(list, new object[] { 2, "Id" }));   // no item: the value itself
            }
        }

        [Fact]
        public void ValueItemsTranslateStoredValuesToDisplayValuesAndBack()
        {
            var col = new C1DataColumn();
            ValueItems vis = col.ValueItems;
            vis.Values.Add(new ValueItem("1", "One"));
            vis.Values.Add(new ValueItem("2", "Two"));

            // without Translate the stored value is shown
            Assert.Equal("1", Call(vis, "getDisplayValue", "1"));
            vis.Translate = true;
            Assert.Equal("Two", Call(vis, "getDisplayValue", "2"));
            // a value no item holds is shown as it is, unless a default item stands for it
            Assert.Equal("3", Call(vis, "getDisplayValue", "3"));
            vis.DefaultItem = 0;
            Assert.Equal("One", Call(vis, "getDisplayValue", "3"));
            // the display text typed in goes back to the stored value
            Assert.Equal("2", Call(vis, "getValue", "Two"));
            Assert.Equal("Other", Call(vis, "getValue", "Other"));
        }

        private static Style Matched(Style style, SellaRexFlag status, string text)
        {
            MethodInfo m = typeof(Style).GetMethod("match", BindingFlags.Instance | BindingFlags.NonPublic, null,
                new[] { typeof(Style).MakeByRefType(), typeof(SellaRexFlag), typeof(string) }, null);
            object[] args = { null, status, text };
            return (bool)m.Invoke(style, args) ? (Style)args[0] : null;
        }

        [Fact]
        public void CellStyleConditionsPickAStyleByCellStatusAndTextPattern()
        {
            var style = new Style();
            var startsWithA = new Style { BackColor = System.Drawing.Color.Red };
            var selected = new Style { BackColor = System.Drawing.Color.Blue };
            Call(style, "addRegexCondition", SellaRexFlag.NormalCell, "^A", startsWithA);
            Call(style, "addStatusCondition", SellaRexFlag.SelectedRow, selected);

            Assert.Same(startsWithA, Matched(style, SellaRexFlag.NormalCell, "Apple"));
            Assert.Null(Matched(style, SellaRexFlag.NormalCell, "Banana"));
            Assert.Null(Matched(style, SellaRexFlag.NormalCell, ""));
            // a selected cell takes the selected-row condition, whatever its text
            Assert.Same(selected, Matched(style, SellaRexFlag.SelectedRow, "Banana"));
            Assert.Same(selected, Matched(style, SellaRexFlag.SelectedRow | SellaRexFlag.CurrentCell, "Apple"));

            // a pattern condition is removed by its status and pattern (case aside); others stay
            Assert.True((bool)Call(style, "clearRegexCondition", SellaRexFlag.NormalCell, "^a"));
            Assert.Null(Matched(style, SellaRexFlag.NormalCell, "Apple"));
            Assert.True((bool)Call(style, "clearStatusCondition", SellaRexFlag.SelectedRow));
            Assert.Null(Matched(style, SellaRexFlag.SelectedRow, "Banana"));
            Assert.False((bool)Call(style, "clearStatusCondition", SellaRexFlag.SelectedRow));
        }

        [Fact]
        public void CellConditionsOfAParentStyleMatchBehindTheChildsOwn()
        {
            using (var form = new Form())
            using (var list = BoundList(form))
            {
                var a = new Style { BackColor = System.Drawing.Color.Red };
                var b = new Style { BackColor = System.Drawing.Color.Blue };
                Call(list.Styles["Normal"], "addRegexCondition", SellaRexFlag.NormalCell, "^A", a);
                Call(list.EvenRowStyle, "addRegexCondition", SellaRexFlag.NormalCell, "^B", b);
                Assert.Same(b, Matched(list.EvenRowStyle, SellaRexFlag.NormalCell, "Banana"));
                Assert.Same(a, Matched(list.EvenRowStyle, SellaRexFlag.NormalCell, "Apple"));
            }
        }

        [Fact]
        public void NumberFormatFormatsByNameOrPatternAndMarksValuesThatDoNotConvert()
        {
            Type nf = typeof(C1List).Assembly.GetType("C1.Win.C1List.Util.NumberFormat");
            MethodInfo doFormat = nf.GetMethod("DoFormat", BindingFlags.Static | BindingFlags.NonPublic);
            Func<object, string, string> format = (v, f) => (string)doFormat.Invoke(null, new object[] { v, f });

            Assert.Equal("Yes", format(true, "Yes/No"));
            Assert.Equal("Off", format(false, "On/Off"));
            Assert.Equal(1.5.ToString("f"), format(1.5, "Fixed"));
            // a pattern that is no format name goes through String.Format
            Assert.Equal(3.14159.ToString("0.0"), format(3.14159, "0.0"));
            // null, DBNull and empty text show as nothing; text under a number format as ???
            Assert.Equal("", format(DBNull.Value, "Fixed"));
            Assert.Equal("???", format("abc", "Currency"));
        }

        [Fact]
        public void PrintEnginePresenceFlagsKeepBitsOnBothSidesOfTheSixtyFourBitSplit()
        {
            // the print engine's 128-bit flags that its property store tests before it scans its keys
            Type bv = typeof(C1List).Assembly.GetType("C1.FenleVelClient.BitVector128");
            object flags = Activator.CreateInstance(bv);
            Action<int, bool> set = (bit, on) => bv.GetMethod("SetBit").Invoke(flags, new object[] { bit, on });
            Func<int, bool> isSet = bit => (bool)bv.GetMethod("IsBitSet").Invoke(flags, new object[] { bit });
            Func<bool> any = () => (bool)bv.GetMethod("ShouldSerialize", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(flags, null);

            Assert.False(any());
            set(3, true);
            set(70, true);
            Assert.True(isSet(3));
            Assert.True(isSet(70));
            Assert.False(isSet(6));
            Assert.False(isSet(67));
            set(70, false);
            Assert.False(isSet(70));
            Assert.True(isSet(3));
            set(3, false);
            Assert.False(any());
        }
    
        // the print engine's object model (internal): a document, a table and its cells, as the list's print builder makes them
        private static readonly Assembly Engine = typeof(C1List).Assembly;

        private static object EngineProp(object o, string name)
        {
            return o.GetType().GetProperty(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(o, null);
        }

        private static object Cell(object table, int row, int col)
        {
            object cells = EngineProp(table, "Cells");
            return cells.GetType().GetProperty("Item", new[] { typeof(int), typeof(int) }).GetValue(cells, new object[] { row, col });
        }

        private static object TableOf(object doc, System.Data.DataTable data)
        {
            object table = Activator.CreateInstance(Engine.GetType("C1.FenleVelClient.RenderTable"), doc);
            for (int r = 0; r < data.Rows.Count; r++)
                for (int c = 0; c < data.Columns.Count; c++)
                    Cell(table, r, c).GetType().GetProperty("Text").SetValue(Cell(table, r, c), Convert.ToString(data.Rows[r][c]), null);
            return table;
        }

        [Fact]
        public void PrintDocumentWithATableOfADataTableSavesAsXml()
        {
            var data = new System.Data.DataTable();
            data.Columns.Add("Id", typeof(int));
            data.Columns.Add("Name", typeof(string));
            data.Rows.Add(1, "Apple");
            data.Rows.Add(2, "Banana");

            Type docType = Engine.GetType("C1.FenleVelClient.C1PrintDocument");
            object doc = Activator.CreateInstance(docType, true);
            object table = TableOf(doc, data);
            object children = EngineProp(EngineProp(doc, "Body"), "Children");
            children.GetType().GetMethod("Add", new[] { Engine.GetType("C1.FenleVelClient.RenderObject") }).Invoke(children, new[] { table });

            Type format = Engine.GetType("C1.FenleVelClient.BeldaTorFormatEnum");
            var stream = new System.IO.MemoryStream();
            docType.GetMethod("Save", new[] { typeof(System.IO.Stream), format }).Invoke(doc, new object[] { stream, Enum.Parse(format, "C1d") });

            var xml = System.Xml.Linq.XDocument.Parse(System.Text.Encoding.UTF8.GetString(stream.ToArray()).TrimStart('\uFEFF'));
            var cells = xml.Descendants("TableCell").Select(e => e.Attribute("RowNo").Value + "," + e.Attribute("ColNo").Value).ToArray();
            Assert.Equal(new[] { "0,0", "0,1", "1,0", "1,1" }, cells);
            var texts = xml.Descendants("RenderTable").Single().Element("Children").Elements("RenderText").Select(e => e.Attribute("Text").Value).ToArray();
            Assert.Equal(new[] { "1", "Apple", "2", "Banana" }, texts);

            // the native (binary) format holds the same texts, in the same order
            var binary = new System.IO.MemoryStream();
            docType.GetMethod("Save", new[] { typeof(System.IO.Stream), format }).Invoke(doc, new object[] { binary, Enum.Parse(format, "C1db") });
            byte[] bytes = binary.ToArray();
            Func<string, int> find = text =>
            {
                byte[] t = System.Text.Encoding.Unicode.GetBytes(text);
                for (int i = 0; i + t.Length <= bytes.Length; i++)
                    if (bytes.Skip(i).Take(t.Length).SequenceEqual(t)) return i;
                return -1;
            };
            int apple = find("Apple"), banana = find("Banana");
            Assert.True(apple >= 0 && banana > apple);
        }

        // The native (C1db) serializer makes an object from a type name it reads only for a type of the document model:
        // a type the writer names in full (a page number tag: no alias, an internal constructor) is made, a type that
        // no document names is refused.
        [Fact]
        public void NativeSerializerMakesOnlyTheDocumentModelsTypesByName()
        {
            Type format = Engine.GetType("C1.FenleVelClient.BeldaTorFormatEnum");
            object serializer = Engine.GetType("C1.FenleVelClient.C1PrintDocument").GetMethod("CreateSerializerStatic", BindingFlags.Static | BindingFlags.NonPublic)
                .Invoke(null, new object[] { Enum.Parse(format, "C1db"), new object[0] });
            Func<Type, object> create = type => serializer.GetType().GetMethod("CreateObject", new[] { typeof(string), typeof(int) }).Invoke(serializer,
                new object[] { serializer.GetType().GetMethod("GetTypeName", new[] { typeof(Type) }).Invoke(serializer, new object[] { type }), 0 });

            Type pageNo = Engine.GetType("C1.FenleVelClient.TagPageNo");
            Assert.IsType(pageNo, create(pageNo));
            var e = Assert.Throws<TargetInvocationException>(() => create(typeof(System.Text.StringBuilder)));
            Assert.Equal("Can not find type [System.Text.StringBuilder].", e.InnerException.Message);
        }

        [Fact]
        public void DeletingATableRowRemovesItsCellsShrinksSpansAndMovesLaterRowsUp()
        {
            object doc = Activator.CreateInstance(Engine.GetType("C1.FenleVelClient.C1PrintDocument"), true);
            var data = new System.Data.DataTable();
            data.Columns.Add("A");
            data.Columns.Add("B");
            data.Rows.Add("a0", "b0");
            data.Rows.Add("a1", "b1");
            data.Rows.Add("a2", "b2");
            object table = TableOf(doc, data);
            object spanning = Cell(table, 0, 1);
            spanning.GetType().GetProperty("SpanRows").SetValue(spanning, 2, null);   // b0 over rows 0 and 1

            object rows = EngineProp(table, "Rows");
            rows.GetType().GetMethod("Delete", new[] { typeof(int), typeof(int) }).Invoke(rows, new object[] { 1, 1 });

            Assert.Equal(2, (int)EngineProp(rows, "Count"));
            Assert.Equal("a2", EngineProp(Cell(table, 1, 0), "Text"));
            Assert.Equal(1, (int)EngineProp(spanning, "SpanRows"));
            Assert.Equal(1, (int)EngineProp(Cell(table, 1, 0), "Row"));
        }
            [Fact]
        public void CellBorderPaintsOnlyItsMarginsAndAnOversizedOneFillsTheCell()
        {
            Type border = typeof(C1List).Assembly.GetType("C1.Win.C1List.Styles.Borders.BorderBase");
            object thin = Activator.CreateInstance(border, System.Drawing.Color.Red, 2);
            object thick = Activator.CreateInstance(border, System.Drawing.Color.Red, 30);
            var cell = new System.Drawing.Rectangle(0, 0, 10, 10);
            Assert.Equal(new System.Drawing.Rectangle(2, 2, 6, 6), border.GetMethod("InsetRectangle").Invoke(thin, new object[] { cell }));
            using (var bmp = new System.Drawing.Bitmap(10, 10))
            {
                using (var g = System.Drawing.Graphics.FromImage(bmp))
                    border.GetMethod("Paint").Invoke(thin, new object[] { g, cell });
                Assert.Equal(System.Drawing.Color.Red.ToArgb(), bmp.GetPixel(1, 5).ToArgb());
                Assert.Equal(System.Drawing.Color.Red.ToArgb(), bmp.GetPixel(8, 8).ToArgb());
                Assert.Equal(0, bmp.GetPixel(5, 5).A);
                using (var g = System.Drawing.Graphics.FromImage(bmp))
                    border.GetMethod("Paint").Invoke(thick, new object[] { g, cell });
                Assert.Equal(System.Drawing.Color.Red.ToArgb(), bmp.GetPixel(5, 5).ToArgb());
            }
        }

        [Fact]
        public void FilterLeavesOutTextThatIsNoValueOfItsColumnAndReadsDatesInTheUsersCulture()
        {
            var t = new System.Data.DataTable("Days");
            t.Columns.Add("Id", typeof(int));
            t.Columns.Add("Day", typeof(DateTime));
            t.Rows.Add(1, new DateTime(2024, 1, 2));
            t.Rows.Add(2, new DateTime(2024, 2, 1));
            var culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            using (var form = new Form())
            using (var list = BoundList(form, t))
            {
                PropertyInfo text = typeof(C1DataColumn).GetProperty("FilterText", BindingFlags.Instance | BindingFlags.NonPublic);
                Action<string, string> filter = (id, day) =>
                {
                    text.SetValue(list.Columns["Id"], id);
                    text.SetValue(list.Columns["Day"], day);
                    Call(list.Splits[0], "OnFilterChanged");
                };
                try
                {
                    System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
                    filter("abc", "");              // no number: no term
                    Assert.Equal(2, list.ListCount);
                    filter("", "02.01.2024");        // day first, as the user's culture writes it
                    Assert.Equal(1, list.ListCount);
                    Assert.Equal("1", list.GetItemText(0, "Id"));
                    filter("2", "no date");          // the term left out takes its AND along
                    Assert.Equal(1, list.ListCount);
                    Assert.Equal("2", list.GetItemText(0, "Id"));
                }
                finally { System.Threading.Thread.CurrentThread.CurrentCulture = culture; }
            }
        }

        [Fact]
        public void TranslatedValueItemsPaintADisplayValueThatIsANumber()
        {
            using (var form = new Form())
            using (var list = BoundList(form))
            using (var bmp = new System.Drawing.Bitmap(300, 200))
            {
                ValueItems vis = list.Columns["Id"].ValueItems;
                vis.Values.Add(new ValueItem("1", 100));
                vis.Translate = true;
                list.DrawToBitmap(bmp, new System.Drawing.Rectangle(0, 0, 300, 200));
            }
        }

        [Fact]
        public void BorderWidthsAndColourSetOnAStyleLeaveItsParentStylesBorderAlone()
        {
            using (var form = new Form())
            using (var list = BoundList(form))
            {
                Style normal = list.Styles["Normal"];
                normal.Borders.BorderType = BorderTypeEnum.Flat;
                list.EvenRowStyle.Borders.Left = 5;
                list.EvenRowStyle.Borders.Color = System.Drawing.Color.Red;
                Assert.Equal(5, list.EvenRowStyle.Borders.Left);
                Assert.Equal(System.Drawing.Color.Red.ToArgb(), list.EvenRowStyle.Borders.Color.ToArgb());
                Assert.NotEqual(5, normal.Borders.Left);
                Assert.NotEqual(System.Drawing.Color.Red.ToArgb(), normal.Borders.Color.ToArgb());
            }
        }

        [Fact]
        public void AStyleRemovedByIndexIsGoneByNameAndItsNameCanBeTakenAgain()
        {
            using (var form = new Form())
            using (var list = BoundList(form))
            {
                // as the style editor adds a custom style: a copy of another, named, then added
                Func<Style> custom = () =>
                {
                    var s = (Style)Activator.CreateInstance(typeof(Style), BindingFlags.Instance | BindingFlags.NonPublic, null, new object[] { list.Styles["Normal"] }, null);
                    s.Name = "Mine";
                    list.Styles.Add(s);
                    return s;
                };
                list.Styles.RemoveAt(list.Styles.IndexOf(custom()));
                Assert.Null(list.Styles["Mine"]);
                Style again = custom();
                Assert.Same(again, list.Styles["Mine"]);
            }
        }

            [Fact]
        public void PreviewFormIsMadeByClassNameOnlyForAPrintForm()
        {
            MethodInfo create = typeof(PrintForm).GetMethod("CreateInstanceOfPreviewForm", BindingFlags.Static | BindingFlags.NonPublic);
            using (var owner = new Form())
            {
                // the default form takes its caption from the list's PreviewInfo (which NewList leaves unmade)
                C1List list = NewList(owner);
                typeof(C1List).GetField("m_previewSettings", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(list, Activator.CreateInstance(typeof(PrintPreviewWinSettings), true));
                list.PreviewInfo.Caption = "Fruit preview";
                using (var form = (PrintForm)create.Invoke(null, new object[] { "", list }))
                {
                    Assert.Equal(typeof(PrintForm), form.GetType());
                    Assert.Equal("Fruit preview", form.Text);
                }
            }
            var e = Assert.Throws<TargetInvocationException>(() => create.Invoke(null, new object[] { "System.Windows.Forms.Form", null }));
            Assert.Contains("must inherit from C1.Win.C1List.PrintForm", e.InnerException.Message);
            e = Assert.Throws<TargetInvocationException>(() => create.Invoke(null, new object[] { "No.Such.PreviewForm", null }));
            Assert.Contains("Could not find preview form type", e.InnerException.Message);
        }

        private static readonly object exported = new object();
        private static object exportedTo;
        private static void SetExportDoc(object exporter) { exportedTo = exporter; }

        [Fact]
        public void PrintOptionsDialogChoosesTheActionItWasOpenedForAndBuildsTheExportDocumentFirst()
        {
            using (var dlg = new PrintOptionsForm())
            {
                // the settings PrintInfo hands in come back as the combo boxes hold them
                dlg.RowHeight = PrintInfo.RowHeightEnum.StretchToMax;
                dlg.PageBreaks = PrintInfo.PageBreaksEnum.OnSplit;
                Func<string, object> field = name => typeof(PrintOptionsForm).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(dlg);
                Assert.Equal(2, ((ComboBox)field("m_cmbHorzPageBreak")).SelectedIndex);
                Assert.True(((NumericUpDown)field("m_numMaxRowHeight")).Enabled);

                // opened for an export: OK builds the document into the exporter, then chooses Export
                dlg.Action = PrintInfo.ActionFlags.Preview | PrintInfo.ActionFlags.Print;
                dlg.ActionMask = PrintInfo.ActionFlags.Export;
                dlg.Exporter = exported;
                dlg.OutputFileName = "list.pdf";
                PropertyInfo set = typeof(PrintOptionsForm).GetProperty("SetExportDocument", BindingFlags.Instance | BindingFlags.NonPublic);
                set.SetValue(dlg, Delegate.CreateDelegate(set.PropertyType, typeof(C1ListTests).GetMethod("SetExportDoc", BindingFlags.Static | BindingFlags.NonPublic)), null);
                Call(dlg, "OnOkClick", dlg, EventArgs.Empty);
                Assert.Equal(PrintInfo.ActionFlags.Export, dlg.Action);
                Assert.Equal(DialogResult.OK, dlg.DialogResult);
                Assert.Same(exported, exportedTo);
            }
            using (var dlg = new PrintOptionsForm())
            {
                dlg.ActionMask = PrintInfo.ActionFlags.Print;
                Call(dlg, "OnOkClick", dlg, EventArgs.Empty);
                Assert.Equal(PrintInfo.ActionFlags.Print, dlg.Action);
            }
        }

        [Fact]
        public void OwnerDrawnPageHeaderPutsItsTextWithTheEnginesPageTagsIntoTheDocument()
        {
            object doc = Activator.CreateInstance(Engine.GetType("C1.FenleVelClient.C1PrintDocument"), true);
            var odp = (C1OwnerDrawPrint)Activator.CreateInstance(typeof(C1OwnerDrawPrint), BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { doc }, null);
            Call(odp, "StartDrawing");
            using (var font = new System.Drawing.Font(System.Drawing.FontFamily.GenericSansSerif, 10))
                odp.RenderDirectText("1in", 0, "Page \\p of \\P", "3in", font, System.Drawing.Color.Navy, AlignHorzEnum.Center);

            object root = Call(odp, "GetRootObject");
            object text = ((System.Collections.IEnumerable)EngineProp(root, "Children")).Cast<object>().Single();
            string open = (string)EngineProp(doc, "TagOpenParen"), close = (string)EngineProp(doc, "TagCloseParen");
            Assert.Equal("Page " + open + "PageNo" + close + " of " + open + "PageCount" + close, EngineProp(text, "Text"));
            Assert.Equal("Center", EngineProp(EngineProp(text, "Style"), "TextAlignHorz").ToString());
        }

        [Fact]
        public void ExportToDelimitedFileReplacesAnEarlierExport()
        {
            string file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "list137_" + Guid.NewGuid().ToString("N") + ".txt");
            try
            {
                using (var form = new Form())
                {
                    C1List list = BoundList(form);
                    list.ExportToDelimitedFile(file, RowSelectorEnum.AllRows, ",");
                    list.ExportToDelimitedFile(file, RowSelectorEnum.AllRows, ",");
                }
                Assert.Equal(4, System.IO.File.ReadAllLines(file).Length);
            }
            finally { System.IO.File.Delete(file); }
        }

        [Fact]
        public void OwnerDrawnImagePutsThePictureIntoTheDocument()
        {
            object doc = Activator.CreateInstance(Engine.GetType("C1.FenleVelClient.C1PrintDocument"), true);
            var odp = (C1OwnerDrawPrint)Activator.CreateInstance(typeof(C1OwnerDrawPrint), BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { doc }, null);
            Call(odp, "StartDrawing");
            using (var bmp = new System.Drawing.Bitmap(12, 7))
            {
                odp.RenderDirectImage("1in", 0, bmp, "2in", "1in", BackgroundPictureDrawModeEnum.Stretch);
                object image = ((System.Collections.IEnumerable)EngineProp(Call(odp, "GetRootObject"), "Children")).Cast<object>().Single();
                var printed = Assert.IsAssignableFrom<System.Drawing.Image>(EngineProp(image, "Image"));
                Assert.Equal(bmp.Size, printed.Size);
            }
        }

        [Fact]
        public void PrintProgressWindowReportsACancel()
        {
            Type progress = typeof(C1List).Assembly.GetType("C1.Win.C1List.C1PrintProgress");
            using (var p = (Form)Activator.CreateInstance(progress))
            {
                p.Show();   // as PrintInfo shows it while the document is built
                progress.GetProperty("TxtPrinting").SetValue(p, "Processing row 1 of 2", null);
                Assert.False((bool)progress.GetProperty("CancelClicked").GetValue(p, null));
                ((Button)p.CancelButton).PerformClick();
                Assert.True((bool)progress.GetProperty("CancelClicked").GetValue(p, null));
                Assert.False(((Button)p.CancelButton).Enabled);
            }
        }

        // The list's export reaches the report engine (C1.TalleRen.4 with C1.Win.TalleRen.4 beside it, which its
        // ReflectedPreview loads by name as a pair of one version): the providers offered are those that take the
        // engine's document, which the list makes with the evaluation constructor; for the list, no signed product
        // assembly, the licence check leaves it an evaluation document that carries the nag watermark.
        [Fact]
        public void ExportFindsTheEnginesProvidersOverAnEvaluationDocument()
        {
            Type preview = typeof(C1List).Assembly.GetType("C1.Win.C1List.ReflectedPreview");
            MethodInfo providersOf = typeof(PrintInfo).GetMethod("GetExportProviders", BindingFlags.Static | BindingFlags.NonPublic);
            var providers = (System.Collections.IList)providersOf.Invoke(null, new object[] { "c1d" });
            Assert.True((bool)preview.GetProperty("Loaded").GetValue(null, null));
            Assert.Equal("C1dExportProvider", Assert.Single(providers.Cast<object>()).GetType().Name);
            Assert.Empty((System.Collections.IList)providersOf.Invoke(null, new object[] { "xyz" }));

            object doc = preview.GetMethod("CreatePrintDoc", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, null);
            Assert.True(Assert.IsType<C1.FenleVel.C1PrintDocument>(doc)._addNagWatermark);
        }

        // the combo's base container, made bare (no edit part, no list), as a derived control starts
        [Fact]
        public void ComboContainerWithoutAnEditPartTakesALeftClick()
        {
            using (var form = new Form())
            using (var box = new ComboBoxContainer())
            {
                form.Controls.Add(box);
                form.Show();
                Call(box, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0));
            }
        }

        [Fact]
        public void ComboContainerToolTipClearedToEmptyLeavesNoTextOnTheControl()
        {
            using (var form = new Form())
            using (var box = new ComboBoxContainer())
            {
                form.Controls.Add(box);
                box.ToolTip = "Pick a fruit";
                var tip = (ToolTip)typeof(ComboBoxContainer).GetField("_ttip", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(box);
                Assert.Equal("Pick a fruit", tip.GetToolTip(box));
                box.ToolTip = "";
                Assert.Equal("", tip.GetToolTip(box));
            }
        }

        // print engine outlines, render objects, rich text and the shared measurement graphics
        [Fact]
        public void ChildOfAnOutlineNodeOutsideAnyDocumentHasNoDocument()
        {
            Type node = Engine.GetType("C1.FenleVelClient.OutlineNode");
            object top = Activator.CreateInstance(node, "Top"), child = Activator.CreateInstance(node, "Child");
            object children = EngineProp(top, "Children");
            children.GetType().GetMethod("Add", new[] { node }).Invoke(children, new[] { child });
            Assert.Null(EngineProp(child, "Document"));
        }

        [Fact]
        public void ACloneKeepsItsBordersSplitModes()
        {
            object ro = Activator.CreateInstance(Engine.GetType("C1.FenleVelClient.RenderEmpty"));
            Type mode = Engine.GetType("C1.FenleVelClient.BordersSplitMode");
            ro.GetType().GetProperty("BordersSplitVertMode").SetValue(ro, Enum.Parse(mode, "Round"), null);
            ro.GetType().GetProperty("BordersSplitHorzMode").SetValue(ro, Enum.Parse(mode, "Square"), null);
            object copy = ro.GetType().GetMethod("Clone", Type.EmptyTypes).Invoke(ro, null);
            Assert.Equal("Round", EngineProp(copy, "BordersSplitVertMode").ToString());
            Assert.Equal("Square", EngineProp(copy, "BordersSplitHorzMode").ToString());
        }

        [Fact]
        public void AChildReplacedByAnotherOfTheSameNameIsFoundByThatName()
        {
            Type empty = Engine.GetType("C1.FenleVelClient.RenderEmpty");
            object parent = Activator.CreateInstance(empty), first = Activator.CreateInstance(empty), second = Activator.CreateInstance(empty);
            object children = EngineProp(parent, "Children");
            children.GetType().GetMethod("Add", new[] { Engine.GetType("C1.FenleVelClient.RenderObject") }).Invoke(children, new[] { first });
            empty.GetProperty("Name").SetValue(first, "Logo", null);
            empty.GetProperty("Name").SetValue(second, "Logo", null);
            children.GetType().GetProperty("Item", new[] { typeof(int) }).SetValue(children, second, new object[] { 0 });
            Assert.Same(second, children.GetType().GetProperty("Item", new[] { typeof(string) }).GetValue(children, new object[] { "Logo" }));
        }

        [Fact]
        public void CloningTheMeasurementGraphicsLeavesTheSharedOneUsable()
        {
            Type docType = Engine.GetType("C1.FenleVelClient.C1PrintDocument");
            var shared = (System.Drawing.Graphics)docType.GetProperty("MeasurementGraphics").GetValue(null, null);
            using ((IDisposable)docType.GetMethod("CloneMeasurementGraphics", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, null)) { }
            using (var font = new System.Drawing.Font(System.Drawing.FontFamily.GenericSansSerif, 10))
                Assert.True(shared.MeasureString("Total", font).Width > 0);
        }

        [Fact]
        public void RichTextLoadedFromAPlainTextFileIsStoredAsRtf()
        {
            object rt = Activator.CreateInstance(Engine.GetType("C1.FenleVelClient.RenderRichText"));
            string path = System.IO.Path.GetTempFileName();
            System.IO.File.WriteAllText(path, "Plain text");
            rt.GetType().GetMethod("Load", new[] { typeof(string), typeof(RichTextBoxStreamType) }).Invoke(rt, new object[] { path, RichTextBoxStreamType.PlainText });
            System.IO.File.Delete(path);
            string rtf = (string)EngineProp(rt, "Rtf");
            Assert.StartsWith("{\\rtf", rtf);
            Assert.Contains("Plain text", rtf);
        }

        [Fact]
        public void AChildReplacedByIndexJoinsTheDocument()
        {
            object doc = Activator.CreateInstance(Engine.GetType("C1.FenleVelClient.C1PrintDocument"), true);
            Type empty = Engine.GetType("C1.FenleVelClient.RenderEmpty");
            Type ro = Engine.GetType("C1.FenleVelClient.RenderObject");
            object area = Activator.CreateInstance(empty), first = Activator.CreateInstance(empty), second = Activator.CreateInstance(empty);
            object body = EngineProp(EngineProp(doc, "Body"), "Children");
            body.GetType().GetMethod("Add", new[] { ro }).Invoke(body, new[] { area });
            object children = EngineProp(area, "Children");
            children.GetType().GetMethod("Add", new[] { ro }).Invoke(children, new[] { first });
            Assert.Same(doc, EngineProp(first, "Document"));
            children.GetType().GetProperty("Item", new[] { typeof(int) }).SetValue(children, second, new object[] { 0 });
            Assert.Same(doc, EngineProp(second, "Document"));
        }

        [Fact]
        public void ARunReplacedByIndexBelongsToTheParagraph()
        {
            object para = Activator.CreateInstance(Engine.GetType("C1.FenleVelClient.RenderParagraph"));
            object content = EngineProp(para, "Content");
            object first = content.GetType().GetMethod("AddText", new[] { typeof(string) }).Invoke(content, new object[] { "one" });
            object second = Activator.CreateInstance(Engine.GetType("C1.FenleVelClient.ParagraphText"), "two");
            content.GetType().GetProperty("Item", new[] { typeof(int) }).SetValue(content, second, new object[] { 0 });
            Assert.Same(content, EngineProp(second, "Owner"));
            Assert.Null(EngineProp(first, "Owner"));
        }

        [Fact]
        public void ARowInsertedAtTheEndOfATableIsAppended()
        {
            object doc = Activator.CreateInstance(Engine.GetType("C1.FenleVelClient.C1PrintDocument"), true);
            var data = new System.Data.DataTable();
            data.Columns.Add("A");
            data.Rows.Add("a0");
            data.Rows.Add("a1");
            object table = TableOf(doc, data);
            object rows = EngineProp(table, "Rows");
            rows.GetType().GetMethod("Insert", new[] { typeof(int) }).Invoke(rows, new object[] { 2 });
            Assert.Equal("a1", EngineProp(Cell(table, 1, 0), "Text"));
        }

        [Fact]
        public void AUnitPointShowsItsCoordinatesInBraces()
        {
            object point = Activator.CreateInstance(Engine.GetType("C1.FenleVelClient.UnitPoint"));
            string text = point.ToString();
            Assert.StartsWith("{X=", text);
            Assert.EndsWith("}", text);
        }

        [Fact]
        public void AStoredPathGradientBrushMakesABrushOverItsRectangle()
        {
            var points = new[] { new System.Drawing.PointF(0, 0), new System.Drawing.PointF(40, 0), new System.Drawing.PointF(40, 20), new System.Drawing.PointF(0, 20) };
            using (var path = new System.Drawing.Drawing2D.PathGradientBrush(points))
            {
                path.Blend = new System.Drawing.Drawing2D.Blend(2) { Factors = new[] { 0f, 1f }, Positions = new[] { 0f, 1f } };
                Type c1dBrush = Engine.GetType("C1.FenleVelClient.Serialization.C1DBrush");
                object saved = Activator.CreateInstance(c1dBrush, path), loaded = Activator.CreateInstance(c1dBrush);
                // the attributes that the saved brush holds, read back as loading does (it has no interpolation colours)
                foreach (string name in new[] { "BrushType", "Rectangle", "BlendFactors", "BlendPositions", "Transform", "CenterPoint", "FocusScales", "SurroundColors" })
                {
                    PropertyInfo attribute = c1dBrush.GetProperty(name, BindingFlags.Instance | BindingFlags.NonPublic);
                    attribute.SetValue(loaded, attribute.GetValue(saved, null), null);
                }
                using (var brush = (System.Drawing.Drawing2D.PathGradientBrush)c1dBrush.GetMethod("ToBrush").Invoke(loaded, null))
                    Assert.Equal(new System.Drawing.RectangleF(0, 0, 40, 20), brush.Rectangle);
            }
        }

        [Fact]
        public void ATagTypedAsAListOfAUserTypeFindsThatTypeByItsStoredName()
        {
            Type tagType = Engine.GetType("C1.FenleVelClient.Tag");
            PropertyInfo stored = tagType.GetProperty("SerializeType", BindingFlags.Instance | BindingFlags.NonPublic);
            object tag = Activator.CreateInstance(tagType, "Rows"), loaded = Activator.CreateInstance(tagType, "Rows");
            tagType.GetProperty("Type").SetValue(tag, typeof(System.Collections.Generic.List<C1ListTests>), null);
            stored.SetValue(loaded, stored.GetValue(tag, null), null);
            Assert.Equal(typeof(System.Collections.Generic.List<C1ListTests>), tagType.GetProperty("Type").GetValue(loaded, null));
        }

        [Fact]
        public void BordersAreRoundOnlyWithBothRadiiGiven()
        {
            Type bordersType = Engine.GetType("C1.FenleVelClient.Borders"), unitType = Engine.GetType("C1.FenleVelClient.Unit");
            object borders = Activator.CreateInstance(bordersType);
            Assert.False((bool)bordersType.GetProperty("IsRound").GetValue(borders, null));
            bordersType.GetProperty("RadiusX").SetValue(borders, Activator.CreateInstance(unitType, "2mm"), null);
            bordersType.GetProperty("RadiusY").SetValue(borders, Activator.CreateInstance(unitType, "1mm"), null);
            Assert.True((bool)bordersType.GetProperty("IsRound").GetValue(borders, null));
        }

        [Fact]
        public void ATagSetByIndexIsFoundByItsNameAndTheReplacedOneNoLonger()
        {
            object doc = Activator.CreateInstance(Engine.GetType("C1.FenleVelClient.C1PrintDocument"), true);
            object tags = EngineProp(doc, "Tags");
            Type tagType = Engine.GetType("C1.FenleVelClient.Tag");
            object first = Activator.CreateInstance(tagType, "First"), second = Activator.CreateInstance(tagType, "Second");
            tags.GetType().GetMethod("Add", new[] { tagType }).Invoke(tags, new[] { first });
            PropertyInfo byIndex = tags.GetType().GetProperty("Item", tagType, new[] { typeof(int) });
            byIndex.SetValue(tags, second, new object[] { 0 });
            PropertyInfo byName = tags.GetType().GetProperty("Item", tagType, new[] { typeof(string) });
            Assert.Same(second, byName.GetValue(tags, new object[] { "Second" }));
            Assert.Null(byName.GetValue(tags, new object[] { "First" }));
        }
    }
}
