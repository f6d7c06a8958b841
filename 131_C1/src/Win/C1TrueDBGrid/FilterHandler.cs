/*
 * Implements per-column filtering for the grid. GridFilterHandler gates access to column filters,
 * opens the filter editor form on a cell click, and turns the columns' active filters into an XML
 * string and back. ValueFilter keeps a set of allowed values, and ValueFilterEditor is the
 * checked-list UI that builds that set from the column's unique values. ValueSet is the map of
 * values to check states that both of them share. A definition written by GetFilterDefinition is
 * read back by SetFilterDefinition, which first clears every column's filter and then matches
 * columns by name or, failing that, by index.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel.Design;
using System.ComponentModel;
using System.Reflection;
using System.Globalization;
using System.Collections;

namespace C1.Win.C1TrueDBGrid
{
    internal class GridFilterHandler
    {
        internal IGridBase _view;
        bool _allowFiltering;
        bool _ignoreDiacritics;

        internal GridFilterHandler(IGridBase view)
        {
            _view = view;
            _allowFiltering = true;
        }

        //------------------------------------------------------
        #region ** propeties

        internal bool AllowFiltering       
        {
            get { return _allowFiltering;  }
            set
            {
                // Filters are re-applied only on a real change, so assigning the current value
                // does not trigger a refilter.
                if (value != _allowFiltering)
                {
                    _allowFiltering = value;
                    _view.ApplyFilters();
                }
            }
        }

        internal bool IgnoreDiacritics
        {
            get { return _ignoreDiacritics; }
            set
            {
                if (value != _ignoreDiacritics)
                {
                    _ignoreDiacritics = value;
                    _view.ApplyFilters();
                }
            }
        }



        #endregion

        #region ** ui methods

        /// <summary>
        /// Returns null when filtering is switched off or the index falls in the leading fixed
        /// columns. For example, with FixedCols = 1, index 0 never gets a filter. Callers treat
        /// null as meaning no filter UI for that column.
        /// </summary>
        internal IC1ColumnFilter GetColumnFilter(int colIndex)
        {
            if (_allowFiltering && colIndex >= _view.FixedCols)
            {
                return _view.ColByIndex(colIndex).Filter;
            }
            return null;
        }

        internal void HandleClick(int row, int column)
        {
            IC1ColumnFilter filter = GetColumnFilter(column);
            if (filter != null)
            {
                // The cell rectangle is converted to screen coordinates so the editor form can be
                // placed at the clicked cell.
                Rectangle r = _view.GetCellRectDisplay(row, column);
                r = _view.RectangleToScreen(r);
                FilterEditorForm form = new FilterEditorForm();
                form.Show(_view, column, r, filter);
            }
        }
        #endregion

        /// <summary>
        /// When the column has a data map, filtering works on display values, so the type of the
        /// first map entry's DisplayValue replaces DataType. With an empty map, DataType is kept.
        /// </summary>
        internal static Type GetColumnDataType(IColumn col)
        {
            Type type = col.DataType;
            ValueItems dataMap = col.DataMap;
            if (dataMap != null)
            {
                foreach (object o in dataMap.Values)
                {
                    type = ((ValueItem)o).DisplayValue.GetType();
                    break;
                }
            }
            return type;
        }


        #region ** filter definition serialization

        /// <summary>
        /// Writes a fragment of the form ColumnFilters &gt; ColumnFilter(ColumnIndex, ColumnName,
        /// AllowFiltering) &gt; ConditionFilter(AndConditions) &gt; Condition, plus ValueFilter
        /// &gt; ShowValues &gt; Value. Columns without a recognized active filter are skipped.
        /// </summary>
        internal string GetFilterDefinition()
        {
            StringBuilder sb = new StringBuilder();
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Encoding = Encoding.UTF8;
            // Entitize writes newline characters inside attribute values as character references,
            // so they survive being read back. Omitting the declaration gives a bare fragment.
            settings.NewLineHandling = NewLineHandling.Entitize;
            settings.OmitXmlDeclaration = true;
            using (XmlWriter xw = XmlWriter.Create(sb, settings))
            {
                xw.WriteStartElement("ColumnFilters");
                for (int i = 0; i < _view.ColCount; i++)
                {
                    IColumn col = _view.ColByIndex(i);
                    ColumnFilter cf = col.ActiveFilter as ColumnFilter;
                    // A column may hold a bare ConditionFilter or ValueFilter instead of a
                    // combined ColumnFilter. Such a filter is wrapped in a new ColumnFilter so
                    // that both kinds serialize through the same path.
                    if (cf == null)
                    {
                        ConditionFilter ccf = col.ActiveFilter as ConditionFilter;
                        if (ccf != null)
                        {
                            cf = new ColumnFilter();
                            cf.ConditionFilter = ccf;
                        }
                        ValueFilter vcf = col.ActiveFilter as ValueFilter;
                        if (vcf != null)
                        {
                            cf = new ColumnFilter();
                            cf.ValueFilter = vcf;
                        }
                    }
                    if (cf != null)
                    {
                        xw.WriteStartElement("ColumnFilter");
                        // The index is stored relative to the first non-fixed column. For example,
                        // column 3 with FixedCols = 1 is written as 2, and GetColumn adds
                        // FixedCols back.
                        int colId = col.Index - _view.FixedCols;
                        xw.WriteAttributeString("ColumnIndex", colId.ToString());
                        if (!string.IsNullOrEmpty(col.Name))
                        {
                            xw.WriteAttributeString("ColumnName", col.Name);
                        }
                        // The attribute is written only when it is not Default; the reader resets
                        // a missing value to Default.
                        if (col.AllowFiltering != C1.Win.C1TrueDBGrid.AllowFiltering.Default)
                        {
                            xw.WriteAttributeString("AllowFiltering", col.AllowFiltering.ToString());
                        }
                        ConditionFilter c1 = cf.ConditionFilter;
                        // Inactive parts are left out, so a ColumnFilter element can be empty when
                        // neither part is active.
                        if (c1 != null && c1.IsActive)
                        {
                            xw.WriteStartElement("ConditionFilter");
                            xw.WriteAttributeString("AndConditions", c1.AndConditions.ToString());
                            // WriteCondition skips inactive conditions, so zero, one or two
                            // Condition children may follow. The reader fills Condition1 first, so
                            // a lone active Condition2 is read back into Condition1.
                            WriteCondition(xw, c1.Condition1);
                            WriteCondition(xw, c1.Condition2);
                            xw.WriteEndElement(); // ConditionFilter
                        }
                        ValueFilter vf = cf.ValueFilter;
                        if (vf != null && vf.IsActive)
                        {
                            xw.WriteStartElement("ValueFilter");
                            xw.WriteStartElement("ShowValues");
                            foreach (object val in vf.ShowValues)
                            {
                                xw.WriteStartElement("Value");
                                xw.WriteAttributeString("Value", EncodeValue(val));
                                xw.WriteEndElement();
                            }
                            xw.WriteEndElement();
                            xw.WriteEndElement(); // ValueFilter
                        }

                        xw.WriteEndElement(); // ColumnFilter
                    }
                }
                xw.WriteEndElement();   // ColumnFilters
            }
            return sb.ToString();
        }
        private static void WriteCondition(XmlWriter xw, Condition c)
        {
            if (c.IsActive)
            {
                xw.WriteStartElement("Condition");
                xw.WriteAttributeString("Operator", c.Operator.ToString());
                xw.WriteAttributeString("Parameter", EncodeValue(c.Parameter));
                xw.WriteAttributeString("ParameterText", c.ParameterText);
                xw.WriteEndElement();
            }
        }

        /// <summary>
        /// Formats values culture-invariantly so that a definition written under one culture parses
        /// under another; for example, 1234.5 is written as "1234.5", not "1234,5". A null becomes
        /// an empty string.
        /// </summary>
        private static string EncodeValue(object value)
        {
            if (value == null)
            {
                return string.Empty;
            }
            if (value is IFormattable)
            {
                return ((IFormattable)value).ToString(null, CultureInfo.InvariantCulture);
            }
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Replaces all column filters. Every column's Filter is cleared first, so any column not
        /// named in the definition ends up unfiltered.
        /// </summary>
        internal void SetFilterDefinition(string filterDef)
        {
            // clear all filters
            for (int i = 0; i < _view.ColCount; i++)
            {
                _view.ColByIndex(i).Filter = null;
            }
            // read filter definition
            XmlReader xr = System.Xml.XmlReader.Create(new StringReader(filterDef));
            while (xr.Read())
            {
                if (xr.NodeType == XmlNodeType.Element && xr.Name == "ColumnFilter")
                {
                    // The nested parsers receive a subtree reader, so they cannot read past this
                    // ColumnFilter's end tag. GetColumn and GetAttribute read this element's
                    // attributes.
                    XmlReader subTree = xr.ReadSubtree();
                    IColumn col = GetColumn(xr);
                    // Elements whose column resolves to null are skipped.
                    if (col != null)
                    {
                        //try to read AllowFiltering
                        col.AllowFiltering = C1.Win.C1TrueDBGrid.AllowFiltering.Default;
                        // Parsing is case-insensitive. An unrecognized value is ignored by the
                        // empty catch, which leaves Default in place.
                        string afiltering = xr.GetAttribute("AllowFiltering");
                        if(afiltering != null)
                        {
                            try
                            {
                                col.AllowFiltering = (AllowFiltering)Enum.Parse(typeof(AllowFiltering), afiltering, true);
                            }
                            catch { }//ignore
                        }

                        // Values are decoded against the column's DataType.
                        ColumnFilter cf = GetFilter(subTree, col.DataType);
                        // Only an active result is installed; otherwise the column stays cleared.
                        // The AllowFiltering mode selects the part to install: ByValue installs
                        // only the value list, ByCondition only the conditions, and any other mode
                        // the combined filter.
                        if (cf.IsActive)
                        {
                            switch (col.AllowFiltering)
                            {
                                case C1.Win.C1TrueDBGrid.AllowFiltering.ByValue:
                                    col.Filter = cf.ValueFilter;
                                    break;
                                case C1.Win.C1TrueDBGrid.AllowFiltering.ByCondition:
                                    col.Filter = cf.ConditionFilter;
                                    break;
                                default:
                                    col.Filter = cf;
                                    break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Prefers a non-empty ColumnName over ColumnIndex. A parsed index that is out of range
        /// returns null; for example, 7 with FixedCols = 1 and ColCount = 5 becomes 8. An element
        /// with no usable name and no parsable index throws.
        /// </summary>
        private IColumn GetColumn(XmlReader xr)
        {
            if (xr.MoveToAttribute("ColumnName") && xr.ReadAttributeValue())
            {
                string colName = xr.Value;
                if (!string.IsNullOrEmpty(colName))
                {
                    return _view.ColByName(colName);
                }
            }
            if (xr.MoveToAttribute("ColumnIndex") && xr.ReadAttributeValue())
            {
                int index = -1;
                if (int.TryParse(xr.Value, out index))
                {
                    index += _view.FixedCols;
                    if (index > -1 && index < _view.ColCount)
                    {
                        return _view.ColByIndex(index);
                    }
                    return null;
                }
            }
            throw new Exception("missing column id in filter definition");
        }

        /// <summary>
        /// Builds a fresh ColumnFilter and fills its ConditionFilter and ValueFilter parts in place
        /// from the matching child elements.
        /// </summary>
        private static ColumnFilter GetFilter(XmlReader xr, Type dataType)
        {
            ColumnFilter cf = new ColumnFilter();
            while (xr.Read())
            {
                if (xr.NodeType == XmlNodeType.Element)
                {
                    if (xr.Name == "ConditionFilter")
                    {
                        GetConditionFilter(xr.ReadSubtree(), cf.ConditionFilter, dataType);
                    }
                    if (xr.Name == "ValueFilter")
                    {
                        GetValueFilter(xr.ReadSubtree(), cf.ValueFilter, dataType);
                    }
                }
            }
            return cf;
        }

        /// <summary>
        /// The first Condition element fills Condition1 and the second fills Condition2. Reading
        /// stops after the second, so any further Condition elements are ignored. AndConditions
        /// keeps its current value when the attribute is missing or is not a bool.
        /// </summary>
        private static void GetConditionFilter(XmlReader xr, ConditionFilter cf, Type dataType)
        {
            Condition c = cf.Condition1;
            while (xr.Read())
            {
                if (xr.NodeType == XmlNodeType.Element && xr.Name == "ConditionFilter")
                {
                    if (xr.MoveToAttribute("AndConditions") && xr.ReadAttributeValue())
                    {
                        bool value = true;
                        if (bool.TryParse(xr.Value, out value))
                        {
                            cf.AndConditions = value;
                        }
                    }
                }
                if (xr.NodeType == XmlNodeType.Element && xr.Name == "Condition")
                {
                    if (xr.MoveToAttribute("Operator") && xr.ReadAttributeValue())
                    {
                        // An operator name that cannot be parsed falls back to None through the
                        // empty catch.
                        ConditionOperator co = ConditionOperator.None;
                        try
                        {
                            co = (ConditionOperator)Enum.Parse(typeof(ConditionOperator), xr.Value, true);
                        }
                        catch 
                        {
                        }
                        c.Operator = co;
                    }
                    if (xr.MoveToAttribute("Parameter") && xr.ReadAttributeValue())
                    {
                        c.Parameter = DecodeValue(xr.Value, dataType);
                    }
                    if (xr.MoveToAttribute("ParameterText") && xr.ReadAttributeValue())
                    {
                        c.ParameterText = xr.Value;
                    }
                    // After Condition1 is filled the target switches to Condition2; after
                    // Condition2 is filled the loop ends.
                    if (c != cf.Condition1)
                    {
                        break;
                    }
                    c = cf.Condition2;
                }
            }
        }
        /// <summary>
        /// Gathers every Value attribute in document order and replaces ShowValues. A ValueFilter
        /// with no Value children yields an empty array, which still makes the filter active and
        /// lets no value pass.
        /// </summary>
        private static void GetValueFilter(XmlReader xr, ValueFilter cf, Type dataType)
        {
            List<object> values = new List<object>();
            while (xr.Read())
            {
                if (xr.NodeType == XmlNodeType.Element && xr.Name == "Value")
                {
                    if (xr.MoveToAttribute("Value") && xr.ReadAttributeValue())
                    {
                        values.Add(DecodeValue(xr.Value, dataType));
                    }
                }
            }
            cf.ShowValues = values.ToArray();
        }
        /// <summary>
        /// Reverses EncodeValue. With no type, object or string, the text is returned as is. For
        /// Nullable&lt;T&gt;, empty text gives null; otherwise decoding continues with T. Enums
        /// parse case-insensitively. Double is read invariantly and allows thousands separators.
        /// Empty text for DateTime gives null. TimeSpan is read as a time of day through
        /// DateTime.TryParse. Other types go through Convert.ChangeType invariantly, and the text
        /// itself is returned when it is empty or when conversion throws. For example, "12.5" for
        /// decimal yields 12.5m.
        /// </summary>
        private static object DecodeValue(string text, Type type)
        {
            if (type == null || type == typeof(object) || type == typeof(string))
            {
                return text;
            }
            if (type != null && type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Nullable<>))
            {
                if (string.IsNullOrEmpty(text)) return null;
                type = Nullable.GetUnderlyingType(type);
            }
            if (type.IsEnum)
            {
                return Enum.Parse(type, text, true);
            }
            double dValue;
            if (type == typeof(double))
            {
                dValue = double.NaN;
                double.TryParse(text, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dValue);
                return dValue;
            }
            if (type == typeof(DateTime) && string.IsNullOrEmpty(text))
            {
                return null;
            }
            DateTime dtValue;
            if (type == typeof(TimeSpan) &&
                DateTime.TryParse(text, out dtValue))
            {
                return dtValue.TimeOfDay;
            }
            if(string.IsNullOrEmpty(text))
            {
                return text;
            }
            try
            {                
                return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
            }
            catch
            {
                return text;
            }
        }

        #endregion
    }

    /// <summary>
    /// Passes only values contained in its set. A null set means the filter is inactive and Apply
    /// passes everything.
    /// </summary>
    internal class ValueFilter : IC1ColumnFilter
    {
        ValueSet _showValues;

        /// <summary>
        /// The getter returns a new array in set order. The setter rebuilds the set with every
        /// value checked and collapses duplicates; assigning null deactivates the filter.
        /// </summary>
        public object[] ShowValues
        {
            get
            {
                if (_showValues != null)
                {
                    List<object> list = new List<object>();
                    foreach (object o in _showValues)
                    {
                        list.Add(o);
                    }
                    return list.ToArray();
                }
                return null;

            }
            set
            {
                _showValues = null;
                if (value != null)
                {
                    _showValues = new ValueSet();
                    foreach (object o in value)
                    {
                        _showValues.Add(o);
                    }
                }
            }
        }

        public bool IsActive
        {
            get
            {
                return _showValues != null;
            }
        }
        public void Reset()
        {
            _showValues = null;
        }

        /// <summary>
        /// A null cell value matches a stored null, because ValueSet stores null as DBNull.Value.
        /// </summary>
        public bool Apply(object value)
        {
            return _showValues == null || _showValues.Contains(value);
        }
        public IC1ColumnFilterEditor GetEditor()
        {
            return new ValueFilterEditor();
        }

        /// <summary>
        /// Appends only checked entries. Values set through ShowValues are added checked.
        /// </summary>
        public void GetValues(List<object> list)
        {
            if (_showValues != null)
            {
                _showValues.CopyCheckedToList(list);
            }
        }

        public bool ValuesFilterActive
        {
            get
            {
                return this.IsActive;
            }
        }

        /// <summary>
        /// This filter never contributes a condition, and GetCondition returns an empty string to
        /// match.
        /// </summary>
        public bool ConditionFilterActive
        {
            get
            {
                return false;
            }
        }

        public string GetCondition(string fieldName, Type dataType)
        {
            return "";
        }
    }

    /// <summary>
    /// Checked-list editor for a ValueFilter. A one-item "(Select All)" list is docked above a list
    /// of the column's distinct values, each shown in its formatted form. ApplyChanges maps the
    /// checked display strings back to raw values.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true), SmartAssembly.Attributes.DoNotObfuscateType]
    internal class ValueFilterEditor : UserControl, IC1ColumnFilterEditor
    {
        ValueFilter _filter;
        ValueSet _uniqueValues;
        Type _type;
        string _format;
        /// <summary>
        /// Set while the lists are changed in code, so that each ItemCheck handler ignores changes
        /// made by the other and they do not recurse.
        /// </summary>
        bool _updating;

        /// <summary>
        /// Display text for null and DBNull values. It is obtained from the grid, which is given a
        /// predicate reporting whether a candidate string is already one of the unique values.
        /// </summary>
        string _nullString;

        public ValueFilterEditor()
        {
            InitializeComponent();
        }

        #region ** IC1ColumnFilterEditor interface
        void IC1ColumnFilterEditor.Initialize(IGridBase grid, int columnIndex, IC1ColumnFilter filter)
        {
            CultureInfo ci = grid.GetCulture();
            C1.Win.Localization.StringsManager.LocalizeControl(typeof(Localization.Strings), this,
                    "ValueFilterEditor", ci);
            Localization.Strings.SetItemsFromString(_lbSelectAll, Localization.Strings.ValueFilterEditor.Item("_lbSelectAll.Items", ci));
            IColumn col = grid.ColByIndex(columnIndex);
            _type = GridFilterHandler.GetColumnDataType(col);
            _format = col.Format;
            _filter = filter as ValueFilter;

            // The unique values must be loaded before SetNullString, because the predicate passed
            // to it reads _uniqueValues.
            _uniqueValues = GetUniqueValues(grid, columnIndex);

            _nullString = grid.SetNullString(
                delegate(string x) { return _uniqueValues.Contains(x); });

            // Values that format to the same text merge into one list item, which takes the check
            // state of the last such value.
            Dictionary<string, bool> listValues = GetListBoxValues();

            // Suppresses the per-item Select All update while filling the list; the state is
            // computed once afterwards.
            _updating = true;

            _lbValues.BeginUpdate();
            _lbValues.Items.Clear();
            foreach (string s in listValues.Keys)
            {
                bool chk = listValues[s];
                _lbValues.AddItem(s, chk);
            }
            _lbValues.EndUpdate();

            _updating = false;

            UpdateSelectAllCheckState();
            _lbSelectAll.BackColorChanged += new EventHandler(_lbSelectAll_BackColorChanged);
        }

        /// <summary>
        /// Runs only once: it unsubscribes before setting BackColor, so the assignment does not
        /// re-enter this handler. Each channel is darkened to 90%; for example, 240 becomes 216.
        /// </summary>
        void _lbSelectAll_BackColorChanged(object sender, EventArgs e)
        {
            _lbSelectAll.BackColorChanged -= _lbSelectAll_BackColorChanged;
            _lbSelectAll.BackColor = Color.FromArgb(_lbSelectAll.BackColor.A, 
                (int)(_lbSelectAll.BackColor.R * 0.9),
                (int)(_lbSelectAll.BackColor.G * 0.9),
                (int)(_lbSelectAll.BackColor.B * 0.9));
        }

        /// <summary>
        /// When every item is checked, the filter is cleared (ShowValues null) instead of listing
        /// all the values. Otherwise each raw unique value whose formatted text is checked is kept,
        /// so values that share a display string are included together.
        /// </summary>
        void IC1ColumnFilterEditor.ApplyChanges()
        {
            if (AreAllItemsChecked(true))
            {
                _filter.ShowValues = null;
                return;
            }
            List<object> list = new List<object>();
            foreach (object o in _uniqueValues)
            {
                string formattedValue = GetFormattedValue(o);
                if (_lbValues.IsItemChecked(formattedValue))
                {
                    list.Add(o);
                }
            }
            _filter.ShowValues = list.ToArray();
        }

        bool IC1ColumnFilterEditor.KeepFormOpen
        {
            get { return false; }
        }
        #endregion

        protected override void OnLayout(LayoutEventArgs e)
        {
            // Keeps the Select All list exactly one item tall.
            _lbSelectAll.Height = _lbSelectAll.ItemHeight;
            base.OnLayout(e);
        }
        
        void _lbValues_ItemCheck(object sender, C1ItemCheckEventArgs e)
        {
            if (!_updating)
            {
                UpdateSelectAllCheckState();
            }
        }


        /// <summary>
        /// Utility function to handle Select All checkbox check.
        /// </summary>
        void _lbSelectAll_ItemCheck(object sender, C1ItemCheckEventArgs e)
        {
            if (!_updating)
            {
                // Any new state other than Checked is treated as Unchecked.
                CheckState value = (e.NewValue == CheckState.Checked) ? CheckState.Checked : CheckState.Unchecked;
                // While this flag is set, _lbValues_ItemCheck does not recompute Select All for
                // each item as it changes.
                _updating = true;
                _lbValues.BeginUpdate();
                for (int i = 0; i < _lbValues.Items.Count; i++)
                {
                    _lbValues.SetItemCheckState(i, value);
                }
                _lbValues.EndUpdate();
                _updating = false;
            }
        }

        /// <summary>
        /// Shared by both lists, so leaving either one clears its selection highlight.
        /// </summary>
        void _lbSelectAll_Leave(object sender, EventArgs e)
        {
            ((ListBox)sender).SelectedIndex = -1;
        }

        /// <summary>
        /// When the column has a format, IFormattable values use it under the current culture; for
        /// example, "N2" turns 1234.5 into "1,234.50" in en-US. Null and DBNull show as
        /// _nullString, and other values use ToString.
        /// </summary>
        string GetFormattedValue(object value)
        {
            if (!string.IsNullOrEmpty(_format))
            {
                IFormattable fValue = value as IFormattable;
                if (fValue != null)
                {
                    return fValue.ToString(_format, CultureInfo.CurrentCulture);
                }
            }
            if (value == null || value == DBNull.Value)
            {
                return _nullString;
            }
            return value.ToString();
        }
        void UpdateSelectAllCheckState()
        {
            _updating = true;
            // The result is Checked when all items are checked, Unchecked when none are, and
            // Indeterminate otherwise. An empty list passes the first test and shows Checked.
            CheckState selectAllState = AreAllItemsChecked(true)  ? CheckState.Checked
                : AreAllItemsChecked(false) ? CheckState.Unchecked : CheckState.Indeterminate;
            _lbSelectAll.SetItemCheckState(0, selectAllState);
            _updating = false;
        }
        Dictionary<string, bool> GetListBoxValues()
        {
            Dictionary<string, bool> result = new Dictionary<string, bool>();
            foreach (object o in _uniqueValues)
            {
                string formattedValue = GetFormattedValue(o);
                result[formattedValue] = _uniqueValues.IsChecked(o);
            }
            return result;
        }

        ValueSet GetUniqueValues(IGridBase grid, int columnIndex)
        {
            return grid.GetUniqueValues(columnIndex);
        }

        /// <summary>
        /// True when every item's checked state equals check, and vacuously true for an empty list.
        /// </summary>
        bool AreAllItemsChecked(bool check)
        {
            for(int i=0; i < _lbValues.Items.Count; i++)
            {
                if (_lbValues.GetItemChecked(i) != check)
                {
                    return false;
                }
            }
            return true;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region --- Designer Code ---

        private System.ComponentModel.IContainer components;
        private C1ListBox _lbValues;
        private C1ListBox _lbSelectAll;

        private void InitializeComponent()
        {
            this._lbValues = new C1ListBox();
            this._lbSelectAll = new C1ListBox();
            this.SuspendLayout();
            // 
            // _lbValues
            // 
            this._lbValues.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this._lbValues.Dock = System.Windows.Forms.DockStyle.Fill;
            this._lbValues.IntegralHeight = false;
            this._lbValues.ItemHeight = 22;
            this._lbValues.Location = new System.Drawing.Point(0, 22);
            this._lbValues.Margin = new System.Windows.Forms.Padding(4);
            this._lbValues.Name = "_lbValues";
            this._lbValues.ShowCheckBoxes = true;
            this._lbValues.Size = new System.Drawing.Size(392, 161);
            this._lbValues.TabIndex = 0;
            this._lbValues.ItemCheck += new C1.Win.C1TrueDBGrid.C1ItemCheckEventHandler(this._lbValues_ItemCheck);
            this._lbValues.Leave += new System.EventHandler(this._lbSelectAll_Leave);
            // 
            // _lbSelectAll
            // 
            this._lbSelectAll.BackColor = System.Drawing.SystemColors.Control;
            this._lbSelectAll.BoldCheckedItems = false;
            this._lbSelectAll.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this._lbSelectAll.Dock = System.Windows.Forms.DockStyle.Top;
            this._lbSelectAll.IntegralHeight = false;
            this._lbSelectAll.ItemHeight = 22;
            this._lbSelectAll.Items.AddRange(new object[] {
            "(Select All)"});
            this._lbSelectAll.Location = new System.Drawing.Point(0, 0);
            this._lbSelectAll.Margin = new System.Windows.Forms.Padding(4);
            this._lbSelectAll.Name = "_lbSelectAll";
            this._lbSelectAll.ShowCheckBoxes = true;
            this._lbSelectAll.Size = new System.Drawing.Size(392, 22);
            this._lbSelectAll.TabIndex = 1;
            this._lbSelectAll.TabStop = false;
            this._lbSelectAll.ItemCheck += new C1.Win.C1TrueDBGrid.C1ItemCheckEventHandler(this._lbSelectAll_ItemCheck);
            this._lbSelectAll.Leave += new System.EventHandler(this._lbSelectAll_Leave);
            // 
            // ValueFilterEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(120F, 120F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this._lbValues);
            this.Controls.Add(this._lbSelectAll);
            this.Name = "ValueFilterEditor";
            this.Size = new System.Drawing.Size(420, 183);
            this.ResumeLayout(false);

        }
        #endregion
    }

    /// <summary>
    /// Represents an ordered set of unique values mapped to a boolean check state.
    /// </summary>
    internal class ValueSet : IEnumerable<object>, IComparer<object>
    {
        /// <summary>
        /// Maps each value to its check state, with null stored as DBNull.Value. Enumeration walks
        /// _d.Keys, and the Sort methods reorder the set by clearing it and re-adding the values in
        /// sorted order.
        /// </summary>
        Dictionary<object, bool> _d;

        public ValueSet()
        {
            _d = new Dictionary<object, bool>();
        }

        /// <summary>
        /// Lets the caller define key equality, for example case-insensitive strings.
        /// </summary>
        public ValueSet(IEqualityComparer<object> comparer)
        {
            _d = new Dictionary<object, bool>(comparer);
        }
        /// <summary>
        /// Null is stored as DBNull.Value because Dictionary keys cannot be null. Adding an
        /// existing value only overwrites its check state.
        /// </summary>
        public void Add(object value, bool chk = true)
        {
            if (value == null)
            {
                value = DBNull.Value;
            }
            _d[value] = chk;
        }

        public bool Contains(object value)
        {
            if (value == null)
            {
                value = DBNull.Value;
            }
            return _d.ContainsKey(value);
        }
        public void RemoveNotChecked()
        {
            // Keys are collected first, because removing entries while enumerating Keys would
            // throw.
            List<object> remove = new List<object>();
            foreach (object key in _d.Keys)
            {
                if (!_d[key]) 
                {
                    remove.Add(key);
                }                
            }
            foreach (object key in remove)
            {
                _d.Remove(key);
            }
        }

        public bool IsChecked(object value)
        {
            if (value == null)
            {
                value = DBNull.Value;
            }
            return _d.ContainsKey(value) && _d[value];
        }

        public void Clear()
        {
            _d.Clear();
        }

        public int Count
        {
            get { return _d.Count; }
        }

        /// <summary>
        /// Null and DBNull sort first. Other values are converted to originType before comparing;
        /// for example, "10" and "9" with int order as 9, 10. Check states are carried over, and an
        /// exception from conversion or comparison is swallowed before the set is rebuilt from the
        /// list as it stands.
        /// </summary>
        public void Sort(Type originType)
        {
            List<object> values = ToList();
            List<object> checkedValues = ToCheckedList();
            try
            {
                values.Sort(new Comparison<object>(
                    delegate(object t1, object t2)
                    {
                        if (t1 == null || t1 == DBNull.Value)
                        {
                            if (t2 != null && t2 != DBNull.Value)
                            {
                                return -1;
                            }
                            return 0;
                        }
                        if (t2 == null || t2 == DBNull.Value)
                        {
                           return 1;
                        }
                        IComparable c1 = (IComparable)Convert.ChangeType(t1, originType);
                        IComparable c2 = (IComparable)Convert.ChangeType(t2, originType);
                        return c1.CompareTo(c2);
                    }));
            }
            catch (Exception ex)
            { }
            Clear();
            foreach (object value in values)
            {
                Add(value, checkedValues.Contains(value));
            }
        }

        /// <summary>
        /// Uses this set's own Compare, so comparable values come before non-comparable ones. Check
        /// states are preserved in the same way as in Sort(Type).
        /// </summary>
        public void Sort()
        {
            List<object> values = ToList();
            List<object> checkedValues = ToCheckedList();
            try
            {
                values.Sort(this);
            }
            catch (Exception ex) { }
            Clear();
            foreach (object value in values)
            {
                Add(value, checkedValues.Contains(value));
            }
        }

        public List<object> ToList()
        {
            List<object> list = new List<object>();
            foreach (object o in this)
            {
                list.Add(o);
            }
            return list;
        }
        /// <summary>
        /// Returns the checked values in enumeration order.
        /// </summary>
        public List<object> ToCheckedList()
        {
            List<object> res = new List<object>();
            foreach (object o in this)
            {
                if (_d[o])
                {
                    res.Add(o);
                }
            }
            return res;
        }

        public void CopyCheckedToList(List<object> list)
        {
            foreach (object o in this)
            {
                if (_d[o])
                {
                    list.Add(o);
                }
            }
        }

        IEnumerator<object> IEnumerable<object>.GetEnumerator()
        {
            return _d.Keys.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _d.Keys.GetEnumerator();
        }

        /// <summary>
        /// Two non-comparable values count as equal. Comparing values of different types can throw;
        /// the Sort methods swallow this.
        /// </summary>
        int IComparer<object>.Compare(object x, object y)
        {
            IComparable c1 = x as IComparable;
            IComparable c2 = y as IComparable;
            if (c1 != null)
            {
                if (c2 != null)
                {
                    return c1.CompareTo(c2);
                }
                return -1;
            }
            if (c2 != null) 
            {
                return 1;
            }
            return 0;
        }
    }
}
