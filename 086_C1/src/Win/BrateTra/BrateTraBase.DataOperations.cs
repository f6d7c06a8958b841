using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Printing;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Text;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Xml;
using C1.Win.BrateTra.Util.BaseControls;
using C1.Win.Localization;
using C1.Util.Localization;

namespace C1.Win.BrateTra
{
    public abstract partial class BrateTraBase : Util.BaseControls.ScrollableControl, ISupportInitialize, ILocalizableGrid
    {
        #region ** data operations

        /// <summary>
        /// Gets or sets a value indicating the list of filled cells with data in the <see cref="T:C1.Win.BrateTra.BrateTra" /> control.
        /// </summary>
        [DefaultValue(null)]
        [C1Category(typeof(RuntimeStrings), "Data")]
        [C1Description(typeof(RuntimeStrings), "DataSource", "Gets or sets the data source for the grid.")]
        [AttributeProvider(typeof(IListSource)),
        RefreshProperties(RefreshProperties.Repaint)]
        public object DataSource
        {
            get
            {
                return Core.GetBoundDataSource();
            }
            set
            {
                Styles.ClearUnused();
                // A grid or GridCore given as a data source is not bound as data. Its core is
                // adopted, so this control ends up displaying the same core.
                if (value is BrateTraBase || value is GridCore)
                {
                    var gd = value is BrateTraBase ? ((BrateTraBase)value).Core : (GridCore)value;
                    // This can only be null when the source grid has no core. In that case a new
                    // core owned by this control is used instead.
                    if (gd == null)
                    {
                        gd = new GridCore(this, 50, 10, 1, 1);
                    }
                    // Detach from the old core before replacing it, or its changes would still
                    // reach OnGridChanged.
                    if (Core != null)
                    {
                        Core.UnsubscribeGridChanged(OnGridChanged);
                    }
                    Core = gd;
                    if (Core != null)
                    {
                        // The adopted core now reports to this control, and its change events are
                        // routed to OnGridChanged.
                        Core.Owner = this;
                        Core.SubscribeGridChanged(OnGridChanged);
                    }
                    UpdateScrollSizes();
                    // StyleChanged copies the Normal style's colors onto the control and repaints,
                    // so the adopted core's styles show at once.
                    OnGridChanged(this, new GridChangedEventArgs(GridChangedTypeEnum.StyleChanged));
                }
                else
                {
                    // This compares references before SetDataSource runs. Assigning the same
                    // object again still rebinds, but DataSourceChanged is raised only for a
                    // different object.
                    bool dataSourceChanged = value != DataSource;
                    Core.SetDataSource(this, value);
                    if (dataSourceChanged)
                    {
                        OnDataSourceChanged(EventArgs.Empty);
                    }
                }
            }
        }

        /// <summary>
        /// Sets the data source and member to display in the grid.
        /// </summary>
        /// <param name="dataSource">A list or object to use as a data source.</param>
        /// <param name="dataMember">A sub-list or child property inside the data source.</param>
        public void SetDataBinding(object dataSource, string dataMember)
        {
            SetDataBinding(dataSource, dataMember, false);
        }

        /// <summary>
        /// Sets the data source and member to display in the grid with a flag to indicate whether to preserve existing layout.
        /// </summary>
        /// <param name="dataSource">A list or object to use as a data source.</param>
        /// <param name="dataMember">A sub-list or child property inside the data source.</param>
        /// <param name="preserveLayout">Indicates whether to preserve existing layout while setting new data source.</param>
        public void SetDataBinding(object dataSource, string dataMember, bool preserveLayout)
        {
            // InitializingFlag is replaced by preserveLayout for the length of the bind, so
            // passing false clears it even if it was set before. The previous value is put back
            // afterwards.
            bool old = InitializingFlag;
            InitializingFlag = preserveLayout;
            Core.BindDataSource(this, dataSource, dataMember);
            InitializingFlag = old;
            OnDataBindingComplete(EventArgs.Empty);
        }

        /// <summary>
        /// Gets or sets a value indicating whether columns are automatically widened according to their contents.
        /// </summary>
        [DefaultValue(false)]
        [C1Category(typeof(RuntimeStrings), "Data")]
        [C1Description(typeof(RuntimeStrings), "AutoResize", "Gets or sets whether column widths are automatically adjusted when data is loaded.")]
        public bool AutoResize
        {
            get
            {
                return AutoResizeEnabled;
            }
            set
            {
                AutoResizeEnabled = value;
            }
        }

        /// <summary>
        /// Gets or sets a value that determines whether columns are automatically created when the grid is bound to a data source.
        /// </summary>
        [DefaultValue(true)]
        [C1Category(typeof(RuntimeStrings), "Data")]
        [C1Description(typeof(RuntimeStrings), "AutoGenerateColumns", "Gets or sets whether columns are automatically created when the grid is bound to a data source.")]
        public bool AutoGenerateColumns
        {
            get
            {
                return AutoGenerateColumnsEnabled;
            }
            set
            {
                AutoGenerateColumnsEnabled = value;
            }
        }

        /// <summary>
        /// Performs the specified calculation on a range of cells.
        /// </summary>
        /// <param name="aggType">The type of aggregate function to calculate.</param>
        /// <param name="rg">The cell range.</param>
        /// <param name="flags">Flags that affect the aggregate function's behavior.</param>
        public double Aggregate(AggregateEnum aggType, CellRange rg, AggregateFlags flags)
        {
            // None, Clear and Percent are rejected with ArgumentException. Every other value is
            // computed by the core.
            switch (aggType)
            {
                case AggregateEnum.None:
                case AggregateEnum.Clear:
                case AggregateEnum.Percent:
                    throw new ArgumentException(RuntimeStrings.Errors.InvalidAggregateEnumValue, "aggType");
                default:
                    return (double)Core.ComputeAggregate(aggType, rg, flags);
            }
        }

        /// <summary>
        /// Performs the specified calculation on a specified range of cells.
        /// </summary>
        /// <param name="aggType">The type of aggregate function to calculate.</param>
        /// <param name="topRow">The index of the top row in the range.</param>
        /// <param name="leftCol">The index of the left column in the range.</param>
        /// <param name="bottomRow">The index of the bottom row in the range.</param>
        /// <param name="rightCol">The index of the right column in the range.</param>
        /// <param name="flags">Flags that affect the aggregate function's behavior.</param>
        public double Aggregate(AggregateEnum aggType, int topRow, int leftCol, int bottomRow, int rightCol, AggregateFlags flags)
        {
            var rg = new CellRange(Core, topRow, leftCol, bottomRow, rightCol);
            return Aggregate(aggType, rg, flags);
        }

        /// <summary>
        /// Performs the specified calculation on the selected cells.
        /// </summary>
        /// <param name="aggType">The type of aggregate function to calculate.</param>
        /// <param name="flags">Flags that affect the aggregate function's behavior.</param>
        public double Aggregate(AggregateEnum aggType, AggregateFlags flags)
        {
            CellRange rg = Selection;
            // In ListBox selection mode the row bounds passed on are -1 rather than the
            // selection's rows.
            if (SelectionMode == SelectionModeEnum.ListBox)
            {
                rg.r1 = rg.r2 = -1;
            }
            return Aggregate(aggType, rg, flags);
        }

        /// <summary>
        /// Performs the specified calculation on the selected cells.
        /// </summary>
        /// <param name="aggType">The type of aggregate function to calculate.</param>
        public double Aggregate(AggregateEnum aggType)
        {
            return Aggregate(aggType, AggregateFlags.None);
        }

        /// <summary>
        /// Performs the specified calculation on a range of cells.
        /// </summary>
        /// <param name="aggType">The type of aggregate function to calculate.</param>
        /// <param name="rg">The cell range.</param>
        public double Aggregate(AggregateEnum aggType, CellRange rg)
        {
            return Aggregate(aggType, rg, AggregateFlags.None);
        }

        /// <summary>
        /// Performs the specified calculation on a specified range of cells.
        /// </summary>
        /// <param name="aggType">The type of aggregate function to calculate.</param>
        /// <param name="topRow">The index of the top row in the range.</param>
        /// <param name="leftCol">The index of the left column in the range.</param>
        /// <param name="bottomRow">The index of the bottom row in the range.</param>
        /// <param name="rightCol">The index of the right column in the range.</param>
        public double Aggregate(AggregateEnum aggType, int topRow, int leftCol, int bottomRow, int rightCol)
        {
            return Aggregate(aggType, topRow, leftCol, bottomRow, rightCol, AggregateFlags.None);
        }

        /// <summary>
        /// Aggregates child nodes and inserts a subtotal row at the bottom of each group.
        /// </summary>
        /// <param name="aggType">The type of aggregate function to calculate.</param>
        /// <param name="level">The group level to total or -1 for the entire grid.</param>
        /// <param name="groupFrom">The index of the first column in the subtotal group.</param>
        /// <param name="groupTo">The index of the last column in the subtotal group.</param>
        /// <param name="totalOn">The index of the column to receive the aggregate calculation.</param>
        /// <param name="caption">The subtotal label (may contain wildcards). If left null, ("%s") is assumed.</param>
        public void Subtotal(AggregateEnum aggType, int level, int groupFrom, int groupTo, int totalOn, string caption)
        {
            Core.ApplySubtotals(aggType, level, groupFrom, groupTo, totalOn, caption);
        }

        /// <summary>
        /// Aggregates child and inserts a subtotal row at the bottom of each group.
        /// </summary>
        /// <param name="aggType">The type of aggregate function to calculate.</param>
        /// <param name="level">The group level to total or -1 for the entire grid.</param>
        /// <param name="groupOn">The index of the column used to define the subtotal group or -1 to ignore grouping and subtotalize the entire grid.</param>
        /// <param name="totalOn">The index of the column to receive the aggregate calculation.</param>
        /// <param name="caption">The subtotal label (may contain wildcards). If left null, "%s" is assumed.</param>
        public void Subtotal(AggregateEnum aggType, int level, int groupOn, int totalOn, string caption)
        {
            // Grouping spans from the first non-fixed column to groupOn, or from 0 when groupOn is
            // itself fixed. For example, with 1 fixed column, groupOn 3 gives the range 1..3. A
            // groupOn of -1 gives -1..-1, which turns grouping off.
            int groupFrom = groupOn >= Cols.Fixed ? Cols.Fixed : 0;
            if (groupOn == -1) groupFrom = -1;
            Subtotal(aggType, level, groupFrom, groupOn, totalOn, caption);
        }

        /// <summary>
        /// Aggregates child nodes and inserts a subtotal row at the bottom of each group.
        /// </summary>
        /// <param name="aggType">The type of aggregate function to calculate.</param>
        /// <param name="level">The group level to total or -1 for the entire grid.</param>
        /// <param name="groupOn">The column on which to split sections.</param>
        /// <param name="totalOn">The index of the column to receive the aggregate calculation.</param>
        public void Subtotal(AggregateEnum aggType, int level, int groupOn, int totalOn)
        {
            int groupFrom = groupOn >= Cols.Fixed ? Cols.Fixed : 0;
            if (groupOn == -1) groupFrom = -1;
            Subtotal(aggType, level, groupFrom, groupOn, totalOn, null);
        }

        /// <summary>
        /// Aggregates child nodes and inserts a subtotal row at the bottom of each group.
        /// </summary>
        /// <param name="aggType">The type of aggregate function to calculate.</param>
        public void Subtotal(AggregateEnum aggType)
        {
            // Level, group range and totalOn are all passed as -1.
            Subtotal(aggType, -1, -1, -1, -1, null);
        }

        /// <summary>
        /// Aggregates child nodes and inserts a subtotal row at the bottom of each group.
        /// </summary>
        /// <param name="aggType">The type of aggregate function to calculate.</param>
        /// <param name="level">The group level to total or -1 for the entire grid.</param>
        /// <param name="groupFrom">The name of the first column in the subtotal group.</param>
        /// <param name="groupTo">The name of the last column in the subtotal group.</param>
        /// <param name="totalOn">The name of the column to receive the aggregate calculation.</param>
        /// <param name="caption">The subtotal label (may contain wildcards). If left null, "%s" is assumed.</param>
        public void Subtotal(AggregateEnum aggType, int level, string groupFrom, string groupTo, string totalOn, string caption)
        {
            int iGroupFrom = Cols.IndexOf(groupFrom, true);
            int iGroupTo = Cols.IndexOf(groupTo, true);
            int iTotalOn = Cols.IndexOf(totalOn, true);
            Subtotal(aggType, level, iGroupFrom, iGroupTo, iTotalOn, caption);
        }

        /// <summary>
        /// Aggregates child nodes and inserts a subtotal row at the bottom of each group.
        /// </summary>
        /// <param name="aggType">The type of aggregate function to calculate.</param>
        /// <param name="level">The group level to total or -1 for the entire grid.</param>
        /// <param name="groupOn">Name of the column used to define subtotal groups.</param>
        /// <param name="totalOn">The name of the column to receive the aggregate calculation.</param>
        /// <param name="caption">The subtotal label (may contain wildcards). If left null, "%s" is assumed.</param>
        public void Subtotal(AggregateEnum aggType, int level, string groupOn, string totalOn, string caption)
        {
            // A null or empty groupOn becomes -1, so the int overload subtotals without grouping.
            int iGroupOn = groupOn != null && groupOn.Length > 0 ? Cols.IndexOf(groupOn, true) : -1;
            int iTotalOn = Cols.IndexOf(totalOn, true);
            Subtotal(aggType, level, iGroupOn, iTotalOn, caption);
        }

        /// <summary>
        /// Aggregates child nodes and inserts a subtotal row at the bottom of each group.
        /// </summary>
        /// <param name="aggType">The type of aggregate function to calculate.</param>
        /// <param name="level">The group level to total or -1 for the entire grid.</param>
        /// <param name="groupOn">The column on which to split sections.</param>
        /// <param name="totalOn">The name of the column to receive the aggregate calculation.</param>
        public void Subtotal(AggregateEnum aggType, int level, string groupOn, string totalOn)
        {
            Subtotal(aggType, level, groupOn, totalOn, null);
        }

        /// <summary>
        /// Gets or sets a value that determines where subtotal and group rows appear with respect to detail rows.
        /// </summary>
        [DefaultValue(SubtotalPositionEnum.AboveData),
        C1Category(typeof(RuntimeStrings), "Behavior"),
        C1Description(typeof(RuntimeStrings), "SubtotalPosition", "Gets or sets whether node rows appear above or below the data.")]
        public SubtotalPositionEnum SubtotalPosition
        {
            get
            {
                return Core.GetSubtotalPosition();
            }
            set
            {
                // BeginUpdate and EndUpdate hold back repaints while the core rearranges node
                // rows.
                BeginUpdate();
                Core.SetSubtotalPosition(value);
                EndUpdate();
            }
        }

        /// <summary>
        /// Adds a new item at the end of the grid.
        /// </summary>
        /// <param name="item">The arguments to use to format each item</param>
        public Row AddItem(string item)
        {
            return AddItem(item, Rows.Count);
        }

#pragma warning disable 1591
        public Row AddItem(object[] items)
        {
            return AddItem(items, Rows.Count, 0);
        }
#pragma warning restore 1591

        /// <summary>
        /// Adds a new item at the specified position in the grid.
        /// </summary>
        /// <param name="item">The arguments to use to format each item</param>
        /// <param name="index">The index position in the grid to add the item.</param>
        public Row AddItem(string item, int index)
        {
            // The row is inserted before the null check, so a null item still adds an empty row.
            Row r = Rows.Insert(index);
            if (item == null) return r;
            // Only the first clip separator splits the text. Values fill columns from 0, fixed
            // columns included, and any values beyond the last column are dropped; for example,
            // three values on a two-column grid set only two cells.
            string[] vals = item.Split(ClipSeparators[0]);
            for (int ci = 0, n = Math.Min(vals.Length, Cols.Count); ci < n; ci++)
            {
                SetData(index, ci, vals[ci], true);
            }
            return r;
        }

        /// <summary>
        /// Adds a new item at the specified position in the grid.
        /// </summary>
        /// <param name="items">The arguments to use to format each item</param>
        /// <param name="rowIndex">The index position in the grid to add the item.</param>
        /// <param name="colIndex">The index position in the grid to add the item.</param>
        public Row AddItem(object[] items, int rowIndex, int colIndex)
        {
            Row r = Rows.Insert(rowIndex);
            // Values are placed from colIndex onward and stop at the last column. The row is
            // inserted even when none of the values fit.
            for (int i = 0; i < items.Length; i++)
            {
                int col = colIndex + i;
                if (col >= Cols.Count) break;
                SetData(rowIndex, col, items[i], true);
            }
            return r;
        }

        /// <summary>
        /// Removes the last row from the grid.
        /// </summary>
        public void RemoveItem()
        {
            RemoveItem(Rows.Count - 1);
        }

        /// <summary>
        /// Removes a row at a specified index.
        /// </summary>
        /// <param name="index">The index position of the row.</param>
        public void RemoveItem(int index)
        {
            Rows.Remove(index);
        }

        #endregion data operations

        #region printing

        /// <summary>
        /// Prints a <see cref="T:C1.Win.BrateTra.BrateTra" /> control.
        /// </summary>
        /// <param name="docName">A string to display to identify the output.</param>
        public bool PrintGrid(string docName)
        {
            return PrintGrid(docName, PrintGridFlags.ActualSize);
        }

        /// <summary>
        /// Prints a <see cref="T:C1.Win.BrateTra.BrateTra" /> control.
        /// </summary>
        /// <param name="docName">A string to display to identify the output.</param>
        /// <param name="flags">Flags that determine how the grid is printed.</param>
        public bool PrintGrid(string docName, PrintGridFlags flags)
        {
            try
            {
                return Printer.RunPrint(docName, flags);
            }
            catch (Exception x)
            {
                // A print exception is turned into a GridError event at cell (-1, -1). The message
                // box appears only when no handler set Handled and the process is interactive, and
                // the call then returns false.
                GridErrorEventArgs ex = new GridErrorEventArgs(-1, -1, x, false);
                OnGridError(ex);
                if (!ex.Handled && Environment.UserInteractive)
                {
                    MessageBox.Show(
                        x.Message,
                        RuntimeStrings.Errors.CannotPrint, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
                return false;
            }
        }

        /// <summary>
        /// Prints a <see cref="T:C1.Win.BrateTra.BrateTra" /> control with a header and footer.
        /// </summary>
        /// <param name="docName">A string to display to identify the output.</param>
        /// <param name="flags">Flags that determine how the grid is printed.</param>
        /// <param name="header">Header to be printed for each page.</param>
        /// <param name="footer">Footer to be printed for each page.</param>
        public bool PrintGrid(string docName, PrintGridFlags flags, string header, string footer)
        {
            // Header and footer stay on the printer, so they also apply to later PrintGrid calls.
            Printer.Header = header;
            Printer.Footer = footer;
            return PrintGrid(docName, flags);
        }

        /// <summary>
        /// Gets the GridPrinter object to which <see cref="M:C1.Win.BrateTra.BrateTra.PrintGrid(System.String,C1.Win.BrateTra.PrintGridFlags,System.String,System.String)" /> delegates printing.
        /// </summary>
        [Browsable(false),
         DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public GridPrinter PrintParameters
        {
            get
            {
                return Printer;
            }
        }
        #endregion code for printing

        #region drag+drop

        /// <summary>
        /// Specifies whether and how the control can be the target of a drag and drop operation.
        /// </summary>
        [C1Category(typeof(RuntimeStrings), "Behavior"),
        C1Description(typeof(RuntimeStrings), "DropMode", "Gets or sets a value that determines if the control can accept data that the user drags onto it."),
        DefaultValue(DropModeEnum.None),
        Browsable(true)]
        public DropModeEnum DropMode
        {
            get
            {
                return DragHandler.DropMode;
            }
            set
            {
                DragHandler.DropMode = value;
            }
        }

        /// <summary>
        /// Specifies whether and how the control can be the source of a drag and drop operation.
        /// </summary>
        [C1Category(typeof(RuntimeStrings), "Behavior"),
        C1Description(typeof(RuntimeStrings), "DragMode", "Gets or sets a value that determines if the user can drag data from the control."),
        DefaultValue(DragModeEnum.Manual),
        Browsable(true)]
        public DragModeEnum DragMode
        {
            get
            {
                return DragModeSettings.DragMode;
            }
            set
            {
                DragModeSettings.DragMode = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether control's element is visible.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        Browsable(false),
        EditorBrowsable(EditorBrowsableState.Never)]
        public override bool AllowDrop
        {
            get { return base.AllowDrop; }
            set { base.AllowDrop = value; }
        }

        #endregion drag+drop

        #region import/export

        /// <summary>
        /// Saves the control data and options to a file using the specified encoding.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        /// <param name="format">An value in the <see cref="T:C1.Win.BrateTra.FileFormatEnum">FileFormatEnum</see> that specifies the data format.</param>
        /// <param name="flags">A value that specifies information to include in the file.</param>
        /// <param name="encoding">An object that specifies the encoding format.</param>
        public void SaveGrid(string fileName, FileFormatEnum format, FileFlags flags, Encoding encoding)
        {
            GridSaveLoad.SaveGrid(this, fileName, format, flags, encoding);
        }

        /// <summary>
        /// Saves the control data and options to a file.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        /// <param name="format">An value in the <see cref="T:C1.Win.BrateTra.FileFormatEnum">FileFormatEnum</see> that specifies the data format.</param>
        /// <param name="flags">A value that specifies information to include in the file.</param>
        public void SaveGrid(string fileName, FileFormatEnum format, FileFlags flags)
        {
            // ASCII is the default encoding here. Encoding.ASCII writes '?' for any character
            // above 127, so pass an encoding to keep such text.
            SaveGrid(fileName, format, flags, Encoding.ASCII);
        }

        /// <summary>
        /// Saves the control data and options to a file.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        /// <param name="format">An value in the <see cref="T:C1.Win.BrateTra.FileFormatEnum">FileFormatEnum</see> that specifies the data format.</param>
        public void SaveGrid(string fileName, FileFormatEnum format)
        {
            SaveGrid(fileName, format, FileFlags.None);
        }

        /// <summary>
        /// Loads the control data and options from a file using the specified encoding.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        /// <param name="format">An value in the <see cref="T:C1.Win.BrateTra.FileFormatEnum">FileFormatEnum</see> that specifies the data format.</param>
        /// <param name="flags">A value that specifies information to include in the file.</param>
        /// <param name="encoding">An object that specifies the encoding format.</param>
        public void LoadGrid(string fileName, FileFormatEnum format, FileFlags flags, Encoding encoding)
        {
            GridSaveLoad.LoadGrid(this, fileName, format, flags, encoding);
        }

        /// <summary>
        /// Loads the control data and options from a file.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        /// <param name="format">An value in the <see cref="T:C1.Win.BrateTra.FileFormatEnum">FileFormatEnum</see> that specifies the data format.</param>
        /// <param name="flags">A value that specifies information to include in the file.</param>
        public void LoadGrid(string fileName, FileFormatEnum format, FileFlags flags)
        {
            // Loading also defaults to ASCII, so bytes above 127 are not read as their original
            // characters.
            GridSaveLoad.LoadGrid(this, fileName, format, flags, Encoding.ASCII);
        }

        /// <summary>
        /// Loads the control data and options from a file.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        /// <param name="format">An value in the <see cref="T:C1.Win.BrateTra.FileFormatEnum">FileFormatEnum</see> that specifies the data format.</param>
        public void LoadGrid(string fileName, FileFormatEnum format)
        {
            GridSaveLoad.LoadGrid(this, fileName, format, FileFlags.None, Encoding.ASCII);
        }

        /// <summary>
        /// Saves the control data and options to a Excel spreadsheet using the specified printer settings.
        /// </summary>
        /// <param name="fileName">Name of the Excel file.</param>
        /// <param name="sheetName">The name of sheet to save in Excel file.</param>
        /// <param name="flags">A value that specifies information to include in the file.</param>
        /// <param name="ps">A <see cref="T:System.Drawing.Printing.PrinterSettings" /> object that specifies page layout information for Excel file.</param>
        public void SaveExcel(string fileName, string sheetName, FileFlags flags, PrinterSettings ps)
        {
            GridSaveLoad.SaveGridExcel(this, fileName, sheetName, flags, ps);
        }

        /// <summary>
        /// Saves the control data and options to a Excel spreadsheet.
        /// </summary>
        /// <param name="fileName">Name of the Excel file.</param>
        /// <param name="sheetName">The name of sheet to save in Excel file.</param>
        /// <param name="flags">A value that specifies information to include in the file.</param>
        public void SaveExcel(string fileName, string sheetName, FileFlags flags)
        {
            GridSaveLoad.SaveGridExcel(this, fileName, sheetName, flags, null);
        }

        /// <summary>
        /// Saves the control data and options to a Excel spreadsheet.
        /// </summary>
        /// <param name="fileName">Name of the Excel file.</param>
        /// <param name="sheetName">The name of sheet to save in Excel file.</param>
        public void SaveExcel(string fileName, string sheetName)
        {
            GridSaveLoad.SaveGridExcel(this, fileName, sheetName, FileFlags.None, null);
        }

        /// <summary>
        /// Saves the control data and options to a Excel spreadsheet.
        /// </summary>
        /// <param name="fileName">Name of the Excel file.</param>
        /// <param name="flags">A value that specifies information to include in the file.</param>
        public void SaveExcel(string fileName, FileFlags flags)
        {
            GridSaveLoad.SaveGridExcel(this, fileName, null, flags, null);
        }
        
        /// <summary>
        /// Saves the control data and options to a Excel spreadsheet.
        /// </summary>
        /// <param name="fileName">Name of the Excel file.</param>
        public void SaveExcel(string fileName)
        {
            GridSaveLoad.SaveGridExcel(this, fileName, null, FileFlags.None, null);
        }

        /// <summary>
        /// Loads the control data and options from a sheet of Excel file.
        /// </summary>
        /// <param name="fileName">Name of the Excel file.</param>
        /// <param name="sheetName">The name of the sheet.</param>
        /// <param name="flags">A value that specifies information to include in the file.</param>
        public void LoadExcel(string fileName, string sheetName, FileFlags flags)
        {
            GridSaveLoad.LoadGridExcel(this, fileName, sheetName, flags);
        }

        /// <summary>
        /// Loads the control data and options from a sheet of Excel file.
        /// </summary>
        /// <param name="fileName">Name of the Excel file.</param>
        /// <param name="sheetName">The name of the sheet.</param>
        public void LoadExcel(string fileName, string sheetName)
        {
            LoadExcel(fileName, sheetName, FileFlags.None);
        }

        /// <summary>
        /// Loads the control data and options from the first sheet of Excel file.
        /// </summary>
        /// <param name="fileName">Name of the Excel file.</param>
        /// <param name="flags">A value that specifies information to include in the file.</param>
        public void LoadExcel(string fileName, FileFlags flags)
        {
            LoadExcel(fileName, null, flags);
        }

        /// <summary>
        /// Loads the control data and options from a sheet of Excel file.
        /// </summary>
        /// <param name="fileName">Name of the Excel file.</param>
        public void LoadExcel(string fileName)
        {
            LoadExcel(fileName, null, FileFlags.None);
        }

        /// <summary>
        /// Loads the sheet names from a Excel file.
        /// </summary>
        /// <param name="fileName">Name of the Excel file.</param>
        public string[] LoadExcelSheetNames(string fileName)
        {
            return GridSaveLoad.LoadExcelSheetNames(fileName);
        }

        #endregion import/export

        #region behavior

        /// <summary>
        /// Gets or sets a value indicating whether the user may cause automatic creation of a new items in the bound data source.
        /// </summary>
        [C1Category(typeof(RuntimeStrings), "Behavior"),
        C1Description(typeof(RuntimeStrings), "AllowAddNew", "Allow user to add rows by typing into the last row."),
        DefaultValue(false)]
        public bool AllowAddNew
        {
            set
            {
                AddNewHandler.SetAddAllowed(value);
            }
            get
            {
                return AddNewHandler.IsAddAllowed();
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the user can delete rows.
        /// </summary>
        [C1Category(typeof(RuntimeStrings), "Behavior"),
        C1Description(typeof(RuntimeStrings), "AllowDelete", "Allow user to delete rows by selecting them and pressing the DEL key."),
        DefaultValue(false)]
        public bool AllowDelete
        {
            set
            {
                AddNewHandler.SetDeleteAllowed(value);
            }
            get
            {
                return AddNewHandler.IsDeleteAllowed();
            }
        }

        /// <summary>
        /// Gets a GridGlyphs object that contains Glyphs collection.
        /// </summary>
        [Browsable(false),
        C1Description(typeof(RuntimeStrings), "Glyphs", "Gets the collection of control glyphs (images used to show sorting, CheckBoxes, etc)."),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public GridGlyphs Glyphs
        {
            get
            {
                return Core.Glyphs;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether automatic implementation of clipboard keys (cut, copy, and paste) is allowed.
        /// </summary>
        [C1Category(typeof(RuntimeStrings), "Behavior"),
        C1Description(typeof(RuntimeStrings), "AutoClipboard", "Automatically handle the clipboard keys (cut/copy/paste)."),
        DefaultValue(false), Browsable(true)]
        public bool AutoClipboard
        {
            get
            {
                return ClipboardEnabled;
            }
            set
            {
                ClipboardEnabled = value;
            }
        }

        /// <summary>
        /// Gets or sets the user-defined comparer to use when sorting.
        /// </summary>
        [Browsable(false)
        , DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
        ]
        public IComparer CustomComparer
        {
            get
            {
                return Core.SortComparer;
            }
            set
            {
                Core.SortComparer = value;
            }
        }

        /// <summary>
        /// Gets or sets a value that controls the behavior of the <see cref="T:C1.Win.BrateTra.BrateTra" /> when editing.
        /// </summary>
        [Editor("C1.Win.BrateTra.Design.FlagEditor, C1.Win.BrateTra.4.Design", typeof(UITypeEditor)),
        DefaultValue(EditFlags.All),
        C1Category(typeof(RuntimeStrings), "Behavior"),
        C1Description(typeof(RuntimeStrings), "EditOptions", "Gets or sets flags that affect the grid's editing behavior.")]
        public EditFlags EditOptions
        {
            get
            {
                return EditState.editFlags;
            }
            set
            {
                EditState.editFlags = value;
            }
        }
        internal bool HasEditFlag(EditFlags flags)
        {
            // This is true when any of the given bits is set, not only when all of them are.
            return (EditOptions & flags) != 0;
        }

        /// <summary>
        /// Returns a value indicating whether the specified cell is a cursor cell.
        /// </summary>
        /// <param name="row">Row index of a test cell.</param>
        /// <param name="col">Column index of a test cell.</param>
        public virtual bool IsCellCursor(int row, int col)
        {
            return Core.IsCellHighlighted(row, col);
        }

        /// <summary>
        /// Returns a value that indicates whether the specified cell is a fixed cell.
        /// </summary>
        /// <param name="row">Row index of a test cell.</param>
        /// <param name="col">Column index of a test cell.</param>
        public virtual bool IsCellFixed(int row, int col)
        {
            return Core.IsFixedCell(row, col);
        }

        /// <summary>
        /// Returns a value that indicates whether the specified cell is selected.
        /// </summary>
        /// <param name="row">Row index of a test cell.</param>
        /// <param name="col">Column index of a test cell.</param>
        public virtual bool IsCellSelected(int row, int col)
        {
            return Core.IsCellInSelection(row, col);
        }

        /// <summary>
        /// Returns a value that indicates whether the specified cell has a valid value.
        /// </summary>
        /// <param name="row">Row index of a test cell.</param>
        /// <param name="col">Column index of a test cell.</param>
        public virtual bool IsCellValid(int row, int col)
        {
            return !Core.IsCellOutOfRange(row, col);
        }

        /// <summary>
        /// Returns a value that indicates whether the specified cell should be highlighted because of its selected state.
        /// </summary>
        /// <param name="row">Row index of a test cell.</param>
        /// <param name="col">Column index of a test cell.</param>
        public virtual bool IsCellHighlighted(int row, int col)
        {
            // Highlighting is ruled out by HighLight mode, missing focus, fixed cells and
            // unselected cells, in that order.
            if (HighLight == HighLightEnum.Never) return false;
            if (HighLight == HighLightEnum.WithFocus && !Focused) return false;
            if (IsCellFixed(row, col)) return false;
            if (!IsCellSelected(row, col)) return false;
            // This identifies the cursor cell, as in IsCellCursor. That cell is left unhighlighted
            // while a focus rectangle is drawn with focus, or while an editor is open.
            if (Core.IsCellHighlighted(row, col))
            {
                if (FocusRect2 != FocusRectEnum.None && Focused) return false;
                if (Editor != null) return false;
            }
            return true;
        }

        /// <summary>
        /// Returns a value that indicates whether the specified cell is a checkbox.
        /// </summary>
        /// <param name="row">Row index of a test cell.</param>
        /// <param name="col">Column index of a test cell.</param>
        public virtual bool IsCellCheckBox(int row, int col)
        {
            return Core.IsCheckBoxCell(row, col);
        }

        /// <summary>
        /// Gets or sets whether text rendering is compatible with older versions.
        /// </summary>
        [DefaultValue(true),
        Category("Appearance"),
        C1Description(typeof(RuntimeStrings), "UseCompatibleTextRendering", "Specifies whether text rendering should be compatible with previous releases of WinForms.")]
        public bool UseCompatibleTextRendering
        {
            get
            {
                // The value is stored inverted on the Normal style. True draws text with GDI+
                // Graphics, and false draws it with TextRenderer.
                return !Styles.Context.UseTextRenderer;
            }
            set
            {
                Styles.Context.UseTextRenderer = !value;
            }
        }

        /// <summary>
        /// Gets an object that provides a bridge between the internal cell edit
        /// feature and an external editor. In read-write.
        /// </summary>
        [C1Category(typeof(RuntimeStrings), "Behavior"),
        Browsable(false)]
        public ComboBoxEditor ComboBoxEditor
        {
            // Each read returns a new wrapper, so two reads are never the same instance.
            get { return new ComboBoxEditor(this); }
        }

        /// <summary>
        /// Gets or sets flags that determine how the grid behaves when scrolling.
        /// </summary>
        [Editor("C1.Win.BrateTra.Design.FlagEditor, C1.Win.BrateTra.4.Design", typeof(UITypeEditor)),
        DefaultValue(ScrollFlags.None),
        C1Category(typeof(RuntimeStrings), "Behavior"),
        C1Description(typeof(RuntimeStrings), "ScrollOptions", "Gets or sets flags that specify the grid's scrolling behavior.")]
        public ScrollFlags ScrollOptions
        {
            get
            {
                return ScrollFlags;
            }
            set
            {
                // The derived scrolling settings are updated only when the flags change. A cleared
                // DelayedScroll bit means the grid scrolls while the thumb is being dragged.
                if (value != ScrollFlags)
                {
                    ScrollFlags = value;
                    ForceScrollBars = (value & ScrollFlags.AlwaysVisible) != 0;
                    ScrollTrackInternal = (value & ScrollFlags.DelayedScroll) == 0;
                    ScrollTipsInternal = (value & ScrollFlags.ShowScrollTips) != 0;
                }
            }
        }

        /// <summary>
        /// Serializes the current control's data, including property values.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        public void WriteXml(string fileName)
        {
            // UTF8Encoding(false) writes no byte order mark. Close releases the file.
            XmlTextWriter w = new XmlTextWriter(fileName, new UTF8Encoding(false)); // no BOM
            w.Formatting = Formatting.Indented;
            w.WriteStartDocument();
            WriteXml(w);
            w.WriteEndDocument();
            w.Close();
        }

        /// <summary>
        /// Serializes the current control's data, including property values.
        /// </summary>
        /// <param name="tw">A <see cref="T:System.IO.TextWriter">TextWriter</see> that contains data.</param>
        public void WriteXml(TextWriter tw)
        {
            // No XML declaration is written, and the writer is only flushed, so the caller keeps
            // ownership of the TextWriter.
            XmlTextWriter w = new XmlTextWriter(tw);
            w.Formatting = Formatting.Indented;
            WriteXml(w);
            w.Flush();
        }

        /// <summary>
        /// Serializes the current control's data, including property values.
        /// </summary>
        /// <param name="stream">A <see cref="T:System.IO.Stream">Stream</see> that contains data.</param>
        public void WriteXml(Stream stream)
        {
            // The writer is flushed but not closed, so the stream stays open for the caller. No
            // XML declaration is written.
            XmlTextWriter w = new XmlTextWriter(stream, new UTF8Encoding(false)); // no BOM
            w.Formatting = Formatting.Indented;
            WriteXml(w);
            w.Flush();
        }

        /// <summary>
        /// Serializes the current control's data, including property values.
        /// </summary>
        /// <param name="w">An <see cref="T:System.Xml.XmlTextWriter">XmlTextWriter</see> that contains data and settings.</param>
        public virtual void WriteXml(XmlTextWriter w)
        {
            Serializer.WriteTo(w);
        }

        /// <summary>
        /// Deserializes a grid's data and property values.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        public void ReadXml(string fileName)
        {
            // Whitespace-only text nodes are kept, and with no resolver set, external resources
            // referenced by the document are not fetched while loading.
            System.Xml.XmlDocument doc = new System.Xml.XmlDocument { PreserveWhitespace = true, XmlResolver = null };
            doc.Load(fileName);
            ReadXml(doc);
        }

        /// <summary>
        /// Deserializes a grid's data and property values.
        /// </summary>
        /// <param name="tr">A <see cref="T:System.IO.TextReader">TextReader</see> that contains data and settings.</param>
        public void ReadXml(TextReader tr)
        {
            System.Xml.XmlDocument doc = new System.Xml.XmlDocument { PreserveWhitespace = true, XmlResolver = null };
            doc.Load(tr);
            ReadXml(doc);
        }

        /// <summary>
        /// Deserializes a grid's data and property values.
        /// </summary>
        /// <param name="stream">A <see cref="T:System.IO.Stream">Stream</see> that contains xml data and settings.</param>
        public void ReadXml(Stream stream)
        {
            System.Xml.XmlDocument doc = new System.Xml.XmlDocument { PreserveWhitespace = true, XmlResolver = null };
            doc.Load(stream);
            ReadXml(doc);
        }

        /// <summary>
        /// Deserializes a grid's data and property values.
        /// </summary>
        /// <param name="xr">An <see cref="T:System.Xml.XmlReader">XmlReader</see> that contains data and settings.</param>
        public void ReadXml(System.Xml.XmlReader xr)
        {
            System.Xml.XmlDocument doc = new System.Xml.XmlDocument { PreserveWhitespace = true };
            doc.Load(xr);
            ReadXml(doc);
        }

        /// <summary>
        /// Deserializes a grid's data and property values.
        /// </summary>
        /// <param name="doc">An <see cref="T:System.Xml.XmlDocument">XmlDocument</see> that contains data and settings.</param>
        public virtual void ReadXml(System.Xml.XmlDocument doc)
        {
            // The serializer runs with PreserveWhitespace set to true, and the caller's setting is
            // restored afterwards.
            bool prev = doc.PreserveWhitespace;
            doc.PreserveWhitespace = true;
            Serializer.ReadFrom(doc);
            doc.PreserveWhitespace = prev;
        }

        /// <summary>
        /// Deserializes a grid's data and property values.
        /// </summary>
        /// <param name="node">An <see cref="T:System.Xml.XmlNode">XmlNode</see> that contains data and settings.</param>
        public virtual void ReadXml(XmlNode node)
        {
            Serializer.ReadFrom(node);
        }

        #endregion behavior

        #region event handling

        /// <summary>
        /// Raises the <see cref="E:C1.Win.BrateTra.BrateTra.Changed" /> event.
        /// </summary>
        protected internal virtual void OnGridChanged(object sender, GridChangedEventArgs e)
        {
            // While InitializingFlag is set, every change notification is dropped here, including
            // the forward to GridChangedSubscribers at the end. SetDataBinding uses this to keep
            // the current layout while it binds.
            if (InitializingFlag)
            {
                return;
            }
            // Each change type triggers only the repaint or relayout it needs. Types not listed
            // fall to default, which does a full recalculation.
            switch (e.GridChangedType)
            {
                case GridChangedTypeEnum.RepaintGrid:
                    Invalidate();
                    break;
                case GridChangedTypeEnum.StyleChanged:
                    // Control colors follow the Normal style. The equality checks matter because
                    // OnBackColorChanged and OnForeColorChanged copy back into the style, and they
                    // stop the two from triggering each other again.
                    var normb = Styles.Normal.BackColor;
                    var ourb = BackColor;
                    if (!ourb.Equals(normb)) BackColor = normb;
                    var normf = Styles.Normal.ForeColor;
                    if (!ForeColor.Equals(normf)) ForeColor = normf;
                    ColHeaderStyled = Styles.SelectedColumnHeader.DefinedElements != StyleElementFlags.None;
                    RefreshFixedCols = Styles.SelectedRowHeader.DefinedElements != StyleElementFlags.None;
                    // No repaint during owner draw or while updates are suspended. EndUpdate is
                    // expected to repaint.
                    if (!InOwnerDraw && UpdateCount <= 0)
                        Invalidate();
                    break;
                case GridChangedTypeEnum.ColSelected:
                    // A column selection repaints the column span from the first non-fixed row
                    // down to BottomRow.
                    Invalidate(Rows.Fixed, e.c1, BottomRow, e.c2);
                    break;
                case GridChangedTypeEnum.RowSelected:
                    // A row selection repaints the row span from the first non-fixed column across
                    // to RightCol.
                    Invalidate(e.r1, Cols.Fixed, e.r2, RightCol);
                    break;
                case GridChangedTypeEnum.BeforeSelChange:
                    CheckSelectionChange();
                    break;
                case GridChangedTypeEnum.AfterSelChange:
                    RaiseSelectionChanged();
                    break;
                case GridChangedTypeEnum.BeforeCollapse:
                    // Cancel is written back to the tree, so a BeforeCollapse handler can veto the
                    // collapse.
                    RowColEventArgs rce = new RowColEventArgs(e.r1, Core.Tree.Column);
                    OnBeforeCollapse(rce);
                    Core.Tree.IsSuspended = rce.Cancel;
                    break;
                case GridChangedTypeEnum.AfterCollapse:
                    // Scroll sizes are recomputed before AfterCollapse is raised, so handlers see
                    // the new extents.
                    UpdateScrollSizes();
                    Invalidate();
                    rce = new RowColEventArgs(e.r1, Core.Tree.Column);
                    OnAfterCollapse(rce);
                    break;
                case GridChangedTypeEnum.Update:
                    if (UpdateCount > 0) break;
                    Update();
                    break;
                case GridChangedTypeEnum.CellChanged:
                    RowColEventArgs ea = new RowColEventArgs(e.r1, e.c1);
                    OnCellChanged(ea);
                    // When errors are shown, the row's cell in column 0 is also repainted, since
                    // it sits outside the changed range.
                    if (ShowErrors && Visible && Cols.Fixed > 0)
                        Invalidate(e.r1, 0);
                    // After raising CellChanged, the changed range is repainted exactly as for
                    // StyleApplied.
                    goto case GridChangedTypeEnum.StyleApplied;
                case GridChangedTypeEnum.StyleApplied:
                case GridChangedTypeEnum.RepaintRange:
                    // Range repaints are skipped while hidden or while updates are suspended.
                    if (!Visible || UpdateCount > 0) break;
                    Invalidate(e.r1, e.c1, e.r2, e.c2);
                    if (IsLayoutPending && Cols.Fixed > 0)
                        Invalidate(e.r1, 0, e.r2, 0);
                    break;
                case GridChangedTypeEnum.RowMoved:
                case GridChangedTypeEnum.RowAdded:
                    // A moved or added row breaks the current order. Bound grids resync their sort
                    // state from the binding, and unbound grids call ShowSortAt with no flags and
                    // column -1.
                    if (Core.IsDataBound())
                    {
                        Core.Binding.SyncSortToGrid();
                    }
                    else
                    {
                        ShowSortAt(SortFlags.None, -1);
                    }
                    // Then fall into default for the full relayout.
                    goto default;
                case GridChangedTypeEnum.EnsureVisible:
                    ShowCell(e.r1, e.c1);
                    break;
                case GridChangedTypeEnum.Select:
                    Select(e.r1, e.c1);
                    break;
                default:
                    // A full relayout needs a visible control with a created handle and no pending
                    // BeginUpdate. Otherwise the work is deferred.
                    if (Visible && UpdateCount <= 0 && IsHandleCreated)
                    {
                        AddNewHandler.SyncNewRow();
                        UpdateScrollSizes();
                        Invalidate();
                    }
                    break;
            }
            // Subscribers are notified after the grid's own handling, for every change type, so
            // they see the updated state.
            if (GridChangedSubscribers != null) GridChangedSubscribers(this, e);
        }
        #endregion

        #region overrides

        /// <summary>
        /// Gets a structure that represents the scrollable area of the control.
        /// </summary>		
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override Rectangle ScrollableRectangle
        {
            get
            {
                return GetScrollableRectangle(true);
            }
        }

        /// <summary>
        /// Returns scrollable rectangle optionally excluding locked rows and columns.
        /// </summary>
        /// <param name="excludeFrozen">A value indicating whether to exclude locked rows and columns.</param>
        /// <returns>Scrollable area of the control.</returns>
        protected internal Rectangle GetScrollableRectangle(bool excludeFrozen)
        {
            Rectangle r = ClientRectangle;
            Rectangle r2 = r;
            RowColCollection cs = Cols;
            // Fixed columns are always excluded, and frozen ones too when excludeFrozen is set.
            // For example, 1 fixed plus 2 frozen columns gives pos 3, so the area starts at the
            // end of column 2.
            int pos = cs.Fixed;
            if (excludeFrozen)
                pos = pos + cs.Frozen;
            if (pos > 0)
            {
                r2.X = cs[pos - 1].End;
                r2.Width -= r2.X;
            }
            RowColCollection rs = Rows;
            pos = rs.Fixed;
            if (excludeFrozen)
                pos = pos + rs.Frozen;
            if (pos > 0)
            {
                r2.Y = rs[pos - 1].End;
                r2.Height -= r2.Y;
            }

            // In right-to-left layout the area starts at the client's left edge but keeps the
            // reduced width.
            if (Rtl)
            {
                r2.X = r.Left;
            }

            return r2;
        }

        /// <summary>
        /// Creates a new rectangle that specifies the allowed boundaries for control scrolling, when the scroll limit must be adjusted to allow for scrolling along a single axis.
        /// </summary>
        /// <param name="dx">Amount of scrolling along the horizontal axis.</param>
        /// <param name="dy">Amount of scrolling along the vertical axis.</param>
        /// <returns>New scrollable rectangle.</returns>
        protected override Rectangle BuildScrollableRectangle(int dx, int dy)
        {
            // Scrolling along both axes at once has no single clip area, so an empty rectangle is
            // returned.
            if (dx != 0 && dy != 0)
                return Rectangle.Empty;
            Rectangle res = ScrollableRectangle;
            // A horizontal scroll also moves the fixed rows' cells, so the area covers the full
            // client height. A vertical scroll likewise uses the full width.
            if (dx != 0)
            {
                res.Y = 0;
                Size sz = ClientSize;
                res.Height = sz.Height;
            }
            if (dy != 0)
            {
                res.X = 0;
                res.Width = ClientSize.Width;
            }
            return res;
        }

        /// <summary>
        /// Overridden to control some internal fields on <see cref="Control.Visible" /> property change.
        /// </summary>
        /// <param name="e">A EventArgs that contains the event data. </param>
        protected override void OnVisibleChanged(EventArgs e)
        {
            if (Visible)
            {
                // Scroll sizes are refreshed before Visible is raised, so they match any layout
                // changes made while the control was hidden.
                UpdateScrollSizes();
            }
            base.OnVisibleChanged(e);
        }

        /// <summary>
        /// Raises the <see cref="E:System.Windows.Forms.Control.RightToLeftChanged" /> event.
        /// </summary>
        /// <param name="e">A <see cref="T:System.EventArgs" /> that contains the event data. </param>
        protected override void OnRightToLeftChanged(EventArgs e)
        {
            // The Normal style takes the new direction before RightToLeftChanged handlers run.
            Styles.Context.Rtl = Rtl;
            base.OnRightToLeftChanged(e);
        }

        /// <summary>
        /// Overridden to accommodate double buffering when only grid scrollable area size changes.
        /// </summary>
        protected override void OnSizeChanged(EventArgs e)
        {
            // While updates are suspended, the visible range is left for EndUpdate to recompute.
            if (UpdateCount <= 0)
            {
                UpdateVisibleRange();
            }
            base.OnSizeChanged(e);
        }

        /// <summary>
        /// Paints the grid unless updates are suspended.
        /// </summary>
        /// <param name="e">A <see cref="T:System.Windows.Forms.PaintEventArgs" /> that contains the event data.</param>
        protected override void OnPaint(PaintEventArgs e)
        {
            // Painting holds the lock on this control, so it cannot overlap other code that locks
            // the grid. While updates are suspended nothing is drawn and Paint is not raised.
            lock (this)
            {
                if (UpdateCount <= 0)
                {
                    PaintGrid(e);
                    base.OnPaint(e);
                }
            }
        }

        /// <summary>
        /// Paints the background only while updates are suspended or double buffering is on.
        /// </summary>
        /// <param name="e">A <see cref="T:System.Windows.Forms.PaintEventArgs" /> that contains the event data.</param>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            // Otherwise the background is not erased, because PaintGrid covers the whole client
            // area. Skipping the erase avoids flicker between the erase and the paint.
            if (UpdateCount > 0 || DoubleBuffer)
            {
                base.OnPaintBackground(e);
            }
        }

        /// <summary>
        /// Overridden to update buffer record on control's current theme change.
        /// </summary>
        protected override void OnThemeChanged()
        {
            // Cached default glyphs are dropped so they are rebuilt for the new theme.
            Glyphs.ClearDefaultGlyphs();
            Invalidate();
            base.OnThemeChanged();
        }

        /// <summary>
        /// Gets or sets the background color for the control.
        /// </summary>
        [DefaultValue(typeof(Color), "Window")]
        public override Color BackColor
        {
            get
            {
                return base.BackColor;
            }
            set
            {
                base.BackColor = value;
            }
        }

        /// <summary>
        /// Gets or sets the foreground color of the control.
        /// </summary>
        [DefaultValue(typeof(Color), "WindowText")]
        public override Color ForeColor
        {
            get
            {
                return base.ForeColor;
            }
            set
            {
                base.ForeColor = value;
            }
        }

        /// <summary>
        /// Overridden to update internal theme setting for normal cells on control's change of background color.
        /// </summary>
        protected override void OnBackColorChanged(EventArgs e)
        {
            base.OnBackColorChanged(e);
            // Core can be null here, so the Normal style is only updated once a core exists.
            if (Core != null)
            {
                SellaRex normal = Styles.Normal;
                if (normal.BackColor != base.BackColor)
                    normal.BackColor = base.BackColor;
            }
        }

        /// <summary>
        /// Overridden to update internal theme setting for normal cells on control's change of foreground color.
        /// </summary>
        protected override void OnForeColorChanged(EventArgs e)
        {
            base.OnForeColorChanged(e);
            if (Core != null)
            {
                SellaRex normal = Styles.Normal;
                if (normal.ForeColor != base.ForeColor)
                    normal.ForeColor = base.ForeColor;
            }
        }

        /// <summary>
        /// Overridden to update internal theme setting for normal cells and theme fonts on control's change of font.
        /// </summary>
        protected override void OnFontChanged(EventArgs e)
        {
            // During initialization the control font is reset from the Normal style, and
            // FontChanged is not raised. Default row and column sizes are updated in both
            // branches.
            if (InitializingFlag)
            {
                if (Core != null)
                {
                    // During initialization, assigning base.Font makes the control take the Normal
                    // style's font.
                    base.Font = Styles.Normal.Font;
                }
            }
            else
            {
                base.OnFontChanged(e);
            }
            UpdateDefaultSizes();
        }

        private void UpdateDefaultSizes()
        {
            if (Core != null)
            {
                SellaRex normal = Styles.Normal;
                normal.Font = base.Font;
                // The default row height is the font height plus the top and bottom margins plus
                // 4, and columns default to 5 times that. For example, a font height of 15 with 1
                // + 1 margins gives rows of 21 and columns of 105.
                int hoz_mrg = normal.Margins.Top + normal.Margins.Bottom;
                int def_h = Font.Height + hoz_mrg + 4;
                // Sizes are reassigned, and scroll sizes recomputed, only when they actually
                // differ.
                if (Rows.DefaultSize != def_h || Cols.DefaultSize != 5 * def_h)
                {
                    Rows.DefaultSize = def_h;
                    Cols.DefaultSize = 5 * Rows.DefaultSize;
                    UpdateScrollSizes();
                }
            }
        }

        #endregion
    }
}
