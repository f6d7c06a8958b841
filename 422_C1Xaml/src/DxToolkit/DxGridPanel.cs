/*
 * Arranges child elements in a grid of rows and columns. Each child's cell and optional span are
 * stored as packed pairs keyed by element. Columns and rows can have fixed or proportional sizes,
 * where a negative value is a star weight, and columns can also have min/max limits. Setters mark
 * the panel dirty only when a stored value changes. Layout measures children per cell, sizes
 * tracks from their contents and settings, shares leftover space among proportional tracks, and
 * then positions every child, laying out spanned children last across the tracks they cover.
 */
using System;
using System.Collections.Generic;
using C1.Util.DX;

namespace C1.Xaml.DxToolkit
{
  internal class DxGridPanel : DxBasePanel
  {
    /// <summary>
    /// Packed (row, column) and (rowSpan, columnSpan) pairs per element. Readers use TryGetValue,
    /// so an element with no cell entry reads from the default 0 pair, and an element with no span
    /// entry counts as 1×1.
    /// </summary>
    private Dictionary<DxElement, long>
      _cell, _span;
    /// <summary>
    /// Per-column sizes in unscaled units. A negative width marks a proportional column, and its
    /// magnitude is the column's weight. Min and max limits are stored only when positive.
    /// </summary>
    private Dictionary<int, float>
      _colWidth, _colMinWidth, _colMaxWidth;
    /// <summary>
    /// Per-row heights, where a negative value also means proportional; rows have no min/max
    /// limits.
    /// </summary>
    private Dictionary<int, float>
      _rowHeight;

    public DxGridPanel()
    {
      _cell = new Dictionary<DxElement, long>();
      _span = new Dictionary<DxElement, long>();

      _colWidth = new Dictionary<int, float>();
      _colMinWidth = new Dictionary<int, float>();
      _colMaxWidth = new Dictionary<int, float>();
      _rowHeight = new Dictionary<int, float>();
    }

    protected override DxElementCollection CreateElementCollection()
    {
      return new DxKeyedElementCollection(this);
    }

    public void AddElement(DxElement e, int row, int column)
    {
      Elements.Add(e);
      _cell[e] = DxTool.MakePair(row, column);
    }

    /// <summary>
    /// Unlike the three-argument overload, this stores the cell only when it is not row 0, column
    /// 0, and stores the span only when it is larger than 1×1. It relies on the defaults that
    /// readers assume for missing entries.
    /// </summary>
    public void AddElement(DxElement e, int row, int column, int rowSpan, int columnSpan)
    {
      Elements.Add(e);
      if (row > 0 || column > 0)
      {
        _cell[e] = DxTool.MakePair(row, column);
      }
      if (rowSpan > 1 || columnSpan > 1)
      {
        _span[e] = DxTool.MakePair(rowSpan, columnSpan);
      }
    }

    /// <summary>
    /// Compares against the current entry, or against the default 0 pair when there is none, and
    /// calls SetDirty only on a real change, so repeated identical calls don't trigger relayout.
    /// </summary>
    public void SetCell(DxElement e, int row, int column)
    {
      long p;
      _cell.TryGetValue(e, out p);
      var pair = DxTool.MakePair(row, column);
      if (p != pair)
      {
        _cell[e] = pair;
        SetDirty();
      }
    }

    public void GetCell(DxElement e, ref int row, ref int column)
    {
      long p;
      _cell.TryGetValue(e, out p);
      row = DxTool.PairToV1(p);
      column = DxTool.PairToV2(p);
    }

    /// <summary>
    /// A 1×1 span is represented by having no entry, so this removes any entry instead of storing
    /// one.
    /// </summary>
    public void SetSpan(DxElement e, int rowSpan, int columnSpan)
    {
      if (rowSpan == 1 && columnSpan == 1)
      {
        if (_span.ContainsKey(e))
        {
          _span.Remove(e);
          SetDirty();
        }
      }
      else
      {
        long p;
        var pair = DxTool.MakePair(rowSpan, columnSpan);
        if (!_span.TryGetValue(e, out p) || p != pair)
        {
          _span[e] = pair;
          SetDirty();
        }
      }
    }

    /// <summary>
    /// A missing entry reads as a 1×1 span.
    /// </summary>
    public void GetSpan(DxElement e, ref int rowSpan, ref int columnSpan)
    {
      long p;
      if (_span.TryGetValue(e, out p))
      {
        rowSpan = DxTool.PairToV1(p);
        columnSpan = DxTool.PairToV2(p);
      }
      else
      {
        rowSpan = columnSpan = 1;
      }
    }

    public void SetColumnWidth(int columnIndex, float columnWidth)
    {
      float v;
      if (!_colWidth.TryGetValue(columnIndex, out v) || v != columnWidth)
      {
        _colWidth[columnIndex] = columnWidth;
        SetDirty();
      }
    }

    /// <summary>
    /// Returns false when the column has no explicit width and is sized by its content.
    /// </summary>
    public bool GetColumnWidth(int columnIndex, out float columnWidth)
    {
      return _colWidth.TryGetValue(columnIndex, out columnWidth);
    }

    public void ResetColumnWidth(int columnIndex)
    {
      if (_colWidth.ContainsKey(columnIndex))
      {
        _colWidth.Remove(columnIndex);
        SetDirty();
      }
    }

    /// <summary>
    /// A value of zero or less clears the limit instead of storing it; SetColumnMaxWidth follows
    /// the same rule.
    /// </summary>
    public void SetColumnMinWidth(int columnIndex, float columnMinWidth)
    {
      if (columnMinWidth > 0)
      {
        float v;
        if (!_colMinWidth.TryGetValue(columnIndex, out v) || v != columnMinWidth)
        {
          _colMinWidth[columnIndex] = columnMinWidth;
          SetDirty();
        }
      }
      else if (_colMinWidth.ContainsKey(columnIndex))
      {
        _colMinWidth.Remove(columnIndex);
        SetDirty();
      }
    }

    public void SetColumnMaxWidth(int columnIndex, float columnMaxWidth)
    {
      if (columnMaxWidth > 0)
      {
        float v;
        if (!_colMaxWidth.TryGetValue(columnIndex, out v) || v != columnMaxWidth)
        {
          _colMaxWidth[columnIndex] = columnMaxWidth;
          SetDirty();
        }
      }
      else if (_colMaxWidth.ContainsKey(columnIndex))
      {
        _colMaxWidth.Remove(columnIndex);
        SetDirty();
      }
    }

    /// <summary>
    /// Clears all column settings without calling SetDirty, unlike the per-column setters.
    /// </summary>
    public void ClearColumns()
    {
      _colWidth.Clear();
      _colMinWidth.Clear();
      _colMaxWidth.Clear();
    }

    public void SetRowHeight(int rowIndex, float rowHeight)
    {
      float v;
      if (!_rowHeight.TryGetValue(rowIndex, out v) || v != rowHeight)
      {
        _rowHeight[rowIndex] = rowHeight;
        SetDirty();
      }
    }

    public bool GetRowHeight(int rowIndex, out float rowHeight)
    {
      return _rowHeight.TryGetValue(rowIndex, out rowHeight);
    }

    public void ResetRowHeight(int rowIndex)
    {
      if (_rowHeight.ContainsKey(rowIndex))
      {
        _rowHeight.Remove(rowIndex);
        SetDirty();
      }
    }

    /// <summary>
    /// Like ClearColumns, this doesn't mark the panel dirty.
    /// </summary>
    public void ClearRows()
    {
      _rowHeight.Clear();
    }

    /// <summary>
    /// A width or height above zero on entry is a fixed size to fill. Zero or less means the panel
    /// sizes itself, and the computed size is written back. Values are unscaled sizes multiplied by
    /// k. The first pass lays out non-spanned children, then column widths are measured, fixed,
    /// clamped or star-shared with affected children laid out again, rows follow the same steps,
    /// and finally offsets are accumulated and every child is positioned.
    /// </summary>
    internal override void Layout(ref float width, ref float height, float k)
    {
      if (CheckLayout(ref width, ref height, k))
        return;

      // Pruning of keys whose element is no longer parented here, which CheckOrphanedKeys
      // requested, is done at this point.
      if (SetFlags(FLAG_OrphanedKeys, false))
        RemoveOrphanedKeys();

      // Find rows/columns used in every item, so we could remove empty rows/columns later on.
      var usedCols = new HashSet<int>();
      // Explicitly sized columns and rows count as used even with no children, so their fixed
      // sizes still take up space.
      foreach (int c in _colWidth.Keys)
      {
        usedCols.Add(c);
      }
      var usedRows = new HashSet<int>();
      foreach (int r in _rowHeight.Keys)
      {
        usedRows.Add(r);
      }

      // +Determine our size.

      bool hasWidth = width > 0;
      bool hasHeight = height > 0;
      var rtl = RightToLeft;

      float pL, pT, pR, pB;
      Padding.Read(out pL, out pT, out pR, out pB, k, rtl);

      var marginsW = pL + pR;
      var marginsH = pT + pB;

      // rw and rh hold the content space left after padding. They shrink as fixed tracks are
      // subtracted, and proportional tracks share what remains. Without a given size, width and
      // height start at the padding and grow at the end.
      var rw = 0f;
      var rh = 0f;
      bool lsFatal = false;
      if (!hasWidth)
        width = marginsW;
      else
      {
        rw = width - marginsW;
        lsFatal |= rw < 0.5f;
      }
      if (!hasHeight)
        height = marginsH;
      else
      {
        rh = height - marginsH;
        lsFatal |= rh < 0.5f;
      }

      var items = Elements.InnerList;
      // count is the last index, so the loops use <= count.
      var count = items.Count - 1;

      // Zero out all bounds if we had any fatal error.

      if (lsFatal)
      {
        for (int i = 0; i <= count; i++)
        {
          items[i].SetBoundsEmpty();
        }
        return;
      }

      // Layout the child items; record items' widths and heights layout gave them.

      var iw = 0f;
      var ih = 0f;
      float colWidth, rowHeight;
      for (int i = 0; i <= count; i++)
      {
        var item = items[i];
        if (!item.Visible)
          continue;

        if (_span.ContainsKey(item)) // Laid out and measured over P1.
        {
          item.SetBoundsEmpty();
          continue;
        }

        long v;
        _cell.TryGetValue(item, out v);
        var c = DxTool.PairToV2(v);
        var r = DxTool.PairToV1(v);

        lsFatal = false;
        var col = false;
        iw = 0f;
        // `|` binds tighter than `&&`, so this branch runs when the column has a width that is
        // either fixed or paired with a known panel width. A fixed width is forced on the child. A
        // proportional width empties the child for now, because its column width is known only
        // after the star pass. A proportional column in an auto-width panel falls through to
        // content sizing.
        if (_colWidth.TryGetValue(c, out colWidth) && colWidth >= 0 | hasWidth)
        {
          if (colWidth >= 0f)
          {
            iw = colWidth * k;
            lsFatal = iw < DxTool.FixTo1(item.MinWidth * k);
          }
          else
          {
            item.SetBoundsEmpty();
            continue;
          }
        }
        else if (!item.AutoWidth)
        {
          iw = item.TargetWidth * k;
          lsFatal = iw < 0.5f;
        }
        if (!lsFatal)
        {
          ih = 0f;
          if (_rowHeight.TryGetValue(r, out rowHeight) && rowHeight >= 0f | hasHeight)
          {
            if (rowHeight >= 0f)
            {
              ih = rowHeight * k;
              lsFatal = ih < DxTool.FixTo1(item.MinHeight * k);
            }
            else if (iw != 0f)
            {
              ih = DxTool.FixTo1(item.MinHeight * k);
              lsFatal = iw < 0.5f;
              col = true;
            }
          }
          else if (!item.AutoHeight)
          {
            ih = item.TargetHeight * k;
            lsFatal = ih < 0.5f;
          }
        }
        if (!lsFatal)
        {
          // AutoSized tells the child that at least one of its dimensions is to be measured.
          item.AutoSized = iw == 0 || ih == 0;
          if (!col)
          {
            item.Layout(ref iw, ref ih, k);
            lsFatal = iw < 0.5f || ih < 0.5f;
          }
        }
        if (lsFatal)
        {
          item.SetBoundsEmpty();
          continue;
        }

        // Only children that survive layout mark their column and row as used, so tracks that hold
        // only failed children collapse.
        usedCols.Add(c);
        usedRows.Add(r);

        item.Bounds = new RectF(iw, ih);
      }

      // Add up width/height of empty rows/columns, so we could remove them.
      // ++ First, build array of column indexes that have items in them.

      var cols = usedCols.Count;
      // With no used column, the method returns before positioning. Children keep the sizes from
      // the first pass, and the panel keeps its given size or its padding-only size.
      if (cols == 0)
        return;
      var colIdx = new int[cols];
      usedCols.CopyTo(colIdx, 0, cols);

      // ++ Next, find columns' widths and fill sum arrays.

      var colW = new float[cols];
      // colIdx is sorted so that Array.BinarySearch can map a column index to its slot in colW.
      // colW starts as the widest laid-out child in each used column.
      Array.Sort(colIdx);

      for (int i = 0; i <= count; i++)
      {
        var item = items[i];
        if (item.EmptyBounds)
          continue;

        long v;
        _cell.TryGetValue(item, out v);
        var c = Array.BinarySearch(colIdx, DxTool.PairToV2(v));

        var cw = colW[c];
        var w = item.PixelWidth;
        if (cw < w)
          colW[c] = w;
      }

      // ++ Finally, find out the total sizes of all columns fixed at cells' sizes
      // (+or defined as such), as well as the sum of proportional column sizes.

      var stars = 0f;
      // lsFatal now means that an auto column was clamped by its min or max, so its children must
      // be measured again.
      lsFatal = false;
      for (int i = 0; i < cols; i++)
      {
        var c = colIdx[i];

        var prop = false;
        // A fixed width overrides the measured width. Negative widths are summed into stars,
        // giving a negative total, and are left out of the rw deduction. Min/max limits apply only
        // to columns without an explicit width.
        if (_colWidth.TryGetValue(c, out colWidth))
        {
          if (colWidth >= 0f)
            colW[i] = colWidth * k;
          else
          {
            stars += colWidth;
            prop = true;
          }
        }
        else
        {
          float w;
          if (_colMinWidth.TryGetValue(c, out w))
          {
            var minw = w * k;
            if (colW[i] < minw)
            {
              colW[i] = minw;
              lsFatal = true;
            }
          }
          if (_colMaxWidth.TryGetValue(c, out w))
          {
            var maxw = w * k;
            if (colW[i] > maxw)
            {
              colW[i] = maxw;
              lsFatal = true;
            }
          }
        }

        if (!prop)
          rw -= colW[i];
      }

      // ++ If having max. width, go over items again to measure widths again.

      if (lsFatal)
      {
        for (int i = 0; i <= count; i++)
        {
          var item = items[i];
          if (item.EmptyBounds)
            continue;

          long v;
          _cell.TryGetValue(item, out v);
          var c = DxTool.PairToV2(v);

          // Children of auto columns are laid out again at the clamped width. The trailing `||`
          // covers the whole condition: height stays at its current value when the row has a fixed
          // height, the panel has a height, or the child isn't auto-height; otherwise the height
          // is measured again.
          if (!_colWidth.TryGetValue(c, out colWidth))
          {
            var cw = colW[Array.BinarySearch(colIdx, c)];
            if (cw != item.PixelWidth)
            {
              if (cw < DxTool.FixTo1(item.MinWidth * k))
                item.SetBoundsEmpty();
              else
              {
                var r = DxTool.PairToV1(v);
                ih = 0f;
                if (_rowHeight.TryGetValue(r, out rowHeight) && rowHeight >= 0f | hasHeight || !item.AutoHeight)
                  ih = item.PixelHeight;
                item.Layout(ref cw, ref ih, k);
                item.Bounds = new RectF(cw, ih);
              }
            }
          }
        }
      }

      // +Spacing calculations.

      var dw = HorizontalSpacing * k;

      if (stars < 0) // If having proportional columns...
      {
        var rrw = 0f;
        // With a known width, the gaps between all used columns come out of the space shared by
        // star columns.
        if (hasWidth)
          rw -= dw * (cols - 1);
        else
        {
          // Without a known width, rrw becomes the total star space needed so that each star
          // column's share is at least its measured, clamped width. For example, weights -1 and -2
          // (stars -3) with widths 50 and 120 give -3*50/-1 = 150 and -3*120/-2 = 180. So rrw =
          // 180, and the columns later get 60 and 120.
          for (int i = 0; i < cols; i++)
          {
            var c = colIdx[i];
            if (_colWidth.TryGetValue(c, out colWidth) && colWidth < 0f)
            {
              iw = colW[i];

              float w;
              if (_colMinWidth.TryGetValue(c, out w))
                DxTool.Max(ref iw, w * k);
              if (_colMaxWidth.TryGetValue(c, out w))
                DxTool.Min(ref iw, w * k);

              var w2 = stars * iw / colWidth;
              if (rrw < w2)
                rrw = w2;
            }
          }
        }

        for (int i = 0; i < cols; i++)
        {
          var c = colIdx[i];
          if (_colWidth.TryGetValue(c, out colWidth) && colWidth < 0f)
          {
            float w;
            // Space is handed out one column at a time. Each column takes its weight's share of
            // what is left, and then rw and stars drop by what it took, so a clamped column's
            // surplus or deficit passes to later columns. For example, rw 300 with weights -1 and
            // -2 gives 100, then -2*200/-2 = 200. If a minimum pushes a share past the remaining
            // space, the column gets 0, and once rw runs out, later columns get 0.
            if (hasWidth)
            {
              iw = 0f;
              if (rw > 0f)
              {
                iw = colWidth * rw / stars;
                if (_colMinWidth.TryGetValue(c, out w))
                {
                  DxTool.Max(ref iw, w * k);
                  if (iw > rw)
                    iw = 0f;
                }
                if (_colMaxWidth.TryGetValue(c, out w))
                  DxTool.Min(ref iw, w * k);

                rw -= iw;
              }
              stars -= colWidth;
            }
            else
            {
              // In the auto-width case, each column gets its share of rrw, never less than its
              // measured width, and the result is then clamped by min/max.
              iw = colWidth * rrw / stars;
              if (iw < colW[i])
                iw = colW[i];

              if (_colMinWidth.TryGetValue(c, out w))
                DxTool.Max(ref iw, w * k);
              if (_colMaxWidth.TryGetValue(c, out w))
                DxTool.Min(ref iw, w * k);
            }
            colW[i] = iw;
          }
        }

        // Non-spanned children in star columns are laid out again at their final column width,
        // using the same row rules as the first pass. A child in a proportional row gets its
        // minimum height and waits for the row pass. Rows of children that succeed here are added
        // to usedRows, because with a known width the first pass emptied these children.
        for (int i = 0; i <= count; i++)
        {
          var item = items[i];
          if (!item.Visible)
            continue;

          long v;
          _cell.TryGetValue(item, out v);
          var c = DxTool.PairToV2(v);

          if (!_colWidth.TryGetValue(c, out colWidth) || colWidth >= 0f || _span.ContainsKey(item))
            continue;

          var cw = colW[Array.BinarySearch(colIdx, c)];
          if (cw != item.PixelWidth)
          {
            if (cw < DxTool.FixTo1(item.MinWidth * k))
              item.SetBoundsEmpty();
            else
            {
              var r = DxTool.PairToV1(v);
              var col = false;
              ih = 0f;
              lsFatal = false;
              if (_rowHeight.TryGetValue(r, out rowHeight) && rowHeight >= 0f | hasHeight)
              {
                if (rowHeight >= 0f)
                {
                  ih = rowHeight * k;
                  lsFatal = ih < DxTool.FixTo1(item.MinHeight * k);
                }
                else
                {
                  ih = DxTool.FixTo1(item.MinHeight * k);
                  col = true;
                }
              }
              else if (!item.AutoHeight)
              {
                ih = item.TargetHeight * k;
                lsFatal = ih < 0.5f;
              }
              if (!lsFatal)
              {
                item.AutoSized = ih == 0;
                if (!col)
                {
                  item.Layout(ref cw, ref ih, k);
                  lsFatal = cw < 0.5f || ih < 0.5f;
                }
              }
              if (lsFatal)
                item.SetBoundsEmpty();
              else
              {
                item.Bounds = new RectF(cw, ih);
                usedRows.Add(r);
              }
            }
          }
        }
      }

      // Add up height of empty rows, so we could remove them.
      // ++ First, build array of row indexes that have items in them.

      var rows = usedRows.Count;
      // There is no early return for rows. rowIdx holds explicitly sized rows and the rows of
      // laid-out children, and it is sorted for binary search like colIdx.
      var rowIdx = new int[rows];
      usedRows.CopyTo(rowIdx, 0, rows);

      // ++ Next, find rows' heights and fill sum arrays.

      var rowH = new float[rows];
      Array.Sort(rowIdx);

      for (int i = 0; i <= count; i++)
      {
        var item = items[i];
        if (item.EmptyBounds)
          continue;

        long v;
        _cell.TryGetValue(item, out v);
        var r = Array.BinarySearch(rowIdx, DxTool.PairToV1(v));

        var mh = rowH[r];
        var h = item.PixelHeight;
        if (mh < h)
          rowH[r] = h;
      }

      // ++ Finally, find out the total sizes of all rows fixed at cells' sizes
      // (+or defined as such), as well as the sum of proportional row sizes.

      stars = 0f;
      // Same as for columns, except that rows have no min/max limits.
      for (int i = 0; i < rows; i++)
      {
        var r = rowIdx[i];
        var prop = false;
        if (_rowHeight.TryGetValue(r, out rowHeight))
        {
          if (rowHeight >= 0f)
            rowH[i] = rowHeight * k;
          else
          {
            stars += rowHeight;
            prop = true;
          }
        }

        if (!prop)
          rh -= rowH[i];
      }

      // +Spacing calculations.

      var dh = VerticalSpacing * k;

      // Rows are shared the same way as columns but without clamping. With a known height, every
      // star row's height is overwritten, even to 0 once rh runs out. In the auto case, row
      // heights are only ever raised.
      if (stars < 0)
      {
        var rrh = 0f;
        if (hasHeight)
          rh -= dh * (rows - 1);
        else
        {
          for (int i = 0; i < rows; i++)
          {
            var r = rowIdx[i];
            if (_rowHeight.TryGetValue(r, out rowHeight) && rowHeight < 0f)
            {
              var h2 = stars * rowH[i] / rowHeight;
              if (rrh < h2)
                rrh = h2;
            }
          }
        }

        for (int i = 0; i < rows; i++)
        {
          var r = rowIdx[i];
          if (_rowHeight.TryGetValue(r, out rowHeight) && rowHeight < 0f)
          {
            if (hasHeight)
            {
              ih = 0f;
              if (rh > 0f)
              {
                ih = rowHeight * rh / stars;
                rh -= ih;
              }
              stars -= rowHeight;
              rowH[i] = ih;
            }
            else
            {
              ih = rowHeight * rrh / stars;
              if (rowH[i] < ih)
                rowH[i] = ih;
            }
          }
        }

        // Non-spanned children in proportional rows are laid out again at their final row height.
        // An empty child takes its width from its column and is skipped when that column is unused
        // or narrower than the child's minimum.
        for (int i = 0; i <= count; i++)
        {
          var item = items[i];
          if (!item.Visible)
            continue;

          long v;
          _cell.TryGetValue(item, out v);
          var r = DxTool.PairToV1(v);

          if (!_rowHeight.TryGetValue(r, out rowHeight) || rowHeight >= 0f || _span.ContainsKey(item))
            continue;

          float w;
          if (!item.EmptyBounds)
            w = item.PixelWidth;
          else
          {
            var c = DxTool.PairToV2(v);
            c = Array.BinarySearch(colIdx, c);
            if (c < 0)
              continue;
            w = colW[c];
            if (w < DxTool.FixTo1(item.MinWidth * k))
              continue;
          }

          var rh2 = rowH[Array.BinarySearch(rowIdx, r)];
          if (rh2 != item.PixelHeight)
          {
            if (rh2 < DxTool.FixTo1(item.MinHeight * k))
              item.SetBoundsEmpty();
            else
            {
              item.Layout(ref w, ref rh2, k);
              item.Bounds = new RectF(w, rh2);
            }
          }
        }
      }

      // Record final sizes to sum arrays, and final offsets for positioning (all matching indexes).

      var iLefts = new float[cols];
      var iTops = new float[rows];

      float left = pL;

      // cols becomes the last slot. In right-to-left mode slots are visited from the last one, so
      // the highest column gets the smallest x. Zero-width columns take no spacing. For example,
      // with pL 4, widths 50 and 30 and dw 2, the offsets are 4 and 56, left ends at 88, and an
      // auto width grows by 88-4-2 = 82.
      cols--;
      for (int i = 0; i <= cols; i++)
      {
        var c = rtl ? (cols - i) : i;
        var w = colW[c];
        iLefts[c] = left;
        if (w > 0)
          left += w + dw;
      }
      if (!hasWidth && left > pL)
        width += left - pL - dw;

      // Rows always run top to bottom, whatever rtl is.
      left = pT;
      for (int i = 0; i < rows; i++)
      {
        var h = rowH[i];
        iTops[i] = left;
        if (h > 0)
          left += h + dh;
      }
      if (!hasHeight && left > pT)
        height += left - pT - dh;

      // Position items.

      for (int i = 0; i <= count; i++)
      {
        var item = items[i];
        // Empty children are skipped unless they are visible and spanned. TryGetValue fills s with
        // the span, so a nonzero s marks a spanned child.
        long s = 0L;
        if (item.EmptyBounds && !(item.Visible && _span.TryGetValue(item, out s)))
          continue;

        long v;
        _cell.TryGetValue(item, out v);
        var c = DxTool.PairToV2(v);
        var r = DxTool.PairToV1(v);

        var x = Array.BinarySearch(colIdx, c);
        var y = Array.BinarySearch(rowIdx, r);

        if (s != 0) // Usually much rarer case.
        {
          // A span's first track may be unused. The complement of a failed search gives the next
          // used slot, and ~c2 - 1 gives the last used slot before the span's end, so only used
          // tracks inside the span are summed.
          if (x < 0)
            x = ~x;
          if (y < 0)
            y = ~y;

          var cols2 = DxTool.PairToV2(s);
          var c2 = Array.BinarySearch(colIdx, c + cols2 - 1);
          var rows2 = DxTool.PairToV1(s);
          var r2 = Array.BinarySearch(rowIdx, r + rows2 - 1);

          if (c2 < 0)
            c2 = ~c2 - 1;
          if (r2 < 0)
            r2 = ~r2 - 1;

          // Starting at -dw means n visible tracks add n - 1 gaps; zero-size tracks add nothing.
          iw = -dw;

          // In right-to-left mode the leftmost covered column is the last slot, so x moves to c2
          // for the offset.
          if (rtl)
          {
            for (int t = x; t <= c2; t++)
            {
              var w = colW[t];
              if (w > 0)
                iw += w + dw;
            }
            x = c2;
          }
          else
            while (c2 >= x)
            {
              var w = colW[c2];
              if (w > 0)
                iw += w + dw;
              c2--;
            }

          ih = -dh;

          while (r2 >= y)
          {
            var h = rowH[r2];
            if (h > 0)
              ih += h + dh;
            r2--;
          }

          // A span smaller than the child's minimum leaves the child with the empty bounds set in
          // the first pass.
          if (iw < DxTool.FixTo1(item.MinWidth * k) || ih < DxTool.FixTo1(item.MinHeight * k))
            continue;

          item.Layout(ref iw, ref ih, k);
        }
        else
        {
          iw = colW[x];
          ih = rowH[y];

          // Non-spanned children are laid out again only when the final track size differs from
          // their current size.
          if (iw != item.PixelWidth || ih != item.PixelHeight)
            item.Layout(ref iw, ref ih, k);
        }

        item.Bounds = new RectF(iLefts[x], iTops[y], iw, ih);
      }
    }

    internal override void CheckOrphanedKeys()
    {
      // Only raises a flag; the pruning itself runs at the start of the next Layout.
      SetFlags(FLAG_OrphanedKeys);
    }

    internal override void RemoveFromKeys(DxElement e)
    {
      // Column and row settings are stored per index, so they aren't touched here.
      _cell.Remove(e);
      _span.Remove(e);
    }

    internal override void ClearKeys()
    {
      _cell.Clear();
      _span.Clear();
    }

    private void RemoveOrphanedKeys()
    {
      // Keys are collected first because a Dictionary can't be modified while its keys are
      // enumerated. Every key whose Parent isn't this panel is removed from both maps.
      var remove = new List<DxElement>();
      foreach (var key in _cell.Keys)
      {
        if ((object)key.Parent != this)
          remove.Add(key);
      }
      for (int i = 0; i < remove.Count; i++)
      {
        _cell.Remove(remove[i]);
      }

      remove.Clear();
      foreach (var key in _span.Keys)
      {
        if ((object)key.Parent != this)
          remove.Add(key);
      }
      for (int i = 0; i < remove.Count; i++)
      {
        _span.Remove(remove[i]);
      }
    }
  }
}
