/*
 * Filters the rows of a BrateTra grid, either by installing a predicate on the grid's collection
 * view or, when that is switched off or not possible, by setting each row's Visible flag. Setting
 * Owner swaps the grid's cell factory for a FilterCellFactory and hooks LoadedRows. One
 * ColumnFilter per column is kept in a dictionary, created on demand by GetColumnFilter. Apply
 * passes a row or item only when every active filter accepts its value, then reselects a selected
 * new-row template and raises FilterApplied. For hierarchical items the predicate recurses into
 * child collections, and the active filters can be saved to and loaded from XML in the invariant
 * culture.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using System.Reflection;
using System.ComponentModel;
using System.Globalization;

namespace C1.Silverlight.FlexGrid
{    
    /// <summary>
    /// Encapsulates functionality to filter data displayed in a <see cref="BrateTra"/> control.
    /// </summary>
    public class BrateTraFilter
    {
        //======================================================================================
        //Fields:
        //======================================================================================
        BrateTra _flex;
        /// <summary>
        /// Cell factory the grid had before this filter was attached; it is put back when Owner
        /// moves away from that grid.
        /// </summary>
        ICellFactory _oldFactory;
        /// <summary>
        /// Created by the Owner setter; Editor and ShowFilterEditor go through it, so with no Owner
        /// ever set it is null and those members throw NullReferenceException.
        /// </summary>
        FilterCellFactory _filterFactory;
        /// <summary>
        /// An entry may exist and still be inactive; only active entries affect Apply, the
        /// predicate and saving.
        /// </summary>
        Dictionary<Column, ColumnFilter> _filters;
        /// <summary>
        /// Starts true, so the collection-view path is used whenever the grid's view can filter.
        /// </summary>
        bool _useCollectionView = true;
        /// <summary>
        /// Only stored and returned here; nothing else in this class reads it.
        /// </summary>
        string _nullValueString;

        //======================================================================================
        //Constructor:
        //======================================================================================
        /// <summary>
        /// Initializes a new instance of the <see cref="BrateTraFilter"/> class.
        /// </summary>
        public BrateTraFilter()
        {
            // Created here so that both constructors have the dictionary before the Owner setter
            // clears it.
            _filters = new Dictionary<Column, ColumnFilter>();
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="BrateTraFilter"/> class.
        /// </summary>
        /// <param name="flex">The <see cref="BrateTra"/> instance to filter.</param>
        public BrateTraFilter(BrateTra flex)
            : this()
        {
            this.Owner = flex;
        }

        //======================================================================================
        //API:
        //======================================================================================
        /// <summary>
        /// Gets or sets the <see cref="BrateTra"/> that is works on.
        /// </summary>
        public BrateTra Owner
        {
            get
            {
                return _flex;
            }
            set
            {
                // Assigning the grid that is already the owner does nothing.
                if (value != _flex)
                {
                    // The entries are keyed by the previous grid's columns, so they are dropped
                    // whenever the owner changes.
                    _filters.Clear();
                    if (_flex != null)
                    {
                        _flex.CellFactory = _oldFactory;
                        _flex.LoadedRows -= new EventHandler(_flex_LoadedRows);
                        _flex.Invalidate();
                        // Runs while _flex is still the old grid and the dictionary is empty, so
                        // every row or item of the old grid passes again.
                        Apply();
                    }
                    _flex = value;
                    if (_flex != null)
                    {
                        // Saved before replacing it, so detaching can restore it.
                        _oldFactory = _flex.GetCellFactory();
                        _filterFactory = new FilterCellFactory(this, _flex);
                        _flex.CellFactory = _filterFactory;
                        _flex.LoadedRows += new EventHandler(_flex_LoadedRows);
                        // Applies the empty filter set to the new grid at once, which also
                        // installs the predicate when the collection-view path is in use.
                        Apply();
                    }
                }
            }
        }
        /// <summary>
        /// Gets or sets <see cref="ColumnFilterEditor"/> the will be shown when user clicks filter button.
        /// By default filter editor is UI filter editor, that provides ability for user to 
        /// select filter options from grid.
        /// </summary>
        public ColumnFilterEditor Editor
        {
            get
            {
                // Reads the editor through the filter cell factory, so it needs an Owner.
                return _filterFactory.Editor;
            }
            set
            {
                _filterFactory.Editor = value;
            }
        }
        /// <summary>
        /// Applies the filters to the grid.
        /// </summary>
        public void Apply()
        {
            // Selection is read before filtering because hiding rows can move the new-row template
            // to another index. When the selection is invalid or past the last row, newRowTemplate
            // stays null and no reselection happens.
            CellRange sel = _flex.Selection;
            Row newRowTemplate = sel.IsValid && sel.Row < _flex.Rows.Count
                ? _flex.Rows[sel.Row]
                : null;
            // Two paths: the view's Filter predicate, or the Visible flag on each row.
            if (UseCollectionViewFilter())
            {
                ICollectionView cv = _flex.CollectionView;
                // assure pending changes are committed before we set up the filter
                IEditableCollectionView p = cv as IEditableCollectionView;
                // Only one pending transaction is committed: a pending add takes priority over a
                // pending edit.
                if (p != null)
                {
                    if (p.IsAddingNew)
                    {
                        p.CommitNew();
                    }
                    else if (p.IsEditingItem)
                    {
                        p.CommitEdit();
                    }
                }

                // Assigning the predicate makes the view evaluate it; when it is already
                // installed, the delegate is unchanged though the filter settings may not be, so
                // Refresh is needed to re-run it. Delegates from the same method and instance
                // compare equal here.
                if (cv.Filter != CollectionViewFilterPredicate)
                {
                    cv.Filter = CollectionViewFilterPredicate;
                }
                else
                {
                    cv.Refresh();
                }
            }
            else
            {
                // Visibility changes are batched so notifications are not raised for every row.
                using (_flex.Rows.DeferNotifications())
                {
                    foreach (Row row in _flex.Rows)
                    {
                        // Group rows with Level above -1 keep their current visibility; a group
                        // row at level -1 is tested like a data row.
                        if (row is GroupRow)
                        {
                            var gr = row as GroupRow;
                            if (gr.Level > -1)
                                continue;
                        }

                        // Skip new rows template
                        if (row is NewRowTemplate)
                            continue;

                        // A row stays visible only when every active filter accepts its cell
                        // value; inactive filters are ignored. With two active filters where the
                        // first rejects, the second is never evaluated.
                        bool passAllFilters = true;
                        foreach (Column key in _filters.Keys)
                        {
                            ColumnFilter filter = _filters[key];
                            if (filter.IsActive)
                                if (!filter.Apply(row[key]))
                                {
                                    passAllFilters = false;
                                    break;
                                }

                        }
                        row.Visible = passAllFilters;
                    }
                }
            }

            // If the selected row was the new-row template, the selection is collapsed onto it
            // again at its index after filtering.
            if (newRowTemplate is NewRowTemplate)
            {
                sel.Row = sel.Row2 = newRowTemplate.Index;
                _flex.Select(sel, true);
            }

            // Raised after either path, including the empty-filter applies made by the Owner
            // setter.
            OnFilterApplied(EventArgs.Empty);
        }

        /// <summary>
        /// Occurs when filters are applied.  
        /// </summary>
        public event EventHandler FilterApplied;
        /// <summary>
        /// Raises the <see cref="FilterApplied"/> event.
        /// </summary>
        /// <param name="e">Contains the parameters for the event.</param>
        protected virtual void OnFilterApplied(EventArgs e)
        {
            // With no subscribers nothing happens.
            if (FilterApplied != null)
            {
                FilterApplied(this, e);
            }
        }

        /// <summary>
        /// Occurs when <see cref="ColumnFilterEditor"/> is opened.  
        /// </summary>
        public event EventHandler EditorOpened;
        /// <summary>
        /// Raises the <see cref="EditorOpened"/> event.
        /// </summary>
        /// <param name="e">Contains the parameters for the event.</param>
        protected internal virtual void OnEditorOpened(EventArgs e)
        {
            if (EditorOpened != null)
            {
                EditorOpened(this, e);
            }
        }

        /// <summary>
        /// Occurs when <see cref="ColumnFilterEditor"/> is closed.  
        /// </summary>
        public event EventHandler EditorClosed;
        /// <summary>
        /// Raises the <see cref="EditorClosed"/> event.
        /// </summary>
        /// <param name="e">Contains the parameters for the event.</param>
        protected internal virtual void OnEditorClosed(EventArgs e)
        {
            if (EditorClosed != null)
            {
                EditorClosed(this, e);
            }
        }

        /// <summary>
        /// Clears all the filters.
        /// </summary>
        public void Clear()
        {
            // Drops every ColumnFilter but does not call Apply, so rows or the view stay filtered
            // until the next Apply; only the column header cells are redrawn.
            _filters.Clear();
            _flex.ColumnHeaders.Invalidate();
        }

        /// <summary>
        /// Gets the <see cref="ColumnFilter"/> associated with the grid column.
        /// </summary>
        /// <param name="column">The column that we need to get filter for.</param>
        /// <returns>Column filter for specified column.</returns>
        public ColumnFilter GetColumnFilter(Column column)
        {
            // Created on demand, so repeated calls for a column return the same instance; creating
            // it does not re-run Apply.
            if (!_filters.ContainsKey(column))
            {
                _filters[column] = new ColumnFilter(this, column);
            }

            return _filters[column];
        }
        /// <summary>
        /// Gets or sets a values indicating whether filtering should be provided through <see cref="ICollectionView"/> filter.
        /// </summary>
        public bool UseCollectionView
        {
            get
            {
                return _useCollectionView;
            }
            set
            {
                // When no grid is attached the new value is only stored and takes effect at the
                // next Apply.
                if (value != _useCollectionView)
                {
                    _useCollectionView = value;
                    if (_flex != null)
                    {
                        // Switching to the view path first makes every row visible, because hidden
                        // rows would otherwise stay hidden by the row path.
                        if (value)
                        {
                            foreach (Row row in _flex.Rows)
                            {
                                row.Visible = true;
                            }
                        }
                        else if (_flex.CollectionView != null && _flex.CollectionView.Filter == CollectionViewFilterPredicate)
                        {
                            // Switching away removes the predicate only if it is this filter's
                            // own, leaving any other view filter in place.
                            _flex.CollectionView.Filter = null;
                        }
                        Apply();
                    }
                }
            }
        }

        /// <summary>
        /// Opens filter editor for specified column.
        /// </summary>
        /// <param name="col">
        /// A <see cref="Column"/> that represents the column which filter editor should be opened for.
        /// </param>
        public void ShowFilterEditor(Column col)
        {
            // The factory opens the editor; it needs an Owner as Editor does.
            _filterFactory.ShowFilterEditor(col);
        }

        /// <summary>
        /// Gets or sets text displayed in test filter for NULL value.
        /// </summary>
        public string NullValueString
        {
            get
            {
                return _nullValueString;
            }
            set
            {
                _nullValueString = value;
            }
        }

        //======================================================================================
        //Implementation:
        //======================================================================================
        internal void SetFilter(Column column, ColumnFilter filter)
        {
            // Replaces or adds the column's filter and, unlike GetColumnFilter, re-applies at
            // once.
            _filters[column] = filter;
            Apply();
        }

        void _flex_LoadedRows(object sender, EventArgs e)
        {
            // In view mode the predicate already screens items as rows are built, so only the
            // row-visibility mode is re-run after rows load.
            if (!UseCollectionViewFilter())
            {
                Apply();
            }
        }

        // Applies filter for every item to see it should be displayed or not for collection view
        bool CollectionViewFilterPredicate(object item)
        {
            // An empty dictionary, or one with only inactive filters or unbound columns, lets
            // every item through.
            foreach (Column key in _filters.Keys)
            {
                ColumnFilter filter = _filters[key];
                if (filter.IsActive && key.Binding != null)
                {
                    object value;
                    // When the first condition uses a text operator on a string column, the value
                    // is read as a string for the filter.
                    if (IsTextFilter(filter) && key.DataType == typeof(string))
                    {
                        value = key.Binding.Execute<string>(item);
                    }
                    else
                    {
                        value = key.Binding.Execute<object>(item);
                    }

                    if (this.Owner != null)
                    {
                        // If items have child items, check hierarchical item first.
                        PropertyInfo piChildItems = this.GetChildItems(item);
                        if (piChildItems != null)
                        {
                            // When the item has a child collection and its own value is null or
                            // passes, the children decide: an accepted child set moves on to the
                            // next column, otherwise the item is rejected. A non-null value that
                            // fails falls through to the check below and is rejected.
                            if (NullValue.IsNull(value) || filter.Apply(value))
                            {
                                if (this.TryToCheckFromHierarchicalChild(piChildItems, item, value))
                                {
                                    continue;
                                }
                                return false;
                            }
                        }
                    }
                    
                    if (!filter.Apply(value))
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        // Gets a collection property if item is hierarchical
        PropertyInfo GetChildItems(object item)
        {
            // Null when the grid has no ChildItemsPath or ItemType; otherwise a reflection lookup
            // by that name on the item's runtime type, which is also null if the type has no such
            // property.
            if (string.IsNullOrEmpty(this.Owner.ChildItemsPath) || this.Owner.ItemType == null)
            {
                return null;
            }
            return item.GetType().GetProperty(this.Owner.ChildItemsPath);
        }

        // Applies filter for child items of current item for hierarchical data
        bool TryToCheckFromHierarchicalChild(PropertyInfo piChildItems, object item, object value)
        {
            // A child property whose value is not an ICollectionView, including null, accepts the
            // parent at the final return.
            ICollectionView collection = piChildItems.GetValue(item, null) as ICollectionView;
            if (collection != null)
            {
                int visibleItemCount = 0;
                int itemCount = 0;
                // Each child goes through the same predicate, so deeper levels are checked
                // recursively.
                foreach (var childItem in collection)
                {
                    if (this.CollectionViewFilterPredicate(childItem))
                    {
                        visibleItemCount++;
                    }
                    itemCount++;
                }
                // When any child passes, the predicate is installed on, or refreshed in, the child
                // view so that it hides the children that fail; a parent whose own value is null
                // is accepted by that alone.
                if (visibleItemCount > 0)
                {
                    if (collection.Filter != this.CollectionViewFilterPredicate)
                    {
                        collection.Filter = this.CollectionViewFilterPredicate;
                    }
                    else
                    {
                        collection.Refresh();
                    }
                    if (NullValue.IsNull(value))
                    {
                        return true;
                    }
                }
                // Enumerating the view counts only children it currently shows; if it shows none
                // but the source collection has any item, the parent is rejected. An empty source
                // reaches the next check with 0 equal to 0 and is accepted.
                if (itemCount == 0)
                {
                    foreach (var childItem in collection.SourceCollection)
                    {
                        return false;
                    }
                }
                // Otherwise the parent is accepted only when every counted child passes: with 3
                // children of which 2 pass and a non-null parent value, 2 differs from 3 and the
                // result is false.
                if (visibleItemCount == itemCount)
                {
                    return true;
                }
                return false;
            }
            return true;
        }


        bool IsTextFilter(ColumnFilter filter)
        {
            // Only Condition1's operator is checked; Condition2 does not make a filter count as
            // text.
            if (filter.ConditionFilter.IsActive && IsTextOperator(filter.ConditionFilter.Condition1.Operator))
            {
                return true;
            }
            return false;
        }

        bool IsTextOperator(ConditionOperator conditionOperator)
        {
            // The four string-matching operators; every other operator makes IsTextFilter false.
            return conditionOperator == ConditionOperator.BeginsWith ||
                conditionOperator == ConditionOperator.Contains ||
                conditionOperator == ConditionOperator.DoesNotContain ||
                conditionOperator == ConditionOperator.EndsWith;

        }

        //Checks if filter based on ICollectionView can be used
        bool UseCollectionViewFilter()
        {
            // All three must hold; otherwise Apply falls back to row visibility. Reads _flex, so
            // an Owner must be set.
            return _useCollectionView && _flex.CollectionView != null &&
                _flex.CollectionView.CanFilter;
        }

        #region Filter Definition support
        /// <summary>
        /// Gets or sets the filter definition of filter in form of XML string.
        /// </summary>
        public string FilterDefinition
        {
            get
            {
                // Builds the XML on each read; the setter clears all filters for a null or empty
                // string.
                return GetFilterDefinition();
            }
            set
            {
                SetFilterDefinition(value);
            }
        }
        /// <summary>
        /// Saves filter definition of current filter to XML writer.
        /// </summary>
        /// <param name="xw">A <see cref="XmlWriter"/> where to write filter definition to.</param>
        public void SaveFilterDefinition(XmlWriter xw)
        {
            xw.WriteStartElement("ColumnFilters");
            // Walks the grid's columns, so output follows column order, and filters whose column
            // is no longer in the grid are not written.
            foreach (Column col in _flex.Columns)
            {
                if (_filters.ContainsKey(col))
                {
                    ColumnFilter f = _filters[col];
                    if (f.IsActive)
                    {
                        xw.WriteStartElement("ColumnFilter");
                        // Both names are written when present so loading can match a column by
                        // either one.
                        if (!string.IsNullOrEmpty(col.ColumnName))
                        {
                            xw.WriteAttributeString("ColumnName", col.ColumnName);
                        }
                        if (!string.IsNullOrEmpty(col.BoundPropertyName))
                        {
                            xw.WriteAttributeString("BoundPropertyName", col.BoundPropertyName);
                        }
                        if (f.ValueFilter.IsActive)
                        {
                            xw.WriteStartElement("ValueFilter");
                            foreach (object v in f.ValueFilter.Values)
                            {
                                xw.WriteStartElement("Value");
                                // Invariant formatting keeps the text independent of the UI
                                // culture, so 1.5 is written as "1.5" and parsed back the same
                                // way.
                                xw.WriteAttributeString("val", string.Format(CultureInfo.InvariantCulture, "{0}", v));
                                xw.WriteEndElement();
                            }
                            xw.WriteEndElement();
                        }
                        if (f.ConditionFilter.IsActive)
                        {
                            xw.WriteStartElement("ConditionFilter");

                            // bool.ToString yields "True" or "False", which bool.TryParse reads
                            // back on load.
                            xw.WriteAttributeString("AndConditions", f.ConditionFilter.AndConditions.ToString());

                            SaveCondition(xw, "Condition1", f.ConditionFilter.Condition1);
                            SaveCondition(xw, "Condition2", f.ConditionFilter.Condition2);

                            xw.WriteEndElement();
                        }

                        xw.WriteEndElement();
                    }
                }
            }
            xw.WriteEndElement();
            // Flushing makes the writer push all output into its target before GetFilterDefinition
            // reads the StringBuilder.
            xw.Flush();
        }

        string GetFilterDefinition()
        {
            StringBuilder sb = new StringBuilder();
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = true;
            // Without a declaration the string starts directly with the ColumnFilters element.
            settings.OmitXmlDeclaration = true;
            XmlWriter sw = XmlWriter.Create(sb, settings);

            SaveFilterDefinition(sw);

            return sb.ToString();
        }

        void SaveCondition(XmlWriter xw, string name, Condition c)
        {
            // Inactive conditions are not written, so on load that condition keeps its current
            // settings.
            if (c.IsActive)
            {
                xw.WriteStartElement(name);
                xw.WriteAttributeString("op", c.Operator.ToString());
                xw.WriteAttributeString("val", string.Format(CultureInfo.InvariantCulture, "{0}", c.Parameter));
                xw.WriteEndElement();
            }
        }
        /// <summary>
        /// Loads filter definition from XML reader.
        /// </summary>
        /// <param name="xr">A <see cref="XmlReader"/> to read filter definition from.</param>
        public void LoadFilterDefinition(XmlReader xr)
        {
            // Clearing first means columns absent from the XML end up with no filter. Apply is not
            // called here.
            Clear();

            ColumnCollection cols = _flex.Columns;
            // Holds the column matched by the latest ColumnFilter element for the ValueFilter and
            // ConditionFilter elements that follow it.
            Column c = null;

            while (xr.Read())
            {
                if (xr.NodeType == XmlNodeType.Element)
                {
                    if (xr.Name == "ColumnFilter")
                    {
                        // Reset on each ColumnFilter element, so the children of an unmatched
                        // column are skipped.
                        c = null;
                        string id = xr.GetAttribute("ColumnName");
                        // ColumnName is tried first and BoundPropertyName only when that fails.
                        if (!string.IsNullOrEmpty(id) && cols.Contains(id))
                        {
                            c = cols[id];
                        }
                        else
                        {
                            id = xr.GetAttribute("BoundPropertyName");
                            if (!string.IsNullOrEmpty(id) && cols.Contains(id))
                            {
                                c = cols[id];
                            }
                        }
                    }
                    if (xr.Name == "ValueFilter" && c != null)
                    {
                        ColumnFilter f = GetColumnFilter(c);
                        // ReadSubtree limits the nested loader to this element and its
                        // descendants.
                        LoadValueFilter(xr.ReadSubtree(), f);
                    }
                    if (xr.Name == "ConditionFilter" && c != null)
                    {
                        ColumnFilter f = GetColumnFilter(c);
                        LoadConditionFilter(xr.ReadSubtree(), f);
                    }
                }
            }
        }

        void SetFilterDefinition(string filterDef)
        {
            if (string.IsNullOrEmpty(filterDef))
            {
                Clear();
                return;
            }
            XmlReader xr = XmlReader.Create(new System.IO.StringReader(filterDef));
            LoadFilterDefinition(xr);
        }

        private void LoadValueFilter(XmlReader xr, ColumnFilter cf)
        {
            // Values are collected and assigned once, replacing any previous list on the value
            // filter.
            List<object> values = new List<object>();

            while (xr.Read())
            {
                if (xr.NodeType == XmlNodeType.Element)
                {
                    if (xr.Name == "Value" && xr.MoveToAttribute("val"))
                    {
                        // Text equal to the null marker's string form becomes the marker itself
                        // rather than a converted value.
                        if (object.Equals(xr.Value, NullValue.Value.ToString()))
                        {
                            values.Add(NullValue.Value);
                        }
                        else
                        {
                            try
                            {
                                // Nullable types are unwrapped, so for an int? column "42" is
                                // converted to Int32 42.
                                Type t = Nullable.GetUnderlyingType(cf.DataType);
                                object o = Convert.ChangeType(xr.Value, t != null ? t : cf.DataType, CultureInfo.InvariantCulture);
                                values.Add(o);
                            }
                            catch
                            {
                                // If conversion fails the raw string is kept as the value.
                                values.Add(xr.Value);
                            }
                        }
                    }
                }
            }
            cf.ValueFilter.Values = values;
        }

        private void LoadConditionFilter(XmlReader xr, ColumnFilter cf)
        {
            while (xr.Read())
            {
                if (xr.NodeType == XmlNodeType.Element)
                {
                    // The subtree reader's first element is the ConditionFilter element itself,
                    // which carries the AndConditions attribute.
                    if (xr.Name == "ConditionFilter")
                    {
                        //read AndCondition
                        string andC = xr.GetAttribute("AndConditions");
                        bool andCond = true;
                        // A missing or unparsable attribute leaves AndConditions unchanged.
                        if (bool.TryParse(andC, out andCond))
                        {
                            cf.ConditionFilter.AndConditions = andCond;
                        }
                    }
                    if (xr.Name == "Condition1")
                    {
                        LoadConditionFilter(xr, cf, cf.ConditionFilter.Condition1);
                    }
                    if (xr.Name == "Condition2")
                    {
                        LoadConditionFilter(xr, cf, cf.ConditionFilter.Condition2);
                    }
                }
            }
        }

        void LoadConditionFilter(XmlReader xr, ColumnFilter cf, Condition cond)
        {
            if (xr.MoveToAttribute("op"))
            {
                // Case-insensitive parse; a name that is not a ConditionOperator member makes
                // Enum.Parse throw.
                cond.Operator = (ConditionOperator)Enum.Parse(typeof(ConditionOperator), xr.Value, true);
            }
            if (xr.MoveToAttribute("val"))
            {
                // Like value filters, condition parameters use the invariant culture used when
                // saving.
                cond.Parameter = ColumnFilterEditor.ConvertType(xr.Value, cf.DataType, CultureInfo.InvariantCulture);
            }
        }
        #endregion
    }
}
