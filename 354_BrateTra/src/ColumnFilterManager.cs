/*
 * Manages a grid's per-column filters. It switches filtering on and off, picks the glyph for a
 * filterable cell, opens the filter editor popup, and saves and restores active filters as XML.
 * Changing either enable flag triggers Grid.ApplyFilters. Saving writes one element per active
 * filter inside a ColumnFilters root. Loading resets every active filter, reads each child
 * element, resolves the filter class by reflection, lets the filter read its own definition, and
 * uses FindColumn to match it to a column by name, index, data type and stored values.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using System.Xml;
using System.Reflection;
using System.IO;
using C1.Win.BrateTra;

internal class ColumnFilterManager
{
    /// <summary>
    /// The grid this manager works on. All column lookups, filter application and screen mapping go
    /// through it.
    /// </summary>
    internal BrateTraBase Grid;
    private bool filtersEnabled;
    private bool filterTextEnabled;
    /// <summary>
    /// Holds the last editor popup that was shown, so a second one is not opened while it is still
    /// open.
    /// </summary>
    private FilterEditorForm filterEditor;

    internal ColumnFilterManager(BrateTraBase grid)
    {
        this.Grid = grid;
    }

    internal bool FiltersEnabled
    {
        get
        {
            return this.filtersEnabled;
        }
        set
        {
            // Filters are re-applied only on a real change, so assigning the same value again does
            // not cost an ApplyFilters pass.
            if (value != this.filtersEnabled)
            {
                this.filtersEnabled = value;
                this.Grid.ApplyFilters();
            }
        }
    }

    internal bool FilterTextEnabled
    {
        get
        {
            return this.filterTextEnabled;
        }
        set
        {
            if (value != this.filterTextEnabled)
            {
                this.filterTextEnabled = value;
                this.Grid.ApplyFilters();
            }
        }
    }

    /// <summary>
    /// A null filter (filtering disabled, or a fixed or out-of-range column) always yields
    /// Ascending. An active filter yields FilteredColumn. Otherwise ShowFilterIcon decides whether
    /// FilterEditor is shown, and Ascending is the fallback.
    /// </summary>
    internal GlyphEnum GetColumnGlyph(int row, int col)
    {
        IC1ColumnFilter filter = this.GetColumnFilter(col);
        if (filter != null)
        {
            if (filter.IsActive)
            {
                return GlyphEnum.FilteredColumn;
            }
            // In OnCurrentCell mode the icon appears only when this cell's merged range contains
            // both positions tested below and Rows.GlyphVisible is set.
            if (this.Grid.ShowFilterIcon == FilterIconVisibility.OnCurrentCell)
            {
                CellRange mergedRange = (this.Grid as BrateTra).GetMergedRange(row, col);
                if (mergedRange.Contains(this.Grid.av_.Y, this.Grid.av_.X) && mergedRange.Contains(this.Grid.Rows.a(), col) && this.Grid.Rows.GlyphVisible)
                {
                    return GlyphEnum.FilterEditor;
                }
            }
            else if (this.Grid.ShowFilterIcon == FilterIconVisibility.Always)
            {
                if (col >= this.Grid.Cols.Fixed && col < this.Grid.Cols.Count)
                {
                    return GlyphEnum.FilterEditor;
                }
            }
        }
        return GlyphEnum.Ascending;
    }

    /// <summary>
    /// Returns null when filtering is disabled or col is not a scrollable column. For example, with
    /// Cols.Fixed = 1, col 0 gives null, so callers can treat null as meaning no filter here.
    /// </summary>
    internal IC1ColumnFilter GetColumnFilter(int col)
    {
        if (this.filtersEnabled && col >= this.Grid.Cols.Fixed && col < this.Grid.Cols.Count)
        {
            return this.Grid.Cols[col].Filter;
        }
        return null;
    }

    internal void ShowFilterEditor(HitTestInfo hitInfo)
    {
        IC1ColumnFilter filter = this.GetColumnFilter(hitInfo.Column);
        if (filter != null)
        {
            // The cell rectangle is converted to screen coordinates before it is passed to the
            // editor's Show call.
            Rectangle cellRectDisplay = this.Grid.GetCellRectDisplay(hitInfo.Row, hitInfo.Column);
            cellRectDisplay = this.Grid.RectangleToScreen(cellRectDisplay);

            FilterEditorForm filterEditorForm = new FilterEditorForm();
            BrateTra flexGrid = this.Grid as BrateTra;
            if (flexGrid != null && flexGrid.ax_ != null)
            {
                ThemeApplier themeApplier = new ThemeApplier(flexGrid.ax_);
                themeApplier.ApplyThemeToControlTree(filterEditorForm);
            }
            // The new form is created and themed first, but it is shown and remembered only when
            // no editor exists yet or the previous one reports IsClosed.
            if (this.filterEditor == null || this.filterEditor.IsClosed)
            {
                filterEditorForm.Show(this.Grid, hitInfo.Column, cellRectDisplay, filter);
                this.filterEditor = filterEditorForm;
            }
        }
    }

    /// <summary>
    /// When the column has a DataMap with at least one value, the runtime type of the first value
    /// wins over column.DataType. An empty map leaves DataType unchanged.
    /// </summary>
    internal static Type GetColumnDataType(Column column)
    {
        Type type = column.DataType;
        IDictionary dataMap = column.DataMap;
        if (dataMap != null)
        {
            foreach (object obj in dataMap.Values)
            {
                type = obj.GetType();
                break;
            }
        }
        return type;
    }

    /// <summary>
    /// Produces an XML fragment without a declaration. Newlines inside text are entitized so they
    /// survive being read back.
    /// </summary>
    internal string ToXml()
    {
        StringBuilder output = new StringBuilder();
        XmlWriterSettings settings = new XmlWriterSettings();
        settings.Encoding = Encoding.UTF8;
        settings.NewLineHandling = NewLineHandling.Entitize;
        settings.OmitXmlDeclaration = true;
        using (XmlWriter writer = XmlWriter.Create(output, settings))
        {
            this.WriteXml(writer);
        }
        return output.ToString();
    }

    /// <summary>
    /// Skips columns with no active filter, and columns whose active filter does not implement
    /// IC1ColumnFilter2. The element name is the filter's short class name, and TypeNamespace lets
    /// ReadFilter rebuild the full name. ColumnIndex is stored relative to the fixed columns: index
    /// 3 with one fixed column is written as "2", and ReadFilter adds Fixed back.
    /// </summary>
    internal void WriteXml(XmlWriter writer)
    {
        writer.WriteStartElement("ColumnFilters");
        foreach (object obj in this.Grid.Cols)
        {
            Column column = (Column)obj;
            IC1ColumnFilter2 activeFilter = column.ActiveFilter as IC1ColumnFilter2;
            if (activeFilter != null)
            {
                Type type = activeFilter.GetType();
                writer.WriteStartElement(type.Name);
                writer.WriteAttributeString("TypeNamespace", type.Namespace);
                writer.WriteAttributeString("ColumnIndex", (column.Index - this.Grid.Cols.Fixed).ToString());
                if (!string.IsNullOrEmpty(column.Name))
                    writer.WriteAttributeString("ColumnName", column.Name);
                if (column.DataType != null)
                    writer.WriteAttributeString("DataType", column.DataType.ToString());
                if (column.AllowFiltering != AllowFiltering.Default)
                    writer.WriteAttributeString("AllowFiltering", column.AllowFiltering.ToString());

                if (activeFilter is ColumnFilter
                    || activeFilter is ValueFilter
                    || activeFilter is ConditionFilter)
                {
                    // there is no attributes so don't need a workaround
                    activeFilter.WriteXmlDefinition(writer);
                }
                else
                {
                    // workaround: write the definition through a wrapper element
                    WriteFilterDefinition(writer, writer.Settings, activeFilter);
                }

                writer.WriteEndElement();
            }
        }
        writer.WriteEndElement();
    }

    /// <summary>
    /// Writes the filter's definition inside a temporary element named after the filter class. It
    /// then copies that element's attributes and inner XML onto the element WriteXml already opened
    /// in output, so the result reads as if the filter had written straight into it.
    /// </summary>
    private static void WriteFilterDefinition(XmlWriter output, XmlWriterSettings settings, IC1ColumnFilter2 filter)
    {
        // write definition to temp XmlWriter with wrapper element
        var wrapperName = filter.GetType().Name;
        var sb = new StringBuilder();
        // Reusing the caller's settings keeps newline handling and declaration omission the same
        // as in the final output.
        using (var writer = XmlWriter.Create(sb, settings))
        {
            writer.WriteStartElement(wrapperName);
            filter.WriteXmlDefinition(writer);
            writer.WriteEndElement();
        }

        // then read it in XmlReader and remove wrapper
        using (var strReader = new StringReader(sb.ToString()))
        {
            using (var reader = XmlReader.Create(strReader))
            {
                while (reader.Read())
                {
                    if (reader.NodeType == XmlNodeType.Element
                        && reader.Name == wrapperName)
                    {
                        // Attributes are copied first, because they must precede content. WriteRaw
                        // inserts the inner XML unescaped since it is already serialized, and
                        // ReadInnerXml moves the reader past the wrapper element.
                        output.WriteAttributes(reader, false);
                        output.WriteRaw(reader.ReadInnerXml());
                    }
                }
            }
        }
    }

    /// <summary>
    /// Each node read is treated as a candidate filter element. Its name is taken as the filter
    /// class name, and its attributes are the ones WriteXml stored.
    /// </summary>
    private void ReadFilter(XmlReader input)
    {
        while (input.Read())
        {
            string filterClassName = input.Name;
            string columnName = input.GetAttribute("ColumnName");
            int columnIndex = -1;
            // A parsed index is shifted back by Cols.Fixed. When the attribute is missing or
            // unparsable, TryParse sets columnIndex to 0 and no shift is applied.
            if (int.TryParse(input.GetAttribute("ColumnIndex"), out columnIndex))
            {
                columnIndex = columnIndex + this.Grid.Cols.Fixed;
            }
            string attribute = input.GetAttribute("DataType");
            // Resolves only to a type some grid column already has, compared by ToString text;
            // otherwise null.
            Type columnType = this.FindColumnType(attribute);
            AllowFiltering attribAllowFiltering = AllowFiltering.Default;
            Enum.TryParse<AllowFiltering>(input.GetAttribute("AllowFiltering"), true, out attribAllowFiltering);
            IC1ColumnFilter2 filter = null;
            string typeNamespace = input.GetAttribute("TypeNamespace");
            string typeName = typeNamespace == null ? filterClassName : typeNamespace + Type.Delimiter + filterClassName;
            // Resolution order: full name through Type.GetType, then this class's namespace plus
            // the short name, then the entry assembly by full name and then by short name, then
            // every loaded assembly in the same way. If all of these fail, the filter already on
            // the matched column is reused.
            Type type = Type.GetType(typeName);
            if (type == (Type)null)
            {
                string classNamespaceName2 = GetType().Namespace + Type.Delimiter + filterClassName;
                type = Type.GetType(classNamespaceName2);
                if (type == (Type)null)
                {
                    Assembly entryAssembly = Assembly.GetEntryAssembly();

                    if (entryAssembly != null)
                    {
                        type = entryAssembly.GetType(typeName);

                        if (type == null)
                        {
                            type = entryAssembly.GetTypes().FirstOrDefault(x => x.Name == filterClassName);
                        }
                    }

                    if (type == null)
                    {
                        // For each assembly the full name is tried before the short name, and the
                        // first hit ends the search.
                        foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
                        {
                            type = asm.GetType(typeName);
                            if (type != null)
                                break;

                            if (type == null)
                            {
                                type = asm.GetTypes().FirstOrDefault(x => x.Name == filterClassName);
                            }

                            if (type != null)
                                break;
                        }

                        if (type == null)
                        {
                            // No filter class could be resolved, so the column's existing filter
                            // object reads the stored definition. In this case type stays null.
                            Column column = this.FindColumn(columnName, columnIndex, columnType, null);
                            if (column != null)
                                filter = column.Filter as IC1ColumnFilter2;
                        }
                    }
                }
            }
            // Only concrete classes implementing IC1ColumnFilter2 are instantiated, through
            // CreateInstance with the full type name.
            if (type != (Type)null && IsFilterType(type))
            {
                filter = (type.Assembly.CreateInstance(type.FullName) as IC1ColumnFilter2);
            }
            if (filter != null)
            {
                using (XmlReader reader = input.ReadSubtree())
                {
                    // When DataType matched no column, the DataType attribute is removed before a
                    // BaseFilter or ColumnFilter reads the definition. The element is loaded into
                    // an XmlDocument because a streaming reader cannot drop attributes.
                    if (columnType == null && (filter is BaseFilter || filter is ColumnFilter))
                    {
                        // using custom XmlReader to remove unknown attributes from root node
                        // can't remove during writing - XML validated
                        reader.MoveToContent();

                        var doc = new XmlDocument();
                        doc.LoadXml(reader.ReadOuterXml());
                        doc.DocumentElement.RemoveAttribute("DataType");

                        using (var nodeReader = new XmlNodeReader(doc))
                        {
                            filter.ReadXmlDefinition(nodeReader);
                        }
                    }
                    else
                    {
                        filter.ReadXmlDefinition(reader);
                    }
                }

                // try to find appropriate column for filter
                object[] showValues = null;
                // Values shown by a value filter, directly or inside a ColumnFilter, serve as
                // evidence when choosing between candidate columns.
                ValueFilter valueFilter = filter as ValueFilter;
                if (valueFilter != null)
                {
                    showValues = valueFilter.ShowValues;
                }
                else
                {
                    ColumnFilter cf = filter as ColumnFilter;
                    if (cf != null)
                    {
                        showValues = cf.ValueFilter.ShowValues;
                    }
                }
                Column bestColumn = this.FindColumn(columnName, columnIndex, columnType, showValues);
                if (bestColumn != null)
                {
                    bestColumn.AllowFiltering = attribAllowFiltering;
                    bestColumn.Filter = (filter as IC1ColumnFilter);
                    // When an existing filter was reused and is active, filters are applied at
                    // once.
                    if (type == (Type)null && filter.IsActive)
                    {
                        this.Grid.ApplyFilters();
                    }
                }
            }
            else
            {
                // An element that yields no filter is skipped together with its subtree, so the
                // loop continues at the next node.
                input.Skip();
            }
        }
    }

    private static bool IsFilterType(Type type)
    {
        return type.IsClass && !type.IsAbstract && typeof(IC1ColumnFilter2).IsAssignableFrom(type);
    }

    /// <summary>
    /// Returns the first column DataType whose ToString equals the stored name. For example,
    /// "System.Int32" resolves only if some column has that type; an empty name gives null.
    /// </summary>
    private Type FindColumnType(string typeName)
    {
        if (!string.IsNullOrEmpty(typeName))
        {
            foreach (object obj in this.Grid.Cols)
            {
                Type dataType = ((Column)obj).DataType;
                if (((dataType != null) ? dataType.ToString() : null) == typeName)
                {
                    return dataType;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Returns true when every value is found either in the column's data rows or among its DataMap
    /// values. Two values match when they are the same reference, when one is null and the other
    /// DBNull, or when their ToString text is equal, so 5 and "5" match. An empty array returns
    /// true.
    /// </summary>
    private bool ColumnContainsValues(Column column, object[] values)
    {
        int index = column.Index;
        for (int i = 0; i < values.Length; i++)
        {
            int j;
            for (j = this.Grid.Rows.Fixed; j < this.Grid.Rows.Count; j++)
            {
                if (values[i] == this.Grid[j, index] || (values[i] is DBNull && this.Grid[j, index] == null) || (values[i] == null && this.Grid[j, index] is DBNull) || (values[i] != null && this.Grid[j, index] != null && values[i].ToString() == this.Grid[j, index].ToString()))
                    break;
            }
            bool flag = false;
            if (column.DataMap != null)
            {
                foreach (object obj in column.DataMap.Values)
                {
                    if (values[i] == obj || (values[i] is DBNull && obj == null) || (values[i] == null && obj is DBNull) || (values[i] != null && obj != null && values[i].ToString() == obj.ToString()))
                    {
                        flag = true;
                        break;
                    }
                }
            }
            // j reaching Rows.Count means no data row matched, so the value counts as missing
            // unless the DataMap supplied it.
            if (j == this.Grid.Rows.Count && !flag)
                return false;
        }
        return true;
    }

    /// <summary>
    /// Collects every column with the given name in index order. It starts with the one Cols[name]
    /// returns, then repeatedly searches with IndexOf from just past the last match. Returns an
    /// empty list when no column has the name.
    /// </summary>
    private List<Column> GetColumnsByName(string name)
    {
        List<Column> list = new List<Column>();
        if (this.Grid.Cols.Contains(name))
        {
            list.Add(this.Grid.Cols[name]);
            while (this.Grid.Cols.IndexOf(name, list[list.Count - 1].Index + 1) > -1)
            {
                list.Add(this.Grid.Cols[this.Grid.Cols.IndexOf(name, list[list.Count - 1].Index + 1)]);
            }
        }
        return list;
    }

    /// <summary>
    /// Every active filter is reset before anything is read, so a null or empty string simply
    /// clears all filters. needApplyFilters is set for each column visited, so ApplyFilters runs
    /// whenever the grid has any columns.
    /// </summary>
    internal void LoadFromXml(string xml)
    {
        bool needApplyFilters = false;
        foreach (object obj in this.Grid.Cols)
        {
            IC1ColumnFilter activeFilter = ((Column)obj).ActiveFilter;
            if (activeFilter != null)
            {
                activeFilter.Reset();
            }
            needApplyFilters = true;
        }
        if (needApplyFilters)
        {
            this.Grid.ApplyFilters();
        }
        if (string.IsNullOrEmpty(xml))
        {
            return;
        }
        using (StringReader textReader = new StringReader(xml))
        {
            using (XmlReader reader = XmlReader.Create(textReader))
            {
                while (reader.Read())
                {
                    // Depth 1 selects the children of the ColumnFilters root. Each child is handed
                    // over as its own subtree, so ReadFilter cannot read past it.
                    if (reader.NodeType == XmlNodeType.Element &&
                        reader.Depth == 1)
                    {
                        using (XmlReader sub = reader.ReadSubtree())
                        {
                            this.ReadFilter(sub);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Uses whatever is known of name, index, type and shown values. It tries combinations from
    /// most to least specific among same-named columns and returns the first match, then falls back
    /// to Cols[name] or Cols[index]. Returns null when there is neither a name nor a valid index.
    /// </summary>
    private Column FindColumn(string name, int index, Type type, object[] values)
    {
        // simple check
        bool hasName = !string.IsNullOrEmpty(name);
        bool hasIndex = this.IsValidColumnIndex(index);
        bool hasType = type != (Type)null;
        bool hasValues = values != null && values.Length > 0;

        // complex checks
        if (hasName && hasIndex && hasType && hasValues)
        {
            List<Column> list = this.GetColumnsByName(name);

            // the "best" - index, type and values
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].Index == index && list[i].DataType == type && this.ColumnContainsValues(list[i], values))
                    return list[i];
            }

            // type and values
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].DataType == type && this.ColumnContainsValues(list[i], values))
                    return list[i];
            }

            // values
            for (int i = 0; i < list.Count; i++)
            {
                if (this.ColumnContainsValues(list[i], values))
                    return list[i];
            }

            // index and type
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].Index == index && list[i].DataType == type)
                    return list[i];
            }

            // type
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].DataType == type)
                    return list[i];
            }

            // the last - just index
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].Index == index)
                    return list[i];
            }

            // No same-named candidate satisfied any check, so the grid's own name lookup decides.
            return Grid.Cols[name];
        }

        if (hasName && hasIndex && hasType)
        {
            List<Column> list = this.GetColumnsByName(name);

            // index and type
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].Index == index && list[i].DataType == type)
                    return list[i];
            }

            // type
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].DataType == type)
                    return list[i];
            }

            // just index
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].Index == index)
                    return list[i];
            }

            return Grid.Cols[name];
        }

        if (hasName && hasIndex && hasValues)
        {
            List<Column> list = this.GetColumnsByName(name);

            // index and values
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].Index == index && this.ColumnContainsValues(list[i], values))
                    return list[i];
            }

            //values
            for (int i = 0; i < list.Count; i++)
            {
                if (this.ColumnContainsValues(list[i], values))
                    return list[i];
            }

            // just index
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].Index == index)
                    return list[i];
            }

            return Grid.Cols[name];
        }

        // With only a name and an index, a same-named column at the stored index is preferred.
        if (hasName && hasIndex)
        {
            List<Column> list = this.GetColumnsByName(name);

            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].Index == index)
                    return list[i];
            }

            return Grid.Cols[name];
        }

        if (hasName && hasValues)
        {
            List<Column> list = this.GetColumnsByName(name);

            for (int i = 0; i < list.Count; i++)
            {
                if (this.ColumnContainsValues(list[i], values))
                    return list[i];
            }

            return Grid.Cols[name];
        }

        if (hasIndex && hasValues)
        {
            // Without a name, the column at the stored index is tried first, then any column
            // containing the values from left to right, and finally the stored index again.
            if (this.ColumnContainsValues(Grid.Cols[index], values))
                return Grid.Cols[index];

            for (int i = 0; i < Grid.Cols.Count; i++)
            {
                if (this.ColumnContainsValues(Grid.Cols[i], values))
                    return Grid.Cols[i];
            }

            return Grid.Cols[index];
        }

        if (hasName)
            return Grid.Cols[name];

        if (hasIndex)
            return Grid.Cols[index];

        return null;
    }

    /// <summary>
    /// Accepts any index from 0 to Count - 1, so fixed columns count as valid here.
    /// </summary>
    private bool IsValidColumnIndex(int index)
    {
        return -1 < index && index < this.Grid.Cols.Count;
    }
}
