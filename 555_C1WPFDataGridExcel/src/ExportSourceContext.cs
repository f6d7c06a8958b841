/*
 * Captures, once at construction, the grid settings an export needs: culture, group depth,
 * background brush, header and grid-line visibility, and the ordered list of exported columns.
 * After that it acts as a forward-only cursor over DataGrid.Rows, where MoveNext advances
 * CurrentRowIndex from -1 and updates CurrentRow and CurrentAsGroupRow together. Column selection
 * is a virtual hook. The base class skips columns that are not visible, and ExcelSourceContext
 * also drops image columns when images are not to be saved.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using System.Windows;
using System.Globalization;

namespace C1.WPF.DataGrid.Excel
{
    internal class ExportSourceContext
    {
        #region constructors

        public ExportSourceContext(C1DataGrid dataGrid, SaveOptions options)
        {
            _dataGrid = dataGrid;
            _options = options;
            // The culture follows the grid's Language tag, not the current thread's culture.
            _culture = new CultureInfo(dataGrid.Language.IetfLanguageTag);
            _exportColumns = new ExportColumnCollection();

            _groupCount = dataGrid.GroupedColumns.Length;

            // A grid with no Background is treated as white.
            _substrateBrush = dataGrid.Background ?? new SolidColorBrush(Colors.White);
            var headersVisibility = dataGrid.HeadersVisibility;
            // Column headers count as shown only for Column and All; the gridline flags below
            // likewise treat All as both directions.
            _showColumnHeaders = headersVisibility == DataGridHeadersVisibility.Column ||
                headersVisibility == DataGridHeadersVisibility.All;

            var gridLinesVisibility = dataGrid.GridLinesVisibility;
            _showHorzGridLines = gridLinesVisibility == DataGridGridLinesVisibility.Horizontal ||
                gridLinesVisibility == DataGridGridLinesVisibility.All;
            _showVertGridLines = gridLinesVisibility == DataGridGridLinesVisibility.Vertical ||
                gridLinesVisibility == DataGridGridLinesVisibility.All;

            // Must run after _options is assigned: it calls the virtual
            // CreateExportColumnIfShould, and the ExcelSourceContext override reads Options before
            // its own constructor body runs.
            FillExportColumns();
            // Starts before the first row so the first MoveNext lands on index 0.
            this.CurrentRowIndex = -1;
        }

        #endregion constructors

        #region public properties

        public C1DataGrid DataGrid
        {
            get { return _dataGrid; }
        }

        public SaveOptions Options
        {
            get { return _options; }
        }

        public CultureInfo Culture
        {
            get { return _culture; }
        }

        public ExportColumnCollection ExportColumns
        {
            get { return _exportColumns; }
        }

        /// <summary>
        /// Gets a number of grouping levels in a datagrid grouping hierarchy.
        /// </summary>
        public int GroupCount
        {
            get { return _groupCount; }
        }

        public Brush SubstrateBrush
        {
            get { return _substrateBrush; }
        }

        public bool ShowColumnHeaders
        {
            get
            {
                return _showColumnHeaders;
            }
        }

        public bool ShowVertGridLines
        {
            get
            {
                return _showVertGridLines;
            }
        }

        public bool ShowHorzGridLines
        {
            get
            {
                return _showHorzGridLines;
            }
        }

        /// <summary>
        /// Gets an export source's current row or null if none is selected.
        /// </summary>
        public DataGridRow CurrentRow
        {
            get
            {
                return _currentRow;
            }
            // Keeps CurrentAsGroupRow in step: it is the same row when that row is a
            // DataGridGroupRow, and null otherwise, including when CurrentRow is null.
            private set
            {
                this._currentRow = value;
                this.CurrentAsGroupRow = value as DataGridGroupRow;
            }
        }

        public DataGridGroupRow CurrentAsGroupRow { get; private set; }

        public int CurrentRowIndex { get; private set; }

        #endregion public properties

        #region public methods

        /// <summary>
        /// Makes the next row of the export source current if it exists.
        /// </summary>
        /// <returns>If the next current row exists <c>True</c>, otherwise <c>False</c>.</returns>
        public bool MoveNext()
        {
            // Increments even past the end; with 3 rows, four calls return true, true, true,
            // false, leaving CurrentRowIndex at 3 and CurrentRow null.
            this.CurrentRowIndex += 1;

            if (this.CurrentRowIndex < this.DataGrid.Rows.Count)
            {
                this.CurrentRow = this.DataGrid.Rows[this.CurrentRowIndex];
                return true;
            }
            else
            {
                this.CurrentRow = null;
                return false;
            }
        }

        /// <summary>
        /// Returning null leaves a column out; hidden or collapsed columns are rejected before any
        /// accessor is made.
        /// </summary>
        protected virtual ExportColumn CreateExportColumnIfShould(DataGridColumn column)
        {
            if (column.Visibility != Visibility.Visible)
            {
                return null;
            }
            var accessor = ColumnValueAccessorFactory.CreateAccessor(column);
            if (accessor != null)
            {
                return new ExportColumn(column, accessor);
            }
            else
            {
                return null;
            }
        }
        #endregion public methods

        #region private fields

        private readonly C1DataGrid _dataGrid;
        private readonly SaveOptions _options;
        private readonly ExportColumnCollection _exportColumns;
        private readonly int _groupCount;
        private DataGridRow _currentRow;
        private readonly Brush _substrateBrush;
        private readonly bool _showColumnHeaders;
        private readonly bool _showVertGridLines;
        private readonly bool _showHorzGridLines;
        private readonly CultureInfo _culture;
        private readonly Stack<int> _levelIndices = new Stack<int>();

        #endregion private fields

        #region private / internal methods

        /// <summary>
        /// Rebuilds the list from scratch in ascending DisplayIndex order, so exported columns
        /// follow the on-screen order rather than their order in Columns.
        /// </summary>
        private void FillExportColumns()
        {
            _exportColumns.Clear();

            // copy columns because Sort method sorts collection of columns in place
            var orderedColumns = new List<DataGridColumn>(this.DataGrid.Columns);
            orderedColumns.Sort(CompareColumnOrder);

            ExportColumn exColumn;
            foreach (var column in orderedColumns)
            {
                exColumn = CreateExportColumnIfShould(column);

                if (exColumn != null)
                {
                    _exportColumns.Add(exColumn);
                }
            }
        }

        /// <summary>
        /// Display indices 2 and 5 give -3, so the column at index 2 sorts first.
        /// </summary>
        private static int CompareColumnOrder(DataGridColumn x, DataGridColumn y)
        {
            return x.DisplayIndex - y.DisplayIndex;
        }

        #endregion private / internal methods

        private enum IteratorState
        {
            NotStarted,
            Started,
            Finished
        }
    }

    #region internal class ExcelSourceContext : ExportSourceContext

    /// <summary>
    /// Excel variant that adds the SaveImages filter and exposes the options typed as
    /// ExcelSaveOptions.
    /// </summary>
    internal class ExcelSourceContext : ExportSourceContext
    {
        #region constructors

        public ExcelSourceContext(C1DataGrid dataGrid, ExcelSaveOptions options) : base(dataGrid, options)
        {
        }

        #endregion constructors

        #region public properties

        public new ExcelSaveOptions Options
        {
            get
            {
                // The cast holds for instances built by this constructor, which only accepts
                // ExcelSaveOptions.
                return (ExcelSaveOptions)base.Options;
            }
        }
        #endregion public properties

        #region protected methods

        protected override ExportColumn CreateExportColumnIfShould(DataGridColumn column)
        {
            // Image columns are dropped only when SaveImages is off; every other column falls
            // through to the base visibility check.
            if (!Options.SaveImages && column is DataGridImageColumn)
            {
                return null;
            }
            return base.CreateExportColumnIfShould(column);
        }

        #endregion
    }

    #endregion ExcelSourceContext
}
