using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using antlr;
using antlr.collections;
using antlr.debug.misc;
using C1.C1DataExtender;
using C1.C1DataExtender.Parser.ViewDefinitionLanguage;
using Xunit;

namespace NetFx.Tests
{
    public class DataExtenderTests
    {
        static DefinitionLanguageParser Parser(string text)
        {
            return new DefinitionLanguageParser(new DefinitionLanguageLexer(new StringReader(text)));
        }

        static string Tree(AST t)
        {
            return ((BaseAST)t).ToStringTree().Trim();
        }

        [Fact]
        public void ViewDefinitionParsesToTheSelectTree()
        {
            var p = Parser("select o.Id, [Order Date] as D from Orders o inner join Customers c on o.CustId = c.Id where o.Total > 10");
            p.statement();
            AST root = p.getAST();
            Assert.Equal(DefinitionLanguageParser.SELECT_STATEMENT, root.Type);
            string tree = Tree(root);
            Assert.StartsWith("( SELECT_STATEMENT ( select ( COLUMN_DEF", tree);
            Assert.Contains("Order Date", tree);
            Assert.Contains("JOIN_DEF", tree);
            Assert.Contains("( COLUMN_DEF Order Date D )", tree);
            Assert.EndsWith("( WHERE ( 93;104 ( COLUMN_DEF Total o ) ( OPERATION > ) ( CONST 10 ) ) ) )", tree);
            var kids = new[] { root.getFirstChild(), root.getFirstChild().getNextSibling() };
            Assert.Equal(new[] { DefinitionLanguageParser.SELECT, DefinitionLanguageParser.FROM }, kids.Select(k => k.Type));
        }

        [Fact]
        public void TreeParserWalksPastTheStatementAndSkipsAnotherNode()
        {
            var p = Parser("select Id from Orders");
            p.statement();
            var walker = new DefinitionLanguageTreeParser();
            walker.statement(p.getAST());
            Assert.Null(walker.retTree_);
            AST select = p.getAST().getFirstChild();
            walker.statement(select);
            Assert.Same(select.getNextSibling(), walker.retTree_);
        }

        [Fact]
        public void FromTableIsFoundAlsoAfterAStringLiteral()
        {
            string[] tables;
            Assert.True(SqlTextParser.TryParseFromTables("SELECT * FROM Orders", out tables));
            Assert.Equal(new[] { "Orders" }, tables);
            Assert.True(SqlTextParser.TryParseFromTables("SELECT Id, 'new' AS Kind FROM dbo.[Orders]", out tables));
            Assert.Equal(new[] { "dbo", "Orders" }, tables);
            Assert.False(SqlTextParser.TryParseFromTables("SELECT * FROM Orders WHERE Id = 1", out tables));
        }

        [Fact]
        public void ExpressionNodeCarriesItsSourceSpan()
        {
            // SelectStatement cuts the expression's text back out of the statement with these positions
            const string text = "select a from T where  a + 2 * b >= 7 ";
            var p = Parser(text);
            p.statement();
            AST where = root(p).getFirstChild().getNextSibling().getNextSibling();
            string[] span = where.getFirstChild().getText().Split(';');
            int start = int.Parse(span[0]), end = int.Parse(span[1]);
            Assert.Equal("a + 2 * b >= 7", text.Substring(start, end - start + 1).Trim());
        }

        static AST root(DefinitionLanguageParser p) { return p.getAST(); }

        [Fact]
        public void BadSyntaxAndTrailingTextAreRefused()
        {
            Assert.ThrowsAny<RecognitionException>(() => Parser("select from T").statement());
            Assert.ThrowsAny<RecognitionException>(() => Parser("select a from T where a = 1 x").statement());
            Assert.ThrowsAny<ANTLRException>(() => Parser("a = 'open").expression_root_standalone());
            var ok = Parser("IsNull([Unit Price], 0) * 1.5 <> 'it''s'");
            ok.expression_root_standalone();
            AST call = ok.getAST().getFirstChild();
            Assert.Equal(DefinitionLanguageParser.FUNCTION_CALL, call.Type);
            Assert.Equal("IsNull", call.getText());
            Assert.Equal(2, call.getNumberOfChildren());
            Assert.EndsWith("( OPERATION <> ) ( CONST it's ) )", Tree(ok.getAST()));   // a literal's token holds its value
        }

        [Fact]
        public void AstFrameShowsTheTreeAndLoadsChildrenOnExpand()
        {
            var p = Parser("select a, b from T");
            p.statement();
            using (var frame = new ASTFrame("view", p.getAST()))
            {
                var tree = frame.Controls.OfType<JTreeASTPanel>().Single().Controls.OfType<TreeView>().Single();
                TreeNode node = tree.Nodes[0];
                Assert.Equal("SELECT_STATEMENT", node.Text);
                node.Expand();
                Assert.Equal(new[] { "select", "from" }, node.Nodes.Cast<TreeNode>().Select(n => n.Text));
                node.Nodes[0].Expand();
                Assert.Equal(2, node.Nodes[0].Nodes.Count);
            }
        }

        // the column references that ViewModelColumnResolver makes from its view model, here from a fixed type
        class Column : EomColumnRef
        {
            public string Name;
            public override string ColumnNameTarget { get { return Name; } }
            internal override bool ResolveOperandType(CompilerSettings exprHost) { OperandType = typeof(int); return true; }
        }

        class Builder : ExpressionBuilder
        {
            protected override EomColumnRef ResolveColumnRef(AST colAst)
            {
                return new Column { Name = colAst.getFirstChild().getText() };
            }

            public bool Build(string text)
            {
                ExpressionText = text;
                return TryParse() && TryBuildElements() && TryBuildTree();
            }
        }

        [Fact]
        public void ExpressionBuildsTypesAndGeneratesCode()
        {
            var b = new Builder();
            Assert.True(b.Build("Qty * 2 + 1 > 10 and not IsNull(Qty)"));
            Assert.True(b.OperandTree2.ResolveOperandType(CompilerSettings.GetDefault()));
            Assert.Equal(typeof(bool), b.OperandTree2.OperandType);
            Assert.True(b.TryGenerateCode());
            Assert.StartsWith("return ", b.GeneratedCode2);
            Assert.Contains("C1.C1DataExtender.VDLExprFuncImpl.IsNull(", b.GeneratedCode2);
            Assert.Contains("Row[\"Qty\"]", b.GeneratedCode2);

            Assert.False(b.Build("Qty +"));
            Assert.False(b.Build("  "));
            Assert.True(b.Build("NoSuchFunction(Qty)"));
            Assert.False(b.OperandTree2.ResolveOperandType(CompilerSettings.GetDefault()));
        }
        // a view row as the evaluators read it: values by column name
        class Row : IRowAccessor
        {
            readonly System.Collections.Generic.Dictionary<string, object> values = new System.Collections.Generic.Dictionary<string, object>();
            public Row(string name, object qty) { values["Name"] = name; values["Qty"] = qty; }
            public object this[string columnName] { get { return values[columnName]; } }
        }

        class TypedColumn : EomColumnRef
        {
            public string Name;
            public System.Type Type;
            public override string ColumnNameTarget { get { return Name; } }
            internal override bool ResolveOperandType(CompilerSettings exprHost) { OperandType = Type; return true; }
        }

        class FilterBuilder : ExpressionBuilder
        {
            protected override EomColumnRef ResolveColumnRef(AST colAst)
            {
                string name = colAst.getFirstChild().getText();
                return new TypedColumn { Name = name, Type = name == "Name" ? typeof(string) : typeof(int) };
            }

            // the steps a view's row filter takes before it hands the code to its evaluator
            public string Code(string text, CompilerSettings settings)
            {
                ExpressionText = text;
                Assert.True(TryParse() && TryBuildElements() && TryBuildTree());
                Assert.True(OperandTree2.ResolveOperandType(settings));
                Assert.Equal(typeof(bool), OperandTree2.OperandType);
                Assert.True(TryGenerateCode());
                return GeneratedCode2;
            }
        }

        [Fact]
        public void RowFilterIsCompiledAndEvaluatedOverRows()
        {
            var evaluator = new RowExpressionEvaluator((CompilerSettings)AdoLikeFunctions.Instance());
            evaluator.Text = new FilterBuilder().Code("Qty * 2 > 10 and Name like 'ch*'", evaluator.GetSettings());
            var culture = System.Globalization.CultureInfo.InvariantCulture;
            Assert.True(evaluator.EvaluateBool(new Row("Chai", 6), culture, true));
            Assert.False(evaluator.EvaluateBool(new Row("Chai", 5), culture, true));
            Assert.False(evaluator.EvaluateBool(new Row("Chai", 6), culture, false));   // case now counts
            Assert.False(evaluator.EvaluateBool(new Row("Tofu", 9), culture, true));
            Assert.False(evaluator.EvaluateBool(new Row("Chai", System.DBNull.Value), culture, true));
            Assert.Empty(ExpressionCodeGenerator.GetContextStack());
        }

        [Fact]
        public void LikePatternsFollowTheirDialect()
        {
            var culture = System.Globalization.CultureInfo.InvariantCulture;
            var vdl = new RowExpressionEvaluator();
            vdl.Text = new FilterBuilder().Code("Name like 'C_a%' and Name not like '%[%'", vdl.GetSettings());
            Assert.True(vdl.EvaluateBool(new Row("Chai", 1), culture, true));
            Assert.False(vdl.EvaluateBool(new Row("Cola", 1), culture, true));
            Assert.False(vdl.EvaluateBool(new Row("Cha[i", 1), culture, true));

            var ado = new RowExpressionEvaluator((CompilerSettings)AdoLikeFunctions.Instance());
            ado.Text = new FilterBuilder().Code("Name like '[*]%'", ado.GetSettings());
            Assert.True(ado.EvaluateBool(new Row("*x", 1), culture, true));
            Assert.False(ado.EvaluateBool(new Row("x*", 1), culture, true));
        }

        [Fact]
        public void ConstraintCodeRunsOverADataRowAndBadCodeIsRefused()
        {
            var table = new System.Data.DataTable("Products");
            table.Columns.Add("Qty", typeof(int));
            var row = table.Rows.Add(3);
            // a table extender's constraint: C# code over the row being changed
            var constraint = new RowExpressionEvaluator2();
            constraint.SetLanguage("cs");
            constraint.Text = "return (int)CurrentRow[\"Qty\"] > 0;";
            Assert.True(constraint.IsTrue(row));
            row["Qty"] = 0;
            Assert.False(constraint.IsTrue(row));
            constraint.Text = "return NoSuchName;";
            Assert.ThrowsAny<System.InvalidOperationException>(() => constraint.IsTrue(row));
        }
        // a typed DataSet as the designer's project would hold it; the schema extender finds it by name
        public class OrdersData : System.Data.DataSet
        {
            public OrdersData()
            {
                DataSetName = "OrdersData";
                var orders = Tables.Add("Orders");
                orders.Columns.Add("Id", typeof(int));
                orders.Columns.Add("Qty", typeof(int));
                orders.Columns.Add("Price", typeof(decimal));
                orders.Columns.Add("Total", typeof(decimal));
                orders.PrimaryKey = new[] { orders.Columns["Id"] };
            }
        }

        static void Code(C1ExpressionDef expression, string text)
        {
            expression.Language = "cs";
            expression.Text = text;
        }

        [Fact]
        public void SchemaExtenderCalculatesAndConstrainsColumnsOfItsDataSet()
        {
            var schema = new C1.C1DataExtender.SchemaExtender.DataSetExtender();
            schema.DataSetName = "OrdersData";
            Assert.IsType<OrdersData>(schema.DataSet);
            var orders = schema.Tables["orders"];
            Assert.Same(schema.DataSet.Tables["Orders"], orders.DataTable);
            Assert.Equal(new[] { "Id", "Qty", "Price", "Total" },
                orders.Columns.Cast<C1.C1DataExtender.SchemaExtender.DataColumnExtender>().Select(c => c.DataColumnName));

            var table = schema.DataSet.Tables["Orders"];
            var row = table.Rows.Add(1, 3, 2.5m, System.DBNull.Value);

            // a calculated column: the view reads the column's value through its calculation
            var total = orders.Columns["Total"];
            Assert.False(total.CalculationExpression.IsDefined);
            Code(total.CalculationExpression, "return (int)CurrentRow[\"Qty\"] * (decimal)CurrentRow[\"Price\"];");
            var calc = (ColumnExpressionEvaluator)total.CalculationExpression.Evaluator;
            Assert.Equal(7.5m, calc.Evaluate(row, table.Columns["Total"], row["Total"]));
            row["Qty"] = 4;
            Assert.Equal(10m, calc.Evaluate(row, table.Columns["Total"], row["Total"]));

            // a column constraint checks the proposed value, a table constraint the whole row
            var qty = orders.Columns["Qty"];
            Code(qty.ConstraintExpression.Expression, "return newValue is int && (int)newValue > 0;");
            qty.ConstraintExpression.ErrorDescription = "Qty must be positive";
            var check = (ColumnExpressionEvaluator)qty.ConstraintExpression.Expression.Evaluator;
            Assert.True(check.IsValid(row, table.Columns["Qty"], 2));
            Assert.False(check.IsValid(row, table.Columns["Qty"], 0));
            Assert.False(check.IsValid(row, table.Columns["Qty"], System.DBNull.Value));
            Code(orders.ConstraintExpression.Expression, "return (decimal)CurrentRow[\"Price\"] < 100m;");
            var rowCheck = (RowExpressionEvaluator2)orders.ConstraintExpression.Expression.Evaluator;
            Assert.True(rowCheck.IsTrue(row));
            row["Price"] = 100m;
            Assert.False(rowCheck.IsTrue(row));

            // a name that no loaded DataSet type has is refused and the data set stays
            Assert.Throws<System.ArgumentException>(() => schema.DataSetName = "NoSuchData");
            Assert.Equal("OrdersData", schema.DataSetName);
        }

        [Fact]
        public void UnnamedConnectionsOfTheSchemaAreNamedApart()
        {
            // as ApplyDataSet adds them: one unnamed connection per connection string
            var schema = new C1.C1DataExtender.SchemaExtender.DataSetExtender();
            var first = new C1.C1DataExtender.SchemaExtender.DataSetConnectionExtender();
            var second = new C1.C1DataExtender.SchemaExtender.DataSetConnectionExtender();
            schema.ConnectionInfos.Add(first);
            schema.ConnectionInfos.Add(second);
            var names = new[] { first.ToString(), second.ToString() };
            Assert.Equal(new[] { "Connection1", "Connection2" }, names.OrderBy(n => n));
            Assert.Same(second, schema.ConnectionInfos[second.ConnectionName]);
        }
        [Fact]
        public void ColumnStyleRulesGiveSchemaColumnsTheirStyle()
        {
            var schema = new C1.C1DataExtender.SchemaExtender.DataSetExtender();
            schema.DataSetName = "OrdersData";
            var orders = schema.Tables["Orders"];
            var id = orders.Columns["Id"].ColumnStyle;
            var qty = orders.Columns["Qty"].ColumnStyle;
            var price = orders.Columns["Price"].ColumnStyle;

            // the default rules: the key column is hidden, numbers take numeric input
            Assert.False(id.Visible);
            Assert.True(qty.Visible);
            Assert.True(qty.NumericInput && price.NumericInput);
            Assert.Equal("", price.Format);

            // a change to the style that the rule names reaches every column of that type
            schema.ColumnStyles["Decimal_Style"].Format = "C2";
            Assert.Equal("C2", price.Format);
            Assert.Equal("C2", orders.Columns["Total"].ColumnStyle.Format);
            Assert.Equal("", qty.Format);

            price.Format = "N1";                              // set on the column: no longer inherited
            Assert.Equal("N1", price.Format);
            Assert.True(price.NumericInput);
            Assert.Equal("C2", orders.Columns["Total"].ColumnStyle.Format);

            // the property grid shows Inherit as one row a flag; ticking Format inherits it again
            var inherit = System.ComponentModel.TypeDescriptor.GetProperties(price)["Inherit"];
            var rows = inherit.Converter.GetProperties(new GridContext(price, inherit), price.Inherit, null);
            Assert.Equal("(InheritAll)", rows[0].DisplayName);   // the named combinations come first
            var format = rows["Format"];
            Assert.Equal(false, format.GetValue(price));
            format.SetValue(price, true);
            Assert.Equal("C2", price.Format);
        }

        class GridContext : System.ComponentModel.ITypeDescriptorContext
        {
            public GridContext(object instance, System.ComponentModel.PropertyDescriptor property) { Instance = instance; PropertyDescriptor = property; }
            public object Instance { get; }
            public System.ComponentModel.PropertyDescriptor PropertyDescriptor { get; }
            public System.ComponentModel.IContainer Container { get { return null; } }
            public object GetService(System.Type serviceType) { return null; }
            public void OnComponentChanged() { }
            public bool OnComponentChanging() { return true; }
        }
        [Fact]
        public void SchemaDesignerShowsTheSchemaTreeAndFollowsTheSelection()
        {
            using (var surface = new System.ComponentModel.Design.DesignSurface())
            {
                surface.BeginLoad(typeof(C1.C1DataExtender.SchemaExtender.DataSetExtender));
                var host = (System.ComponentModel.Design.IDesignerHost)surface.GetService(typeof(System.ComponentModel.Design.IDesignerHost));
                var schema = (C1.C1DataExtender.SchemaExtender.DataSetExtender)host.RootComponent;
                var view = (Control)surface.View;
                var tree = view.Controls.OfType<TreeView>().Single();
                Assert.Equal("Schema Extender (no dataset)", tree.Nodes[0].Text);

                schema.DataSetName = "OrdersData";      // the root designer resolves the name
                TreeNode root = tree.Nodes[0];
                Assert.Equal("Schema Extender (OrdersData)", root.Text);
                Assert.Equal("Orders", root.Nodes[0].Text);
                Assert.Equal(new[] { "Id", "Qty", "Price", "Total" }, root.Nodes[0].Nodes.Cast<TreeNode>().Select(n => n.Text));

                // picking a column in the tree selects its extender in the designer, and back
                var selection = (System.ComponentModel.Design.ISelectionService)surface.GetService(typeof(System.ComponentModel.Design.ISelectionService));
                tree.SelectedNode = root.Nodes[0].Nodes[2];
                Assert.Same(schema.Tables["Orders"].Columns["Price"], selection.PrimarySelection);
                selection.SetSelectedComponents(new object[] { schema.Tables["Orders"] });
                Assert.Same(root.Nodes[0], tree.SelectedNode);
            }
        }
    }

    /// <summary>
    /// The view engine: a C1DataViewSet over a DataSet and C1DataViews defined in the view definition language,
    /// run as a program joins them (the view set hosts the views; the views read and write the data set's tables).
    /// </summary>
    public class DataViewSetTests
    {
        static DataSet Shop()
        {
            var ds = new DataSet("Shop");
            var customers = ds.Tables.Add("Customers");
            customers.Columns.Add("Id", typeof(int));
            customers.Columns.Add("Name", typeof(string));
            customers.PrimaryKey = new[] { customers.Columns["Id"] };
            var orders = ds.Tables.Add("Orders");
            orders.Columns.Add("Id", typeof(int));
            orders.Columns.Add("CustId", typeof(int));
            orders.Columns.Add("Total", typeof(decimal));
            orders.PrimaryKey = new[] { orders.Columns["Id"] };
            ds.Relations.Add("Customers_Orders", customers.Columns["Id"], orders.Columns["CustId"]);
            customers.Rows.Add(1, "Ann");
            customers.Rows.Add(2, "Bob");
            orders.Rows.Add(10, 1, 50m);
            orders.Rows.Add(11, 1, 150m);
            orders.Rows.Add(12, 2, 300m);
            ds.AcceptChanges();
            return ds;
        }

        static C1DataView View(DataSet ds, string definition)
        {
            var set = new C1DataViewSet();
            set.DataSet = ds;
            var view = new C1DataView(set);
            view.Definition = definition;
            view.Fill();
            return view;
        }

        static string[] Rows(C1DataView view)
        {
            return view.Cast<C1ViewRow>()
                .Select(r => string.Join("|", view.Columns.Cast<C1ViewColumn>().Select(c => System.Convert.ToString(r[c], System.Globalization.CultureInfo.InvariantCulture))))
                .ToArray();
        }

        const string BigOrders = "select o.Id, c.Name, o.Total from Orders o inner join Customers c on o.CustId = c.Id where o.Total > 100";

        [Fact]
        public void ViewJoinsTheTablesOfItsDataSetAndFiltersThem()
        {
            var view = View(Shop(), BigOrders);
            Assert.Equal(new[] { "Id", "Name", "Total" }, view.Columns.Cast<C1ViewColumn>().Select(c => c.ColumnName));
            Assert.Equal(new[] { "11|Ann|150", "12|Bob|300" }, Rows(view));
        }

        [Fact]
        public void ViewFollowsChangesOfItsTables()
        {
            var ds = Shop();
            var view = View(ds, BigOrders);
            var orders = ds.Tables["Orders"];
            orders.Rows.Add(13, 2, 500m);
            Assert.Equal(new[] { "11|Ann|150", "12|Bob|300", "13|Bob|500" }, Rows(view));
            orders.Rows.Find(11)["Total"] = 20m;           // no longer passes the filter
            ds.Tables["Customers"].Rows.Find(2)["Name"] = "Rob";
            orders.Rows.Find(12).Delete();
            Assert.Equal(new[] { "13|Rob|500" }, Rows(view));
        }

        [Fact]
        public void EditsAddsAndDeletesThroughTheViewReachTheTables()
        {
            var ds = Shop();
            var orders = ds.Tables["Orders"];
            var view = View(ds, "select Id, CustId, Total from Orders");
            view[1]["Total"] = 175m;
            Assert.Equal(175m, orders.Rows.Find(11)["Total"]);

            var row = view.AddNew();
            row["Id"] = 20;
            row["CustId"] = 2;
            row["Total"] = 700m;
            row.EndEdit();
            Assert.Equal(700m, orders.Rows.Find(20)["Total"]);
            Assert.Equal(4, view.Count);

            view[0].Delete();
            Assert.Null(orders.Rows.Find(10));
            Assert.Equal(new[] { "11|1|175", "12|2|300", "20|2|700" }, Rows(view));

            // a joined view deletes only the rows of its own main table
            var joined = View(ds, BigOrders);
            joined[0].Delete();
            Assert.Null(orders.Rows.Find(11));
            Assert.NotNull(ds.Tables["Customers"].Rows.Find(1));
        }

        [Fact]
        public void SortAndRowFilterOrderAndNarrowTheView()
        {
            var ds = Shop();
            ds.Tables["Orders"].Rows.Add(13, 2, 500m);
            var view = View(ds, BigOrders);
            view.Sort = "Total DESC";
            Assert.Equal(new[] { "13|Bob|500", "12|Bob|300", "11|Ann|150" }, Rows(view));
            view.RowFilter = "Name = 'Ann'";
            Assert.Equal(new[] { "11|Ann|150" }, Rows(view));
            view.RowFilter = "";
            Assert.Equal(3, view.Count);
        }

        [Fact]
        public void RowFilterGroupsFromTheLeftAndKeepsItsTextLiterals()
        {
            var ds = Shop();
            var orders = View(ds, "select Id, Total from Orders");
            orders.RowFilter = "Total - 100 - 50 >= 0";                 // (Total - 100) - 50
            Assert.Equal(new[] { "11|150", "12|300" }, Rows(orders));
            orders.RowFilter = "Total / 5 / 2 = 5";                     // (Total / 5) / 2
            Assert.Equal(new[] { "10|50" }, Rows(orders));

            ds.Tables["Customers"].Rows.Add(3, @"C:\new");
            ds.Tables["Customers"].Rows.Add(4, "Al \"Bo\"");
            var customers = View(ds, "select Id, Name from Customers");
            customers.RowFilter = @"Name = 'C:\new' or Name = 'Al ""Bo""'";
            Assert.Equal(new[] { @"3|C:\new", "4|Al \"Bo\"" }, Rows(customers));
        }

        [Fact]
        public void ColumnCalculationAndConstraintRunOverViewRows()
        {
            var ds = Shop();
            var view = View(ds, "select Id, Total from Orders");
            var total = view.Columns["Total"];
            total.CalculationExpression.Language = "cs";
            total.CalculationExpression.Text = "return (decimal)baseValue * 2;";
            Assert.Equal(new[] { "10|100", "11|300", "12|600" }, Rows(view));

            var plain = View(ds, "select Id, Total from Orders");
            var check = plain.Columns["Total"].ConstraintExpression.Expression;
            check.Language = "cs";
            check.Text = "return (decimal)newValue >= 0;";
            Assert.Throws<ColumnConstraintException>(() => plain[0]["Total"] = -5m);
            Assert.Equal(50m, ds.Tables["Orders"].Rows.Find(10)["Total"]);
        }

        [Fact]
        public void TheViewSetsLicenceCheckFindsNoValidLicence()
        {
            var set = new C1DataViewSet();
            var licence = LicenseCheckProvider.ResolveLicenseDefault(typeof(C1DataViewSet), set);
            Assert.False(licence.Valid);
        }

        [Fact]
        public void DataGridViewShowsTheViewAndWritesEditsBack()
        {
            var ds = Shop();
            var view = View(ds, BigOrders);
            using (var form = new Form())
            {
                var grid = new DataGridView { Dock = DockStyle.Fill };
                form.Controls.Add(grid);
                grid.DataSource = view;
                form.Show();
                Application.DoEvents();
                Assert.Equal(new[] { "Id", "Name", "Total" }, grid.Columns.Cast<DataGridViewColumn>().Select(c => c.HeaderText));
                Func<string[]> cells = () => grid.Rows.Cast<DataGridViewRow>().Where(r => !r.IsNewRow)
                    .Select(r => string.Join("|", r.Cells.Cast<DataGridViewCell>().Select(c => System.Convert.ToString(c.Value, System.Globalization.CultureInfo.InvariantCulture)))).ToArray();
                Assert.Equal(new[] { "11|Ann|150", "12|Bob|300" }, cells());

                ds.Tables["Orders"].Rows.Add(13, 2, 500m);
                Application.DoEvents();
                Assert.Equal(3, cells().Length);

                grid.Rows[0].Cells[2].Value = 160m;
                grid.EndEdit();
                Assert.Equal(160m, ds.Tables["Orders"].Rows.Find(11)["Total"]);
            }
        }

        [Fact]
        public void ViewRelationShowsTheChildRowsOfTheParentsCurrentRow()
        {
            var ds = Shop();
            var set = new C1DataViewSet();
            set.DataSet = ds;
            var customers = new C1DataView(set);
            customers.Definition = "select Id, Name from Customers";
            var orders = new C1DataView(set);
            orders.Definition = "select Id, CustId, Total from Orders";
            var relation = new C1ViewRelation(customers, orders, "Customers_Orders");
            set.Relations.Add(relation);
            set.Fill();

            Assert.Equal(new object[] { 12 }, customers[1].GetChildRows(relation).Select(r => r["Id"]));
            Assert.Equal(new[] { "10|1|50", "11|1|150" }, Rows(orders));
            Assert.Equal("Ann", orders[0].GetParentRow()["Name"]);

            customers.Position = 1;
            Assert.Equal(new[] { "12|2|300" }, Rows(orders));
            ds.Tables["Orders"].Rows.Add(14, 2, 80m);
            Assert.Equal(new[] { "12|2|300", "14|2|80" }, Rows(orders));

            // a row added to the child view takes the parent's key
            var row = orders.AddNew();
            row["Id"] = 15;
            row["Total"] = 5m;
            row.EndEdit();
            Assert.Equal(2, ds.Tables["Orders"].Rows.Find(15)["CustId"]);
        }

        [Fact]
        public void ViewSetListsItsViewsByNameForBinding()
        {
            var set = new C1DataViewSet();
            set.DataSet = Shop();
            var view = new C1DataView(set);
            view.Definition = "select Id, Total from Orders";
            set.Fill();
            Assert.Equal("Orders", view.ViewName);
            using (var form = new Form())
            {
                var grid = new DataGridView { Dock = DockStyle.Fill };
                form.Controls.Add(grid);
                grid.DataSource = set;
                grid.DataMember = "Orders";
                form.Show();
                Application.DoEvents();
                Assert.Equal(new[] { "Id", "Total" }, grid.Columns.Cast<DataGridViewColumn>().Select(c => c.HeaderText));
                Assert.Equal(3, grid.Rows.Cast<DataGridViewRow>().Count(r => !r.IsNewRow));
            }
        }
    }

    /// <summary>
    /// C1DataViewSet's designer on a design surface, its smart tag, and the late-bound
    /// wrappers of Visual Studio's automation objects.
    /// </summary>
    public class ViewSetDesignerTests
    {
        [Fact]
        public void SmartTagChoosesTheDataSetAndRemovingTheViewSetRemovesItsViews()
        {
            using (var surface = new System.ComponentModel.Design.DesignSurface())
            {
                surface.BeginLoad(typeof(Form));
                var host = (System.ComponentModel.Design.IDesignerHost)surface.GetService(typeof(System.ComponentModel.Design.IDesignerHost));
                var set = (C1DataViewSet)host.CreateComponent(typeof(C1DataViewSet), "viewSet1");
                var designer = Assert.IsType<C1.C1DataExtender.Design.C1ViewSetDesigner>(host.GetDesigner(set));
                Assert.Contains(designer.Verbs.Cast<System.ComponentModel.Design.DesignerVerb>(), v => v.Text == "Edit...");

                var choose = designer.ActionLists[0];
                Assert.Equal(new[] { "DataSet", "ConnectionProvider", "ConnectionString" }, choose.GetSortedActionItems()
                    .OfType<System.ComponentModel.Design.DesignerActionPropertyItem>().Select(i => i.MemberName));
                var ds = new DataSet("Shop");
                System.ComponentModel.TypeDescriptor.GetProperties(choose)["DataSet"].SetValue(choose, ds);
                Assert.Same(ds, set.DataSet);

                var view = new C1DataView(set);
                host.Container.Add(view, "view1");
                host.DestroyComponent(set);
                Assert.Null(view.Site);
            }
        }

        public class FakeElement
        {
            public string Name { get; set; }
        }

        [Fact]
        public void CodeElementsAreFoundByNameThroughLateBinding()
        {
            var elements = new System.Collections.ArrayList { new FakeElement { Name = "Orders" }, new FakeElement { Name = "Customers" } };
            var wrapper = new DteWrappers.CodeElementCollectionWrapper(elements);
            var found = wrapper.FindByName("Customers");
            Assert.Equal("Customers", found.Name);
            found.Name = "Clients";
            Assert.Equal("Clients", ((FakeElement)elements[1]).Name);
            Assert.Null(wrapper.FindByName("customers"));
        }
    }
}
