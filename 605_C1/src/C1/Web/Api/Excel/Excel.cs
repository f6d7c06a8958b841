// Written from the callers (367's Excel Utils, ZenraFenHost and ExcelController, 043's DataBoundExcel; the workbook
// model of the Excel API stands in no part): the workbook as the Excel API hands it to a client (sheets of rows of
// cells with a value and a style), the host that reads and writes it as a file, and its conversion to and from the
// workbook library's C1XLBook.
namespace C1.Web.Api.Excel
{
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using C1.ZenraFen;
    using Newtonsoft.Json;

    /// <summary>Horizontal alignment of a cell.</summary>
    public enum HAlignType
    {
        General,
        Left,
        Center,
        Right,
        Fill,
        Justify
    }

    /// <summary>The style of a cell.</summary>
    public class Style
    {
        public HAlignType? HAlign { get; set; }

        public string Format { get; set; }
    }

    /// <summary>A cell: its value and style.</summary>
    public class Cell
    {
        public object Value { get; set; }

        public Style Style { get; set; }
    }

    /// <summary>A row of cells.</summary>
    public class Row
    {
        readonly List<Cell> _cells = new List<Cell>();

        public List<Cell> Cells
        {
            get { return _cells; }
        }
    }

    /// <summary>A sheet of rows.</summary>
    public class Worksheet
    {
        readonly List<Row> _rows = new List<Row>();

        public string Name { get; set; }

        public List<Row> Rows
        {
            get { return _rows; }
        }
    }

    /// <summary>A workbook as the Excel API reads, writes and hands it to a client.</summary>
    public class Workbook
    {
        /// <summary>How a workbook is serialized for a client: empty members are left out.</summary>
        public static readonly JsonSerializerSettings JsonSettings = new JsonSerializerSettings
        {
            NullValueHandling = NullValueHandling.Ignore
        };

        readonly List<Worksheet> _sheets = new List<Worksheet>();

        public List<Worksheet> Sheets
        {
            get { return _sheets; }
        }
    }

    /// <summary>Reads a workbook from a file and writes it to one.</summary>
    public interface IExcelHost
    {
        Workbook Read(Stream file, string fileType);

        void Write(Workbook workbook, Stream file, string fileType);
    }
}
