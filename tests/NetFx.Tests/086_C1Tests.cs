using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Windows.Forms;
using C1.Win.BrateTra;
using CellRange = C1.Win.BrateTra.CellRange;
using Column = C1.Win.BrateTra.Column;
using SellaRex = C1.Win.BrateTra.SellaRex;
using C1.ZenraFen;
using Xunit;

namespace NetFx.Tests.Grid
{
    public class BrateTraTests
    {
        const BindingFlags Private = BindingFlags.Instance | BindingFlags.NonPublic;

        // Runs the constructor on an object whose constructor refuses (the licence check stays in force):
        // the field initializers and the base constructors have run when the check refuses; the test goes on behind it.
        static T BehindLicence<T>(object[] args = null) where T : class
        {
            var o = (T)FormatterServices.GetUninitializedObject(typeof(T));
            var ctor = typeof(T).GetConstructor(BindingFlags.Instance | BindingFlags.Public, null, Type.EmptyTypes, null);
            var e = Assert.Throws<TargetInvocationException>(() => ctor.Invoke(o, null));
            Assert.IsType<LicenseException>(e.InnerException);
            return o;
        }

        // the grid as its constructor makes it once the licence check has passed, on a form
        internal static BrateTra NewGrid(Form form)
        {
            var grid = BehindLicence<BrateTra>();
            typeof(BrateTraBase).GetMethod("InitializeGrid", Private).Invoke(grid, null);
            form.Controls.Add(grid);
            return grid;
        }

        static DataTable Orders()
        {
            var t = new DataTable("Orders");
            t.Columns.Add("Product", typeof(string));
            t.Columns.Add("Qty", typeof(int));
            t.Columns.Add("Price", typeof(decimal));
            t.Rows.Add("Tea", 10, 4m);
            t.Rows.Add("Coffee", 4, 6.5m);
            t.Rows.Add("Cocoa", 7, 3m);
            return t;
        }

        static void Fill(BrateTra grid)
        {
            grid.Rows.Count = 4;
            grid.Cols.Count = 3;
            string[] names = { "Tea", "Coffee", "Cocoa" };
            int[] qty = { 10, 4, 7 };
            grid[0, 1] = "Product";
            grid[0, 2] = "Qty";
            for (int i = 0; i < 3; i++)
            {
                grid[i + 1, 1] = names[i];
                grid[i + 1, 2] = qty[i];
            }
        }

        [Fact]
        public void SortsRowsByAColumn()
        {
            using (var form = new Form())
            using (var grid = NewGrid(form))
            {
                Fill(grid);
                grid.Sort(SortFlags.Ascending, 1);
                Assert.Equal(new object[] { "Cocoa", "Coffee", "Tea" }, new[] { grid[1, 1], grid[2, 1], grid[3, 1] });
                grid.Sort(SortFlags.Descending, 2);
                Assert.Equal(new object[] { 10, 7, 4 }, new[] { grid[1, 2], grid[2, 2], grid[3, 2] });
                Assert.Equal("Product", grid[0, 1]);    // the fixed row stays

                // a bound grid sorts its view
                var t = Orders();
                grid.DataSource = t;
                grid.Sort(SortFlags.Ascending, grid.Cols["Price"].Index);
                Assert.Equal("Cocoa", grid[1, "Product"]);
                Assert.Equal("Coffee", grid[3, "Product"]);
            }
        }

        [Fact]
        public void ABoundGridRemovesTheFixedColumnAsked()
        {
            using (var form = new Form())
            using (var grid = NewGrid(form))
            {
                grid.DataSource = Orders();
                grid.Cols.Fixed = 2;
                Column first = grid.Cols[0];
                Assert.Same(first, grid.Cols.Remove(0));
                Assert.DoesNotContain(first, grid.Cols.Cast<Column>());
                Assert.Equal(1, grid.Cols.Fixed);
                Assert.Equal("Product", grid.Cols[grid.Cols.Fixed].Name);
            }
        }

        [Fact]
        public void EditingTheNewRowLineAddsARowAndANewLine()
        {
            using (var form = new Form())
            using (var grid = NewGrid(form))
            {
                Fill(grid);
                form.Show();
                grid.AllowAddNew = true;
                int added = 0, cancelled = 0;
                grid.AfterAddRow += (s, e) => added++;
                grid.CancelAddRow += (s, e) => cancelled++;
                int count = grid.Rows.Count;
                Assert.True(grid.Rows[count - 1].IsNew);
                grid.StartEditing(count - 1, 1);
                Assert.Equal(new[] { 1, 0 }, new[] { added, cancelled });
                Assert.Equal(count + 1, grid.Rows.Count);
                Assert.False(grid.Rows[count - 1].IsNew);
                Assert.True(grid.Rows[count].IsNew);
            }
        }

        [Fact]
        public void EditsACellThroughItsEditor()
        {
            using (var form = new Form())
            using (var grid = NewGrid(form))
            {
                Fill(grid);
                form.Show();
                int before = 0, after = 0;
                grid.BeforeEdit += (s, e) => before++;
                grid.AfterEdit += (s, e) => after++;
                Assert.True(grid.StartEditing(2, 1));
                Assert.NotNull(grid.Editor);
                grid.Editor.Text = "Green tea";
                Assert.True(grid.FinishEditing());
                Assert.Null(grid.Editor);
                Assert.Equal("Green tea", grid[2, 1]);
                Assert.Equal(1, after);

                // a cancelled edit keeps the value
                Assert.True(grid.StartEditing(3, 1));
                grid.Editor.Text = "x";
                grid.FinishEditing(true);
                Assert.Equal("Cocoa", grid[3, 1]);
                Assert.Equal(1, after);

                // a column with a combo list edits on a drop-down of its items
                grid.Cols[1].ComboList = "Tea|Coffee|Cocoa|Milk";
                Assert.True(grid.StartEditing(1, 1));
                var combo = Assert.IsAssignableFrom<ComboBox>(grid.Editor);
                Assert.Equal(4, combo.Items.Count);
                combo.SelectedIndex = 3;
                Assert.True(grid.FinishEditing());
                Assert.Equal("Milk", grid[1, 1]);

                // a data map shows its names for the stored keys; a name picked in the editor stores its key
                grid.Cols[2].DataMap = new System.Collections.Specialized.ListDictionary { { 10, "ten" }, { 4, "four" }, { 7, "seven" } };
                Assert.Equal("four", grid.GetDataDisplay(2, 2));
                Assert.True(grid.StartEditing(2, 2));
                combo = Assert.IsAssignableFrom<ComboBox>(grid.Editor);
                combo.SelectedIndex = combo.Items.IndexOf("seven");
                Assert.True(grid.FinishEditing());
                Assert.Equal(7, grid[2, 2]);
            }
        }

        [Fact]
        public void StylesCells()
        {
            using (var form = new Form())
            using (var grid = NewGrid(form))
            {
                Fill(grid);
                SellaRex red = grid.Styles.Add("Alert");
                red.BackColor = Color.Red;
                red.Format = "N2";
                grid.SetSellaRex(2, 2, red);
                Assert.Equal(Color.Red, grid.GetSellaRexDisplay(2, 2).BackColor);
                Assert.Equal("4.00", grid.GetDataDisplay(2, 2));
                Assert.NotEqual(Color.Red, grid.GetSellaRexDisplay(1, 2).BackColor);

                // a column's format applies to its cells; the styles round-trip through their text form
                grid.Cols[2].Format = "0.0";
                Assert.Equal("10.0", grid.GetDataDisplay(1, 2));
                string text = grid.Styles.BuildString(false);
                Assert.Contains("Alert", text);
                grid.Styles.Remove("Alert");
                Assert.True(grid.Styles.ParseString(text));
                Assert.Equal(Color.Red, grid.Styles["Alert"].BackColor);
            }
        }

        [Fact]
        public void FiltersRowsByColumnFilters()
        {
            using (var form = new Form())
            using (var grid = NewGrid(form))
            {
                Fill(grid);
                grid.AllowFiltering = true;
                grid.Cols[1].Filter = new ValueFilter { ShowValues = new object[] { "Tea", "Cocoa" } };
                grid.ApplyFilters();
                Assert.Equal(new[] { true, false, true }, new[] { grid.Rows[1].Visible, grid.Rows[2].Visible, grid.Rows[3].Visible });

                // a condition on another column narrows it further; clearing the filters shows every row
                var cf = new ConditionFilter();
                cf.Condition1.Operator = ConditionOperator.GreaterThan;
                cf.Condition1.Parameter = 8;
                grid.Cols[2].Filter = cf;
                grid.ApplyFilters();
                Assert.Equal(new[] { true, false, false }, new[] { grid.Rows[1].Visible, grid.Rows[2].Visible, grid.Rows[3].Visible });
                grid.ClearFilter();
                Assert.True(grid.Rows[2].Visible && grid.Rows[3].Visible);
            }
        }

        [Fact]
        public void FiltersADateColumnThroughTheConditionEditorsCalendar()
        {
            using (var form = new Form())
            using (var grid = NewGrid(form))
            {
                grid.Rows.Count = 4;
                grid.Cols.Count = 2;
                grid.Cols[1].DataType = typeof(DateTime);
                grid[1, 1] = new DateTime(2024, 1, 5);
                grid[2, 1] = new DateTime(2024, 3, 1);
                grid[3, 1] = new DateTime(2024, 6, 9);
                grid.AllowFiltering = true;

                var filter = new ConditionFilter();
                filter.Condition1.Operator = ConditionOperator.GreaterThan;
                filter.Condition1.Parameter = new DateTime(2024, 2, 1, 15, 30, 0);
                var editor = new ConditionFilterEditor();
                IC1ColumnFilterEditor ed = editor;
                ed.Initialize(grid, 1, filter);

                // a date column's operand is edited on 087's date picker, which keeps the calendar date only
                var picker = editor.Controls[0].Controls.OfType<global::DateTimeValueEditor>().First();
                Assert.Equal(new DateTime(2024, 2, 1), ((IConditionValueEditor)picker).GetValue());
                ed.ApplyChanges();
                Assert.Equal(new DateTime(2024, 2, 1), filter.Condition1.Parameter);
                grid.Cols[1].Filter = filter;
                grid.ApplyFilters();
                Assert.Equal(new[] { false, true, true }, new[] { grid.Rows[1].Visible, grid.Rows[2].Visible, grid.Rows[3].Visible });

                // an operand kept as text (as a filter definition reads back) is shown as its date
                var fromText = new ConditionFilter();
                fromText.Condition1.Parameter = "2024-03-01";
                var editor2 = new ConditionFilterEditor();
                ((IC1ColumnFilterEditor)editor2).Initialize(grid, 1, fromText);
                var picker2 = editor2.Controls[0].Controls.OfType<global::DateTimeValueEditor>().First();
                Assert.Equal(new DateTime(2024, 3, 1), ((IConditionValueEditor)picker2).GetValue());

                // while its calendar is down the filter form stays open, and closes on deactivation again after
                using (var filterForm = new FilterEditorForm())
                {
                    filterForm.Controls.Add(editor);
                    var dropDown = typeof(DateTimePicker).GetMethod("OnDropDown", Private);
                    var closeUp = typeof(DateTimePicker).GetMethod("OnCloseUp", Private);
                    dropDown.Invoke(picker, new object[] { EventArgs.Empty });
                    Assert.True(filterForm.IsCancelClosing);
                    Assert.True(ed.KeepFormOpen);
                    closeUp.Invoke(picker, new object[] { EventArgs.Empty });
                    Assert.False(filterForm.IsCancelClosing);
                    Assert.False(ed.KeepFormOpen);
                }
            }
        }

        [Fact]
        public void EditingAClonedConditionFilterLeavesTheOriginalAsItIs()
        {
            using (var form = new Form())
            using (var grid = NewGrid(form))
            {
                Fill(grid);
                grid.AllowFiltering = true;
                var cf = new ConditionFilter();
                cf.Condition1.Operator = ConditionOperator.GreaterThan;
                cf.Condition1.Parameter = 8;
                grid.Cols[2].Filter = cf;

                // a copy edited (as in an editor that may be cancelled) keeps its own conditions
                var copy = cf.Clone();
                copy.Condition1.Operator = ConditionOperator.LessThan;
                copy.Condition1.Parameter = 5;
                copy.Condition2.Operator = ConditionOperator.NotEquals;
                copy.Condition2.Parameter = 0;
                Assert.True(copy.Apply(4));
                Assert.False(copy.Apply(10));

                // the grid's filter still shows the rows over 8 alone
                Assert.Equal(ConditionOperator.GreaterThan, cf.Condition1.Operator);
                Assert.Equal(ConditionOperator.None, cf.Condition2.Operator);
                grid.ApplyFilters();
                Assert.Equal(new[] { true, false, false }, new[] { grid.Rows[1].Visible, grid.Rows[2].Visible, grid.Rows[3].Visible });
            }
        }

        // a filter of the program's own, on the base class the grid gives for custom filters
        public class AtLeastFilter : BaseFilter
        {
            public object Minimum;
            public Type DataType = typeof(int);
            public override bool IsActive => Minimum != null;
            public override bool Apply(object value) => !IsActive || Comparer.DefaultInvariant.Compare(value, Minimum) >= 0;
            public override IC1ColumnFilterEditor GetEditor() => null;
            public override void Reset() => Minimum = null;
            public override void WriteXmlDefinition(System.Xml.XmlWriter xw)
            {
                xw.WriteAttributeString("DataType", DataType.FullName);
                xw.WriteAttributeString("Minimum", EncodeXmlValue(Minimum));
            }
            public override void ReadXmlDefinition(System.Xml.XmlReader xr)
            {
                DataType = GetDataType(xr);
                Minimum = DecodeXmlValue(xr.GetAttribute("Minimum"), DataType);
            }
            public object Decode(string text, Type type) => DecodeXmlValue(text, type);
        }

        [Fact]
        public void FiltersRowsByACustomFilterAndKeepsItsDefinition()
        {
            using (var form = new Form())
            using (var grid = NewGrid(form))
            {
                Fill(grid);
                grid.AllowFiltering = true;
                var filter = new AtLeastFilter { Minimum = 7 };
                grid.Cols[2].Filter = filter;
                grid.ApplyFilters();
                Assert.Equal(new[] { true, false, true }, new[] { grid.Rows[1].Visible, grid.Rows[2].Visible, grid.Rows[3].Visible });

                // its definition, written and read through the base class, filters the same on another grid
                var sb = new System.Text.StringBuilder();
                using (var w = System.Xml.XmlWriter.Create(sb, new System.Xml.XmlWriterSettings { OmitXmlDeclaration = true }))
                {
                    w.WriteStartElement("AtLeastFilter");
                    ((IC1ColumnFilter2)filter).WriteXmlDefinition(w);
                    w.WriteEndElement();
                }
                var read = new AtLeastFilter();
                using (var r = System.Xml.XmlReader.Create(new StringReader(sb.ToString())))
                    read.ReadXmlDefinition(r);
                Assert.Equal(7, read.Minimum);

                // the grid's filter definition keeps it: written by its type, made again and read when loaded
                string definition = grid.FilterDefinition;
                Assert.Contains("<AtLeastFilter TypeNamespace=\"NetFx.Tests.Grid\" ColumnIndex=\"1\"", definition);
                grid.FilterDefinition = null;
                Assert.True(grid.Rows[2].Visible);
                grid.FilterDefinition = definition;
                Assert.Equal(7, Assert.IsType<AtLeastFilter>(grid.Cols[2].Filter).Minimum);
                grid.ApplyFilters();
                Assert.False(grid.Rows[2].Visible);
                using (var form2 = new Form())
                using (var grid2 = NewGrid(form2))
                {
                    Fill(grid2);
                    grid2.AllowFiltering = true;
                    grid2.Cols[2].Filter = read;
                    grid2.ApplyFilters();
                    Assert.False(grid2.Rows[2].Visible);
                    Assert.True(grid2.Rows[3].Visible);
                }
            }
        }

        [Fact]
        public void FilterDefinitionSkipsAFilterOfAnUnknownType()
        {
            using (var form = new Form())
            using (var grid = NewGrid(form))
            {
                Fill(grid);
                grid.AllowFiltering = true;
                // the unknown filter is skipped whole; the value filter after it still loads
                grid.FilterDefinition = "<ColumnFilters><NoSuchFilter TypeNamespace=\"Nowhere\" ColumnIndex=\"1\" Minimum=\"7\"><Inner /></NoSuchFilter>"
                    + "<ColumnFilter ColumnIndex=\"0\"><ValueFilter><ShowValues><Value Value=\"Tea\" /></ShowValues></ValueFilter></ColumnFilter></ColumnFilters>";
                grid.ApplyFilters();
                Assert.Equal(new[] { true, false, false }, new[] { grid.Rows[1].Visible, grid.Rows[2].Visible, grid.Rows[3].Visible });
            }
        }

        [Fact]
        public void CustomFilterValuesDecodeByTheirType()
        {
            var f = new AtLeastFilter();
            var de = System.Globalization.CultureInfo.GetCultureInfo("de-DE");
            var old = System.Threading.Thread.CurrentThread.CurrentCulture;
            System.Threading.Thread.CurrentThread.CurrentCulture = de;
            try
            {
                // invariant culture both ways, whatever the thread's culture
                Assert.Equal(1.5m, f.Decode("1.5", typeof(decimal)));
                Assert.Null(f.Decode("", typeof(int?)));
                Assert.Equal(3, f.Decode("3", typeof(int?)));
                Assert.Equal(DayOfWeek.Friday, f.Decode("friday", typeof(DayOfWeek)));
                Assert.Throws<ArgumentException>(() => f.Decode("Someday", typeof(DayOfWeek)));
                // text that does not convert stays text
                Assert.Equal("abc", f.Decode("abc", typeof(int)));
            }
            finally { System.Threading.Thread.CurrentThread.CurrentCulture = old; }
        }

        [Fact]
        public void DrawsHeadersInItsVisualStyle()
        {
            using (var form = new Form())
            using (var grid = NewGrid(form))
            using (var bmp = new Bitmap(100, 40))
            using (var g = Graphics.FromImage(bmp))
            {
                Fill(grid);
                grid.VisualStyle = VisualStyle.Office2010Black;
                var renderer = Assert.IsType<GridRendererOffice2010Black>(grid.GetRenderer());
                var rc = new Rectangle(0, 0, 100, 20);

                // the Office 2010 Black look paints plain column headers with light text on its own background
                var e = new OwnerDrawCellEventArgs(grid, g, 0, 1, grid.Styles.Fixed, rc, "Product", null);
                renderer.OnDrawCell(grid, e, BrateTraRenderer.CellType.ColumnHeader);
                Assert.Equal(Color.FromArgb(226, 226, 226).ToArgb(), e.Style.ForeColor.ToArgb());
                Assert.NotEqual(Color.FromArgb(0, 0, 0, 0).ToArgb(), bmp.GetPixel(50, 5).ToArgb());

                // a header whose own style sets a fore colour keeps it; the Blue look leaves header text alone
                SellaRex red = grid.Styles.Add("RedHeader");
                red.ForeColor = Color.Red;
                grid.SetSellaRex(0, 2, red);
                e = new OwnerDrawCellEventArgs(grid, g, 0, 2, red, rc, "Qty", null);
                renderer.OnDrawCell(grid, e, BrateTraRenderer.CellType.ColumnHeader);
                Assert.Equal(Color.Red.ToArgb(), e.Style.ForeColor.ToArgb());
                grid.VisualStyle = VisualStyle.Office2010Blue;
                Assert.Equal(Color.Empty, grid.GetRenderer().HeaderForeColor);
            }
        }

        [Fact]
        public void GroupsWithSubtotalsAndMergesCells()
        {
            using (var form = new Form())
            using (var grid = NewGrid(form))
            {
                grid.Rows.Count = 5;
                grid.Cols.Count = 3;
                object[,] data = { { "Tea", 10 }, { "Tea", 5 }, { "Coffee", 4 }, { "Coffee", 6 } };
                for (int r = 0; r < 4; r++)
                {
                    grid[r + 1, 1] = data[r, 0];
                    grid[r + 1, 2] = data[r, 1];
                }

                // equal neighbours merge when merging is on
                grid.AllowMerging = AllowMergingEnum.Free;
                grid.Cols[1].AllowMerging = true;
                CellRange rg = grid.GetMergedRange(1, 1, false);
                Assert.Equal(new[] { 1, 2 }, new[] { rg.r1, rg.r2 });
                Assert.True(grid.GetMergedRange(1, 2, false).IsSingleCell);
                grid.AllowMerging = AllowMergingEnum.None;

                // a subtotal row for each group, with the sum of its quantities, as a node of the outline
                grid.Subtotal(AggregateEnum.Sum, 0, 1, 2, "Total {0}");
                Assert.Equal(7, grid.Rows.Count);
                int sums = 0;
                for (int r = 1; r < grid.Rows.Count; r++)
                {
                    if (!grid.Rows[r].IsNode) continue;
                    sums++;
                    double total = Convert.ToDouble(grid[r, 2]);
                    Assert.True(total == 15 || total == 10, "subtotal " + total);
                }
                Assert.Equal(2, sums);
                grid.Subtotal(AggregateEnum.Clear);
                Assert.Equal(5, grid.Rows.Count);

                // aggregates over a range: Tea twice and Coffee twice are two distinct products; the sample spread of 10, 5, 4, 6
                Assert.Equal(2, grid.Aggregate(AggregateEnum.CountDistinct, 1, 1, 4, 1));
                Assert.Equal(6.25, grid.Aggregate(AggregateEnum.Average, 1, 2, 4, 2));
                Assert.Equal(6.916667, grid.Aggregate(AggregateEnum.Var, 1, 2, 4, 2), 5);
            }
        }

        [Fact]
        public void TheSpreadOfEqualValuesIsZero()
        {
            using (var form = new Form())
            using (var grid = NewGrid(form))
            {
                grid.Rows.Count = 3;
                grid.Cols.Count = 2;
                grid[1, 1] = 10000000.1;
                grid[2, 1] = 10000000.1;
                // the sum of squares, kept as a double, rounds below the squared mean: the spread is still 0
                Assert.Equal(0, grid.Aggregate(AggregateEnum.StdPop, 1, 1, 2, 1));
                Assert.Equal(0, grid.Aggregate(AggregateEnum.Std, 1, 1, 2, 1));
            }
        }

        [Fact]
        public void ItsOutlineButtonsCollapseThroughAccessibility()
        {
            using (var form = new Form())
            using (var grid = NewGrid(form))
            {
                grid.Rows.Count = 5;
                grid.Cols.Count = 3;
                object[,] data = { { "Tea", 10 }, { "Tea", 5 }, { "Coffee", 4 }, { "Coffee", 6 } };
                for (int r = 0; r < 4; r++)
                {
                    grid[r + 1, 1] = data[r, 0];
                    grid[r + 1, 2] = data[r, 1];
                }
                grid.Tree.Column = 1;
                grid.Subtotal(AggregateEnum.Sum, 0, 1, 2, "Total {0}");
                form.Show();
                int node = Enumerable.Range(1, grid.Rows.Count - 1).First(r => grid.Rows[r].IsNode);

                // the tree column's cell of a node row holds the outline button; other cells hold none
                AccessibleObject rowAcc = grid.AccessibilityObject.GetChild(node);
                Assert.Equal(0, rowAcc.GetChild(2).GetChildCount());
                AccessibleObject cell = rowAcc.GetChild(1);
                Assert.Equal(1, cell.GetChildCount());
                AccessibleObject button = cell.GetChild(0);
                Assert.Equal(AccessibleRole.OutlineButton, button.Role);
                Assert.Equal("-", button.Value);
                Assert.Equal("Collapse", button.DefaultAction);
                Assert.False(button.Bounds.IsEmpty);

                // its default action collapses the node, hiding the group's rows, and expands it again
                button.DoDefaultAction();
                Assert.True(grid.Rows[node].Node.Collapsed);
                Assert.Equal("+", button.Value);
                Assert.True(button.State.HasFlag(AccessibleStates.Collapsed));
                button.DoDefaultAction();
                Assert.True(grid.Rows[node].Node.Expanded);
            }
        }

        [Fact]
        public void DrawsTheOutlineBarButtonsThroughTheOwnerDrawEvent()
        {
            using (var form = new Form())
            using (var grid = NewGrid(form))
            using (var bmp = new Bitmap(200, 30))
            using (var g = Graphics.FromImage(bmp))
            {
                grid.Rows.Count = 5;
                grid.Cols.Count = 3;
                object[,] data = { { "Tea", 10 }, { "Tea", 5 }, { "Coffee", 4 }, { "Coffee", 6 } };
                for (int r = 0; r < 4; r++)
                {
                    grid[r + 1, 1] = data[r, 0];
                    grid[r + 1, 2] = data[r, 1];
                }
                grid.Tree.Column = 1;
                grid.Tree.Style = TreeStyleFlags.Complete;
                grid.Subtotal(AggregateEnum.Sum, 0, 1, 2, "Total {0}");
                grid.DrawMode = DrawModeEnum.OwnerDraw;

                // one event a button of the outline bar ("1" for the one node level, "*" for all): the first is drawn
                // by the handler through the grid, the second recoloured and renamed, then left to the grid
                var seen = new System.Collections.Generic.List<string>();
                grid.OwnerDrawOutlineButton += (s, e) =>
                {
                    seen.Add(e.Level + ":" + e.Text);
                    Assert.Equal(0, e.Row);
                    Assert.Equal(1, e.Col);
                    if (e.Level == 0)
                    {
                        e.DrawOutlineButton();
                        Assert.True(e.Handled);
                    }
                    else if (e.Level == 1)
                    {
                        e.Style.BackColor = Color.Red;
                        e.Text = "All";
                    }
                };
                var style = grid.ResolveSellaRex(0, 1);
                Color back = grid.Styles.Fixed.BackColor;
                grid.DrawCellBase(g, 0, 1, style, new Rectangle(0, 0, 200, 30), "Product", null, DrawCellFlags.All);
                Assert.Equal(new[] { "0:1", "1:*" }, seen);
                // what the handler changed stays with its button
                Assert.Equal(back, grid.Styles.Fixed.BackColor);

                // a handler that takes the style away and asks for the grid's drawing is refused
                grid.OwnerDrawOutlineButton += (s, e) => { e.Style = null; Assert.Throws<NullReferenceException>(() => e.DrawOutlineButton()); e.Handled = true; };
                grid.DrawCellBase(g, 0, 1, style, new Rectangle(0, 0, 200, 30), "Product", null, DrawCellFlags.All);

                // without owner drawing the grid draws the bar alone
                seen.Clear();
                grid.DrawMode = DrawModeEnum.Normal;
                grid.DrawCellBase(g, 0, 1, style, new Rectangle(0, 0, 200, 30), "Product", null, DrawCellFlags.All);
                Assert.Empty(seen);
            }
        }

        [Fact]
        public void AnOwnerDrawnCellLeavesTheHandlersStyleAsItWas()
        {
            using (var form = new Form())
            using (var grid = NewGrid(form))
            using (var bmp = new Bitmap(100, 20))
            using (var g = Graphics.FromImage(bmp))
            {
                Fill(grid);
                SellaRex mark = grid.Styles.Add("Mark");
                mark.ForeColor = Color.Red;
                Color back = mark.BackColor;
                Assert.NotEqual(back, grid.Styles.Fixed.BackColor);

                // a header drawn with the handler's style takes the header's colours for that cell only
                new OwnerDrawCellEventArgs(grid, g, 0, 1, mark, new Rectangle(0, 0, 100, 20), "Product", null).DrawCell();
                Assert.Equal(back, grid.Styles["Mark"].BackColor);
            }
        }

        [Fact]
        public void SearchesItsCells()
        {
            using (var form = new Form())
            using (var grid = NewGrid(form))
            {
                Fill(grid);
                grid[2, 1] = "Green tea";
                // the search panel's search: rows without the text are hidden, the cells with it drawn in the Search style
                grid.ApplySearch("TEA", true, true, false);
                Assert.Equal(new[] { true, true, false }, new[] { grid.Rows[1].Visible, grid.Rows[2].Visible, grid.Rows[3].Visible });
                Assert.True(grid.IsSearchMatch(2, 1));
                Assert.False(grid.IsSearchMatch(2, 2));
                Assert.Equal(grid.Styles.Search.BackColor, grid.GetSellaRexDisplay(2, 1).BackColor);

                // an empty search shows the rows again
                grid.ApplySearch("", true, true, false);
                Assert.True(grid.Rows[3].Visible);
                Assert.False(grid.IsSearchMatch(2, 1));

                // a SearchApplying handler may cancel a search; SearchApplied reports the one that ran
                var applied = new System.Collections.Generic.List<string>();
                grid.SearchApplied += (s, e) => applied.Add(e.Text + ":" + e.HighlightMode + ":" + e.Filter);
                grid.SearchApplying += (s, e) => e.Cancel = e.Text == "cocoa";
                grid.ApplySearch("cocoa", false, true, false);
                Assert.True(grid.Rows[1].Visible);
                grid.ApplySearch("coffee", false, true, false);
                Assert.False(grid.Rows[1].Visible);
                Assert.Equal(new[] { "coffee:None:True" }, applied);
            }
        }

        [Fact]
        public void SearchEventsReportHighlighting()
        {
            using (var form = new Form())
            using (var grid = NewGrid(form))
            {
                Fill(grid);
                // a handler that still reads the obsolete Highlight sees the highlighting asked for
                var seen = new System.Collections.Generic.List<bool>();
#pragma warning disable CS0618
                grid.SearchApplying += (s, e) => seen.Add(e.Highlight);
                grid.SearchApplied += (s, e) => seen.Add(e.Highlight);
#pragma warning restore CS0618
                grid.ApplySearch("Tea", true, false, false);
                Assert.Equal(new[] { true, true }, seen);
            }
        }

        [Fact]
        public void ScrollsToARow()
        {
            using (var form = new Form { Size = new Size(300, 200) })
            using (var grid = NewGrid(form))
            {
                grid.Dock = DockStyle.Fill;
                grid.Rows.Count = 200;
                form.Show();
                Assert.Equal(1, grid.TopRow);
                grid.TopRow = 50;
                Assert.Equal(50, grid.TopRow);
                grid.ShowCell(150, 1);
                Assert.True(grid.TopRow > 50 && grid.TopRow <= 150 && grid.BottomRow >= 150, grid.TopRow + ".." + grid.BottomRow);
            }
        }

        [Fact]
        public void MovesTheCursorAndStartsEditingFromTheKeyboard()
        {
            using (var form = new Form())
            using (var grid = NewGrid(form))
            {
                Fill(grid);
                form.Show();
                grid.Focus();
                grid.Select(1, 1);
                var keyDown = typeof(Control).GetMethod("OnKeyDown", Private);
                keyDown.Invoke(grid, new object[] { new KeyEventArgs(Keys.Down) });
                keyDown.Invoke(grid, new object[] { new KeyEventArgs(Keys.Right) });
                Assert.Equal(new[] { 2, 2 }, new[] { grid.Row, grid.Col });

                // F2 opens the editor on the cursor cell
                keyDown.Invoke(grid, new object[] { new KeyEventArgs(Keys.F2) });
                Assert.NotNull(grid.Editor);
                grid.FinishEditing(true);
            }
        }

        [Fact]
        public void ValidatesAnEditThroughItsColumnsRules()
        {
            using (var form = new Form())
            using (var grid = NewGrid(form))
            {
                Fill(grid);
                form.Show();
                grid.Cols[1].EditorValidation.Add(new RequiredRule());
                grid.Cols[1].EditorValidation.Add(new StringLengthRule { MaximumLength = 6 });
                int validated = 0;
                grid.ValidateEdit += (s, e) => validated++;   // raised for the edits the rules let through

                // an empty value fails the first rule: the edit stays open and the cell keeps its value
                Assert.True(grid.StartEditing(2, 1));
                grid.Editor.Text = "";
                Assert.False(grid.FinishEditing());
                Assert.NotNull(grid.Editor);
                Assert.Equal("Coffee", grid[2, 1]);
                // too long for the second rule
                grid.Editor.Text = "Espresso";
                Assert.False(grid.FinishEditing());
                // a value that passes both rules is applied
                grid.Editor.Text = "Mocha";
                Assert.True(grid.FinishEditing());
                Assert.Equal("Mocha", grid[2, 1]);
                Assert.Equal(1, validated);
            }
        }

        [Fact]
        public void ValidationRulesCheckRangesAndOtherColumns()
        {
            // the range includes both bounds; text is coerced to the bounds' type and what can't be is out of range
            var range = new RangeRule { Minimum = 1, Maximum = 10 };
            Assert.Equal(EditorValidationFailedReason.None, range.Validate("10"));
            Assert.Equal(EditorValidationFailedReason.None, range.Validate(1));
            Assert.Equal(EditorValidationFailedReason.Range, range.Validate("11"));
            Assert.Equal(EditorValidationFailedReason.Range, range.Validate("many"));
            Assert.Equal(EditorValidationFailedReason.None, new RangeRule { Minimum = 1 }.Validate(50));
            Assert.Equal(EditorValidationFailedReason.None, new RequiredRule { AllowEmptyStrings = true }.Validate(null));

            using (var form = new Form())
            using (var grid = NewGrid(form))
            {
                Fill(grid);
                grid.Cols.Count = 4;
                grid.Cols[2].Name = "Qty";
                form.Show();
                // the compare rule reads the other column in the row being edited
                var compare = new CompareRule { OtherProperty = "Qty" };
                grid.Cols[3].EditorValidation.Add(compare);
                Assert.True(grid.StartEditing(1, 3));
                Assert.Equal(EditorValidationFailedReason.None, compare.Validate("10"));
                Assert.Equal(EditorValidationFailedReason.Compare, compare.Validate("9"));
                grid.Editor.Text = "9";
                Assert.False(grid.FinishEditing());
                grid.Editor.Text = "10";
                Assert.True(grid.FinishEditing());
                Assert.Equal("10", grid[1, 3]);

                // a rule taken out of its column no longer finds the grid
                grid.Cols[3].EditorValidation.Remove(compare);
                Assert.Equal(EditorValidationFailedReason.Compare, compare.Validate("10"));
                // and a column that does not exist never matches
                Assert.Equal(EditorValidationFailedReason.Compare, new CompareRule { OtherProperty = "Nope" }.Validate("10"));

                // a compare rule put in another's place by index reads the other column as an added one does
                grid.Cols[3].EditorValidation.Add(new RequiredRule());
                grid.Cols[3].EditorValidation[0] = compare;
                Assert.True(grid.StartEditing(1, 3));
                Assert.Equal(EditorValidationFailedReason.None, compare.Validate("10"));
            }
        }

        public class Named { public string Name { get; set; } }

        [Fact]
        public void SortableListSortsWithANullItem()
        {
            var list = new SortableBindingList<Named>();
            list.Add(new Named { Name = "b" });
            list.Add(null);
            list.Add(new Named { Name = "a" });
            // the null item sorts first, before any value
            ((IBindingList)list).ApplySort(TypeDescriptor.GetProperties(typeof(Named))["Name"], ListSortDirection.Ascending);
            Assert.Null(list[0]);
            Assert.Equal("a", list[1].Name);
            Assert.Equal("b", list[2].Name);
        }

        [Fact]
        public void EditsAColumnFilterInItsEditor()
        {
            using (var form = new Form())
            using (var grid = NewGrid(form))
            {
                Fill(grid);
                grid.AllowFiltering = true;
                form.Show();

                // the filter glyph's editor opens under the column header, with the value list of the column
                grid.EditFilter(1);
                var editor = Application.OpenForms.OfType<FilterEditorForm>().Single();
                var values = FindAll<ValueFilterEditor>(editor).Single();
                var list = FindAll<CheckedListBox>(values).Single();
                Assert.Equal(new object[] { "Tea", "Coffee", "Cocoa" }, list.Items.Cast<object>().ToArray());

                // unchecking a value and applying hides its row
                list.SetItemChecked(1, false);
                FindAll<ToolStrip>(editor).SelectMany(t => t.Items.OfType<ToolStripItem>()).First(i => i.Name == "_btnApplyFilter").PerformClick();
                Assert.False(grid.Rows[2].Visible);
                Assert.True(grid.Rows[1].Visible && grid.Rows[3].Visible);
            }
        }

        [Fact]
        public void PicksAConditionFromTheFilterMenu()
        {
            using (var form = new Form())
            using (var grid = NewGrid(form))
            {
                Fill(grid);
                grid.Cols[1].DataType = typeof(string);
                grid.AllowFiltering = true;
                form.Show();

                // the text filter button's menu lists the text operators for a string column, not the comparisons
                grid.EditFilter(1);
                var editor = Application.OpenForms.OfType<FilterEditorForm>().Single();
                var items = FindAll<ToolStrip>(editor).SelectMany(t => t.Items.OfType<ToolStripItem>()).ToList();
                var menu = items.OfType<ToolStripSplitButton>().First(b => b.Name == "_btnTextFilter");
                var contains = menu.DropDownItems["_mnuContains"];
                Assert.True(contains.Available);
                Assert.False(menu.DropDownItems["_mnuGreaterThan"].Available);

                // picking Contains switches to the condition editor with that operator; its operand filters the rows
                typeof(ToolStripDropDownItem).GetMethod("OnDropDownItemClicked", Private)
                    .Invoke(menu, new object[] { new ToolStripItemClickedEventArgs(contains) });
                var conditions = FindAll<ConditionFilterEditor>(editor).Single();
                Assert.True(conditions.Visible);
                Assert.Equal(7, FindAll<ComboBox>(conditions).First().SelectedIndex);
                FindAll<TextBox>(conditions).First().Text = "co";
                items.First(i => i.Name == "_btnApplyFilter").PerformClick();
                Assert.Equal(new[] { false, true, true }, new[] { grid.Rows[1].Visible, grid.Rows[2].Visible, grid.Rows[3].Visible });
                var filter = (ColumnFilter)grid.Cols[1].Filter;
                Assert.Equal(ConditionOperator.Contains, filter.ConditionFilter.Condition1.Operator);
                Assert.False(filter.ValueFilter.IsActive);      // the value filter is reset when a condition applies
            }
        }

        [Fact]
        public void LoadsAnExcelSheet()
        {
            using (var form = new Form())
            using (var grid = NewGrid(form))
            {
                // the grid loads through the workbook library, whose licence check refuses here
                Assert.Throws<LicenseException>(() => grid.LoadExcel("none.xlsx"));

                // behind that check: a sheet of a workbook made there fills the grid below its fixed row and column
                var book = BehindLicence<C1XLBook>();
                book.Clear();
                XLSheet sheet = book.Sheets[0];
                sheet[0, 0].Value = "Tea";
                sheet[0, 1].Value = 10.0;
                sheet[1, 0].Value = "Coffee";
                sheet[1, 1].Value = 4.0;
                sheet.Rows[1].Visible = false;
                typeof(BrateTra).Assembly.GetType("C1.Win.BrateTra.GridSaveLoad")
                    .GetMethod("LoadSheet", BindingFlags.Static | BindingFlags.NonPublic)
                    .Invoke(null, new object[] { grid, sheet, FileFlags.None });
                Assert.Equal(3, grid.Rows.Count);
                Assert.Equal("Coffee", grid[2, 1]);
                Assert.Equal(10.0, Convert.ToDouble(grid[1, 2]));
                Assert.False(grid.Rows[2].Visible);             // the sheet's hidden row stays hidden
            }
        }

        static System.Collections.Generic.IEnumerable<T> FindAll<T>(Control c) where T : Control
        {
            foreach (Control child in c.Controls)
            {
                if (child is T) yield return (T)child;
                foreach (var t in FindAll<T>(child)) yield return t;
            }
        }

        [Fact]
        public void SavesAndLoadsText()
        {
            var path = Path.Combine(Path.GetTempPath(), "grid-" + Guid.NewGuid() + ".csv");
            try
            {
                using (var form = new Form())
                using (var grid = NewGrid(form))
                {
                    Fill(grid);
                    grid.SaveGrid(path, FileFormatEnum.TextComma, FileFlags.IncludeFixedCells);
                    Assert.Contains("Coffee,4", File.ReadAllText(path));
                }
                using (var form = new Form())
                using (var grid = NewGrid(form))
                {
                    grid.Rows.Count = 1;
                    grid.LoadGrid(path, FileFormatEnum.TextComma, FileFlags.IncludeFixedCells);
                    Assert.Equal(4, grid.Rows.Count);
                    Assert.Equal("Qty", grid[0, 2]);
                    Assert.Equal("Coffee", grid[2, 1]);
                    Assert.Throws<ArgumentException>(() => grid.LoadGrid(path, (FileFormatEnum)99));
                }
            }
            finally { File.Delete(path); }
        }

        [Fact]
        public void SavesItsContentsAsXml()
        {
            var path = Path.Combine(Path.GetTempPath(), "grid-" + Guid.NewGuid() + ".xml");
            try
            {
                using (var form = new Form())
                using (var grid = NewGrid(form))
                {
                    Fill(grid);
                    grid.Cols[2].Width = 77;
                    grid.WriteXml(path);
                    var doc = new System.Xml.XmlDocument();
                    doc.Load(path);
                    Assert.Equal("BrateTra", doc.DocumentElement.Name);
                    Assert.Contains("Cocoa", doc.DocumentElement.InnerXml);
                    Assert.Contains("77", doc.DocumentElement.InnerXml);

                    // reading starts from a fresh grid, which meets the licence check
                    Assert.Throws<LicenseException>(() => grid.ReadXml(path));
                }
            }
            finally { File.Delete(path); }
        }

        [Fact]
        public void XmlImageAndMapEntriesLoadOnlyWhatTheGridWrites()
        {
            // the binary entries are read back by the serializer's own reader (ReadXml stops first at the licence check)
            var read = typeof(BrateTraBase).Assembly.GetType("C1.Win.BrateTra.FlexGridSerializer")
                .GetMethod("ReadBinary", BindingFlags.Static | BindingFlags.NonPublic);
            using (var form = new Form())
            using (var grid = NewGrid(form))
            {
                Fill(grid);
                grid.BackgroundImage = new Bitmap(8, 8);
                grid.Cols[2].DataMap = new SortedList { { 10, "ten" }, { 4, "four" }, { 7, "seven" } };
                grid.Cols[1].ImageMap = new Hashtable { { "Tea", new Bitmap(4, 4) }, { DBNull.Value, new Bitmap(2, 2) } };
                var sw = new StringWriter();
                grid.WriteXml(new System.Xml.XmlTextWriter(sw));
                var doc = new System.Xml.XmlDocument();
                doc.LoadXml(sw.ToString());

                var images = doc.SelectNodes("BrateTra/Images/Image").Cast<System.Xml.XmlNode>().Select(n => read.Invoke(null, new object[] { n })).ToList();
                Assert.Equal(3, images.Count);
                Assert.All(images, i => Assert.IsType<Bitmap>(i));
                var maps = doc.SelectNodes("BrateTra/Maps/Map").Cast<System.Xml.XmlNode>().Select(n => (IDictionary)read.Invoke(null, new object[] { n })).ToList();
                Assert.Equal("four", maps.OfType<SortedList>().Single()[4]);
                Assert.IsType<Bitmap>(maps.OfType<Hashtable>().Single()["Tea"]);
                Assert.IsType<Bitmap>(maps.OfType<Hashtable>().Single()[DBNull.Value]);

                // an entry holding a type the grid never writes is refused
                var ms = new MemoryStream();
                new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter().Serialize(ms, new Version(1, 2));
                var node = doc.CreateElement("Image");
                node.InnerText = Convert.ToBase64String(ms.ToArray());
                var e = Assert.Throws<TargetInvocationException>(() => read.Invoke(null, new object[] { node }));
                Assert.IsType<SerializationException>(e.InnerException);
            }
        }

        [Fact]
        public void ExportsToExcelThroughTheWorkbook()
        {
            var path = Path.Combine(Path.GetTempPath(), "grid-" + Guid.NewGuid() + ".xlsx");
            try
            {
                using (var form = new Form())
                using (var grid = NewGrid(form))
                {
                    Fill(grid);
                    // the grid saves through the workbook library, whose licence check refuses here
                    Assert.Throws<LicenseException>(() => grid.SaveExcel(path));

                    // behind that check: the grid fills a sheet of a workbook, which saves and loads it
                    var book = BehindLicence<C1XLBook>();
                    book.Clear();
                    XLSheet sheet = book.Sheets[0];
                    typeof(BrateTra).Assembly.GetType("C1.Win.BrateTra.GridSaveLoad")
                        .GetMethod("SaveSheet", BindingFlags.Static | BindingFlags.NonPublic)
                        .Invoke(null, new object[] { grid, sheet, FileFlags.IncludeFixedCells });
                    book.Save(path);

                    var back = BehindLicence<C1XLBook>();
                    back.Clear();
                    back.Load(path);
                    Assert.Equal("Coffee", back.Sheets[0][2, 1].Value);
                    Assert.Equal(4.0, Convert.ToDouble(back.Sheets[0][2, 2].Value));
                }
            }
            finally { File.Delete(path); }
        }

        // Plays the platform's print loop on the grid's print document (Mono refuses PrintDocument.Print without an
        // installed printer): begin, pages on letter-sized bitmaps until the document has no more, end.
        static System.Collections.Generic.List<Bitmap> PrintPages(System.Drawing.Printing.PrintDocument doc)
        {
            const BindingFlags Protected = BindingFlags.Instance | BindingFlags.NonPublic;
            var pages = new System.Collections.Generic.List<Bitmap>();
            var t = typeof(System.Drawing.Printing.PrintDocument);
            t.GetMethod("OnBeginPrint", Protected).Invoke(doc, new object[] { new System.Drawing.Printing.PrintEventArgs() });
            System.Drawing.Printing.PrintPageEventArgs e;
            do
            {
                var page = new Bitmap(850, 1100);
                pages.Add(page);
                using (var g = Graphics.FromImage(page))
                {
                    g.Clear(Color.White);
                    e = new System.Drawing.Printing.PrintPageEventArgs(g, new Rectangle(100, 100, 650, 900), new Rectangle(0, 0, 850, 1100), null);
                    t.GetMethod("OnPrintPage", Protected).Invoke(doc, new object[] { e });
                }
            } while (e.HasMorePages && !e.Cancel && pages.Count < 50);
            t.GetMethod("OnEndPrint", Protected).Invoke(doc, new object[] { new System.Drawing.Printing.PrintEventArgs() });
            return pages;
        }

        static bool Inked(Bitmap page, Rectangle area)
        {
            for (int y = area.Top; y < area.Bottom; y += 2)
                for (int x = area.Left; x < area.Right; x += 2)
                    if (page.GetPixel(x, y).GetBrightness() < 0.5f)
                        return true;
            return false;
        }

        [Fact]
        public void PrintsItsPagesWithHeaderAndFooter()
        {
            using (var form = new Form())
            using (var grid = NewGrid(form))
            {
                Fill(grid);
                int begun = 0, printed = 0, ended = 0;
                grid.BeginPrint += (s, e) => begun++;
                grid.PrintPage += (s, e) => printed++;
                grid.EndPrint += (s, e) => ended++;
                var printer = grid.PrintParameters;
                printer.Header = "Orders\t\tPage {0} of {1}";
                printer.Footer = "end";
                printer.PrintGridFlags = PrintGridFlags.FitToPageWidth;
                var pages = PrintPages(printer.PrintDocument);
                Assert.Single(pages);
                Assert.Equal(1, begun);
                Assert.Equal(1, printed);
                Assert.Equal(1, ended);
                Assert.True(Inked(pages[0], new Rectangle(0, 0, 850, 100)));      // the header band
                // the cells go onto the page as a metafile of the page's range (libgdiplus records no metafile drawing)
                var image = grid.CreateImage(0, 0, grid.Rows.Count - 1, grid.Cols.Count - 1);
                Assert.Equal(grid.Cols[grid.Cols.Count - 1].Right, image.Width);
                Assert.Equal(grid.Rows[grid.Rows.Count - 1].Bottom, image.Height);
                Assert.True(Inked(pages[0], new Rectangle(0, 1000, 850, 100)));   // the footer band

                // a long grid at its actual size runs over several pages
                grid.Rows.Count = 200;
                printer.PrintGridFlags = PrintGridFlags.ActualSize;
                Assert.True(PrintPages(printer.PrintDocument).Count > 1);
            }
        }

        [Fact]
        public void Licence_IsRefused()
        {
            Assert.Throws<LicenseException>(() => new BrateTra());
            Assert.Throws<LicenseException>(() => new BrateTra("key"));
        }

        public class Order
        {
            public string Product { get; set; }
            public int Qty { get; set; }
        }

        [Fact]
        public void BindsAListOfObjects()
        {
            using (var form = new Form())
            using (var grid = NewGrid(form))
            {
                var list = new BindingList<Order> { new Order { Product = "Tea", Qty = 10 }, new Order { Product = "Coffee", Qty = 4 } };
                grid.DataSource = list;
                Assert.Equal(3, grid.Rows.Count);
                Assert.Equal(typeof(int), grid.Cols["Qty"].DataType);
                Assert.Equal("Coffee", grid[2, "Product"]);

                // an item added to the list shows as a row; an edit in the grid sets the object's property
                list.Add(new Order { Product = "Cocoa", Qty = 7 });
                Assert.Equal(4, grid.Rows.Count);
                grid[1, "Qty"] = 12;
                Assert.Equal(12, list[0].Qty);
            }
        }

        // the binder reads the validation attributes by their type names (the grid takes no reference to
        // DataAnnotations); these carry the same names and members
        public class Stock
        {
            [DataAnnotations.Required, DataAnnotations.StringLength(MaximumLength = 6)]
            public string Product { get; set; }
            [DataAnnotations.Range(1, 10)]
            public int Qty { get; set; }
        }

        [Fact]
        public void BindsValidationAttributesAsColumnRules()
        {
            using (var form = new Form())
            using (var grid = NewGrid(form))
            {
                var list = new BindingList<Stock> { new Stock { Product = "Tea", Qty = 10 } };
                grid.DataSource = list;
                form.Show();
                Assert.Equal(new[] { typeof(RequiredRule), typeof(StringLengthRule) },
                    grid.Cols["Product"].EditorValidation.Select(r => r.GetType()).ToArray());
                var range = Assert.IsType<RangeRule>(grid.Cols["Qty"].EditorValidation.Single());
                Assert.Equal(1, range.Minimum);

                // a quantity out of the attribute's range is refused, one inside it is stored in the object
                Assert.True(grid.StartEditing(1, grid.Cols["Qty"].Index));
                grid.Editor.Text = "11";
                Assert.False(grid.FinishEditing());
                grid.Editor.Text = "3";
                Assert.True(grid.FinishEditing());
                Assert.Equal(3, list[0].Qty);
            }
        }

        [Fact]
        public void BindsADataTable()
        {
            using (var form = new Form())
            using (var grid = NewGrid(form))
            {
                var t = Orders();
                grid.DataSource = t;
                Assert.Equal(4, grid.Rows.Count);
                Assert.Equal("Product", grid.Cols[1].Name);
                Assert.Equal(typeof(int), grid.Cols[2].DataType);
                Assert.Equal("Coffee", grid[2, 1]);
                Assert.Equal(6.5m, grid[2, "Price"]);

                // changes of the table reach the grid and the grid writes to the table
                t.Rows.Add("Milk", 1, 1m);
                Assert.Equal(5, grid.Rows.Count);
                grid[1, "Qty"] = 11;
                Assert.Equal(11, t.Rows[0]["Qty"]);
            }
        }

        [Fact]
        public void ClearingTheTreeTurnsItsNodesBackIntoRows()
        {
            using (var form = new Form())
            using (var grid = NewGrid(form))
            {
                Fill(grid);
                grid.Tree.Column = 1;
                grid.Subtotal(AggregateEnum.Sum, 0, 1, 2, "Total {0}");
                var rows = Enumerable.Range(1, grid.Rows.Count - 1);
                grid.Rows[rows.First(r => grid.Rows[r].IsNode)].Node.Collapsed = true;

                // no node is left, the collapsed group shows again and the tree keeps its settings
                grid.Tree.Clear();
                Assert.DoesNotContain(rows, r => grid.Rows[r].IsNode);
                Assert.All(rows, r => Assert.True(grid.Rows[r].IsVisible, "row " + r));
                Assert.Equal(1, grid.Tree.Column);
            }
        }

        [Fact]
        public void AColumnsConditionAndValueFiltersBothReload()
        {
            using (var form = new Form())
            using (var grid = NewGrid(form))
            {
                Fill(grid);
                grid.AllowFiltering = true;
                var cf = new ColumnFilter();
                cf.ConditionFilter.Condition1.Operator = ConditionOperator.Contains;
                cf.ConditionFilter.Condition1.Parameter = "o";
                cf.ValueFilter.ShowValues = new object[] { "Tea", "Cocoa" };
                grid.Cols[1].Filter = cf;
                string definition = grid.FilterDefinition;
                grid.FilterDefinition = null;
                grid.FilterDefinition = definition;
                grid.ApplyFilters();
                Assert.Equal(new[] { false, false, true }, new[] { grid.Rows[1].Visible, grid.Rows[2].Visible, grid.Rows[3].Visible });
            }
        }

        [Fact]
        public void AMultiColumnDictionaryKeepsAnEmptyFirstColumn()
        {
            var t = new DataTable();
            t.Columns.Add("Id", typeof(int));
            t.Columns.Add("Code");
            t.Columns.Add("Name");
            t.Rows.Add(1, "", "Tea");
            var map = new MultiColumnDictionary(t, "Id", new[] { "Code", "Name" }, 1);
            Assert.Equal("Tea", map.GetColumnValue(1, 1));
            Assert.Equal("Tea", ((IC1MultiColumnDictionary)map).GetDisplayValue(1));
        }
    }

    public class ColumnPickerTests
    {
        // the picker's list view, as the grid's ShowColumnPicker opens it in its drop-down: a check box for each column
        // (the ColumnPickerShowing handler hides one from the picker) and a search box
        static C1.Win.BrateTra.ColumnPicker.ColumnPickerListView Show(BrateTra grid)
        {
            grid.ShowColumnPicker();
            Application.DoEvents();
            var view = Assert.IsType<C1.Win.BrateTra.ColumnPicker.ColumnPickerListView>(grid.ColumnPickerView);
            Assert.True(view.FindForm().Visible);
            return view;
        }

        static System.Collections.Generic.IEnumerable<C1.Framework.Element> Elements(C1.Framework.Element e) =>
            new[] { e }.Concat(e.HasChildren ? e.Children.Cast<C1.Framework.Element>().SelectMany(Elements) : Enumerable.Empty<C1.Framework.Element>());

        static void Click(C1.Framework.XView view, C1.Framework.Element element)
        {
            Rectangle r = view.GetBounds(element);
            Assert.True(view.ClientRectangle.Contains(r), r + " in " + view.ClientRectangle);
            var e = new MouseEventArgs(MouseButtons.Left, 1, r.X + r.Width / 2, r.Y + r.Height / 2, 0);
            foreach (var handler in new[] { "OnMouseDown", "OnMouseUp" })
                typeof(C1.Framework.XView).GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(view, new object[] { e });
        }

        [Fact]
        public void ListsTogglesAndSearchesColumns()
        {
            using (var form = new Form())
            using (var grid = BrateTraTests.NewGrid(form))
            {
                grid.Cols.Count = 5;
                grid.Cols[1].Caption = "Product";
                grid.Cols[2].Caption = "Qty";
                grid.Cols[3].Caption = "Price";
                grid.Cols[4].Caption = "Quota";
                form.Show();
                grid.ColumnPickerShowing += (o, e) => e.ColumnItems[3].Visible = false;
                var view = Show(grid);

                // column 0 is not listed, Quota is hidden from the picker
                var boxes = view.GridColumnItems;
                Assert.Equal(new[] { "Product", "Qty", "Price", "Quota" }, boxes.Values.Select(b => b.Text));
                Assert.Equal(new[] { "Product", "Qty", "Price" }, boxes.Values.Where(b => b.Visible).Select(b => b.Text));
                Assert.True(boxes.Values.All(b => b.Checked));

                // a click on a column's box hides the column, a second click shows it
                Click(view, boxes[grid.Cols[2]]);
                Assert.False(grid.Cols[2].Visible);
                Assert.False(boxes[grid.Cols[2]].Checked);
                Click(view, boxes[grid.Cols[2]]);
                Assert.True(grid.Cols[2].Visible);

                // the search marks the captions holding the trimmed text, ignoring case; a hidden item keeps its mark
                bool Marked(int col) => boxes[grid.Cols[col]].GetTextElement().Style.BackColor == SystemColors.Highlight;
                view.SearchPanel.TextBoxSearch.TextBox.Text = " q ";
                Assert.Equal(new[] { 2 }, new[] { 1, 2, 3, 4 }.Where(Marked));
                view.SearchPanel.TextBoxSearch.TextBox.Text = "pr";
                Assert.Equal(new[] { 1, 3 }, new[] { 1, 2, 3, 4 }.Where(Marked));
                view.SearchPanel.TextBoxSearch.TextBox.Text = "  ";
                Assert.DoesNotContain(new[] { 1, 2, 3, 4 }, Marked);

                // a click on the grid (a message the application's message filters see first) closes the picker; it
                // opens again without a search box where the search mode is None
                var picker = (C1.Framework.DropDownFormBase)view.FindForm();
                var click = Message.Create(grid.Handle, 0x201 /* WM_LBUTTONDOWN */, IntPtr.Zero, IntPtr.Zero);
                ((IMessageFilter)picker).PreFilterMessage(ref click);
                Assert.True(picker.IsDisposed);
                grid.ColumnPickerInfo.SearchMode = ColumnPickerSearchMode.None;
                Assert.Same(view, Show(grid));
                Assert.DoesNotContain(Elements(view.Element), e => e is C1.Framework.TextBoxElement);
                Assert.Equal(new[] { "Product", "Qty", "Price" }, view.GridColumnItems.Values.Where(b => b.Visible).Select(b => b.Text));

                Assert.Throws<ArgumentException>(() => grid.SetColumnPickerView(new Panel()));
                // the same click closes the picker opened again (a picker left open would filter later tests' messages)
                ((IMessageFilter)view.FindForm()).PreFilterMessage(ref click);
            }
        }
    }

    // the grid as UI Automation sees it (296's providers, built in 086): a table of rows and cells whose values read
    // and write the grid's data, whose column headers sort and whose selection is the grid's
    public class BrateTraAutomationTests
    {
        // calls a member of an interface that an automation element implements explicitly
        static object Call(object element, string iface, string member, params object[] args)
        {
            var t = element.GetType().GetInterfaces().Single(i => i.Name == iface);
            var p = t.GetProperty(member);
            return p != null ? p.GetValue(element) : t.GetMethod(member).Invoke(element, args);
        }

        static object Root(BrateTra grid) =>
            typeof(BrateTraBase).GetProperty("GridUiaElement", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(grid);

        static void Fill(BrateTra grid)
        {
            grid.Rows.Count = 4;
            grid.Cols.Count = 3;
            grid[0, 1] = "Product";
            grid[0, 2] = "Qty";
            string[] names = { "Tea", "Coffee", "Cocoa" };
            for (int i = 0; i < 3; i++) { grid[i + 1, 1] = names[i]; grid[i + 1, 2] = 10 - i; }
        }

        [Fact]
        public void CellsReadWriteAndSortThroughAutomation()
        {
            using (var form = new Form())
            using (var grid = BrateTraTests.NewGrid(form))
            {
                Fill(grid);
                var root = Root(grid);
                Assert.Equal(4, Call(root, "IGridProvider", "RowCount"));
                Assert.Equal(3, Call(root, "IGridProvider", "ColumnCount"));
                Assert.Null(Call(root, "IGridProvider", "GetItem", 4, 1));

                var tea = Call(root, "IGridProvider", "GetItem", 1, 1);
                Assert.Equal("Tea", Call(tea, "IValueProvider", "Value"));
                Call(tea, "IValueProvider", "SetValue", "Chai");
                Assert.Equal("Chai", grid[1, 1]);

                // invoking the column header sorts by it, the second time the other way
                var header = Call(root, "IGridProvider", "GetItem", 0, 1);
                Call(header, "IInvokeProvider", "Invoke");
                Assert.Equal(new object[] { "Chai", "Cocoa", "Coffee" }, new[] { grid[1, 1], grid[2, 1], grid[3, 1] });
                Call(header, "IInvokeProvider", "Invoke");
                Assert.Equal(new object[] { "Coffee", "Cocoa", "Chai" }, new[] { grid[1, 1], grid[2, 1], grid[3, 1] });

                Assert.False((bool)Call(tea, "IValueProvider", "IsReadOnly"));
                grid.AllowEditing = false;
                Assert.True((bool)Call(tea, "IValueProvider", "IsReadOnly"));
            }
        }

        [Fact]
        public void SelectionIsTheGridsRangeNormalized()
        {
            using (var form = new Form())
            using (var grid = BrateTraTests.NewGrid(form))
            {
                Fill(grid);
                grid.Select(3, 2, 2, 1);    // drawn from the bottom right
                var cells = (Array)Call(Root(grid), "ISelectionProvider", "GetSelection");
                Assert.Equal(4, cells.Length);
                var first = cells.GetValue(0);
                Assert.Equal(2, Call(first, "IGridItemProvider", "Row"));
                Assert.Equal(1, Call(first, "IGridItemProvider", "Column"));
                Assert.True((bool)Call(first, "ISelectionItemProvider", "IsSelected"));
            }
        }

        [Fact]
        public void AReadOnlyCellKeepsItsValueThroughAutomation()
        {
            using (var form = new Form())
            using (var grid = BrateTraTests.NewGrid(form))
            {
                Fill(grid);
                grid.Cols[1].AllowEditing = false;
                var tea = Call(Root(grid), "IGridProvider", "GetItem", 1, 1);
                Assert.True((bool)Call(tea, "IValueProvider", "IsReadOnly"));
                Call(tea, "IValueProvider", "SetValue", "Chai");
                Assert.Equal("Tea", grid[1, 1]);
            }
        }

        // moves from an element the way a client does (Parent, FirstChild, ...)
        static object Navigate(object element, string direction)
        {
            var t = element.GetType().GetInterfaces().Single(i => i.Name == "IRawElementProviderFragment");
            var m = t.GetMethod("Navigate");
            return m.Invoke(element, new[] { Enum.Parse(m.GetParameters()[0].ParameterType, direction) });
        }

        [Fact]
        public void AnOutlineButtonCollapsesThroughItsInvokePattern()
        {
            using (var form = new Form())
            using (var grid = BrateTraTests.NewGrid(form))
            {
                Fill(grid);
                grid.Tree.Column = 1;
                grid.Subtotal(AggregateEnum.Sum, 0, 1, 2, "Total {0}");
                form.Show();
                int node = Enumerable.Range(1, grid.Rows.Count - 1).First(r => grid.Rows[r].IsNode);

                var cell = Call(Root(grid), "IGridProvider", "GetItem", node, 1);
                var button = Navigate(cell, "FirstChild");
                Assert.NotNull(button);
                // the button is an element of its own, apart from its row
                var rowId = (int[])Call(Navigate(cell, "Parent"), "IRawElementProviderFragment", "GetRuntimeId");
                var buttonId = (int[])Call(button, "IRawElementProviderFragment", "GetRuntimeId");
                Assert.NotEqual(rowId, buttonId);

                // 10000 is UI Automation's invoke pattern: invoking it collapses the node
                var invoke = Call(button, "IRawElementProviderSimple", "GetPatternProvider", 10000);
                Assert.NotNull(invoke);
                Call(invoke, "IInvokeProvider", "Invoke");
                Assert.True(grid.Rows[node].Node.Collapsed);
            }
        }
    }

    // the group panel's model (written from the panel's calls) groups the grid through its outline
    public class GroupPanelTests
    {
        static DataTable Sales()
        {
            var t = new DataTable("Sales");
            t.Columns.Add("Region", typeof(string));
            t.Columns.Add("Product", typeof(string));
            t.Columns.Add("Qty", typeof(int));
            t.Rows.Add("West", "Tea", 1);
            t.Rows.Add("East", "Tea", 2);
            t.Rows.Add("East", "Coffee", 3);
            t.Rows.Add("West", "Coffee", 4);
            t.Rows.Add("East", "Tea", 5);
            return t;
        }

        // each row as the text of its node or as its leaf columns' values, "Region/Product/Qty" unless others are named
        static string[] Lines(BrateTra grid, params string[] leaf)
        {
            if (leaf.Length == 0) leaf = new[] { "Region", "Product", "Qty" };
            var lines = new System.Collections.Generic.List<string>();
            for (int r = grid.Rows.Fixed; r < grid.Rows.Count; r++)
            {
                var row = grid.Rows[r];
                if (row.IsNode)
                {
                    int c = 1;
                    while (c < grid.Cols.Count && row[c] == null) c++;
                    lines.Add(row.Node.Level + " " + row[c]);
                }
                else
                    lines.Add(string.Join("/", leaf.Select(n => row[n])));
            }
            return lines.ToArray();
        }

        [Fact]
        public void GroupsTheGridByItsGroupDescriptions()
        {
            using (var form = new Form())
            using (var grid = BrateTraTests.NewGrid(form))
            {
                grid.DataSource = Sales();
                var model = new GroupPanelModel { FlexGrid = grid };
                C1.Win.BrateTra.GroupDescription[] updated = null;
                model.GroupUpdated += (s, e) => updated = e.GroupDescriptions;

                model.AddGroup("Region", 0, model.GetFlexGridGroupDescriptionsList());
                Assert.Equal(new[] { "0 Region: East", "East/Tea/2", "East/Coffee/3", "East/Tea/5",
                                     "0 Region: West", "West/Tea/1", "West/Coffee/4" }, Lines(grid));
                Assert.Equal(new[] { "Region" }, updated.Select(g => g.PropertyName));

                // a second level, then the outer group goes and the inner one stays
                model.AddGroup("Product", 1, model.GetFlexGridGroupDescriptionsList());
                Assert.Equal(new[] { "0 Region: East", "1 Product: Coffee", "East/Coffee/3", "1 Product: Tea", "East/Tea/2", "East/Tea/5",
                                     "0 Region: West", "1 Product: Coffee", "West/Coffee/4", "1 Product: Tea", "West/Tea/1" }, Lines(grid));
                model.MoveGroupToNewPosition("Product", 0);
                Assert.Equal(new[] { "Product", "Region" }, model.GetFlexGridGroupDescriptionsList().Select(g => g.PropertyName));
                model.RemoveGroup("Region");
                Assert.Equal(new[] { "0 Product: Coffee", "East/Coffee/3", "West/Coffee/4",
                                     "0 Product: Tea", "West/Tea/1", "East/Tea/2", "East/Tea/5" }, Lines(grid));

                // a level collapses and expands; hiding grouped columns hides the grouped column
                model.CollapseLevel(0);
                Assert.True(grid.Rows[1].Node.Collapsed);
                model.FullExpand();
                Assert.True(grid.Rows[1].Node.Expanded);
                model.HideGroupedColumns = true;
                Assert.False(grid.Cols["Product"].Visible);
                model.RemoveGroupAt(0);
                Assert.True(grid.Cols["Product"].Visible);
                Assert.Equal(5, grid.Rows.Count - grid.Rows.Fixed);
                Assert.Empty(updated);
            }
        }

        // The panel behind its licence check, as its InitializeComponent (which the constructor runs after the check)
        // makes it: its view (266's XView), model, theme provider and element.
        static BrateTraGroupPanel NewPanel(Form form, out GroupPanelElement element)
        {
            var o = (BrateTraGroupPanel)FormatterServices.GetUninitializedObject(typeof(BrateTraGroupPanel));
            var e = Assert.Throws<TargetInvocationException>(() => typeof(BrateTraGroupPanel).GetConstructor(Type.EmptyTypes).Invoke(o, null));
            Assert.IsType<LicenseException>(e.InnerException);
            typeof(BrateTraGroupPanel).GetMethod("InitializeComponent", BindingFlags.Instance | BindingFlags.NonPublic, null, Type.EmptyTypes, null).Invoke(o, null);
            element = (GroupPanelElement)typeof(BrateTraGroupPanel).GetField("_groupPanelElement", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);
            o.Dock = DockStyle.Top;
            form.Controls.Add(o);
            return o;
        }

        [Fact]
        public void GroupsByAColumnDroppedOnThePanel()
        {
            using (var form = new Form { StartPosition = FormStartPosition.Manual, Location = new Point(0, 0), Width = 400, Height = 300 })
            using (var grid = BrateTraTests.NewGrid(form))
            {
                var panel = NewPanel(form, out var element);
                grid.Dock = DockStyle.Fill;
                grid.DataSource = Sales();
                panel.FlexGrid = grid;
                form.Show();
                Application.DoEvents();
                Assert.Equal("Drag a column here to group by that column.", Assert.IsType<WatermarkTextElement>(element.Children[0]).Text);

                // the header of Product pressed in the grid and let go over the panel
                var helper = (GroupDragHelper)typeof(BrateTraGroupPanel).GetField("_groupDragHelper", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(panel);
                var header = grid.GetCellRect(0, grid.Cols["Product"].Index);
                helper.BeginColumnDrag(header.X + header.Width / 2, header.Y + 2);
                helper.EndColumnDrag(panel.PointToScreen(new Point(panel.Width / 2, panel.Height / 2)));
                Assert.Equal(new[] { "Product" }, panel.GetFlexGridGroupDescriptionsList().Select(g => g.PropertyName));
                Assert.True(grid.Rows[grid.Rows.Fixed].IsNode);
                Assert.Equal("Product", Assert.IsType<GroupElement>(element.Children[0]).GroupName);
                // the panel's view lays the group out within it
                Application.DoEvents();
                var view = (C1.Framework.XView)panel.Controls[0];
                Rectangle group = view.GetBounds(element.Children[0]);
                Assert.False(group.IsEmpty);
                Assert.True(view.ClientRectangle.Contains(group), group + " in " + view.ClientRectangle);

                // a header let go off the panel groups nothing; a group dragged off the panel goes
                header = grid.GetCellRect(0, grid.Cols["Region"].Index);
                helper.BeginColumnDrag(header.X + header.Width / 2, header.Y + 2);
                helper.EndColumnDrag(grid.PointToScreen(new Point(header.X + header.Width / 2, header.Y + 60)));
                Assert.Single(panel.GetFlexGridGroupDescriptionsList());
                element.OnGroupMouseDown("Product");
                element.OnGroupMouseMove("Product");
                Assert.Equal("Product", panel.GetFlexGridGroupDescriptionsList()[0].PropertyName);
                helper.EndGroupDrag(grid.PointToScreen(new Point(10, 100)));
                Assert.Empty(panel.GetFlexGridGroupDescriptionsList());
                Assert.False(grid.Rows[grid.Rows.Fixed].IsNode);
                Assert.IsType<WatermarkTextElement>(element.Children[0]);
            }
        }

        // a mouse message as the message loop hands it to the grid, the pointer put at the message's point (the moves
        // that the pointer reports, with no button held, are pumped only after the drag)
        static void Mouse(Control c, int msg, int buttons, Point p)
        {
            Cursor.Position = c.PointToScreen(p);
            var m = Message.Create(c.Handle, msg, (IntPtr)buttons, (IntPtr)((p.Y << 16) | (p.X & 0xFFFF)));
            typeof(Control).GetMethod("WndProc", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(c, new object[] { m });
        }

        // a column's header pressed, dragged a little, then to the point over (in the grid's coordinates) and let go there
        static void DragHeader(BrateTra grid, string column, Point over)
        {
            var header = grid.GetCellRect(0, grid.Cols[column].Index);
            Mouse(grid, 0x201 /* WM_LBUTTONDOWN */, 1, new Point(header.X + header.Width / 2, header.Y + 2));
            Mouse(grid, 0x200 /* WM_MOUSEMOVE */, 1, new Point(header.X + header.Width / 2 + 20, header.Y + 2));
            Mouse(grid, 0x200 /* WM_MOUSEMOVE */, 1, over);
            Mouse(grid, 0x202 /* WM_LBUTTONUP */, 0, over);
        }

        [Fact]
        public void AHeaderDraggedOntoThePanelGroupsWithoutMovingTheColumn()
        {
            using (var form = new Form { StartPosition = FormStartPosition.Manual, Location = new Point(0, 0), Width = 400, Height = 300 })
            using (var grid = BrateTraTests.NewGrid(form))
            {
                var panel = NewPanel(form, out _);
                grid.Dock = DockStyle.Fill;
                grid.DataSource = Sales();
                panel.FlexGrid = grid;
                form.Show();
                Application.DoEvents();

                // Region's header pressed, dragged up over the panel above Qty's right edge, and let go there
                var qty = grid.GetCellRect(0, grid.Cols["Qty"].Index);
                DragHeader(grid, "Region", grid.PointToClient(panel.PointToScreen(new Point(qty.Right - 2, panel.Height / 2))));
                Application.DoEvents();
                Assert.Equal(new[] { "Region" }, panel.GetFlexGridGroupDescriptionsList().Select(g => g.PropertyName));
                Assert.Equal(new[] { "Region", "Product", "Qty" }, Enumerable.Range(grid.Cols.Fixed, 3).Select(c => grid.Cols[c].Name));
            }
        }

        [Fact]
        public void AHeaderClickSortsWithinThePanelsGroups()
        {
            using (var form = new Form { StartPosition = FormStartPosition.Manual, Location = new Point(0, 0), Width = 700, Height = 400 })
            using (var grid = BrateTraTests.NewGrid(form))
            {
                var panel = NewPanel(form, out _);
                grid.Dock = DockStyle.Fill;
                var cars = new DataTable("Cars");
                foreach (var c in new[] { "Make", "Colour", "Year", "Km", "Owner" })
                    cars.Columns.Add(c, c == "Year" || c == "Km" ? typeof(int) : typeof(string));
                cars.Rows.Add("Ford", "Red", 2015, 90000, "Ann");
                cars.Rows.Add("Audi", "Blue", 2018, 30000, "Bob");
                cars.Rows.Add("Ford", "Blue", 2012, 120000, "Cid");
                cars.Rows.Add("Audi", "Red", 2020, 10000, "Dee");
                cars.Rows.Add("Ford", "Red", 2019, 40000, "Eve");
                cars.Rows.Add("Audi", "Blue", 2016, 70000, "Fay");
                cars.Rows.Add("Ford", "Blue", 2017, 50000, "Gus");
                grid.DataSource = cars;
                panel.FlexGrid = grid;
                form.Show();
                Application.DoEvents();

                // Colour's header, then Make's, dragged onto the panel's right end; then Km's header clicked
                foreach (var name in new[] { "Colour", "Make" })
                {
                    DragHeader(grid, name, grid.PointToClient(panel.PointToScreen(new Point(panel.Width - 10, panel.Height / 2))));
                    Application.DoEvents();
                }
                Assert.Equal(new[] { "Colour", "Make" }, panel.GetFlexGridGroupDescriptionsList().Select(g => g.PropertyName));
                var km = grid.GetCellRect(0, grid.Cols["Km"].Index);
                var click = new Point(km.X + km.Width / 2, km.Y + 2);
                Mouse(grid, 0x201 /* WM_LBUTTONDOWN */, 1, click);
                Mouse(grid, 0x202 /* WM_LBUTTONUP */, 0, click);
                Application.DoEvents();

                Assert.Equal(new[] { "0 Colour: Blue", "1 Make: Audi", "Bob", "Fay", "1 Make: Ford", "Gus", "Cid",
                                     "0 Colour: Red", "1 Make: Audi", "Dee", "1 Make: Ford", "Eve", "Ann" }, Lines(grid, "Owner"));
            }
        }

        [Fact]
        public void ItsMenuRemovesCollapsesAndClearsGroups()
        {
            using (var form = new Form())
            using (var grid = BrateTraTests.NewGrid(form))
            {
                var panel = NewPanel(form, out var element);
                grid.DataSource = Sales();
                panel.FlexGrid = grid;
                panel.AddGroup("Region", 0, panel.GetFlexGridGroupDescriptionsList());
                panel.AddGroup("Product", 1, panel.GetFlexGridGroupDescriptionsList());
                Assert.Equal(new[] { "Region", "Product" }, element.Children.Cast<GroupElement>().Select(g => g.GroupName));
                var menu = new GroupPanelContextMenuStrip(panel);
                ToolStripItem Item(string text) => menu.Items.Cast<ToolStripItem>().Single(i => i.Text == text);

                menu.UpdateItems(0);
                Item("Remove Group").PerformClick();
                Assert.Equal(new[] { "Product" }, panel.GetFlexGridGroupDescriptionsList().Select(g => g.PropertyName));
                menu.UpdateItems(-1);
                Assert.False(Item("Remove Group").Enabled);
                Item("Full Collapse").PerformClick();
                Assert.True(grid.Rows[grid.Rows.Fixed].Node.Collapsed);
                Item("Clear Grouping").PerformClick();
                Assert.Empty(panel.GetFlexGridGroupDescriptionsList());
            }
        }

        [Fact]
        public void ItsElementTakesTheStylesColorsAndResetsThem()
        {
            var theme = new GroupPanelThemeProvider();
            var element = new GroupPanelElement(new GroupPanelModel(), theme);
            string changed = null;
            theme.PropertyChanged += (s, e) => changed = e.PropertyName;
            theme.CurrentTheme.Common.BackColor = Color.Red;
            Assert.Equal("Common", changed);
            Assert.False(theme.CurrentTheme.IsDefault);
            element.UpdateStyles();
            Assert.Equal(Color.Red, element.Style.BackColor);
            theme.CurrentTheme.Common.ResetBackColor();
            element.UpdateStyles();
            Assert.Equal(SystemColors.Window, element.Style.BackColor);
            theme.ApplyTheme(null);
            Assert.True(theme.CurrentTheme.IsDefault);
        }

        [Fact]
        public void TakesNoMoreGroupsThanItsMaximumNorUnknownColumns()
        {
            using (var form = new Form())
            using (var grid = BrateTraTests.NewGrid(form))
            {
                grid.DataSource = Sales();
                var model = new GroupPanelModel { FlexGrid = grid, MaxGroups = 1 };
                model.AddGroup("Nothing", 0, model.GetFlexGridGroupDescriptionsList());
                Assert.Empty(model.GetFlexGridGroupDescriptionsList());
                model.AddGroup("Region", 0, model.GetFlexGridGroupDescriptionsList());
                Assert.False(model.CanAddNewGroup(model.GetFlexGridGroupDescriptionsList()));
                model.AddGroup("Product", 0, model.GetFlexGridGroupDescriptionsList());
                Assert.Equal(new[] { "Region" }, model.GetFlexGridGroupDescriptionsList().Select(g => g.PropertyName));
                Assert.Equal(7, grid.Rows.Count - grid.Rows.Fixed);
            }
        }
    }

    namespace DataAnnotations
    {
        [AttributeUsage(AttributeTargets.Property)]
        public class RequiredAttribute : Attribute
        {
            public bool AllowEmptyStrings { get; set; }
        }

        [AttributeUsage(AttributeTargets.Property)]
        public class StringLengthAttribute : Attribute
        {
            public int MinimumLength { get; set; }
            public int MaximumLength { get; set; }
        }

        [AttributeUsage(AttributeTargets.Property)]
        public class RangeAttribute : Attribute
        {
            public RangeAttribute(int minimum, int maximum) { Minimum = minimum; Maximum = maximum; OperandType = typeof(int); }
            public object Minimum { get; }
            public object Maximum { get; }
            public Type OperandType { get; }
        }
    }

    // the cell borders: 086's CellBorder over 354's border family (BorderInfo, CompositeBorder, MarginSpacer, the
    // bevels, PenBorder) and 087's CellPainter
    public class CellBorderTests
    {
        static SellaRex BorderedStyle(BrateTra grid, BorderStyleEnum style, int width = 1)
        {
            SellaRex s = grid.Styles.Add("Bordered" + style);
            s.BackColor = Color.White;
            s.Border.Color = Color.Red;
            s.Border.Width = width;
            s.Border.Style = style;
            return s;
        }

        [Fact]
        public void EachBorderStyleReadsBackFromTheCellStyle()
        {
            using (var form = new Form())
            using (var grid = BrateTraTests.NewGrid(form))
            {
                foreach (BorderStyleEnum style in Enum.GetValues(typeof(BorderStyleEnum)))
                    Assert.Equal(style, BorderedStyle(grid, style).Border.Style);
                SellaRex flat = grid.Styles["Bordered" + BorderStyleEnum.Flat];
                Assert.Equal(Color.Red.ToArgb(), flat.Border.Color.ToArgb());

                // a direction leaves the other edge without width
                flat.Border.Direction = BorderDirEnum.Horizontal;
                Assert.Equal(BorderDirEnum.Horizontal, flat.Border.Direction);
                flat.Border.Direction = BorderDirEnum.Vertical;
                Assert.Equal(BorderDirEnum.Vertical, flat.Border.Direction);
            }
        }

        [Fact]
        public void DrawsFlatAndDoubleBordersInsideTheCell()
        {
            using (var form = new Form())
            using (var grid = BrateTraTests.NewGrid(form))
            using (var bmp = new Bitmap(40, 20))
            using (var g = Graphics.FromImage(bmp))
            {
                int red = Color.Red.ToArgb(), white = Color.White.ToArgb();
                var rc = new Rectangle(0, 0, 40, 20);

                // a flat border fills the cell's right and bottom edges (a cell owns those)
                BorderedStyle(grid, BorderStyleEnum.Flat, 2).Render(g, rc, "");
                Assert.Equal(red, bmp.GetPixel(39, 10).ToArgb());
                Assert.Equal(red, bmp.GetPixel(38, 10).ToArgb());
                Assert.Equal(red, bmp.GetPixel(20, 19).ToArgb());
                Assert.Equal(white, bmp.GetPixel(0, 10).ToArgb());
                Assert.Equal(white, bmp.GetPixel(37, 10).ToArgb());

                // a double border: a one-pixel gap at the cell's edge, then a line on each side inside it
                BorderedStyle(grid, BorderStyleEnum.Double).Render(g, rc, "");
                Assert.Equal(white, bmp.GetPixel(39, 10).ToArgb());
                Assert.Equal(red, bmp.GetPixel(38, 10).ToArgb());
                Assert.Equal(red, bmp.GetPixel(0, 10).ToArgb());
                Assert.Equal(red, bmp.GetPixel(20, 0).ToArgb());
                Assert.Equal(white, bmp.GetPixel(20, 10).ToArgb());

                // a groove: a sunken bevel at the cell's edge and a raised one inside it
                int dark = SystemColors.ControlDark.ToArgb(), light = SystemColors.ControlLightLight.ToArgb();
                BorderedStyle(grid, BorderStyleEnum.Groove).Render(g, rc, "");
                Assert.Equal(new[] { light, dark, dark, light }, new[] { 0, 1, 39, 38 }.Select(x => bmp.GetPixel(x, 10).ToArgb()));
            }
        }

        [Fact]
        public void APenBorderDrawsInGrayForAGrayscaleImage()
        {
            using (var bmp = new Bitmap(20, 20))
            using (var g = Graphics.FromImage(bmp))
            using (var border = new DashedPenBorder(Color.Red, 1f))
            {
                g.Clear(Color.White);
                border.Draw(g, new Rectangle(0, 0, 20, 20), false, false, false, DrawColorMode.Grayscale);
                Color c = bmp.GetPixel(0, 10);
                Assert.Equal(85, c.R);      // the average of red's channels
                Assert.Equal(c.R, c.G);
                Assert.Equal(c.R, c.B);
                border.Draw(g, new Rectangle(0, 0, 20, 20), false, false);
                Assert.Equal(Color.Red.ToArgb(), bmp.GetPixel(0, 10).ToArgb());
            }
        }

        [Fact]
        public void ALineBorderDrawsTwoLinesWithAGap()
        {
            using (var bmp = new Bitmap(20, 20))
            using (var g = Graphics.FromImage(bmp))
            using (var border = new C1.Win.BrateTra.Util.Styles.LineBorderStyle(Color.Red, 1))
            {
                g.Clear(Color.White);
                border.Draw(g, new Rectangle(0, 0, 20, 20), false, false);
                int red = Color.Red.ToArgb(), white = Color.White.ToArgb();
                Assert.Equal(new[] { red, white, red, white }, Enumerable.Range(0, 4).Select(x => bmp.GetPixel(x, 10).ToArgb()));
                Assert.Equal(3, border.CloneMargins().Left);    // line, gap, line
            }
        }

        [Fact]
        public void CellImagesAlignAndMirrorRightToLeft()
        {
            Assert.True(CellPainter.IsLeftAligned(ImageAlignEnum.LeftCenter, false));
            Assert.True(CellPainter.IsRightAligned(ImageAlignEnum.LeftCenter, true));
            Assert.False(CellPainter.IsLeftAligned(ImageAlignEnum.CenterCenter, false));
            Assert.True(CellPainter.HasZeroWidthChars("a\u200Db", C1.Win.BrateTra.Util.Styles.TextDirectionKind.Vertical, false));
            Assert.False(CellPainter.HasZeroWidthChars("ab", C1.Win.BrateTra.Util.Styles.TextDirectionKind.Vertical, false));
        }

        [Fact]
        public void CellImageBesideACheckBoxStaysInTheCell()
        {
            using (var form = new Form())
            using (var grid = BrateTraTests.NewGrid(form))
            using (var image = new Bitmap(10, 10))
            using (var check = new Bitmap(16, 16))
            {
                // a right-aligned image beside the check box on the left ends at the cell's right edge
                var r = CellPainter.GetImageBounds(grid.Styles.Normal.nativeStyle, new Rectangle(0, 0, 100, 20), image, ImageAlignEnum.RightCenter, false, check);
                Assert.Equal(100, r.Right);
            }
        }

        [Fact]
        public void AWorkbookRangeHoldsTheCellsBetweenItsCorners()
        {
            // the internal workbook reader's range of corner references (086 src/ZenraFen/CellRange2.cs)
            var range = new CellRange2("B2:D4");                // rows 1..3, columns 1..3
            Assert.True(range.Contains(2, 3));
            Assert.False(range.Contains(0, 1));
            Assert.False(range.Contains(2, 4));
            Assert.True(range.TryGetIndex(3, 3, out var pos));
            Assert.Equal(4, pos);                               // row offset + column offset from the top left
            var one = new CellRange2("C5");                     // a single reference holds its own cell only
            Assert.True(one.Contains(4, 2));
            Assert.False(one.Contains(4, 3));
        }

        [Fact]
        public void TheClassicGridsFontHelperSetsAndClearsOneStyleFlag()
        {
            // 541's FontChanger (built in 086; the classic grid it served stands in no part)
            using (var f = new Font(System.Drawing.FontFamily.GenericSansSerif, 9f, FontStyle.Bold | FontStyle.Italic))
            using (var cleared = C1.Win.BrateTra.Classic.FontChanger.ChangeFont(f, FontStyle.Bold, false))
            using (var set = C1.Win.BrateTra.Classic.FontChanger.ChangeFont(cleared, FontStyle.Underline))
            using (var bigger = C1.Win.BrateTra.Classic.FontChanger.ChangeFont(set, 12f))
            {
                Assert.Equal(FontStyle.Italic, cleared.Style);
                Assert.Equal(FontStyle.Italic | FontStyle.Underline, set.Style);
                Assert.Equal(12f, bigger.Size);
                Assert.Equal(set.Style, bigger.Style);
            }
        }
    }
}
