using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using C1.Util;
using System.Collections.Specialized;
using System.Globalization;
using System.Reflection;
using System.Windows.Markup;
using System.Text;
using System.IO;
using System.Linq;

namespace C1.Silverlight.FlexGrid
{
    /// <summary>
    /// <b>BrateTra</b> is a robust NET Silverlight
    /// grid with many powerful features including
    /// the ability to bind with any type of collection,
    /// virtualizing thousands of rows and columns,
    /// scrolling smoothly through data, grouping,
    /// allowing in-place editing, sorting by multiple columns,
    /// filtering per column using Excel-like filtering, styling etc.
    /// </summary>
    public partial class BrateTra : System.Windows.Controls.Control
    {
        #region ** scroll stuff (DeferScrolling etc)
        void ncc_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null)
            {
                foreach (var item in e.OldItems)
                {
                    var i = item as INotifyCollectionChanged;
                    if (i != null)
                        i.CollectionChanged -= ncc_CollectionChanged;
                }
            }

            _groupsDirty = true;

        }

        void _view_CurrentChanged(object sender, EventArgs e)
        {
            if (_view != null && !_updatingSelection)
            {
                if (IsSynchronizedWithCurrentItem)
                {
                    UpdateSelectedItems(true);

                    var sel = this.Selection;
                    int currPos = GetRowIndex(_view.CurrentPosition);

                    // select matching row
                    if (currPos != sel.Row)
                    {
                        sel.Row = sel.Row2 = currPos;
                        this.Select(sel, false);

                        // must select current row
                        if (this.KeepCurrentVisible)
                        {
                            this.ScrollIntoView(currPos, -1);
                        }
                    }
                }
            }
        }
        #endregion

        void UpdateScrollBars()
        {
            if (_root != null && _sbH != null && _sbV != null)
            {
                // get root and cell panel sizes defined by the grid model (not actual values)
                double rootWid = _root.ColumnDefinitions[1].ActualWidth + _root.ColumnDefinitions[2].ActualWidth;
                double rootHei = _root.RowDefinitions[1].ActualHeight + _root.RowDefinitions[2].ActualHeight;

                // if the root didn't have a chance to render, we can't compute scrollbars
                if (double.IsPositiveInfinity(rootWid) || double.IsPositiveInfinity(rootHei))
                    return;

                // compensate for existing scrollbars
                if (_sbV.Visibility == Visibility.Visible && !_sbV.IsEnabled && _sbV.ActualWidth != double.NaN)
                {
                    rootWid -= _sbV.ActualWidth;
                }
                if (_sbH.Visibility == Visibility.Visible && !_sbH.IsEnabled && _sbH.ActualHeight != double.NaN)
                {
                    rootHei -= _sbH.ActualHeight;
                }

                // update star sizes based on final computed cell panel size
                UpdateStarSizes();

                // compute whether we'll need scrolling in both directions (may depend on available scrollbar space)
                bool vReq = Rows.GetTotalSize() > rootHei;
                if (vReq)
                {
                    rootWid -= _root.ColumnDefinitions[2].ActualWidth;
                }
                bool hReq = Columns.GetTotalSize() > rootWid;
                if (hReq)
                {
                    rootHei -= _root.RowDefinitions[2].ActualHeight;
                    vReq = Rows.GetTotalSize() > rootHei;
                }

                // set some reasonable limits
                rootHei = Math.Max(0, rootHei);
                rootWid = Math.Max(0, rootWid);

                // update scrollbar properties (forcing range recalculation)
                _sbV.SmallChange = _sbH.SmallChange = Rows.DefaultSize;
                _sbV.LargeChange = _sbV.ViewportSize = rootHei;
                _sbH.LargeChange = _sbH.ViewportSize = rootWid;

                // update maximum values
                double gridHei = Rows.GetTotalSize();
                double gridWid = Columns.GetTotalSize();
                double footerFei = this.ColumnFooterRows.GetTotalSize();
                _sbV.Maximum = gridHei + footerFei - rootHei + 1; // +1 to make sure the last line is visible
                _sbH.Maximum = gridWid - rootWid + 1; // +1 to make sure the last column is visible

                // show/hide scrollbars according to their visibilities
                UpdateScrollbarVisibility(_sbV, this.VerticalScrollBarVisibility, vReq);
                UpdateScrollbarVisibility(_sbH, this.HorizontalScrollBarVisibility, hReq);

                // make sure our view (rows and isn't scrolled beyond bounds after change)
                this.ScrollPosition = this.ScrollPosition;
            }
        }
        void UpdateScrollbarVisibility(ScrollBar sb, ScrollBarVisibility sbv, bool visible)
        {
            if (sbv == ScrollBarVisibility.Auto)
            {
                sb.Visibility = visible ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        // events
        void ScrollBar_Scroll(object sender, ScrollEventArgs e)
        {
            // update control
            var pt = new Point(-_sbH.Value, -_sbV.Value);
            if (e.ScrollEventType == ScrollEventType.ThumbTrack && this.DeferScrolling != DeferScrolling.None)
            {
                bool fire =
                    sender == _sbV && (this.DeferScrolling & DeferScrolling.DeferVertical) != 0 ||
                    sender == _sbH && (this.DeferScrolling & DeferScrolling.DeferHorizontal) != 0;
                if (fire)
                {
                    var cr = _gCells.GetViewRange(pt);
                    this.OnScrollingDeferred(new CellRangeEventArgs(_gCells, cr));
                    return;
                }
            }
            this.ScrollPosition = pt;
        }

        // Sets a ScrollBarVisibility to the ScrollBar provided
        void SetScrollBarVisibility(ScrollBar sb, ScrollBarVisibility sbv)
        {
            if (sb != null)
            {
                switch (sbv)
                {
                    case ScrollBarVisibility.Visible:
                        sb.IsEnabled = true;
                        sb.Visibility = Visibility.Visible;
                        break;
                    case ScrollBarVisibility.Disabled:
                        sb.IsEnabled = false;
                        sb.Visibility = Visibility.Visible;
                        break;
                    case ScrollBarVisibility.Hidden:
                        sb.IsEnabled = false;
                        sb.Visibility = Visibility.Collapsed;
                        break;
                    case ScrollBarVisibility.Auto:
                        sb.IsEnabled = true;
                        sb.Visibility = Visibility.Visible;
                        break;
                }
                this.InvalidateArrange();
            }
        }


        internal void UpdateStarSizes()
        {
            if (_root != null && Columns != null && Columns.Grid == this)
            {
                double width = _root.ColumnDefinitions[1].ActualWidth;
                this.Columns.UpdateStarSizes(width);
            }
        }

        // binding
        Dictionary<string, CustomPropertyInfo> GetItemProperties()
        {
            var dicProps = new Dictionary<string, CustomPropertyInfo>();
            if (_view != null)
            {
                // retrieve properties from the current item in the view
                _itemType = GetItemType(_view);

                // if view is empty, use the type of items in the collection
                object curItem = _view.CurrentItem;
                if (curItem == null)
                {
                    foreach (var item in _view.SourceCollection)
                    {
                        curItem = item;
                        break;
                    }
                }

                {
                    if (curItem is ICustomTypeProvider)
                    {
                        var ctp = curItem as ICustomTypeProvider;
                        var type = ctp.GetCustomType();
                        var pis = type.GetProperties();
                        foreach (var p in pis)
                        {
                            dicProps[p.Name] = new CustomPropertyInfo(p);
                        }
                        return dicProps;
                    }

                    if (_itemType != null && Util.Util.IsPrimitive(_itemType) == false)
                    {
                        var pis = _itemType.GetProperties();
                        foreach (var p in pis)
                        {
                            var ipars = p.GetIndexParameters();
                            if (ipars == null || ipars.Length <= 0)
                                dicProps[p.Name] = new CustomPropertyInfo(p);
                        }
                    }
                }
            }
            return dicProps;
        }
        Type GetItemType(ICollectionView view)
        {
            if (view != null)
            {
                // if the view has a curItem, use its type
                if (view.CurrentItem != null)
                {
                    return view.CurrentItem.GetType();
                }

                // if _view is empty, get the type from the collection
                foreach (var item in view.SourceCollection)
                {
                    if (item != null)
                        return item.GetType();
                }

                // couldn't find a type, try to get the type from the collection itself
                var src = view.SourceCollection;
                if (src != null)
                {
                    var type = src.GetType();
                    var ienum = type.GetInterface(typeof(IEnumerable<>).Name, true);
                    if (ienum != null)
                    {
                        return ienum.GetGenericArguments()[0];
                    }
                }
            }
            return null;
        }
        void ClearAutoGeneratedColumns()
        {
            // remove auto-generated columns
            for (int i = 0; i < Columns.Count; i++)
            {
                if (Columns[i].AutoGenerated)
                {
                    Columns.RemoveAt(i);
                    i--;
                }
            }
        }
        void GenerateColumns(Dictionary<string, CustomPropertyInfo> props)
        {
            // generate auto _cols
            if (props.Count == 0 && _view != null)
            {
                // we're not getting any properties; look for a simple type (int, string, etc)
                var t = GetItemType(_view);
                if (Util.Util.IsPrimitive(t))
                {
                    var c = new Column();
                    BindAutoColumn(c, t);
                    c.AutoGenerated = true;
                    Columns.Add(c);
                }
            }
            else
            {
                // we have properties; generate a column for each
                foreach (var cpi in props.Values)
                {
                    var c = new Column();
                    BindAutoColumn(c, cpi);
                    c.AutoGenerated = true;
                    Columns.Add(c);
                }

                // apply attributes that came from the item classes
                DataAnnotations.ApplyAttributes(this);
            }
        }
        // create autogenerated column bound to properties
        void BindAutoColumn(Column c, CustomPropertyInfo cpi)
        {
            // bind to property by path
            var name = cpi.Name;
            var charsToCheck = new List<char> { '/', '.' };

            bool flag = charsToCheck.Any(x => name.Contains(x)); // doesn't make sense to escape if there is a '/' or '.' character

            if (name != null && name.StartsWith("[") && name.EndsWith("]") && !flag) // typical usecase is that e.g. "Header Name Goes Here" will parse as "[Header Name Goes Here]" and we don't want the brackets
            {
                name = name.Substring(1, name.Length - 2);
            }

            var b = new Binding
            {
                Path = new PropertyPath(name),
                Mode = cpi.IsReadOnly ? BindingMode.OneWay : BindingMode.TwoWay,
                Converter = _defaultColumnValueConverter,
                ConverterParameter = c
            };
            Util.Util.SetBindingValidation(b, ShowErrors);

            // initialize remaining _cols bindings
            c.ColumnName = cpi.DisplayName;
            c.Binding = b;
            c.PropertyInfo = cpi.PropertyInfo;
            c.IsReadOnly = cpi.IsReadOnly;
            InitializeAutoColumn(c, cpi.PropertyType);
        }
        // create autogenerated column bound to items
        void BindAutoColumn(Column c, Type type)
        {
            // set header type
            c.Header = type != null ? type.Name : null;

            // bind column to the item itself
            var b = new Binding();
            if (c.BoundPropertyName == null)
            {
                // make readonly
                b.Mode = BindingMode.OneWay;
            }
            c.Binding = b;

            // support validation
            b.NotifyOnValidationError = true;
            b.ValidatesOnExceptions = true;
            b.ValidatesOnDataErrors = true;
            b.ValidatesOnNotifyDataErrors = true;

            // convert between text and item type
            b.Converter = new ValueTypeConverter();

            // initialize common stuff
            InitializeAutoColumn(c, type);
        }
        // initialize common stuff
        void InitializeAutoColumn(Column c, Type type)
        {
            // save the type of the data in the column
            c.DataType = type;

            // tailor some things based on column type
            type = TypeEx.GetNonNullableType(type);
            if (type == typeof(string))
            {
                c.Width = new GridLength(180);
            }
            else if (TypeEx.IsNumericIntegral(type))
            {
                c.Width = new GridLength(80);
                c.Format = "n0";
            }
            else if (TypeEx.IsNumericNonIntegral(type))
            {
                c.Width = new GridLength(80);
                c.Format = "n2";
            }
            else if (type == typeof(bool))
            {
                c.Width = new GridLength(60);
            }
            else if (type == typeof(DateTime))
            {
                c.Format = "d";
            }
        }
        internal void BindColumn(Column c)
        {
            // tailor column based on custom property information
            var b = c.Binding;
            if (b != null)
            {
                string path = b.Path != null ? b.Path.Path : string.Empty;
                CustomPropertyInfo cpi = null;
                if (_props != null && b.Path != null && _props.TryGetValue(path, out cpi))
                {
                    c.PropertyInfo = cpi.PropertyInfo;
                    if (c.PropertyInfo == null)
                    {
                        if (c.DataType == null || c.DataType == typeof(object))
                        {
                            c.DataType = cpi.PropertyType;
                        }
                    }
                }

                // set default value for column name
                if (string.IsNullOrEmpty(c.ColumnName))
                {
                    c.ColumnName = cpi != null ? cpi.DisplayName : path;
                }

                // bind to default value converter if there is none and we have a data type
                if (b.Converter == null && string.IsNullOrEmpty(c.Format) == false)
                {
                    b.Converter = _defaultColumnValueConverter;
                    b.ConverterParameter = c;
                }
            }
        }

        bool TryParseGridLength(string width, out GridLength gl)
        {
            gl = new GridLength(1, GridUnitType.Auto);

            // width="auto"
            if (width.Equals("auto", StringComparison.OrdinalIgnoreCase))
                return true;

            double value = 1.0;
            GridUnitType type = GridUnitType.Pixel;

            // width="n*"
            if (width.EndsWith("*"))
            {
                type = GridUnitType.Star;
                width = width.Substring(0, width.Length - 1);
            }

            // width="n" (value is already 1)
            if (width.Length == 0 || double.TryParse(width, NumberStyles.Any, NumberFormatInfo.InvariantInfo, out value))
            {
                gl = new GridLength(value, type);
                return true;
            }
            return false;
        }

        // return string appropriate for copying to the clipboard
        string GetClipString(CellRange rng, ClipboardCopyMode copyMode, bool selection)
        {
            if (!rng.IsValid)
            {
                return string.Empty;
            }

            // don't copy at all.
            if (copyMode == ClipboardCopyMode.None)
            {
                return string.Empty;
            }

            StringBuilder sb = new StringBuilder();
            bool bRows = false;
            bool bColumns = false;

            if (selection)
            {
                for (int i = 0; i < Rows.Count; i++)
                {
                    if (Rows[i].Selected)
                    {
                        bRows = true;
                        break;
                    }
                }
                for (int i = 0; i < Columns.Count; i++)
                {
                    if (Columns[i].Selected)
                    {
                        bColumns = true;
                        break;
                    }
                }
                if (bRows || bColumns)
                {
                    rng.SetRange(0, 0, Rows.Count - 1, Columns.Count - 1);
                    bColumns = !bRows;
                }
                else if (this.SelectionMode == SelectionMode.Row || this.SelectionMode == SelectionMode.RowRange)
                {
                    rng.Column = 0;
                    rng.Column2 = Columns.Count - 1;
                }
            }

            // traverse column headers
            if (copyMode == ClipboardCopyMode.IncludeColumnHeaders ||
                copyMode == ClipboardCopyMode.IncludeAllHeaders)
            {
                // the header itself is not selectable, but the crossing of it with selected  columns is
                for (int r = 0; r < ColumnHeaders.Rows.Count; r++)
                {
                    if (copyMode == ClipboardCopyMode.IncludeAllHeaders)
                    {
                        // there may be more than one column in the TopLeftCells due to UnfrozenColumns
                        for (int c = 0; c < TopLeftCells.Columns.Count; c++)
                        {
                            object o = TopLeftCells.GetDataFormatted(r, c);
                            string s = o != null ? o.ToString() : string.Empty;
                            s = s.Replace('\t', ' ');
                            sb.AppendFormat("{0}\t", s);
                        }
                    }

                    bool isFirst = true;
                    for (int c = rng.LeftColumn; c <= rng.RightColumn; c++)
                    {
                        if (!Columns[c].Visible || (bColumns && !Columns[c].Selected))
                            continue;
                        if (!isFirst)
                            sb.Append('\t');
                        isFirst = false;
                        string val = ColumnHeaders.GetDataFormatted(r, c) as string;
                        string s = (string.IsNullOrEmpty(val) ? Columns[c].GetHeader() : val.ToString());
                        if (s != null)
                        {
                            sb.Append(s.Replace('\t', ' '));
                        }
                    }
                    sb.AppendLine();
                }
            }

            // traverse cells
            for (int r = rng.TopRow; r <= rng.BottomRow; r++)
            {
                if (!Rows[r].Visible)
                    continue;
                if (bRows && !Rows[r].Selected)
                    continue;

                // include row headers in the output
                if (copyMode == ClipboardCopyMode.IncludeRowHeaders || copyMode == ClipboardCopyMode.IncludeAllHeaders)
                {
                    for (int c = 0; c < RowHeaders.Columns.Count; c++)
                    {
                        if (!RowHeaders.Columns[c].Visible)
                            continue;

                        object o = RowHeaders.GetDataFormatted(r, c);
                        string s = o != null ? o.ToString() : string.Empty;
                        s = s.Replace('\t', ' ');
                        sb.AppendFormat("{0}\t", s);
                    }
                }

                // loop through columns
                bool isFirst = true;
                for (int c = rng.LeftColumn; c <= rng.RightColumn; c++)
                {
                    if (!Columns[c].Visible)
                        continue;
                    if (bColumns && !Columns[c].Selected)
                        continue;
                    if (!isFirst)
                        sb.Append('\t');
                    isFirst = false;
                    string s = Cells.GetDataFormatted(r, c) as string;

                    // special case: show group headers
                    if (string.IsNullOrEmpty(s) && Rows[r] is GroupRow && Columns[c].Left == 0)
                    {
                        var gr = Rows[r] as GroupRow;
                        s = (string)GetGroupHeaderConverter().Convert(null, typeof(string), gr, GetCultureInfo());
                    }

                    // add string to output
                    string t = s != null ? s.ToString() : string.Empty; // handles numeric cells (0.00)
                    t = t.Replace('\t', ' ');
                    sb.Append(t);
                }

                sb.AppendLine();
            }

            // done
            return sb.ToString();
        }

        // gets a CultureInfo that represents the Language property
        internal CultureInfo GetCultureInfo()
        {
            // clear culture cache if the language has changed
            if (_ci == null || _lang != Language)
            {
                _lang = Language;
                _ci = Util.Util.GetEquivalentCulture(_lang);
            }

            // return valid culture
            return _ci;
        }
        // changes the type of a value
        // handles nullable types, string to number conversions, etc.
        // MODIFIES cur VALUE!
        internal bool TryChangeType(ref object value, Type type)
        {
            if (type != null && type != typeof(object))
            {
                // handle nullable types
                if (TypeEx.IsNullableType(type))
                {
                    // DBNull, string/empty string --> null
                    if (value == null || object.Equals(value, string.Empty)) // careful with DBNull!
                    {
                        value = null;
                        return true;
                    }

                    // not null: use underlying type
                    type = Nullable.GetUnderlyingType(type);
                }

                // null value and value type --> fail
                else if (type.IsValueType && value == null)
                {
                    return false;
                }

                var ci = GetCultureInfo();

                // handle string conversions, percentages
                string sVal = value as string;
                if (string.IsNullOrEmpty(sVal) == false && TypeEx.IsNumeric(type)) // allow empty strings
                {
                    // parse percentage symbol
                    var isPercent = sVal[0] == '%' || sVal[sVal.Length - 1] == '%';
                    if (isPercent)
                    {
                        sVal = sVal.Trim('%');
                    }

                    // parse numeric value
                    decimal dVal;
                    if (decimal.TryParse(sVal, NumberStyles.Any, ci, out dVal))
                    {
                        // adjust percent values (e.g. "99.2%" --> 0.992)
                        value = isPercent ? dVal / 100 : dVal;
                    }
                    else
                    {
                        // can't parse string, give up
                        return false;
                    }
                }

                // change type (success here doesn't mean success on target - e.g. DateTime.Parse)
                try
                {
                    value = Convert.ChangeType(value, type, ci);
                }
                catch
                {
                    return false;
                }
            }

            // done, success!
            return true;
        }
        // converts strings into numeric types (int and double)
        internal object StringToNumber(object val, int colIndex)
        {
            {
                if (colIndex > -1 && colIndex < Columns.Count)
                {
                    var col = Columns[colIndex];
                    if (col.DataType != null)
                    {
                        col.TryChangeType(ref val);
                        return val;
                    }
                }

                // use best match (int or double)
                var s = val as string;
                if (s != null)
                {
                    var ci = GetCultureInfo();

                    int i;
                    if (int.TryParse(s, NumberStyles.Any, ci, out i))
                    {
                        return i;
                    }

                    double d;
                    if (double.TryParse(s, NumberStyles.Any, ci, out d))
                    {
                        return d;
                    }
                }
            }
            return val;
        }

        // adds element to grid root
        void AddToRoot(FrameworkElement e, int row, int col)
        {
            // add element to root panel
            e.SetValue(Grid.RowProperty, row);
            e.SetValue(Grid.ColumnProperty, col);

            if (e.Parent == null)
                _root.Children.Add(e);
        }

        /// <summary>
        /// Saves a file containing the contents of the grid.
        /// </summary>
        /// <param name="sw">Stream that will receive the data.</param>
        /// <param name="format">File format to use.</param>
        /// <param name="options">Options for the output file.</param>
        public void Save(System.IO.StreamWriter sw, FileFormat format, SaveOptions options)
        {
            switch (format)
            {
                case FileFormat.Csv:
                    string sep = GetCultureInfo().TextInfo.ListSeparator;
                    this.SaveText(sw, options, sep, "\"", "\"\"", "\"{0}\"");
                    break;

                case FileFormat.Text:
                    this.SaveText(sw, options, "\t", "\t", " ", "{0}");
                    break;

                case FileFormat.Html:
                    this.SaveHtml(sw, options);
                    break;
            }
        }
        /// <summary>
        /// Saves a file containing the contents of the grid.
        /// </summary>
        /// <param name="stream">Stream that will receive the data.</param>
        /// <param name="format">File format to use.</param>
        /// <param name="encoding">Text encoding.</param>
        /// <param name="options">Options for the output file.</param>
        public void Save(System.IO.Stream stream, FileFormat format, System.Text.Encoding encoding, SaveOptions options)
        {
            StreamWriter sw = new StreamWriter(stream, encoding);
            this.Save(sw, format, options);
        }
        /// <summary>
        /// Saves a file containing the contents of the grid.
        /// </summary>
        /// <param name="stream">Stream that will receive the data.</param>
        /// <param name="format">File format to use.</param>
        /// <param name="options">Options for the output file.</param>
        public void Save(System.IO.Stream stream, FileFormat format, SaveOptions options)
        {
            this.Save(stream, format, System.Text.Encoding.UTF8, options);
        }

        /// <summary>
        /// Saves a file containing the contents of the grid.
        /// </summary>
        /// <param name="stream">Stream that will receive the data.</param>
        /// <param name="format">File format to use.</param>
        public void Save(System.IO.Stream stream, FileFormat format)
        {
            var options = SaveOptions.Formatted;
            switch (HeadersVisibility)
            {
                case C1.Silverlight.FlexGrid.HeadersVisibility.All:
                    options |= SaveOptions.SaveHeaders;
                    break;
                case C1.Silverlight.FlexGrid.HeadersVisibility.Column:
                    options |= SaveOptions.SaveColumnHeaders;
                    break;
                case C1.Silverlight.FlexGrid.HeadersVisibility.Row:
                    options |= SaveOptions.SaveRowHeaders;
                    break;

                case C1.Silverlight.FlexGrid.HeadersVisibility.None:
                default:
                    break;
            }
            this.Save(stream, format, options);
        }

        /// <summary>
        /// Saves a file containing the contents of the grid.
        /// </summary>
        /// <param name="fileName">File name to save.</param>
        /// <param name="format">File format to use.</param>
        /// <param name="encoding">Text encoding.</param>
        /// <param name="options">Options for the output file.</param>
        public void Save(string fileName, FileFormat format, System.Text.Encoding encoding, SaveOptions options)
        {
            using (FileStream fs = new FileStream(fileName, FileMode.Create))
            {
                Save(fs, format, encoding, options);
            }
        }
        /// <summary>
        /// Saves a file containing the contents of the grid.
        /// </summary>
        /// <param name="fileName">File name to save.</param>
        /// <param name="format">File format to use.</param>
        /// <param name="options">Options for the output file.</param>
        public void Save(string fileName, FileFormat format, SaveOptions options)
        {
            using (FileStream fs = new FileStream(fileName, FileMode.Create))
            {
                Save(fs, format, options);
            }
        }
        /// <summary>
        /// Saves a file containing the contents of the grid.
        /// </summary>
        /// <param name="fileName">File name to save.</param>
        /// <param name="format">File format to use.</param>
        public void Save(string fileName, FileFormat format)
        {
            using (FileStream fs = new FileStream(fileName, FileMode.Create))
            {
                Save(fs, format);
            }
        }

        private void SaveText(StreamWriter sw, SaveOptions options, params string[] parms)
        {
            var saveH = ((options & SaveOptions.SaveColumnHeaders) != 0);
            var saveF = ((options & SaveOptions.SaveColumnFooters) != 0);
            var saveRH = ((options & SaveOptions.SaveRowHeaders) != 0);

            // column headers
            if (saveH)
            {
                for (int r = 0; r < ColumnHeaders.Rows.Count; r++)
                {
                    StringBuilder sb = new StringBuilder();
                    if (saveRH)
                        this.SaveRow(sb, this.TopLeftCells, r, options, parms);
                    this.SaveRow(sb, this.ColumnHeaders, r, options, parms);
                    if (sb.Length > 0) sw.WriteLine(sb.ToString());
                }
            }

            // cells
            for (int r = 0; r < this.Cells.Rows.Count; r++)
            {
                StringBuilder sb = new StringBuilder();
                if (saveRH)
                    this.SaveRow(sb, this.RowHeaders, r, options, parms);
                this.SaveRow(sb, this.Cells, r, options, parms);
                if (sb.Length > 0) sw.WriteLine(sb.ToString());
            }

            // column footers
            if (saveF)
            {
                for (int r = 0; r < ColumnFooters.Rows.Count; r++)
                {
                    StringBuilder sb = new StringBuilder();
                    if (saveRH)
                        this.SaveRow(sb, this.BottomLeftCells, r, options, parms);
                    this.SaveRow(sb, this.ColumnFooters, r, options, parms);
                    if (sb.Length > 0) sw.WriteLine(sb.ToString());
                }
            }

            sw.Flush();
        }

        private void SaveRow(StringBuilder sb, GridPanel p, int row,
            SaveOptions options, string[] parms)
        {
            var vrows = ((options & SaveOptions.VisibleRows) != 0);
            if (vrows && p.Rows[row].ActualHeight == 0)
            {
                return;
            }
            var c = 0;
            var formatted = ((options & SaveOptions.Formatted) != 0);
            var vcols = ((options & SaveOptions.VisibleColumns) != 0);
            for (var col = 0; col < p.Columns.Count; col++)
            {
                if (vcols && p.Columns[col].ActualWidth == 0)
                {
                    continue;
                }
                if (sb.Length > 0 || c > 0) sb.Append(parms[0]);
                var s = this.GetCellText(p, row, col, formatted, vcols);
                s = s.Replace(parms[1], parms[2]);
                sb.AppendFormat(parms[3], s);
                c++;
            }
            if (c > 0 && sb.Length == 0)
            {
                sb.Append(' ');
            }
        }

        private string GetCellText(GridPanel p, int row, int col, bool formatted, bool visCols)
        {
            var val = p[row, col];
            if (val == null && p.Rows[row] is GroupRow && p.CellType == CellType.Cell)
            {
                if ((!visCols && col == 0)
                    || (visCols && col == p.Columns.FirstVisibleIndex))
                {
                    var gr = p.Rows[row] as GroupRow;
                    val = (string)GetGroupHeaderConverter().Convert(null, typeof(string),
                        gr, p.Grid.GetCultureInfo());
                    return val != null ? val.ToString() : string.Empty;
                }
            }

            if (val == null && p.CellType == CellType.ColumnHeader && row == 0)
            {
                val = this.GetColumnHeader(col);
            }

            if (formatted)
            {
                if (p.CellType == CellType.Cell ||
                    p.CellType == CellType.ColumnFooter)
                {
                    var r = p.Rows[row];
                    var c = p.Columns[col];
                    val = r.GetDataFormatted(c);
                }
            }

            return val != null ? val.ToString() : string.Empty;
        }

        // gets the text for a column header, or the bound propery name if there is no header
        private string GetColumnHeader(int c)
        {
            var col = Columns[c];

            string header = col.Header;
            return !string.IsNullOrEmpty(header)
                ? header
                : col.BoundPropertyName;
        }
    }
}
