using System;
using System.ComponentModel;
using System.Data;
using C1.Olap;
using C1.Win.Olap;

namespace Examples
{
    // The OLAP engine of C1.Win.Olap: a small sales table pivoted with Region as the row field, Product as
    // the column field and the summed Amount as the value field, then the same view with a filter that
    // shows only two products; each pivot table is printed with its grand totals. The controls that show the
    // engine (C1OlapPanel, C1OlapGrid) check their licence when created.
    public static class WinOlap
    {
        public static void Run(string[] args)
        {
            var dt = new DataTable("Sales");
            dt.Columns.Add("Region", typeof(string));
            dt.Columns.Add("Product", typeof(string));
            dt.Columns.Add("Amount", typeof(double));
            dt.Rows.Add("North", "Apples", 10.0);
            dt.Rows.Add("North", "Pears", 4.0);
            dt.Rows.Add("North", "Apples", 6.0);
            dt.Rows.Add("South", "Plums", 7.0);
            dt.Rows.Add("South", "Pears", 3.0);

            var engine = new C1OlapEngine();
            engine.DataSource = dt.DefaultView;
            engine.BeginUpdate();
            engine.RowFields.Add("Region");
            engine.ColumnFields.Add("Product");
            engine.ValueFields.Add("Amount");
            engine.EndUpdate();
            Print(engine);

            engine.Fields["Product"].Filter.ShowValues = new object[] { "Apples", "Pears" };
            Console.WriteLine("filtered on Product (Apples, Pears): {0} of {1} items", engine.FilteredItemCount, engine.ItemCount);
            Print(engine);

            engine.ValueFields["Amount"].Subtotal = Subtotal.Average;
            Console.WriteLine("average instead of sum:");
            Print(engine);

            try
            {
                new C1OlapPanel().DataSource = dt;
            }
            catch (LicenseException e)
            {
                Console.WriteLine("C1OlapPanel: refused by the licence check: " + e.Message);
            }
        }

        static void Print(C1OlapEngine engine)
        {
            Console.WriteLine(engine.GetViewTitle());
            var table = engine.OlapTable;
            Console.Write("{0,-10}", "");
            foreach (DataColumn col in table.Columns)
            {
                var key = engine.GetOlapKey(col);
                Console.Write("{0,10}", key.Values.Length > 0 ? key.GetFormattedValue(0) : "Total");
            }
            Console.WriteLine();
            foreach (DataRow row in table.Rows)
            {
                var key = engine.GetOlapKey(row);
                Console.Write("{0,-10}", key.Values.Length > 0 ? key.GetFormattedValue(0) : "Total");
                foreach (DataColumn col in table.Columns)
                    Console.Write("{0,10}", string.Format("{0:n2}", row[col]));
                Console.WriteLine();
            }
            Console.WriteLine();
        }
    }
}
