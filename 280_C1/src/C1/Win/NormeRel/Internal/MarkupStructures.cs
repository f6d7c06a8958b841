/*
 * Models an XHTML table element as a rectangular grid, so that editing commands can address cells
 * by row and column even when cells span several rows or columns. HtmlTable reads tr elements and
 * their td/th children into TableRow lists. It then fills each position covered by a span with a
 * SpannedCell that shares the origin cell's node, and pads short rows with EmptyCell entries.
 * Columns come from col elements, with one TableColumn entry per spanned column, so a column's
 * list index is meant to match its grid index. Row, column and cell operations change the XML and
 * the grid together. Span attributes are read and written through any grid entry that refers to a
 * node, so a placeholder and its origin always report the same spans.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Presentation.Win.Xhtml;
using C1.Win.NormeRel.Internal.HTML;

namespace C1.Win.NormeRel.Internal
{
  #region table model classes

  /// <summary>
  /// _rows holds the cell grid and _cols the column list; Reload rebuilds both from the XML.
  /// </summary>
  sealed internal class HtmlTable
  {
    XmlNode _tableNode;

    List<TableRow> _rows = new List<TableRow>();
    List<TableColumn> _cols = new List<TableColumn>();

    /// <summary>
    /// Maps the prefix "xhtml" to the table element's own namespace URI, so the prefixed XPath
    /// queries in this class match its elements.
    /// </summary>
    XmlNamespaceManager nsmgr;

    /// <summary>
    /// Returns the widest row. After Read has padded the rows, this equals the CellCount of every
    /// row; an empty table gives 0.
    /// </summary>
    public int ColumnCount
    {
      get
      {
        int result = 0;
        for (int i = 0; i < _rows.Count; i++)
        {
          result = Math.Max(result, _rows[i].CellCount);
        }
        return result;
      }
    }

    public int RowCount
    {
      get
      {
        return _rows.Count;
      }
    }

    public TableCell GetCell(int rowIdx, int colIdx)
    {
      return _rows[rowIdx].GetCell(colIdx);
    }

    public TableRow GetRow(int rowIdx)
    {
      return _rows[rowIdx];
    }

    public TableColumn GetColumn(int colIdx)
    {
      return _cols[colIdx];
    }

    /// <summary>
    /// Any failure of the lookup, including a node that is not a real cell of this table, gives
    /// null instead of an exception.
    /// </summary>
    public TableCell FindCell(XmlNode node)
    {
        try
        {
            int r = -1, c = -1;
            LocateCell(node, ref c, ref r);
            return GetCell(r, c);
        }
        catch
        {
            return null;
        }
    }

    /// <summary>
    /// Scans rows top to bottom and cells left to right, stopping at the first real cell whose
    /// element matches. Placeholders are skipped, so a spanned cell is reported at its top-left
    /// position. Throws ArgumentNullException for null and ArgumentOutOfRangeException when nothing
    /// matches.
    /// </summary>
    public void LocateCell(XmlNode node, ref int columnIndex, ref int rowIndex)
    {
      if (node == null)
      {
        throw new ArgumentNullException();
      }
      rowIndex = 0;
      while(rowIndex < _rows.Count)
      {
        columnIndex = 0;
        while(columnIndex < _rows[rowIndex].CellCount)
        {
          if (GetCell(rowIndex, columnIndex).IsRealCell && GetCell(rowIndex, columnIndex).IsElement(node))
          {
            return;
          }
          columnIndex++;
        }
        rowIndex++;
      }
      throw new ArgumentOutOfRangeException();
    }

    public int RowIndexOf(XmlNode node)
    {
      int columnIndex = -1;
      int rowIndex = -1;
      LocateCell(node, ref columnIndex, ref rowIndex);
      return rowIndex;
    }

    public int ColumnIndexOf(XmlNode node)
    {
      int columnIndex = -1;
      int rowIndex = -1;
      LocateCell(node, ref columnIndex, ref rowIndex);
      return columnIndex;
    }

    private void Read()
    {
      // The union takes rows that are direct children of the table and rows one level down, such
      // as inside tbody, in document order.
      XmlNodeList rows = _tableNode.SelectNodes("*/xhtml:tr | xhtml:tr", nsmgr);
      int i;
      for (i = 0; i < rows.Count; i++)
      {
        TableRow row = new TableRow(rows[i]);
        // Only table-cell siblings become cells; GetExistingNext skips text and other nodes
        // between them.
        for(XmlNode cellNode = GetExistingNext(rows[i].FirstChild); cellNode != null; cellNode = GetExistingNext(cellNode.NextSibling))
        {
          row.AddCell(new TableCell(cellNode));
        }
        _rows.Add(row);
      }

      // Rows are handled top down, so placeholders that a rowspan pushes into a later row are
      // already in place when that row is scanned. ci then jumps over the ColSpan entries just
      // inserted after the origin.
      for (int ri = 0; ri < RowCount; ri++)
      {
        TableRow row = _rows[ri];
        int ci = 0;
        while (ci < row.CellCount)
        {
          TableCell cell = row.GetCell(ci);
          if (!cell.IsSpanPlaceholder && (cell.RowSpan != 1 || cell.ColSpan != 1))
          {
            AdjustRow(ri, ci);
            ci += cell.ColSpan;
          }
          else
             ci++;
        }
      }
      // Padding every row with EmptyCell up to the widest row keeps the grid rectangular.
      int columnCount = ColumnCount;

      for (int ri = 0; ri < RowCount; ri++)
      {
        TableRow row = _rows[ri];
        while(row.CellCount < columnCount)
        {
          row.AddCell(new EmptyCell());
        }
      }
    }

    /// <summary>
    /// Inserts SpannedCell placeholders for one origin cell, stopping at the last row. For example,
    /// an origin at row 0, column 1 with colspan 2 and rowspan 2 gets one placeholder at index 2 of
    /// row 0 and two at index 1 of row 1, which pushes row 1's own cells to the right.
    /// </summary>
    private void AdjustRow(int rowIndex, int columnIndex)
    {
      TableCell origin = GetCell(rowIndex, columnIndex);
      int originColSpan = origin.ColSpan;
      int originRowSpan = origin.RowSpan;

      for (int ri = 0; ri < originRowSpan; ri++)
      {
        if (rowIndex + ri >= RowCount)
        {
          break;
        }
        TableRow row = _rows[rowIndex + ri];
        // In the origin's own row the placeholders go right after it; in the rows below they take
        // the origin's column. The index is capped at the row length.
        int insertIndex = ri == 0 ? columnIndex + 1 : columnIndex;
        if (row.CellCount < insertIndex)
        {
          insertIndex = row.CellCount;
        }

        for (int ci = ri == 0 ? 1 : 0; ci < originColSpan; ci++)
        {
          // A position already holding another origin's placeholder is stepped over in this
          // iteration instead of receiving a placeholder.
          if (NeedsAdjusting(row, insertIndex, origin))
          {
            insertIndex++;
          }
          else
          {
            row.InsertCell(insertIndex, new SpannedCell(origin));
          }
        }
      }
    }

    private bool NeedsAdjusting(TableRow row, int idx, TableCell origin)
    {
      if (row.CellCount <= idx)
      {
        return false;
      }
      SpannedCell c = row.GetCell(idx) as SpannedCell;
      if (c == null)
      {
        return false;
      }
      // Placeholders hold the origin's XmlNode, so comparing references tells which span a
      // placeholder belongs to.
      return c.GetNode != origin.GetNode;
    }

    /// <summary>
    /// Reverses AdjustRow: it removes ColSpan-1 entries after the origin in its own row and ColSpan
    /// entries at its column in each later row. It relies on the placeholders sitting where
    /// AdjustRow put them, and must run before the span attributes change, because it reads them
    /// from the origin.
    /// </summary>
    private void UnadjustRow(int rowIndex, int columnIndex)
    {
      TableCell origin = GetCell(rowIndex, columnIndex);
      int originColSpan = origin.ColSpan;
      int originRowSpan = origin.RowSpan;

      for (int ri = 0; ri < originRowSpan; ri++)
      {
        if (rowIndex + ri >= RowCount)
        {
          break;
        }
        TableRow row = _rows[rowIndex + ri];
        if (ri == 0)
        {
          for (int ci = 1; ci < originColSpan; ci++)
          {
            row.RemoveCellAt(columnIndex + 1);
          }
        }
        else
        {
          for (int ci = 0; ci < originColSpan; ci++)
          {
            row.RemoveCellAt(columnIndex);
          }
        }
      }
    }

    /// <summary>
    /// Walks left from columnIndex to the nearest real cell, or returns null. A start of -1 returns
    /// null at once.
    /// </summary>
    private TableCell FindPrevUsefulCell(int rowIndex, int columnIndex)
    {
      while(columnIndex >= 0)
      {
        if (GetCell(rowIndex, columnIndex).IsRealCell)
        {
          return GetCell(rowIndex, columnIndex);
        }
        columnIndex--;
      }
      return null;
    }

    private TableCell FindNextUsefulCell(int rowIndex, int columnIndex)
    {
      while (columnIndex < GetRow(rowIndex).CellCount)
      {
        if (GetCell(rowIndex, columnIndex).IsRealCell)
        {
          return GetCell(rowIndex, columnIndex);
        }
        columnIndex++;
      }
      return null;
    }

    /// <summary>
    /// Creates the element in the table's namespace, so the xhtml-prefixed queries still find it.
    /// </summary>
    private XmlNode CreateNode(string nodeName)
    {
      return _tableNode.OwnerDocument.CreateElement(nodeName, _tableNode.NamespaceURI);
    }

    /// <summary>
    /// Rebuilds both models from the XML. With autoCompose, col elements are first trimmed or added
    /// to match the grid width, and only then read into _cols.
    /// </summary>
    public void Reload(bool autoCompose)
    {
      _rows.Clear();
      _cols.Clear();

      Read();

      int colCount = ColumnCount;
      
      if (autoCompose)
      {
        FillMissingCols(colCount);
      }

      List<XmlNode> cols = GetExistingCols();

      for (int i = 0; i < cols.Count; i++)
      {
        _cols.Add(new TableColumn(this, cols[i]));
      }
    }

    /// <summary>
    /// The grid row is inserted at rowIndex for before and after it otherwise, in the same sense as
    /// the CopyRow flag.
    /// </summary>
    public void InsertRowCopy(int rowIndex, bool beforeOrAfter)
    {
      TableRow newRow = GetRow(rowIndex).CopyRow(beforeOrAfter);
      _rows.Insert(beforeOrAfter ? rowIndex : rowIndex + 1, newRow);
    }

    public void InsertColumnCopy(int colIndex, bool beforeOrAfter)
    {
      TableColumn newCol = GetColumn(colIndex).CopyColumn(beforeOrAfter);
      _cols.Insert(beforeOrAfter ? colIndex : colIndex + 1, newCol);
    }

    /// <summary>
    /// Splits a spanned cell back into single cells. Its placeholders are removed before the spans
    /// are reset, and each covered position then gets a new real cell.
    /// </summary>
    public void SplitCell(int rowIndex, int columnIndex)
    {
      TableCell active = GetCell(rowIndex, columnIndex);
      int originColSpan = active.ColSpan;
      int originRowSpan = active.RowSpan;

      if ((originColSpan == 1) && (originRowSpan == 1))
      {
        return;
      }

      UnadjustRow(rowIndex, columnIndex);

      active.ColSpan = 1;
      active.RowSpan = 1;

      // In the first row the origin keeps its place and ColSpan-1 fresh copies follow it.
      for (int ci = 1; ci < originColSpan; ci++)
      {
        GetRow(rowIndex).InsertCell(columnIndex + 1, active.InsertCopy(false) as TableCell);
      }

      for (int ri = 1; ri < originRowSpan; ri++)
      {
        // Neighbours are found once per row, so every new cell in that row is placed next to the
        // same existing cell: after the previous real cell, otherwise before the next one. With
        // neither, a cell is appended to the row element.
        TableCell prev = FindPrevUsefulCell(rowIndex + ri, columnIndex - 1);
        TableCell next = FindNextUsefulCell(rowIndex + ri, columnIndex);
        for (int ci = 0; ci < originColSpan; ci++)
        {
          TableCell newCell = null;
          if (prev != null)
          {
            newCell = prev.InsertCopy(false) as TableCell;
          }
          else if (next != null)
          {
            newCell = next.InsertCopy(true) as TableCell;
          }
          else
          {
            newCell = GetRow(rowIndex + ri).AppendCell();
          }
          GetRow(rowIndex + ri).InsertCell(columnIndex, newCell);
        }
      }
    }

    /// <summary>
    /// Detaches the table element from its parent, if it has one; the grid is left as it is.
    /// </summary>
    public void Remove()
    {
      if (_tableNode.ParentNode != null)
      {
        _tableNode.ParentNode.RemoveChild(_tableNode);
      }
    }

    /// <summary>
    /// Shortens any rowspan passing through the row, then removes the row element and its grid
    /// entry. Placeholders share their origin's node, so decrementing RowSpan through a placeholder
    /// shortens a cell that starts higher up.
    /// </summary>
    public void RemoveRow(int rowIndex)
    {
      TableRow active = GetRow(rowIndex);
      int cellIndex = 0;
      while (cellIndex < active.CellCount)
      {
        TableCell cell = active.GetCell(cellIndex);
        if (cell.RowSpan > 1)
        {
          cell.RowSpan--;
        }
        int colspan = cell.ColSpan;
        // Placeholders and single-column cells advance by their ColSpan; a real cell wider than
        // one column advances by ColSpan - 1.
        cellIndex += cell.IsSpanPlaceholder || colspan == 1 ? colspan : colspan - 1;
      }
      active.Remove();
      _rows.Remove(active);
    }

    public void RemoveColumn(int colIndex)
    {
      GetColumn(colIndex).Delete();
      _cols.RemoveAt(colIndex);
    }

    /// <summary>
    /// Copies the last row whose parent is the table or a tbody, so rows that sit in a trailing
    /// thead or tfoot are not used as the template.
    /// </summary>
    public void AddRows(int number)
    {
      int lastTbodyIdx = -1;
      for (int i = RowCount - 1; i >= 0; i--)
      {
        if (string.Compare(GetRow(i).ParentName, "table", true) == 0
          || string.Compare(GetRow(i).ParentName, "tbody", true) == 0)
        {
          lastTbodyIdx = i;
          break;
        }
      }
      // If no such row exists, lastTbodyIdx stays -1 and GetRow throws.
      TableRow newRow = GetRow(lastTbodyIdx);
      for (int i = 0; i < number; i++)
      {
        TableRow newNewRow = newRow.CopyRow(false);
        // Each copy is inserted directly after the template row, ahead of copies made earlier; all
        // copies are built from the same template.
        _rows.Insert(lastTbodyIdx + 1, newNewRow);
      }
    }

    /// <summary>
    /// Expects _cols to hold an entry for the last grid column, as Reload(true) arranges.
    /// </summary>
    public void AddColumns(int number)
    {
      TableColumn lastCol = GetColumn(ColumnCount - 1);
      for (int i = 0; i < number; i++)
      {
        TableColumn newCol = lastCol.CopyColumn(false);
        _cols.Add(newCol);
      }
    }

    /// <summary>
    /// Merges the grid rectangle from the old corner to the new one, extended by the spans of the
    /// bottom-right cell. For example, merging (0,0) to (1,1), where (1,1) has colspan 2, gives
    /// rowSpan 2 and colSpan 1-0+1+1 = 3. Indices are grid positions, so placeholders inside the
    /// rectangle count.
    /// </summary>
    public void MergeCells(int oldRowIndex, int oldColumnIndex, int newRowIndex, int newColumnIndex)
    {
      TableCell cell = GetCell(oldRowIndex, oldColumnIndex);
      TableCell lastCell = GetCell(newRowIndex, newColumnIndex);
      int rowSpan = newRowIndex - oldRowIndex + 1 + (lastCell.RowSpan - 1);
      int colSpan = newColumnIndex - oldColumnIndex + 1 + (lastCell.ColSpan - 1);

      cell.RowSpan = rowSpan;
      cell.ColSpan = colSpan;

      // The first cell's content is wrapped in a paragraph, if it has none, before other cells'
      // content is appended after it.
      cell.EnsureParagraph(nsmgr);

      for (int ri = 0; ri < rowSpan; ri++)
      {
        for (int ci = 0; ci < colSpan; ci++)
        {
          TableCell source = GetCell(oldRowIndex + ri, oldColumnIndex + ci);
          if (!object.ReferenceEquals(source, cell) && source.IsRealCell)
          {
            cell.AppendContent(source, nsmgr);
          }
        }
      }

      for (int ri = 0; ri < rowSpan; ri++)
      {
        // Removing right to left keeps the indices of entries not yet visited valid. Real cells
        // lose their XML element; placeholders only lose their grid entry.
        for (int ci = colSpan - 1; ci >= 0; ci--)
        {
          TableCell source = GetCell(oldRowIndex + ri, oldColumnIndex + ci);
          if (!object.ReferenceEquals(source, cell))
          {
            if (source.IsRealCell)
            {
              source.Remove();
            }
            GetRow(oldRowIndex + ri).RemoveCellAt(oldColumnIndex + ci);
          }
        }
      }
      // Puts back placeholders for the merged cell's new spans, including the row-0 positions
      // removed just above.
      AdjustRow(oldRowIndex, oldColumnIndex);
    }

    public void SetClass(string cls)
    {
      if (_tableNode != null && ClassDiffers(cls))
      {
        XmlAttribute attr = _tableNode.Attributes["class"];
        if (attr == null)
        {
          attr = _tableNode.OwnerDocument.CreateAttribute("class");
          _tableNode.Attributes.Append(attr);
        }
        attr.Value = cls;
      }
    }

    /// <summary>
    /// Ordinal, case-sensitive comparison. A missing class attribute counts as different; a table
    /// without a node never differs.
    /// </summary>
    public bool ClassDiffers(string cls)
    {
      if (_tableNode != null)
      {
        XmlAttribute attr = _tableNode.Attributes["class"];
        if (attr == null || !string.Equals(attr.Value, cls, StringComparison.Ordinal))
        {
          return true;
        }
      }
      return false;
    }

    public void ClearClass()
    {
      if (_tableNode != null)
      {
        _tableNode.Attributes.RemoveNamedItem("class");
      }
    }

    /// <summary>
    /// Selects the table element in the styler's range and then in the editor, in that order.
    /// </summary>
    public void ApplyTo(TextRangeStyler range)
    {
      if (_tableNode != null)
      {
        range.SelectNode(_tableNode);
        range.SelectInEditor();
      }
    }

    XmlNode GetExistingNext(XmlNode current)
    {
      while (current != null && !XhtmlDomHelpers.IsTableCell(current))
      {
        current = current.NextSibling;
      }
      return current;
    }

    /// <summary>
    /// Adds one entry per spanned column. For example, a col with span="3" appears three times, and
    /// a missing or non-positive span counts as 1.
    /// </summary>
    List<XmlNode> GetExistingCols()
    {
      List<XmlNode> result = new List<XmlNode>();

      XmlNodeList cols = _tableNode.SelectNodes("*/xhtml:col | xhtml:col", nsmgr);

      for (int i = 0; i < cols.Count; i++)
      {
        int span = Math.Max(XhtmlDomHelpers.GetIntAttribute(cols[i].Attributes, "span", 1), 1);
        for (int j = 0; j < span; j++)
        {
          result.Add(cols[i]);
        }
      }
      return result;
    }

    /// <summary>
    /// Makes the col elements cover exactly columnCount columns. For example, with columnCount 4
    /// and spans 3 and 2, the count reaches 5 at the second col, whose span becomes 2-(5-4) = 1 and
    /// is written as an empty value. Later col elements with the same parent are removed. When the
    /// spans fall short, new col elements are added; when the count is already reached or passed,
    /// the add loop does not run.
    /// </summary>
    void FillMissingCols(int columnCount)
    {
        XmlNodeList cols = _tableNode.SelectNodes("*/xhtml:col | xhtml:col", nsmgr);
        int existingCount = 0;
        for (int i = 0; i < cols.Count; i++)
        {
            XmlNode node = cols[i];
            int span = Math.Max(XhtmlDomHelpers.GetIntAttribute(node.Attributes, "span", 1), 1);
            existingCount += span;
            if (existingCount >= columnCount)
            {
                int newSpan = span - (existingCount - columnCount);
                if (newSpan != span)
                {
                    XhtmlDomHelpers.SetAttributeValue(node, "span", (newSpan == 1) ? "" : newSpan.ToString());
                }
                for (int j = cols.Count - 1; j > i; j--)
                {
                    if (cols[j].ParentNode == node.ParentNode)
                    {
                        node.ParentNode.RemoveChild(cols[j]);
                    }
                }
                break;
            }
        }

        // New col elements go after the last existing col, in its parent. With no col they go
        // after the caption directly under the table; with no caption the reference is null, and
        // InsertAfter then puts them first among the table's children.
        XmlNode referenceNode = cols.Count > 0 ? cols[cols.Count - 1] : _tableNode.SelectSingleNode("xhtml:caption", nsmgr);
        XmlNode parentNode = cols.Count > 0 ? referenceNode.ParentNode : _tableNode;
        for (int i = 0; i < (columnCount - existingCount); i++)
        {
            parentNode.InsertAfter(CreateNode("col"), referenceNode);
        }
    }

    /// <summary>
    /// Accepts any node inside the table: it climbs to the nearest ancestor-or-self named "table",
    /// ignoring case, and throws ArgumentException if there is none. Reload(false) builds the model
    /// without changing any col element.
    /// </summary>
    public HtmlTable(XmlNode node)
    {
      _tableNode = node;
      while (_tableNode != null && string.Compare(_tableNode.Name, "table", true) != 0)
      {
        _tableNode = _tableNode.ParentNode;
      }
      if (_tableNode == null)
      {
        throw new ArgumentException();
      }
      nsmgr = new XmlNamespaceManager(_tableNode.OwnerDocument.NameTable);
      nsmgr.AddNamespace("xhtml", _tableNode.NamespaceURI);

      Reload(false);
    }
  }

  /// <summary>
  /// Grid entry for a real cell; its subclasses mark span placeholders and padding.
  /// </summary>
  internal class TableCell : TableItem
  {
    public TableCell(XmlNode node) : base(node)
    {
    }

    /// <summary>
    /// Reads colspan with a default and minimum of 1, and EmptyCell (no element) also reports 1.
    /// Values of 1 or less are written as an empty value. Through a SpannedCell this reads and
    /// writes the origin's attribute.
    /// </summary>
    public int ColSpan
    {
      get
      {
        if (element != null)
        {
          return Math.Max(XhtmlDomHelpers.GetIntAttribute(element.Attributes, "colspan", 1), 1);
        }
        return 1;
      }
      set
      {
        if (element != null)
        {
          XhtmlDomHelpers.SetAttributeValue(element, "colspan", value > 1 ? value.ToString() : string.Empty);
        }
      }
    }

    /// <summary>
    /// Same rules as ColSpan, applied to the rowspan attribute.
    /// </summary>
    public int RowSpan
    {
      get
      {
        if (element != null)
        {
          return Math.Max(XhtmlDomHelpers.GetIntAttribute(element.Attributes, "rowspan", 1), 1);
        }
        return 1;
      }
      set
      {
        if (element != null)
        {
          XhtmlDomHelpers.SetAttributeValue(element, "rowspan", value > 1 ? value.ToString() : string.Empty);
        }
      }
    }

    public XmlNode GetNode
    {
      get
      {
        return element;
      }
    }

    public bool IsSpanPlaceholder
    {
      get
      {
        return this is SpannedCell;
      }
    }

    public bool IsEmptyPlaceholder
    {
      get
      {
        return this is EmptyCell;
      }
    }

    /// <summary>
    /// True only for entries backed by their own td/th, not for either kind of placeholder.
    /// </summary>
    public bool IsRealCell
    {
      get
      {
        return !IsSpanPlaceholder && !IsEmptyPlaceholder;
      }
    }

    /// <summary>
    /// Checks descendants, so a paragraph nested at any depth counts. Otherwise the whole inner XML
    /// is wrapped in a single p.
    /// </summary>
    public void EnsureParagraph(XmlNamespaceManager nsmgr)
    {
      if (element.SelectNodes(".//xhtml:p", nsmgr).Count == 0)
      {
        element.InnerXml = string.Format("<p>{0}</p>", element.InnerXml);
      }
    }

    /// <summary>
    /// Appends the source's inner XML as text markup; whitespace-only content is skipped.
    /// </summary>
    public void AppendContent(TableCell source, XmlNamespaceManager nsmgr)
    {
      if (!string.IsNullOrEmpty(source.element.InnerXml) && source.element.InnerXml.Trim().Length > 0)
      {
        element.InnerXml += source.element.InnerXml;
      }
    }

    /// <summary>
    /// A fresh td holding a paragraph with one no-break space (U+00A0), not a copy of this cell's
    /// content.
    /// </summary>
    protected override TableItem Clone()
    {
      XmlNode cellNode = CreateElement("td");
      XmlNode paragraph = CreateElement("p");
      paragraph.AppendChild(paragraph.OwnerDocument.CreateTextNode(char.ConvertFromUtf32(160)));
      cellNode.AppendChild(paragraph);
      return new TableCell(cellNode);
    }
  }

  /// <summary>
  /// Stands in the grid for a position covered by another cell's span. It shares the origin's node,
  /// so span reads and writes reach the origin. Clone yields null, because there is no element of
  /// its own to copy.
  /// </summary>
  internal class SpannedCell : TableCell
  {
    public SpannedCell(TableCell origin) : base(origin.GetNode)
    {
    }

    protected override TableItem Clone()
    {
      return null;
    }
  }

  /// <summary>
  /// Padding entry with no node; its spans read as 1 and its setters do nothing.
  /// </summary>
  internal class EmptyCell : TableCell
  {
    public EmptyCell() : base(null)
    {
    }

    protected override TableItem Clone()
    {
      return null;
    }
  }

  /// <summary>
  /// Column entry; several entries may share one col element when its span is above 1.
  /// </summary>
  internal class TableColumn : TableItem
  {
    private HtmlTable _table;

    public TableColumn(HtmlTable table, XmlNode node) : base(node)
    {
      _table = table;
    }

    /// <summary>
    /// Walks down the column at its grid index, stepping by each entry's rowspan. It either widens
    /// a span that the new column falls inside, or adds a new cell beside the real cell, with
    /// placeholders under it for its rowspan.
    /// </summary>
    public TableColumn CopyColumn(bool before)
    {
      int columnIndex = ColumnIndex;
      TableColumn newCol = InsertCopy(before) as TableColumn;
      newCol.HorizontalAlign = HorizontalAlign;
      newCol.VerticalAlign = VerticalAlign;
      bool after = !before;
      int rowIndex = 0;
      while (rowIndex < _table.RowCount)
      {
        TableCell cell = _table.GetCell(rowIndex, columnIndex);
        int colSpan = cell.ColSpan;
        int rowSpan = cell.RowSpan;
        // Copying after a multi-column cell, or before a placeholder inside one, puts the new
        // column within the span. For example, copying after column 1 where a colspan-2 cell
        // starts makes it colspan 3, with a placeholder at index 2 in each covered row.
        if (colSpan > 1 && (after || before && cell.IsSpanPlaceholder))
        {
          cell.ColSpan += 1;
          for (int ri = rowIndex; ri < rowIndex + rowSpan && ri < _table.RowCount; ri++)
          {
            _table.GetRow(ri).InsertCell(before ? columnIndex : columnIndex + 1, new SpannedCell(cell));
          }
        }
        else if (cell.IsRealCell)
        {
          TableCell newCell = cell.InsertCopy(before) as TableCell;
          newCell.RowSpan = rowSpan;
          newCell.HorizontalAlign = cell.HorizontalAlign;
          newCell.VerticalAlign = cell.VerticalAlign;
          _table.GetRow(rowIndex).InsertCell(before ? columnIndex : columnIndex + 1, newCell);
          for (int ri = rowIndex + 1; ri < rowIndex + rowSpan && ri < _table.RowCount; ri++)
          {
            _table.GetRow(ri).InsertCell(before ? columnIndex : columnIndex + 1, new SpannedCell(newCell));
          }
        }
        else if (cell.IsEmptyPlaceholder)
        {
          _table.GetRow(rowIndex).InsertCell(before ? columnIndex : columnIndex + 1, new EmptyCell());
        }
        rowIndex += rowSpan;
      }
      return newCol;
    }

    /// <summary>
    /// Removes this column's position from every row. A multi-column cell only shrinks by one; a
    /// single-column real cell loses its element. Finally the col element itself is removed.
    /// </summary>
    public void Delete()
    {
      int columnIndex = ColumnIndex;
      int rowIndex = 0;
      while (rowIndex < _table.RowCount)
      {
        TableCell cell = _table.GetCell(rowIndex, columnIndex);
        int colSpan = cell.ColSpan;
        if (colSpan > 1)
        {
          cell.ColSpan -= 1;
        }
        else if (cell.IsRealCell)
        {
          cell.Remove();
        }
        // For a real cell being shrunk, the entry after it (one of its placeholders) is removed,
        // so the cell stays at its index; otherwise the entry at the column goes.
        int removeIndex = colSpan > 1 && !cell.IsSpanPlaceholder ? columnIndex + 1 : columnIndex;
        _table.GetRow(rowIndex).RemoveCellAt(removeIndex);
        int rowSpan = cell.RowSpan;
        for (int ri = rowIndex + 1; ri < rowIndex + rowSpan && ri < _table.RowCount; ri++)
        {
          _table.GetRow(ri).RemoveCellAt(columnIndex);
        }
        rowIndex += cell.RowSpan;
      }
      if (element != null)
      {
        Remove();
      }
    }

    public XmlNode GetNode
    {
      get
      {
        return element;
      }
    }

    public int Span
    {
      get
      {
        if (element != null)
        {
          return Math.Max(XhtmlDomHelpers.GetIntAttribute(element.Attributes, "span", 1), 1);
        }
        return 1;
      }
      set
      {
        if (element != null)
        {
          XhtmlDomHelpers.SetAttributeValue(element, "span", value > 1 ? value.ToString() : string.Empty);
        }
      }
    }

    protected override TableItem Clone()
    {
      return new TableColumn(_table, CreateElement("col"));
    }

    /// <summary>
    /// Finds this entry by reference, searching down from the grid width; -1 if it is absent. The
    /// search calls GetColumn for each grid index, so _cols needs an entry for every grid column.
    /// </summary>
    private int ColumnIndex
    {
      get
      {
        for (int i = _table.ColumnCount - 1; i >= 0; i--)
        {
          if (object.ReferenceEquals(_table.GetColumn(i), this))
          {
            return i;
          }
        }
        return -1;
      }
    }
  }

  /// <summary>
  /// Grid row over one tr element: _cells holds real cells and placeholders in column order.
  /// </summary>
  internal class TableRow : TableItem
  {
    private List<TableCell> _cells;

    public TableRow(XmlNode node) : base(node)
    {
      _cells = new List<TableCell>();
    }

    public string ParentName
    {
      get
      {
        return element.ParentNode.Name;
      }
    }

    public int CellCount
    {
      get
      {
        return _cells.Count;
      }
    }

    public TableCell GetCell(int index)
    {
      return _cells[index];
    }

    public void AddCell(TableCell cell)
    {
      _cells.Add(cell);
    }

    public void InsertCell(int index, TableCell cell)
    {
      // An index past the end appends instead of throwing.
      _cells.Insert(_cells.Count >= index ? index : _cells.Count, cell);
    }

    public void RemoveCellAt(int index)
    {
      _cells.RemoveAt(index);
    }

    /// <summary>
    /// Builds a new tr next to this one and fills its grid row. Cells whose rowspan already covers
    /// the new row are extended by one, with placeholders added; real cells get a fresh td with the
    /// same colspan and alignment; padding stays padding. Entries are visited by stepping over each
    /// one's ColSpan.
    /// </summary>
    public TableRow CopyRow(bool before)
    {
      TableRow newRow = InsertCopy(before) as TableRow;
      newRow.HorizontalAlign = HorizontalAlign;
      newRow.VerticalAlign = VerticalAlign;
      bool after = !before;
      int cellIndex = 0;
      while (cellIndex < _cells.Count)
      {
        TableCell cell = GetCell(cellIndex);
        int colSpan = cell.ColSpan;
        // For example, a cell with rowspan 2 copied after becomes rowspan 3, and the new row gets
        // ColSpan placeholders for it.
        if (cell.RowSpan > 1 && (after || before && cell.IsSpanPlaceholder))
        {
          cell.RowSpan += 1;
          for (int i = 0; i < colSpan; i++)
          {
            newRow._cells.Add(new SpannedCell(cell));
          }
        }
        else if (cell.IsRealCell)
        {
          TableCell newCell = newRow.AppendCell();
          newCell.ColSpan = colSpan;
          newCell.HorizontalAlign = cell.HorizontalAlign;
          newCell.VerticalAlign = cell.VerticalAlign;
          newRow._cells.Add(newCell);
          for (int i = 1; i < colSpan; i++)
          {
            newRow._cells.Add(new SpannedCell(newCell));
          }
        }
        else if (cell.IsEmptyPlaceholder)
        {
          newRow._cells.Add(new EmptyCell());
        }
        cellIndex += colSpan;
      }
      return newRow;
    }

    /// <summary>
    /// Appends a new td with a no-break-space paragraph to this row's element. The cell is not
    /// added to _cells; callers insert it into the grid themselves.
    /// </summary>
    public TableCell AppendCell()
    {
      XmlNode cellNode = CreateElement("td");
      XmlNode paragraph = CreateElement("p");
      paragraph.AppendChild(paragraph.OwnerDocument.CreateTextNode(char.ConvertFromUtf32(160)));
      cellNode.AppendChild(paragraph);
      return new TableCell(element.AppendChild(cellNode));
    }

    protected override TableItem Clone()
    {
      return new TableRow(CreateElement("tr"));
    }
  }

  #endregion
}
