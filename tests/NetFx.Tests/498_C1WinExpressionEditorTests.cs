using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Reflection;
using C1.ExpressionEditor.Engine;
using C1.Win;
using C1.Win.ExpressionEditor;
using C1.Win.ExpressionEditor.Model;
using C1.Win.ExpressionEditor.UI;
using C1.Xaml.ExpressionEditor;
using Xunit;

namespace NetFx.Tests
{
    public class C1ExpressionEditorTests
    {
        // the editor as the expression dialog makes it, behind the licence check
        private static C1ExpressionEditor Editor()
        {
            return (C1ExpressionEditor)Activator.CreateInstance(typeof(C1ExpressionEditor),
                BindingFlags.Instance | BindingFlags.NonPublic, null, new object[] { false }, null);
        }

        private static DataTable Orders()
        {
            var t = new DataTable("Orders");
            t.Columns.Add("Product", typeof(string));
            t.Columns.Add("Price", typeof(decimal));
            t.Columns.Add("Qty", typeof(int));
            t.Rows.Add("Tea", 4m, 10);
            t.Rows.Add("Coffee", 6.5m, 4);
            t.Rows.Add("Cocoa", 3m, 0);
            return t;
        }

        [Fact]
        public void LicenceCheckRefusesTheEditorWithoutALicence()
        {
            Assert.Throws<LicenseException>(() => new C1ExpressionEditor());
            Assert.Throws<LicenseException>(() => new ExpressionEditorCollection());
        }

        [Fact]
        public void EvaluatesAnExpressionForAnItemAndAggregatesOverTheDataSource()
        {
            using (var editor = Editor())
            {
                var table = Orders();
                editor.DataSource = table;
                editor.Expression = "[Price] * [Qty]";
                Assert.True(editor.IsValid);
                editor.ItemContext = table.DefaultView[1];
                Assert.Equal(26.0, editor.Evaluate());

                editor.ItemContext = null;
                editor.Expression = "Sum([Price] * [Qty]) & ' for ' & Count([Product]) & ' lines'";
                Assert.Equal("66 for 3 lines", editor.Evaluate());

                // the fields of the bound table are offered beside the operators and functions
                var items = editor.GetExpressionItems();
                Assert.Contains(items, i => i.ItemType == ItemType.Field && i.Name == "Qty");
                Assert.Contains(items, i => i.ItemType == ItemType.AggregateFuncs && i.Name == "Sum");
            }
        }

        [Fact]
        public void OperatorsKeepTheirPrecedenceAndCompareByType()
        {
            using (var editor = Editor())
            {
                var cases = new Dictionary<string, object>
                {
                    { "1 + 2 * 3 - 4 / 2", 5.0 },
                    { "(1 + 2) * 3", 9.0 },
                    { "7 \\ 2 + 7 Mod 2", 4.0 },
                    { "-2 * -3", 6.0 },
                    { "1 < 2 And Not 2 < 1", true },
                    { "1 > 2 Or 'b' > 'a'", true },
                    { "'Coffee' Like 'C*e' And 'Tea' Like 'T_a'", true },
                    { "3 In (1, 2, 3)", true },
                    { "#2024-03-01# > #2024-02-28#", true },
                    { "Iif(Len('abc') = 3, Upper('x'), 'no')", "X" },
                    { "Round(2.345, 2)", 2.35 },
                };
                foreach (var c in cases)
                {
                    editor.Expression = c.Key;
                    Assert.True(editor.IsValid, c.Key);
                    Assert.Equal(c.Value, editor.Evaluate());
                }
            }
        }

        [Fact]
        public void ReportsWhereAndWhyAnExpressionIsWrong()
        {
            using (var editor = Editor())
            {
                editor.DataSource = Orders();
                var cases = new Dictionary<string, ErrorType>
                {
                    { "[Price] * [Weight]", ErrorType.FieldOrVariableDidNotFound },
                    { "([Price] + 1", ErrorType.UnbalancedParenthesis },
                    { "[Price] + 1)", ErrorType.UnbalancedParenthesis },
                    { "'abc", ErrorType.CanNotFindFinalQuote },
                    { "[Price", ErrorType.CanNotFindFinalSquareBracket },
                    { "#2024-01-01", ErrorType.CanNotFindFinalDateDelimiter },
                    { "#not a date#", ErrorType.IncorrectDateFormat },
                    { "Len('a', 'b')", ErrorType.TooManyParameters },
                    { "Left('a')", ErrorType.TooFewParameters },
                    { "Nothing(1)", ErrorType.UnexpectedIdentifier },
                    { "1 +", ErrorType.ExpressionExpected },
                };
                foreach (var c in cases)
                {
                    editor.Expression = c.Key;
                    Assert.False(editor.IsValid, c.Key);
                    var error = (ScriptErrorInfo)editor.GetErrors().Single();
                    Assert.Equal(c.Value, error.Type);
                    object result;
                    Assert.False(editor.TryEvaluate(out result));
                }
                editor.Expression = "[Price] * [Weight]";
                var e = editor.GetErrors()[0];
                Assert.Equal(10, e.Position);
                Assert.Equal("Position 10: Field or variable not found.", e.FullMessage);
                Assert.Throws<InvalidOperationException>(() => editor.Evaluate());
            }
        }

        [Fact]
        public void BindsTheDataMemberOfADataSetAndRejectsAMemberItHasNot()
        {
            using (var editor = Editor())
            {
                var set = new DataSet();
                set.Tables.Add(Orders());
                editor.DataSource = set;
                editor.DataMember = "Orders";
                editor.Expression = "Max([Price])";
                Assert.Equal(6.5m, editor.Evaluate());

                Assert.Throws<DataBindingException>(() => editor.DataMember = "Customers");
                Assert.Equal("Orders", editor.DataMember);
            }
        }

        [Fact]
        public void AddedFunctionsAndAliasesJoinTheExpressions()
        {
            using (var editor = Editor())
            {
                var table = Orders();
                editor.DataSource = table;
                editor.AddAlias("Qty", "Quantity");
                editor.AddFunction(new ExpressionItem("Twice", "Twice(x)", "doubles x", ItemType.MathFuncs),
                    args => Convert.ToDouble(args[0]) * 2, 1, 1);
                editor.ItemContext = table.DefaultView[0];
                editor.Expression = "Twice([Quantity])";
                Assert.Equal(20.0, editor.Evaluate());
                Assert.Contains(editor.GetExpressionItems(), i => i.Name == "Twice");

                // a new engine keeps the expression but not what was added to the old one
                editor.ResetEngine();
                Assert.Equal("Twice([Quantity])", editor.Expression);
                Assert.False(editor.IsValid);
            }
        }

        [Fact]
        public void NamedExpressionsEvaluateForTheItemOfABoundControl()
        {
            // the collection as the tree view's model makes and drives it, behind the licence check
            using (var columns = (ExpressionEditorCollection)Activator.CreateInstance(typeof(ExpressionEditorCollection),
                BindingFlags.Instance | BindingFlags.NonPublic, null, new object[] { false }, null))
            {
                var set = new DataSet();
                set.Tables.Add(Orders());
                columns.DataSource = set;
                columns.DataMember = "Orders";
                columns.Update("Total", "[Price] * [Qty]");
                columns.Update("Label", "Upper([Product])");
                columns.ItemContext = set.Tables[0].DefaultView[1];
                Assert.Equal(26.0, columns.Evaluate("Total"));
                Assert.Equal("COFFEE", columns.Evaluate("Label"));

                // an update replaces the expression; a wrong one or an unknown name gives null
                columns.Update("Total", "[Qty] + 1");
                Assert.Equal(5.0, columns.Evaluate("Total"));
                columns.Update("Total", "[Qty] +");
                Assert.Null(columns.Evaluate("Total"));
                Assert.Null(columns.Evaluate("Missing"));

                Assert.True(columns.Rename("Label", "Name"));
                Assert.False(columns.Rename("Label", "Other"));
                Assert.False(columns.Rename("Name", "Total"));
                Assert.Equal("COFFEE", columns.Evaluate("Name"));
                Assert.True(columns.Remove("Name"));
                Assert.False(columns.Remove("Name"));
                columns.Clear();
                Assert.Empty(columns.Names);
            }
        }
    }
    /// <summary>
    /// The expression editor panel's jobs: the panel control on a form, as the expression dialog makes it (behind the
    /// dialog's licence check), and in the dialog an expression collection opens, clicked in its element view; the rules
    /// of its element tree, view model and theme provider, built as the panel builds them.
    /// </summary>
    public class C1ExpressionEditorPanelTests
    {
        private static DataTable Orders()
        {
            var t = new DataTable("Orders");
            t.Columns.Add("Product", typeof(string));
            t.Columns.Add("Qty", typeof(int));
            t.Rows.Add("Tea", 10);
            return t;
        }

        // the panel's parts as C1ExpressionEditorPanel.InitializeComponent and its ExpressionEditor setter join them
        private static ExpressionEditorPanelElement Panel(C1ExpressionEditor editor, out ExpressionEditorPanelViewModel model, out PanelThemeProvider theme)
        {
            model = new ExpressionEditorPanelViewModel();
            theme = new PanelThemeProvider(null);
            var element = new ExpressionEditorPanelElement(model, theme);
            if (editor != null)
                model.SetEditorViewModel(editor.ViewModel);
            return element;
        }

        [Fact]
        public void LicenceCheckRefusesTheDialog()
        {
            Assert.Throws<LicenseException>(() => new ExpressionEditorForm());
        }

        // the panel on a form, as the dialog makes it, and its element view
        private static C1ExpressionEditorPanel Panel(System.Windows.Forms.Form form, out C1.Framework.XView view)
        {
            var panel = new C1ExpressionEditorPanel(false) { Dock = System.Windows.Forms.DockStyle.Fill };
            form.Controls.Add(panel);
            form.Show();
            view = (C1.Framework.XView)panel.Controls[0];
            return panel;
        }

        // the element of the view's tree that shows the text
        private static C1.Framework.Element Find(C1.Framework.XView view, string text)
        {
            C1.Framework.Element Find(C1.Framework.Element e) => e is C1.Framework.ButtonElement b && b.Text == text ? e :
                e.HasChildren ? e.Children.Cast<C1.Framework.Element>().Select(Find).FirstOrDefault(f => f != null) : null;
            return Find(view.Element);
        }

        // a click of the left button on the element of the view's tree that shows the text
        private static void Click(C1.Framework.XView view, string text)
        {
            view.Refresh();     // laid out and painted
            var e = Find(view, text);
            var r = view.GetBounds(e);
            Assert.True(!r.IsEmpty && view.ClientRectangle.Contains(r) && view.GetBounds(e, false, true) == r, text + " at " + r + " in " + view.ClientRectangle);
            var m = new System.Windows.Forms.MouseEventArgs(System.Windows.Forms.MouseButtons.Left, 1, r.X + r.Width / 2, r.Y + r.Height / 2, 0);
            foreach (var handler in new[] { "OnMouseDown", "OnMouseUp" })
                typeof(C1.Framework.XView).GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(view, new object[] { m });
        }

        // the mouse wheel turned down over a point of the view, notch by notch, the view laid out and painted after each
        private static void Wheel(C1.Framework.XView view, System.Drawing.Point at)
        {
            for (int i = 0; i < 10; i++, view.Refresh())
                typeof(C1.Framework.XView).GetMethod("OnMouseWheel", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(view,
                    new object[] { new System.Windows.Forms.HandledMouseEventArgs(System.Windows.Forms.MouseButtons.None, 0, at.X, at.Y, -120) });
        }

        [Fact]
        public void ChoosingAnItemOfACategoryInsertsItIntoTheBoundEditor()
        {
            using (var form = new System.Windows.Forms.Form { ClientSize = new System.Drawing.Size(500, 400) })
            using (var editor = new C1ExpressionEditor(false) { DataSource = Orders() })
            {
                C1.Framework.XView view;
                var panel = Panel(form, out view);
                panel.ExpressionEditor = editor;
                var element = (ExpressionEditorPanelElement)view.Element;
                Click(view, panel.Categories[CategoryType.Field].Text);
                Assert.Equal(new[] { "Product", "Qty" }, element.ItemTexts.ToArray());

                editor.Expression = "Sum()";
                editor.Select(4, 0);
                Click(view, "Qty");
                Assert.Equal("Sum([Qty])", editor.Expression);
                Assert.True(editor.IsValid);

                // a function opens its parenthesis and shows its definition
                Click(view, panel.Categories[CategoryType.TextFuncs].Text);
                Assert.Contains("Upper", element.ItemTexts);
                editor.Expression = "";
                Click(view, "Upper");
                Assert.Equal("Upper(", editor.Expression);
                Assert.StartsWith("Upper(", element.Description);
            }
        }

        [Fact]
        public void FieldsAreListedUnderTheirAliasesAndFollowTheDataSource()
        {
            using (var editor = new C1ExpressionEditor(false))
            {
                ExpressionEditorPanelViewModel model; PanelThemeProvider theme;
                var element = Panel(editor, out model, out theme);
                element.SelectCategory(model.Categories[CategoryType.Field]);
                Assert.Empty(element.ItemTexts);

                editor.DataSource = Orders();
                editor.AddAlias("Qty", "Quantity");
                Assert.Equal(new[] { "Product", "Quantity" }, element.ItemTexts.ToArray());
            }
        }

        [Fact]
        public void TheCollectionsDialogEditsANamedExpressionThroughItsPanel()
        {
            // the collection as a bound control's model makes it (behind the licence check) opens its dialog on a
            // named expression; in the dialog a field chosen in the panel goes in at the editor's caret, and OK keeps it
            using (var columns = (ExpressionEditorCollection)Activator.CreateInstance(typeof(ExpressionEditorCollection),
                BindingFlags.Instance | BindingFlags.NonPublic, null, new object[] { false }, null))
            using (var timer = new System.Windows.Forms.Timer { Interval = 50 })
            {
                var orders = Orders();
                columns.DataSource = orders;
                columns.Update("Total", "2 * ");
                timer.Tick += (s, e) =>
                {
                    timer.Stop();
                    var dialog = System.Windows.Forms.Application.OpenForms.OfType<ExpressionEditorForm>().Single();
                    var panel = dialog.Controls.OfType<C1ExpressionEditorPanel>().Single();
                    var view = (C1.Framework.XView)panel.Controls[0];
                    var element = (ExpressionEditorPanelElement)view.Element;
                    Assert.Equal("2 * ", panel.ExpressionEditor.Expression);
                    panel.ExpressionEditor.Select(4, 0);
                    // at the dialog's first size the wheel over the category list brings the last categories in, and
                    // over the item list the last operator
                    Wheel(view, new System.Drawing.Point(10, 10));
                    Click(view, panel.Categories[CategoryType.Constant].Text);
                    Assert.Contains("True", element.ItemTexts);
                    Click(view, panel.Categories[CategoryType.Operator].Text);
                    Wheel(view, view.GetBounds(Find(view, "+")).Location + new System.Drawing.Size(5, 5));
                    Click(view, "In");
                    Assert.Equal("2 *  In ", panel.ExpressionEditor.Expression);
                    panel.ExpressionEditor.Expression = "2 * ";
                    panel.ExpressionEditor.Select(4, 0);
                    Click(view, panel.Categories[CategoryType.Field].Text);
                    Click(view, "Qty");
                    ((System.Windows.Forms.Button)dialog.Controls.Find("button1", true).Single()).PerformClick();   // OK
                };
                timer.Start();
                Assert.Equal("2 * [Qty]", columns.OpenExpressionEditorForm("Total", "Total", false, System.Drawing.Point.Empty));
                columns.ItemContext = orders.DefaultView[0];
                Assert.Equal(20.0, columns.Evaluate("Total"));
            }
        }

        [Fact]
        public void AnEditorGivenLaterIsListedAtTheNextLayout()
        {
            using (var form = new System.Windows.Forms.Form { ClientSize = new System.Drawing.Size(500, 400) })
            using (var editor = new C1ExpressionEditor(false) { DataSource = Orders() })
            {
                C1.Framework.XView view;
                var panel = Panel(form, out view);
                Click(view, panel.Categories[CategoryType.Field].Text);
                var element = (ExpressionEditorPanelElement)view.Element;
                Assert.Empty(element.ItemTexts);
                panel.ExpressionEditor = editor;
                System.Windows.Forms.Application.DoEvents();
                Assert.Equal(new[] { "Product", "Qty" }, element.ItemTexts.ToArray());
            }
        }

        [Fact]
        public void CategoriesStartAsTheDefaultTreeAndResetToIt()
        {
            ExpressionEditorPanelViewModel model; PanelThemeProvider theme;
            var element = Panel(null, out model, out theme);
            Assert.Equal(4, model.Categories.Count);
            Assert.Equal(CategoryType.Functions, model.Categories[0].Type);
            Assert.Equal(6, model.Categories[0].SubCategories.Count);
            Assert.Same(model.Categories[0].SubCategories[4], model.Categories[CategoryType.MathFuncs]);
            Assert.False(model.ShouldSerializeCategories());
            Assert.Same(model.Categories[0], element.SelectedCategory);

            model.Categories[CategoryType.Operator].Text = "Ops";
            model.Categories.RemoveAt(3);
            Assert.True(model.ShouldSerializeCategories());
            Assert.Null(model.Categories[CategoryType.Constant]);

            model.ResetCategories();
            Assert.Equal(4, model.Categories.Count);
            Assert.False(model.ShouldSerializeCategories());
            Assert.Throws<ArgumentNullException>(() => model.Categories.Add(null));
        }

        [Fact]
        public void ThemeChangesAreToldAndResetToTheDefaults()
        {
            ExpressionEditorPanelViewModel model; PanelThemeProvider theme;
            Panel(null, out model, out theme);
            var changed = new List<string>();
            theme.PropertyChanged += (s, e) => changed.Add(e.PropertyName);
            Assert.True(theme.CurrentTheme.IsDefault);

            theme.CurrentTheme.SelectedBackColor = System.Drawing.Color.Orange;
            Assert.Equal(new[] { "SelectedBackColor" }, changed);
            Assert.False(theme.CurrentTheme.IsDefault);

            theme.ApplyTheme(null);
            Assert.True(theme.CurrentTheme.IsDefault);
        }
    }
}
