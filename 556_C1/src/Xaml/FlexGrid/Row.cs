using System;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Media;

namespace C1.Xaml.FlexGrid
{
    /// <summary>
    /// Represents a row in a <see cref="BrateTra"/>.
    /// </summary>
    public class Row : RowCol
    {
        //--------------------------------------------------------------------------
        #region ** fields

        object _item;
        /// <summary>
        /// Created lazily on the first unbound write, so rows that are never written to without a
        /// binding carry no storage.
        /// </summary>
        UnboundRowStorage _urd;
        string _errors;

        #endregion

        //--------------------------------------------------------------------------
        #region ** object model

        /// <summary>
        /// Gets or sets the data item that this <see cref="Row"/> is bound to.
        /// </summary>
        [Browsable(false)]
        public object DataItem
        {
            get { return _item; }
            set { _item = value; }
        }

        /// <summary>
        /// Gets or sets the height of the row.
        /// </summary>
        /// <remarks>
        /// If the height is set to -1, the row is sized to fit its content.
        /// </remarks>
        [DefaultValue(-1)]
        public double Height 
        {
            get { return Size;  }
            set { Size = value; }
        }

        /// <summary>
        /// Gets the distance between the row and the top of its owner grid.
        /// </summary>
        [Browsable(false)]
        public double Top
        {
            get { return Position; }
        }

        /// <summary>
        /// Gets the distance between the bottom of the row and the top of the owner grid.
        /// </summary>
        [Browsable(false)]
        public double Bottom
        {
            get { return Position + ActualHeight; }
        }

        /// <summary>
        /// Gets the height of the row.
        /// </summary>
        /// <remarks>
        /// Differs from the <see cref="Height"/> property in that it takes the
        /// row height calculated by the grid into account, whereas the
        /// <see cref="Height"/> property may return <see cref="BrateTra.DefaultRowHeight"/>.
        /// </remarks>
        public double ActualHeight
        {
            get 
            { 
                // A detached row has no collection to measure it, so it reports its own Height,
                // which may be -1.
                return Rows == null ? Height : Rows.GetItemSize(Index);
            }
        }

        /// <summary>
        /// Gets the index of the <see cref="Row"/> in the <see cref="BrateTra"/>.
        /// </summary>
        /// <remarks>
        /// This property is zero-based and it considers all rows in the grid.
        /// </remarks>
        [Browsable(false)]
        public int Index
        {
            get 
            {
                // Refreshes the collection's cached indices first, so the index reflects pending
                // inserts and removals.
                Rows.Update();
                return ItemIndex;
            }
        }

        /// <summary>
        /// Gets or sets a value that indicates whether this row is selected.
        /// </summary>
        public override bool Selected
        {
            get { return base.Selected; }
            set
            {
                // Events are raised only for a real change on an attached row; a detached row or
                // an unchanged value just stores the flag.
                if (value != Selected && Grid != null)
                {
                    // Column -1 makes the range cover the whole row.
                    var e = new CellRangeEventArgs(Grid.Cells, new CellRange(Index, -1));
                    Grid.OnSelectionChanging(e);
                    // A handler may cancel the change, in which case the flag, the selected items
                    // and the Changed event are all left untouched.
                    if (!e.Cancel)
                    {
                        base.Selected = value;
                        Grid.UpdateSelectedItems(false);
                        Grid.OnSelectionChanged(e);
                    }
                }
                else
                {
                    base.Selected = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the value stored in the specified column.
        /// </summary>
        /// <param name="col">The column that contains the data.</param>
        [Browsable(false)]
        public object this[Column col]
        {
            // Unlike the name and index indexers, this one returns the raw value, converted back
            // from a string when the column has a format.
            get { return GetDataRaw(col); }
            set { SetData(col, value); }
        }

        /// <summary>
        /// Gets or sets the value stored in the specified column.
        /// </summary>
        /// <param name="colName">The name of the column that contains the data.</param>
        [Browsable(false)]
        public object this[string colName]
        {
            // The name and index indexers require an owning grid and a column that exists.
            get { return GetData(Grid.Columns[colName]); }
            set { SetData(Grid.Columns[colName], value); }
        }

        /// <summary>
        /// Gets or sets the value stored in the specified column.
        /// </summary>
        /// <param name="colIndex">Zero-based index of the column that contains the data.</param>
        [Browsable(false)]
        public object this[int colIndex]
        {
            get { return GetData(Grid.Columns[colIndex]); }
            set { SetData(Grid.Columns[colIndex], value); }
        }

        /// <summary>
        /// Gets the value stored in the given column as an object.
        /// </summary>
        /// <param name="col">The column that contains the data.</param>
        protected virtual object GetData(Column col)
        {
            // The binding is used only when there is a data item; otherwise, or when the column
            // has no binding, the unbound store is read.
            if (DataItem != null)
            {
                var binding = col.Binding;
                if (binding != null)
                {
                    return binding.Execute<object>(DataItem);
                }
            }
            return GetUnboundValue(col);
        }

        /// <summary>
        /// Gets the unformatted value stored in the given column as an object.
        /// </summary>
        /// <param name="col">The column whose raw data you want to retrieve.</param>
        public virtual object GetDataRaw(Column col)
        {
            var val = GetData(col);
            // A bound value that comes back as a string in a formatted column is converted to the
            // column's type where possible; otherwise it is returned as it is.
            if (val is string && DataItem != null && col.Binding != null && !string.IsNullOrEmpty(col.Format))
            {
                col.TryChangeType(ref val);
            }
            return val;
        }

        /// <summary>
        /// Gets the formatted value stored in the given column as a string.
        /// </summary>
        /// <param name="col">The column whose formatted data you want to retrieve.</param>
        public virtual string GetDataFormatted(Column col)
        {
            var val = GetData(col);
            var format = val as IFormattable;
            if (format != null && !string.IsNullOrEmpty(col.Format))
            {
                try
                {
                    string f = col.Format;
                    // A format that contains a "{0:...}" placeholder is treated as a composite
                    // pattern; any other text is a plain format specifier.
                    Regex regexCurly = new Regex("{0:(.*?)}");
                    if (!regexCurly.IsMatch(f))
                    {
                        // Uses the format string as culture info
                        val = format.ToString(col.Format, this.Grid.GetCultureInfo());
                    }
                    else
                    {
                        // Uses the format string as the formatter
                        string fClipped = regexCurly.Match(f).Value;
                        // Only the specifier inside the braces is applied, and the result replaces
                        // the placeholder, so surrounding text stays. Example: "Total {0:N2}"
                        // applied to 5 gives "Total 5.00" in an invariant culture.
                        val = f.Replace(fClipped, (format).ToString(fClipped.Substring(3, fClipped.Length - 4), this.Grid.GetCultureInfo()));
                    }
                }
                catch { }
            }

            // return formatted value
            return val == null ? string.Empty : val.ToString();
        }

        /// <summary>
        /// Sets the value stored in the given column.
        /// </summary>
        /// <param name="col">The column that contains the data.</param>
        /// <param name="value">The value to store in the column.</param>
        protected virtual bool SetData(Column col, object value)
        {
            // Writing a value equal to the current one is a no-op and returns false, so no cell is
            // invalidated.
            if (object.Equals(GetData(col), value))
            {
                return false;
            }
            var binding = col.Binding;
            if (DataItem != null && binding != null)
            {

                try
                {
                    // The value goes through the column binding's converter before the bound
                    // property is set.
                    DataItem.SetPropertyValue(binding.Path.Path, value, binding.Converter, binding.ConverterParameter, binding.ConverterLanguage);
                    return true;
                }
                catch
                {
                    // Any failure while setting the property is reported as false rather than
                    // thrown.
                    return false;
                }
                finally
                {
                    // The cell is repainted whether the write succeeded or failed.
                    InvalidateCell(col);
                }
            }
            else
            {
                return SetUnboundValue(col, value);
            }
        }

        internal object GetCellUnboundValue(Column col)
        {
            return GetUnboundValue(col);
        }
        /// <summary>
        /// Stored in or retrieves from URD.
        /// </summary>
        /// <param name="col"></param>
        /// <returns><c>null</c> if not found.</returns>
        protected virtual object GetUnboundValue(Column col)
        {
            object val =  null;
            if (_urd != null)
            {
                _urd.TryGetValue(col, out val);
            }
            return val;
        }
        /// <summary>
        /// Stores the value to URD.
        /// </summary>
        protected bool SetUnboundValue(Column col, object value)
        {
            if (_urd == null)
            {
                _urd = new UnboundRowStorage(this);
            }
            // The storage reports whether the value changed; the cell is invalidated only when it
            // did.
            if (!_urd.SetValue(col, value))
            {
                return false;
            }
            InvalidateCell(col);
            return true;
        }

        /// <summary>
        /// Gets the validation errors for the specified row or cell.
        /// </summary>
        /// <param name="col">The column that contains the cell (optional).</param>
        /// <returns>A string containing the validation errors found for the specified cell or a concatenation of all errors for the row, if column is not specified.</returns>
        public string GetErrors(Column col)
        {
            string errors = GetRowErrors(col);
            // Only the whole-row query is cached, because UpdateErrors compares against it to
            // decide whether to repaint.
            if (col == null) // save _errors so we know if they have changed
            {
                _errors = errors;
            }
            return errors;
        }
        /// <summary>
        /// Gets the <see cref="BrateTra"/> that owns this row.
        /// </summary>
        [Browsable(false)]
        public override BrateTra Grid
        {
            get { 
                return Rows == null ? null : Rows.Grid; 
            }
        }
        /// <summary>
        /// Gets the <see cref="GridPanel"/> that owns this row.
        /// </summary>
        [Browsable(false)]
        public override GridPanel GridPanel
        {
            get { 
                return Rows == null ? null : Rows.GridPanel;
            }
        }

        string GetRowErrors(Column col)
        {
            BrateTra g = Grid;

            return null;
        }
        PropertyInfo GetPropertyInfo(Column col, object item)
        {
            var pi = col.PropertyInfo;
            if (pi == null && item != null && col.Binding != null)
            {
                pi = DataItem.GetType().GetRuntimeProperty(col.Binding.Path.Path);
                col.PropertyInfo = pi;
            }
            // A property resolved from another item type, such as one cached by the column for a
            // different class, is rejected.
            if (item == null || pi == null || item.GetType() != pi.DeclaringType)
            {
                return null;
            }
            return pi;
        }

        protected override void OnPropertyChanged(string name)
        {
            if (Rows != null)
            {
                Rows.OnPropertyChanged(this, name);
            }
        }

        void InvalidateCell(Column c)
        {
            if (this.GridPanel != null)
            {
                // Repaints the single cell and rechecks the row errors; a detached row skips both.
                this.GridPanel.Invalidate(new CellRange(Index, c.Index));
                UpdateErrors();
            }
        }

        internal virtual bool IncludeInAggregate
        {
            get
            {
                var panel = this.GridPanel;
                // Ordinary rows count toward aggregates only when they are in the cell panel or
                // detached.
                return panel == null || panel.CellType == CellType.Cell;
            }
        }

        internal virtual bool IsFrozen { get { return false; } }

        internal virtual bool AllowMergeColumns
        {
            get { return true; }
        }

        internal void UpdateErrors()
        {
            var oldError = _errors;
            var newErrors = GetErrors(null);
            // Repaints only when errors are shown and the error text changed since the last
            // whole-row query.
            if (Grid != null && Grid.ShowErrors && oldError != newErrors)
            {
                if (Grid.RowHeaders.Columns.Count > 0)
                {
                    Grid.RowHeaders.Invalidate(new CellRange(Index, 0));
                }
                Grid.Invalidate(new CellRange(Index, -1));
            }
        }
        internal override void UpdateBrushes()
        {
            if (Grid != null)
            {
                var rgn = Grid.ViewRange;
                // Limits the visible range to this row so that only its brushes are refreshed.
                rgn.Row = rgn.Row2 = Index;
                Grid.SelectionHandler.UpdateRangeBrushes(rgn);
            }
        }
        #endregion

        //--------------------------------------------------------------------------
        #region ** implementation
        internal virtual Brush GetActualBackground(BrateTra grid, CellRange rng)
        {
            // alternate row background for rows not spanning multiple columns
            return (VisibleIndex & 1) != 0 && rng.RowSpan <= 1
                ? grid.ActualAlternatingRowBackground
                : grid.ActualRowBackground;
        }

        /// <summary>
        /// A row's own Foreground takes precedence over the grid default.
        /// </summary>
        internal virtual Brush GetActualForeground(BrateTra grid)
        {
            return Foreground ?? grid.ActualForeground;
        }

        internal RowCollection Rows
        {
            get { return this.List as RowCollection; }
        }

        #endregion
    }
}
