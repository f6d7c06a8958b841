// Stand-in for the reports a report server holds and its executions of them: two reports over a list of orders,
// /Sales/Summary (the orders of the chosen regions from a minimum amount, totalled by region, the detail rows shown or
// hidden by a toggle, sortable by amount; a document map of regions, a bookmark for each customer, a drill-through from
// a customer to /Sales/Customer) and /Sales/Customer (one customer's orders). An execution keeps its parameter values,
// parses them in the language they were sent in, marks each parameter valid or not, and lays the rows out on pages.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Xml.Linq;

namespace ReportServer
{
    class ParameterDefinition
    {
        public string Name, Type, Prompt;
        public string[] ValidValues, Defaults;
        public bool MultiValue;
    }

    class ReportDefinition
    {
        public string Path, Title;
        public ParameterDefinition[] Parameters;
    }

    class Order
    {
        public string Customer, Region;
        public double Amount;
    }

    // A row of a report's layout: a region's total or an order; its cells, unique name, bookmark and drill-through.
    class Row
    {
        public bool IsTotal;
        public string[] Cells;
        public string UniqueName, Bookmark, Drillthrough;
    }

    static class Catalog
    {
        public static readonly ReportDefinition Summary = new ReportDefinition
        {
            Path = "/Sales/Summary",
            Title = "Sales summary",
            Parameters = new[]
            {
                new ParameterDefinition { Name = "Region", Type = "String", Prompt = "Regions", MultiValue = true,
                    ValidValues = new[] { "North", "South", "East", "West" }, Defaults = new[] { "North", "South", "East", "West" } },
                new ParameterDefinition { Name = "MinAmount", Type = "Float", Prompt = "Minimum amount", Defaults = new[] { "0" } },
            },
        };

        public static readonly ReportDefinition Customer = new ReportDefinition
        {
            Path = "/Sales/Customer",
            Title = "Customer orders",
            Parameters = new[] { new ParameterDefinition { Name = "Customer", Type = "String", Prompt = "Customer", Defaults = new string[0] } },
        };

        // Forty orders: ten customers, each in one region, with four orders each.
        public static readonly Order[] Orders = Enumerable.Range(0, 40).Select(i => new Order
        {
            Customer = "Customer " + (char)('A' + i % 10),
            Region = new[] { "North", "South", "East", "West" }[i % 10 % 4],
            Amount = 100 + (i * 37) % 900,
        }).ToArray();

        public static IEnumerable<(string Path, ReportDefinition Report)> List(string folder, bool recursive)
        {
            var items = new List<(string, ReportDefinition)> { ("/Sales", null), (Summary.Path, Summary), (Customer.Path, Customer) };
            return items.Where(i => i.Item1 != folder && i.Item1.StartsWith(folder == "/" ? "/" : folder + "/")
                && (recursive || i.Item1.LastIndexOf('/') == (folder == "/" ? 0 : folder.Length)));
        }

        public static ReportDefinition Find(string path) =>
            new[] { Summary, Customer }.FirstOrDefault(r => r.Path == path)
            ?? throw new InvalidOperationException("rsItemNotFound: The item '" + path + "' cannot be found.");
    }

    class Execution
    {
        public const int RowsPerPage = 20;

        public readonly string ID = Guid.NewGuid().ToString("N");
        public readonly ReportDefinition Report;
        readonly Dictionary<string, string[]> _values = new Dictionary<string, string[]>();
        readonly Dictionary<string, string> _errors = new Dictionary<string, string>();
        CultureInfo _language = CultureInfo.GetCultureInfo("en-US");
        bool _showDetails = true;
        string _sort;

        public Execution(ReportDefinition report)
        {
            Report = report;
            foreach (var p in report.Parameters)
                _values[p.Name] = p.Defaults;
            Validate();
        }

        public Execution SetParameters(IEnumerable<(string Name, string Value)> values, CultureInfo language)
        {
            foreach (var g in (values ?? Enumerable.Empty<(string Name, string Value)>()).GroupBy(v => v.Name, StringComparer.OrdinalIgnoreCase))
            {
                var p = Report.Parameters.FirstOrDefault(d => string.Equals(d.Name, g.Key, StringComparison.OrdinalIgnoreCase))
                    ?? throw new InvalidOperationException("rsUnknownReportParameter: The report parameter '" + g.Key + "' is not declared.");
                _values[p.Name] = g.Select(v => v.Value).ToArray();
            }
            _language = language;
            Validate();
            return this;
        }

        void Validate()
        {
            _errors.Clear();
            foreach (var p in Report.Parameters)
            {
                var values = _values[p.Name];
                if (values.Length == 0 || values.Any(v => v == null))
                    _errors[p.Name] = "The '" + p.Prompt + "' parameter is missing a value.";
                else if (p.Type == "Float" && values.Any(v => !double.TryParse(v, NumberStyles.Float | NumberStyles.AllowThousands, _language, out _)))
                    _errors[p.Name] = "The value provided for the report parameter '" + p.Name + "' is not valid for its type.";
                else if (p.ValidValues != null && values.Any(v => !p.ValidValues.Contains(v)))
                    _errors[p.Name] = "The value provided for the report parameter '" + p.Name + "' is not valid.";
            }
        }

        string Value(string name) => _values[name][0];

        public Execution Drillthrough(string id)
        {
            var row = Rows().FirstOrDefault(r => r.Drillthrough == id)
                ?? throw new InvalidOperationException("rsDrillthroughNotFound: The drillthrough '" + id + "' is not in the report.");
            return new Execution(Catalog.Customer).SetParameters(new[] { ("Customer", row.Cells[0]) }, _language);
        }

        // The layout's rows: for the summary, each region's total followed (when shown) by its orders; for a customer,
        // its orders.
        public List<Row> Rows()
        {
            if (_errors.Count > 0)
                throw new InvalidOperationException("rsReportParameterValueNotSet: " + string.Join(" ", _errors.Values));
            var rows = new List<Row>();
            string Money(double d) => d.ToString("N2", CultureInfo.GetCultureInfo("en-US"));
            if (Report == Catalog.Customer)
            {
                foreach (var o in Catalog.Orders.Where(o => o.Customer == Value("Customer")))
                    rows.Add(new Row { Cells = new[] { o.Customer, o.Region, Money(o.Amount) }, UniqueName = "r" + rows.Count });
                return rows;
            }
            double min = double.Parse(Value("MinAmount"), NumberStyles.Float | NumberStyles.AllowThousands, _language);
            var orders = Catalog.Orders.Where(o => _values["Region"].Contains(o.Region) && o.Amount >= min);
            orders = _sort == "Descending" ? orders.OrderByDescending(o => o.Amount) : _sort == "Ascending" ? orders.OrderBy(o => o.Amount) : orders.OrderBy(o => o.Customer);
            foreach (var region in _values["Region"])
            {
                var mine = orders.Where(o => o.Region == region).ToList();
                rows.Add(new Row { IsTotal = true, Cells = new[] { region, "", Money(mine.Sum(o => o.Amount)) }, UniqueName = "r" + rows.Count });
                if (_showDetails)
                    foreach (var o in mine)
                        rows.Add(new Row { Cells = new[] { o.Customer, o.Region, Money(o.Amount) }, UniqueName = "r" + rows.Count,
                            Bookmark = o.Customer, Drillthrough = "dt_" + o.Customer });
            }
            return rows;
        }

        public int PageCount => PagesOf(Rows().Count);

        // The pages that many rows fill; one when there are none.
        static int PagesOf(int rows) => Math.Max(1, (rows + RowsPerPage - 1) / RowsPerPage);

        public int PageOf(string uniqueName)
        {
            int i = Rows().FindIndex(r => r.UniqueName == uniqueName);
            return i < 0 ? 0 : i / RowsPerPage + 1;
        }

        public (int Page, string UniqueName) Bookmark(string id)
        {
            var rows = Rows();
            int i = rows.FindIndex(r => r.Bookmark == id);
            return i < 0 ? (0, null) : (i / RowsPerPage + 1, rows[i].UniqueName);
        }

        public void Sort(string item, string direction)
        {
            if (item != "AmountHeader")
                throw new InvalidOperationException("rsInvalidSortItemID: The sort item '" + item + "' is not in the report.");
            _sort = direction;
        }

        public bool Toggle(string id)
        {
            if (id != "ShowDetails")
                return false;
            _showDetails = !_showDetails;
            return true;
        }

        public XElement DocumentMap()
        {
            var ns = ReportServerHost.Ns;
            var rows = Rows();
            return new XElement(ns + "result", new XElement(ns + "Label", Report.Title), new XElement(ns + "Children",
                rows.Where(r => r.IsTotal).Select(r => new XElement(ns + "DocumentMapNode", new XElement(ns + "Label", r.Cells[0]),
                    new XElement(ns + "UniqueName", r.UniqueName)))));
        }

        // Pages from start to end (one-based; 0 is the first or the last); none past the report's end.
        public byte[] Render(string format, int start, int end)
        {
            var rows = Rows();
            switch (format)
            {
                case "RPL":
                    int count = PagesOf(rows.Count);
                    start = start <= 0 ? 1 : start;
                    end = end <= 0 || end > count ? count : end;
                    if (start > count)
                        return new byte[0];
                    return new RplPageWriter(this).Write(rows, start, end, count);
                case "CSV":
                    var csv = new StringBuilder("Customer,Region,Amount\r\n");
                    foreach (var r in rows)
                        csv.Append(string.Join(",", r.Cells.Select(c => "\"" + c + "\""))).Append("\r\n");
                    return Encoding.UTF8.GetBytes(csv.ToString());
                default:
                    throw new NotSupportedException("rsRenderingExtensionNotFound: The stand-in report server renders RPL and CSV, not " + format + ".");
            }
        }

        public bool ShowDetails => _showDetails;
        public string SortDirection => _sort;

        public XElement Info(string name)
        {
            var ns = ReportServerHost.Ns;
            XElement E(string n, params object[] v) => new XElement(ns + n, v);
            int pages = _errors.Count > 0 ? 0 : PageCount;
            return new XElement(ns + name,
                E("NumPages", pages),
                E("Parameters", Report.Parameters.Select(p => E("ReportParameter", E("Name", p.Name), E("Type", p.Type),
                    E("Nullable", "false"), E("AllowBlank", "false"), E("MultiValue", p.MultiValue ? "true" : "false"),
                    E("QueryParameter", "false"), E("Prompt", p.Prompt), E("PromptUser", "true"), E("ValidValuesQueryBased", "false"),
                    p.ValidValues == null ? null : E("ValidValues", p.ValidValues.Select(v => E("ValidValue", E("Label", v), E("Value", v)))),
                    E("DefaultValues", _values[p.Name].Select(v => E("Value", v))),
                    E("State", _errors.ContainsKey(p.Name) ? "MissingValidValue" : "HasValidValue"),
                    _errors.TryGetValue(p.Name, out var error) ? E("ErrorMessage", error) : null))),
                E("HasDocumentMap", Report == Catalog.Summary ? "true" : "false"),
                E("ExecutionID", ID),
                E("ReportPath", Report.Path),
                E("ReportPageSettings", E("PaperSize", E("Height", "11.69"), E("Width", "8.27")),
                    E("Margins", E("Top", "0.4"), E("Bottom", "0.4"), E("Left", "0.4"), E("Right", "0.4"))));
        }
    }
}
