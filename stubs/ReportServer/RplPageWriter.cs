// Stand-in for a report server's RPL rendering extension: writes an execution's pages as an RPL 10.3 stream, the
// records the UWP SSRS library's RPL reader reads (580_C1Xaml/src/Ssrs/RplReader): the "RPLIF" prefix and version,
// the report's properties, then each page (its size and margins, a header with the report's title, a footer with the
// page number, a body with the details toggle and a tablix of the page's rows: column headers, the amount's sort
// state, region totals, orders with a bookmark and a drill-through) and the pages' offsets. Sizes are millimetres;
// strings are UTF-16 with a 7-bit length; an element's shared properties are written once a stream and then named by
// their offset.
using System;
using System.Collections.Generic;
using System.Linq;

namespace ReportServer
{
    sealed class RplPageWriter : RplWriter
    {
        static readonly string[] Columns = { "Customer", "Region", "Amount" };
        static readonly float[] Widths = { 60, 40, 50 };

        readonly Execution _execution;
        readonly Dictionary<string, long> _shared = new Dictionary<string, long>();

        public RplPageWriter(Execution execution)
        {
            _execution = execution;
        }

        bool Summary => _execution.Report == Catalog.Summary;

        public byte[] Write(List<Row> rows, int start, int end, int count)
        {
            S("RPLIF");
            B(10); B(3); I(0);                                         // version 10.3.0
            B(0x00);                                                   // the report
            B(0x02);                                                   // its properties: name, language, time, white space
            S(15, _execution.Report.Title); S(11, "en-US"); B(12); L(DateTime.Now.Ticks); B(50); B(1);
            End();
            var pages = new List<long>();
            for (int p = start; p <= end; p++)
            {
                pages.Add(At);
                Page(rows.Skip((p - 1) * Execution.RowsPerPage).Take(Execution.RowsPerPage).ToList(), p, count);
            }
            B(0x12); L(0); I(pages.Count);                             // the pages' offsets
            foreach (var o in pages)
                L(o);
            B(0xFE);
            return Bytes;
        }

        void Page(List<Row> rows, int page, int count)
        {
            B(0x13);
            B(0x03);                                                   // the page: properties, header, footer
            B(0x01); B(16); F(297); B(17); F(210);
            for (byte m = 18; m <= 21; m++) { B(m); F(10); }
            End();
            long header = Section(4, "PageHeader", () => new[] { new Place { W = 190, H = 10, Offset =
                TextBox("title", "Title", "Title", _execution.Report.Title, () => Style(() => { Bold(); S(21, "14pt"); S(27, "#1F3864"); })) } });
            long footer = Section(5, "PageFooter", () => new[] { new Place { W = 190, H = 6, Offset =
                TextBox("pageNumber", "PageNumber", "PageNumber", "Page " + page + " of " + count) } });
            End();
            long area = At;
            B(0x11);                                                   // the body area: the body and its measurement
            long body = Section(6, "Body", () => BodyItems(rows));
            Measurements(new Place { W = 190, H = 252, Offset = body });
            End();
            Measurements(new Place { W = 190, H = 252, Offset = area }, new Place { W = 190, H = 15, Offset = header },
                new Place { W = 190, H = 10, Offset = footer });
            End();
        }

        // An element's properties: the shared group (written once, then named by the offset after its 0x00) and its own.
        void Props(string key, Action shared, Action own)
        {
            B(0x0F);
            if (_shared.TryGetValue(key, out long offset))
            {
                B(0x02); L(offset);
            }
            else
            {
                B(0x00); _shared[key] = At; shared(); End();
            }
            B(0x01); own(); End();
            End();
        }

        long Section(byte type, string uniqueName, Func<Place[]> items)
        {
            long at = At;
            B(type);
            B(0x0F); B(0x01); S(0, uniqueName); End(); End();
            Measurements(items());
            End();
            return at;
        }

        // A text box of one paragraph of one run.
        long TextBox(string key, string name, string uniqueName, string text, Action shared = null, Action own = null)
        {
            long at = At;
            B(0x07);
            Props(key, () => { S(2, name); shared?.Invoke(); }, () => { S(0, uniqueName); own?.Invoke(); });
            long run = At;
            B(23); B(0x0F); B(0x01); S(24, text); End(); End(); End();
            B(22); B(0x0F); B(0x01); S(0, uniqueName + "_p"); End(); End(); B(24); I(1); L(run); End();
            End();
            return at;
        }

        void Style(Action values)
        {
            B(6); values(); End();
        }

        void Bold() { B(22); B(6); }
        void Cell(int column)
        {
            B(5); B(3); S(10, "0.5pt"); S(0, "#808080"); S(15, "2pt"); S(17, "1pt");
            if (column == 2) { B(25); B(3); }
        }

        Place[] BodyItems(List<Row> rows)
        {
            var places = new List<Place>();
            float top = 0;
            if (Summary)
            {
                places.Add(new Place { W = 60, H = 6, Offset = TextBox("toggle", "ShowDetails", "ShowDetails", "Details",
                    () => { B(25); B(1); }, () => { B(26); B((byte)(_execution.ShowDetails ? 1 : 0)); }) });
                top = 8;
            }
            places.Add(new Place { T = top, W = Widths.Sum(), H = 7 * (rows.Count + 1), Offset = Tablix(rows) });
            return places.ToArray();
        }

        long Tablix(List<Row> rows)
        {
            long at = At;
            B(0x0D);
            Props("tablix", () => { S(2, "Orders"); if (Summary) S(8, "ShowDetails"); }, () => S(0, "Orders"));
            var headers = new long[3];
            for (int c = 0; c < 3; c++)
            {
                bool sortable = c == 2 && Summary;
                byte sortState = (byte)(_execution.SortDirection == "Ascending" ? 1 : _execution.SortDirection == "Descending" ? 2 : 0);
                headers[c] = TextBox("header" + c, Columns[c] + "Header", Columns[c] + "Header", Columns[c],
                    () => { Style(() => { Bold(); S(34, "#DDDDDD"); Cell(c); }); if (sortable) { B(27); B(1); } },
                    () => { if (sortable) { B(28); B(sortState); } });
            }
            var cells = rows.Select(r => Enumerable.Range(0, 3).Select(c => TextBox((r.IsTotal ? "total" : "cell") + c, Columns[c],
                c == 0 ? r.UniqueName : r.UniqueName + "_" + c, r.Cells[c],
                () => Style(() => { if (r.IsTotal) { Bold(); S(34, "#F0F0F0"); } Cell(c); }),
                () =>
                {
                    if (c == 0 && r.Bookmark != null)
                        S(3, r.Bookmark);
                    if (c == 0 && r.Drillthrough != null)
                    {
                        B(7); B(2); I(1); S(15, r.Drillthrough); End(); End();
                    }
                })).ToArray()).ToList();
            var bodyRows = new List<long>();
            for (int i = 0; i < rows.Count; i++)
            {
                bodyRows.Add(At);
                B(24); I(i + 1);                                       // a body row: its index and cells
                for (int c = 0; c < 3; c++) { B(0); B(0); L(cells[i][c]); B(1); I(c); End(); }
                End();
            }
            B(25);                                                     // the structure: widths, heights, rows
            B(0); I(3); foreach (var w in Widths) F(w);
            B(1); I(rows.Count + 1); for (int i = 0; i <= rows.Count; i++) F(7);
            B(2);
            for (int c = 0; c < 3; c++) { B(1); B(0); L(headers[c]); B(1); I(c); B(2); I(0); End(); }
            End();
            foreach (var r in bodyRows) { B(2); B(2); L(r); End(); }
            End();
            End();
            return at;
        }
    }
}
