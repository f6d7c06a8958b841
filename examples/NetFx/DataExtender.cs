using System;
using System.Data;
using System.IO;
using System.Windows.Forms;
using antlr;
using antlr.collections;
using antlr.debug.misc;
using C1.C1DataExtender;
using C1.C1DataExtender.Parser.ViewDefinitionLanguage;
using C1.C1DataExtender.SchemaExtender;

namespace Examples
{
    /// <summary>
    /// The data extender's view definition language: a view's select statement and a calculated
    /// column's expression are parsed by the grammar's parser into trees, which are printed and then
    /// shown in the AST viewer (ASTFrame), closed again after a moment. Then a row filter in that
    /// language is compiled and run over rows, and a schema extender over a typed DataSet gives a
    /// column a calculation and a constraint, evaluated as a view reads and writes the column.
    /// Last, a C1DataViewSet over a DataSet hosts a C1DataView that joins and filters two tables: the view
    /// follows a row added to a table, writes an edit back to its table, and sorts; a view relation shows the
    /// orders of the current customer.
    /// </summary>
    public static class DataExtender
    {
        public static void Run(string[] args)
        {
            string view = args.Length > 0 ? args[0]
                : "select o.Id, c.Name, o.Total * 1.2 as Gross from Orders o inner join Customers c on o.CustId = c.Id where o.Total > 100";
            var parser = new DefinitionLanguageParser(new DefinitionLanguageLexer(new StringReader(view)));
            parser.statement();
            Console.WriteLine("view: " + view);
            Console.WriteLine("tree:" + ((BaseAST)parser.getAST()).ToStringTree());

            var expr = new DefinitionLanguageParser(new DefinitionLanguageLexer(new StringReader("IsNull([Unit Price], 0) * Quantity")));
            expr.expression_root_standalone();
            Console.WriteLine("expression tree:" + ((BaseAST)expr.getAST()).ToStringTree());

            try
            {
                new DefinitionLanguageParser(new DefinitionLanguageLexer(new StringReader("select from Orders"))).statement();
            }
            catch (RecognitionException e)
            {
                Console.WriteLine("refused: " + e.Message + " at column " + e.getColumn());
            }

            Filter();
            Schema();
            Views();

            var frame = new ASTFrame("view definition", parser.getAST());
            var timer = new Timer { Interval = 1500 };
            timer.Tick += (s, e) => { timer.Stop(); frame.Close(); };
            timer.Start();
            frame.Shown += (s, e) => Console.WriteLine("ASTFrame shown: " + frame.Text);
            Application.Run(frame);
        }

        // a view row as the row filter reads it: values by column name
        class Row : IRowAccessor
        {
            readonly string name; readonly int qty;
            public Row(string name, int qty) { this.name = name; this.qty = qty; }
            public object this[string column] { get { return column == "Name" ? (object)name : qty; } }
            public override string ToString() { return name + " " + qty; }
        }

        // what the view's filter does with its text: column references typed from the view's columns
        class Filter_ : ExpressionBuilder
        {
            class Column : EomColumnRef
            {
                public string Name;
                public override string ColumnNameTarget { get { return Name; } }
                internal override bool ResolveOperandType(CompilerSettings s) { OperandType = Name == "Name" ? typeof(string) : typeof(int); return true; }
            }
            protected override EomColumnRef ResolveColumnRef(AST colAst) { return new Column { Name = colAst.getFirstChild().getText() }; }
            public string Code(string text, CompilerSettings settings)
            {
                ExpressionText = text;
                if (!(TryParse() && TryBuildElements() && TryBuildTree() && OperandTree2.ResolveOperandType(settings) && TryGenerateCode()))
                    throw new ArgumentException("not a filter: " + text);
                return GeneratedCode2;
            }
        }

        static void Filter()
        {
            const string filter = "Qty * 2 > 10 and Name like 'ch*'";
            var evaluator = new RowExpressionEvaluator((CompilerSettings)AdoLikeFunctions.Instance());
            evaluator.Text = new Filter_().Code(filter, evaluator.GetSettings());
            Console.WriteLine("filter: " + filter);
            foreach (var row in new[] { new Row("Chai", 6), new Row("Chang", 4), new Row("Tofu", 9), new Row("chocolade", 12) })
                Console.WriteLine("  " + row + (evaluator.EvaluateBool(row, System.Globalization.CultureInfo.InvariantCulture, true) ? " passes" : " is filtered out"));
        }

        public class OrdersData : DataSet
        {
            public OrdersData()
            {
                var t = Tables.Add("Orders");
                t.Columns.Add("Id", typeof(int));
                t.Columns.Add("Qty", typeof(int));
                t.Columns.Add("Price", typeof(decimal));
                t.Columns.Add("Total", typeof(decimal));
            }
        }

        static void Schema()
        {
            var schema = new DataSetExtender();
            schema.DataSetName = "OrdersData";
            DataTableExtender orders = schema.Tables["Orders"];
            Console.Write("schema extender over " + schema.DataSet.GetType().Name + ": " + orders.DataTableName + " (");
            foreach (DataColumnExtender c in orders.Columns) Console.Write(" " + c.DataColumnName);
            Console.WriteLine(" )");

            DataColumnExtender total = orders.Columns["Total"];
            total.CalculationExpression.Language = "cs";
            total.CalculationExpression.Text = "return (int)CurrentRow[\"Qty\"] * (decimal)CurrentRow[\"Price\"];";
            DataColumnExtender qty = orders.Columns["Qty"];
            qty.ConstraintExpression.Expression.Language = "cs";
            qty.ConstraintExpression.Expression.Text = "return (int)newValue > 0;";
            qty.ConstraintExpression.ErrorDescription = "Qty must be positive";

            DataTable table = schema.DataSet.Tables["Orders"];
            DataRow row = table.Rows.Add(1, 3, 2.5m, DBNull.Value);
            var calc = (ColumnExpressionEvaluator)total.CalculationExpression.Evaluator;
            Console.WriteLine("  Total = " + total.CalculationExpression.Text + " -> " + calc.Evaluate(row, table.Columns["Total"], row["Total"]));
            var check = (ColumnExpressionEvaluator)qty.ConstraintExpression.Expression.Evaluator;
            foreach (int proposed in new[] { 5, 0 })
                Console.WriteLine("  Qty := " + proposed + (check.IsValid(row, table.Columns["Qty"], proposed) ? " accepted" : " refused: " + qty.ConstraintExpression.ErrorDescription));
        }
        static void Print(string title, C1DataView view)
        {
            Console.WriteLine(title);
            foreach (C1ViewRow row in view)
            {
                Console.Write("  ");
                foreach (C1ViewColumn c in view.Columns) Console.Write(c.ColumnName + "=" + row[c] + " ");
                Console.WriteLine();
            }
        }

        static void Views()
        {
            var ds = new DataSet("Shop");
            DataTable customers = ds.Tables.Add("Customers");
            customers.Columns.Add("Id", typeof(int));
            customers.Columns.Add("Name", typeof(string));
            customers.PrimaryKey = new[] { customers.Columns["Id"] };
            DataTable orders = ds.Tables.Add("Orders");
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

            var viewSet = new C1DataViewSet();
            viewSet.DataSet = ds;
            var view = new C1DataView(viewSet);
            view.Definition = "select o.Id, c.Name, o.Total from Orders o inner join Customers c on o.CustId = c.Id where o.Total > 100";
            view.Fill();
            Print("view: " + view.Definition, view);
            orders.Rows.Add(13, 2, 500m);
            Print("after order 13 is added to the table:", view);
            view[0]["Total"] = 175m;
            Console.WriteLine("view row 0 Total := 175 -> table order 11 Total = " + orders.Rows.Find(11)["Total"]);
            view.Sort = "Total DESC";
            Print("sorted by Total DESC:", view);

            // master and detail: a view relation shows the orders of the current customer
            var customerView = new C1DataView(viewSet);
            customerView.Definition = "select Id, Name from Customers";
            var orderView = new C1DataView(viewSet);
            orderView.Definition = "select Id, CustId, Total from Orders";
            viewSet.Relations.Add(new C1ViewRelation(customerView, orderView, "Customers_Orders"));
            viewSet.Fill();
            for (int i = 0; i < customerView.Count; i++)
            {
                customerView.Position = i;
                Print("orders of " + customerView[i]["Name"] + ":", orderView);
            }
        }
    }
}
