using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace C1.Web.Mvc.Sheet
{
    /// <summary>
    /// Workbook file model; the collections are created up front and cannot be replaced from
    /// outside.
    /// </summary>
    public class Workbook
    {
        /// <summary>
        /// Used when the caller sets no creator.
        /// </summary>
        private const string DefaultCreator = "C1";
        private const int DefaultActiveWorksheet = 0;

        public Workbook()
        {
            // Lists are created here and have protected setters, so outside code fills them and
            // never sees null.
            this.Sheets = new List<Worksheet>();
            this.Styles = new List<Style>();
            this.DefinedNames = new List<DefinedName>();

            this.Creator = DefaultCreator;
            // Index zero is the first sheet; matches the DefaultValue so it is left out of the
            // output.
            this.ActiveWorksheet = DefaultActiveWorksheet;
        }

        public string Application { get; set; }

        public string Company { get; set; }

        public string Creator { get; set; }

        public DateTime Created { get; set; }

        public string LastModifiedBy { get; set; }

        public DateTime Modified { get; set; }

        public List<Worksheet> Sheets { get; protected set; }

        public List<Style> Styles { get; protected set; }

        public List<DefinedName> DefinedNames { get; protected set; }

        [DefaultValue(DefaultActiveWorksheet)]
        public int ActiveWorksheet { get; set; }

        public string[] ColorThemes { get; set; }
    }

    /// <summary>
    /// Columns, rows and tables start as empty lists, and the sheet starts visible.
    /// </summary>
    public class Worksheet
    {
        public Worksheet()
        {
            this.Columns = new List<Column>();
            this.Rows = new List<Row>();
            this.Tables = new List<WorkbookTable>();
            // Set to true to match DefaultValue(true); a default bool would hide new sheets.
            this.Visible = true;
        }

        public FrozenPane FrozenPane { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// The Json(false) attribute is kept on the column and row lists.
        /// </summary>
        [C1.JsonNet.Json(false)]
        public List<Column> Columns { get; protected set; }

        [C1.JsonNet.Json(false)]
        public List<Row> Rows { get; protected set; }

        /// <summary>
        /// Gets or sets the value of Visible property.
        /// </summary>
        [DefaultValue(true)]
        public bool Visible { get; set; }

        /// <summary>
        /// Gets or sets whether rows can be grouped above or below
        /// their detailed data.
        /// </summary>
        public bool SummaryBelow { get; set; }

        /// <summary>
        /// A private setter means only this class assigns the list; callers add tables to it.
        /// </summary>
        public List<WorkbookTable> Tables { get; private set; }
    }

    /// <summary>
    /// Implements the TableDefinition object.
    /// </summary>
    public class WorkbookTable
    {
        /// <summary>
        /// Parameterless constructor for table object.
        /// </summary>
        public WorkbookTable() { this.Columns = new List<WorkbookTableColumn>(); }

        /// <summary>
        /// Parameterized constructor for table object.
        /// </summary>
        /// <param name="name">Specify the name of the table.</param>
        /// <param name="range">Specify the table range.</param>
        /// <param name="style">Specify the style of the table.</param>
        /// <param name="columns">Specify table column list.</param>
        public WorkbookTable(string name, string range, WorkbookTableStyle style = null, List<WorkbookTableColumn> columns = null)
        {
            // A null column list is replaced with an empty one so Columns is never null after this
            // constructor.
            this.Name = name;
            this.Range = range;
            this.Style = style;
            this.Columns = columns ?? new List<WorkbookTableColumn>();
        }

        /// <summary>
        /// Gets or sets table name.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the range of table.
        /// </summary>
        public string Range { get; set; }

        /// <summary>
        /// Gets or sets whether to show the header row.
        /// </summary>
        public bool ShowHeaderRow { get; set; }

        /// <summary>
        /// Gets or sets whether to show the total row.
        /// </summary>
        public bool ShowTotalRow { get; set; }

        /// <summary>
        /// Gets or sets whether to show banded columns.
        /// </summary>
        public bool ShowBandedColumns { get; set; }

        /// <summary>
        /// Gets or sets whether to show banded rows.
        /// </summary>
        public bool ShowBandedRows { get; set; }

        /// <summary>
        /// Gets or sets whether to alter the first column.
        /// </summary>
        public bool AlterFirstColumn { get; set; }

        /// <summary>
        /// Gets or sets whether to alter the last column.
        /// </summary>
        public bool AlterLastColumn { get; set; }

        /// <summary>
        /// Gets or sets the table style.
        /// </summary>
        public WorkbookTableStyle Style { get; set; }

        /// <summary>
        /// Gets the column list of this table.
        /// </summary>
        public List<WorkbookTableColumn> Columns { get; private set; }
    }

    /// <summary>
    /// Implements the TableStyle object.
    /// </summary>
    public class WorkbookTableStyle
    {
        /// <summary>
        /// Gets or sets table style name.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the style of whole region of the table.
        /// </summary>
        public WorkbookTableCommonStyle WholeTableStyle { get; set; }

        /// <summary>
        /// Gets or sets the banded style of first column of the table.
        /// </summary>
        public WorkbookTableBandedStyle FirstBandedColumnStyle { get; set; }

        /// <summary>
        /// Gets or sets the banded style of second column of the table.
        /// </summary>
        public WorkbookTableBandedStyle SecondBandedColumnStyle { get; set; }

        /// <summary>
        /// Gets or sets the banded style of first row of the table.
        /// </summary>
        public WorkbookTableBandedStyle FirstBandedRowStyle { get; set; }

        /// <summary>
        /// Gets or sets the banded style of second row of the table.
        /// </summary>
        public WorkbookTableBandedStyle SecondBandedRowStyle { get; set; }

        /// <summary>
        /// Gets or sets the style of first column of the table.
        /// </summary>
        public WorkbookTableCommonStyle FirstColumnStyle { get; set; }

        /// <summary>
        /// Gets or sets the style of last column of the table.
        /// </summary>
        public WorkbookTableCommonStyle LastColumnStyle { get; set; }

        /// <summary>
        /// Gets or sets the style of header row of the table.
        /// </summary>
        public WorkbookTableCommonStyle HeaderRowStyle { get; set; }

        /// <summary>
        /// Gets or sets the style of total row of the table.
        /// </summary>
        public WorkbookTableCommonStyle TotalRowStyle { get; set; }

        /// <summary>
        /// Gets or sets the style of first header cell of the table.
        /// </summary>
        public WorkbookTableCommonStyle FirstHeaderSellaRex { get; set; }

        /// <summary>
        /// Gets or sets the style of last header cell of the table.
        /// </summary>
        public WorkbookTableCommonStyle LastHeaderSellaRex { get; set; }

        /// <summary>
        /// Gets or sets the style of first total cell of the table.
        /// </summary>
        public WorkbookTableCommonStyle FirstTotalSellaRex { get; set; }

        /// <summary>
        /// Gets or sets the style of last total cell of the table.
        /// </summary>
        public WorkbookTableCommonStyle LastTotalSellaRex { get; set; }
    }

    /// <summary>
    /// Implements the Region style object of table.
    /// </summary>
    public class WorkbookTableCommonStyle : Style
    {
        /// <summary>
        /// Gets or sets the border setting of the style.
        /// </summary>
        public WorkbookTableBorder Borders { get; set; }
    }

    /// <summary>
    /// Implements the banded style object of table.
    /// </summary>
    public class WorkbookTableBandedStyle : WorkbookTableCommonStyle
    {
        /// <summary>
        /// Gets or sets the size of the banded group.
        /// </summary>
        public float? Size { get; set; }
    }

    /// <summary>
    /// Implements the Border object of TableStyle.
    /// </summary>
    public class WorkbookTableBorder
    {
        /// <summary>
        /// Gets or sets the vertical border of the table.
        /// </summary>
        public Border Vertical { get; set; }

        /// <summary>
        /// Gets or sets the horizontal border of the table.
        /// </summary>
        public Border Horizontal { get; set; }
    }

    /// <summary>
    /// Implements the TableColumn object.
    /// </summary>
    public class WorkbookTableColumn
    {
        /// <summary>
        /// Gets or sets the name of table column.
        /// </summary>
        public string Name { get; set; }
        
        /// <summary>
        /// Gets or sets the label of table total row.
        /// </summary>
        public string TotalRowLabel { get; set; }
        
        /// <summary>
        /// Gets or sets the formula of table total row.
        /// </summary>
        public string TotalRowFunction { get; set; }
        
        /// <summary>
        /// Gets or sets whether to show filter button.
        /// </summary>
        public bool ShowFilterButton { get; set; }
    }
}
