/*
 * Adds conditional-formatting, multi-row and field-lookup support to the grid by forwarding
 * interface members to dataBinder.bi_ and dataBinder.bj_. The formatting methods raise the
 * ItemFormatting handler and pass its arguments back to bi_. Also holds GridHost, a list of grid
 * columns whose removal respects the grid's group descriptions, plus static neighbour and
 * direction tables.
 */
using System.Collections;

namespace C1.Win.BrateTra
{
    public abstract partial class BrateTraBase : C1.Win.BrateTra.Util.BaseControls.ScrollableControl, C1.Win.BrateTra.MultiRow.IFlexGridMultiRow, IGridControl, C1.Win.CoditionalFormatting.IFormattableView, C1.Win.BrateTra.IFlexDataGrid, System.ComponentModel.ISupportInitialize
  {
    internal void FormatOwnerDrawCell(OwnerDrawCellEventArgs e)
    {
      // Formatting runs only when handlers exist and bi_.c accepts the cell; otherwise the draw
      // event is left untouched.
      if (HasItemFormatting && dataBinder.bi_.c(e.Row, e.Col))
      {
        C1.Win.CoditionalFormatting.ItemFormattingEventArgs args = new C1.Win.CoditionalFormatting.ItemFormattingEventArgs(e.Row, Cols[e.Col].Name);
        itemFormattingHandler(this, args);
        if (args.Cancel == false)
        {
          // The arguments are applied only if no handler set Cancel.
          dataBinder.bi_.e(e, args);
        }
      }
    }

    /// <summary>
    /// Uses the same gate as FormatOwnerDrawCell and returns 0 when it fails; otherwise the result
    /// comes from bi_.d, given the handler arguments, GetSellaRex for the cell and the bounds.
    /// </summary>
    internal int ComputeCellFormat(int row, int col, System.Drawing.Rectangle bounds)
    {
      if (HasItemFormatting && dataBinder.bi_.c(row, col))
      {
        C1.Win.CoditionalFormatting.ItemFormattingEventArgs args = new C1.Win.CoditionalFormatting.ItemFormattingEventArgs(row, Cols[col].Name);
        itemFormattingHandler(this, args);
        return dataBinder.bi_.d(args, this.GetSellaRex(row, col), bounds);
      }
      else
      {
        return 0;
      }
    }

    internal void RaiseDataChanged(System.ComponentModel.ListChangedEventArgs e)
    {
      // Without subscribers this does nothing.
      if (dataChangedHandler != null)
      {
        dataChangedHandler(this, e);
      }
    }

    /// <summary>
    /// Subscriptions are kept in itemFormattingHandler, the field invoked by FormatOwnerDrawCell
    /// and ComputeCellFormat.
    /// </summary>
    event System.EventHandler<C1.Win.CoditionalFormatting.ItemFormattingEventArgs> C1.Win.CoditionalFormatting.IFormattableView.ItemFormatting
    {
      add
      {
        itemFormattingHandler += value;
      }

      remove
      {
        itemFormattingHandler -= value;
      }
    }

    event System.ComponentModel.ListChangedEventHandler C1.Win.CoditionalFormatting.IFormattableView.DataChanged
    {
      add
      {
        dataChangedHandler += value;
      }

      remove
      {
        dataChangedHandler -= value;
      }
    }

    object C1.Win.CoditionalFormatting.IFormattableView.GetValue(int index, string fieldName)
    {
      return dataBinder.bi_.b(index, fieldName);
    }

    System.Collections.Generic.IEnumerable<string> C1.Win.CoditionalFormatting.IFormattableView.GetFieldNames()
    {
      return dataBinder.bi_.a();
    }

    void C1.Win.CoditionalFormatting.IFormattableView.UpdateView()
    {
      // A view update is a plain Invalidate, so the grid repaints and formatting is reapplied
      // while drawing.
      this.Invalidate();
    }

    int C1.Win.CoditionalFormatting.IFormattableView.GetItemCount()
    {
      return this.Rows.Count;
    }

    /// <summary>
    /// The IFlexDataGrid and IFlexGridMultiRow members below all forward to this object.
    /// </summary>
    internal BindingSettings CoreGrid
    {
      get
      {
        return dataBinder.bj_;
      }
    }

    string C1.Win.BrateTra.IFlexDataGrid.GetFieldNameByPos(int row, int col)
    {
      return CoreGrid.GetFieldNameByPos(row, col);
    }

    string C1.Win.BrateTra.IFlexDataGrid.GetFieldCaption(string fieldName)
    {
      return CoreGrid.GetFieldCaption(fieldName);
    }

    System.Collections.Generic.IEnumerable<C1.Win.BrateTra.MultiRow.IMultiRowFieldInfo> C1.Win.BrateTra.MultiRow.IFlexGridMultiRow.Headers
    {
      get
      {
        return CoreGrid.Headers;
      }

      set
      {
        CoreGrid.Headers = value;
      }
    }

    System.Collections.Generic.IEnumerable<C1.Win.BrateTra.MultiRow.IMultiRowFieldInfo> C1.Win.BrateTra.MultiRow.IFlexGridMultiRow.DataFields
    {
      get
      {
        return CoreGrid.DataFields;
      }

      set
      {
        CoreGrid.DataFields = value;
      }
    }

    /// <summary>
    /// A read-only list of Column objects taken from the owner grid. AddColumn never stores the
    /// same column twice, and removal may keep a column or drop its group description, depending on
    /// the grid's GroupDescriptions.
    /// </summary>
    internal class GridHost : System.Collections.Generic.IReadOnlyList<Column>, System.Collections.Generic.IReadOnlyCollection<Column>, System.Collections.Generic.IEnumerable<Column>, System.Collections.IEnumerable
    {
      private BrateTraBase grid;
      private System.Collections.Generic.List<Column> columns = new System.Collections.Generic.List<Column>();
      public GridHost(BrateTraBase owner)
      {
        grid = owner;
      }

      /// <summary>
      /// Linear search on Column.Index that returns the first match, or null when none matches.
      /// </summary>
      public Column FindByIndex(int colIndex)
      {
        int index = colIndex;
        return System.Linq.Enumerable.FirstOrDefault(columns, delegate (Column x) { return x.Index == index; });
      }

      /// <summary>
      /// Rebuilds the list. It is emptied first; SortFlags.None leaves it empty; otherwise every
      /// index is added, and with UseColSort the columns whose own Sort is None are removed again.
      /// For example, indexes {1,3} with UseColSort and column 3 unsorted leaves only column 1,
      /// unless column 3 has a non-excluded group description. A null order adds all columns and
      /// keeps them.
      /// </summary>
      public void Update(System.Collections.Generic.IEnumerable<int> indexes, C1.Win.BrateTra.SortFlags? order = null)
      {
        this.ClearColumns();
        // True only when order has a value and that value is None.
        if (order != null && ((System.Nullable<C1.Win.BrateTra.SortFlags>) order).GetValueOrDefault() == C1.Win.BrateTra.SortFlags.None && ((System.Nullable<C1.Win.BrateTra.SortFlags>) order).HasValue)
        {
          return;
        }

        this.AddColumns(indexes);
        if (order != null && ((System.Nullable<C1.Win.BrateTra.SortFlags>) order).GetValueOrDefault() == C1.Win.BrateTra.SortFlags.UseColSort && ((System.Nullable<C1.Win.BrateTra.SortFlags>) order).HasValue)
        {
          Remove(System.Linq.Enumerable.Where(indexes, delegate (int col) { return (grid.Cols[col].Sort == C1.Win.BrateTra.SortFlags.None); }));
        }
      }

      public void AddColumn(Column col)
      {
        // Already-present columns are ignored.
        if (columns.IndexOf(col) < 0)
          columns.Add(col);
      }

      public void AddColumns(System.Collections.Generic.IEnumerable<int> indexes)
      {
        // A null sequence is a no-op.
        if (indexes == null)
        {
          return;
        }

        foreach (int index in indexes)
        {
          this.AddColumn(grid.Cols[index]);
        }
      }

      public void RemoveUnindexed()
      {
        // Columns whose Index is -1 are copied into a separate list first, so the list is not
        // modified while it is being enumerated.
        System.Linq.Enumerable.ToList(System.Linq.Enumerable.Where(columns, delegate (Column x) { return x.Index == -1; })).ForEach(delegate (Column x)
          {
            Remove(x);
          });
      }

      public void Remove(int colIndex)
      {
        Remove(this.FindByIndex(colIndex));
      }

      public void Remove(Column col)
      {
        if (col == null)
        {
          return;
        }

        // A column grouped by a non-excluded description is kept. An excluded description is
        // removed from the grid, but only while the column picker is closed. In that case, and
        // when there is no group at all, the column leaves the list.
        GroupDescription group = grid.FindGroupDescription(col.Name);
        if (group != null)
        {
          if ((group as ExcludedGroupDescription) == null)
          {
            return;
          }

          if (grid.isColumnPickerOpen == false)
          {
            grid.GroupDescriptions.Remove(group);
          }
        }

        columns.Remove(col);
      }

      public void Remove(System.Collections.Generic.IEnumerable<int> indexes)
      {
        if (indexes == null)
        {
          return;
        }

        foreach (int index in indexes)
        {
          this.Remove(index);
        }
      }

      public void ClearColumns()
      {
        // While the picker is open, the list is emptied directly and group descriptions are left
        // alone.
        if (grid.isColumnPickerOpen == true)
        {
          columns.Clear();
          return;
        }
        // Iterates over a copy because Remove changes the list; columns that Remove keeps survive
        // the clear.
        foreach (Column col in columns.ToArray())
        {
          this.Remove(col.Index);
        }
      }

      public int IndexOfColumn(Column col)
      {
        return columns.IndexOf(col);
      }

      public Column this[int index]
      {
        get
        {
          return ((System.Collections.Generic.IReadOnlyList<Column>)columns)[index];
        }
      }

      public int Count
      {
        get
        {
          return ((System.Collections.Generic.IReadOnlyCollection<Column>)columns).Count;
        }
      }

      public System.Collections.Generic.IEnumerator<Column> GetEnumerator()
      {
        return ((System.Collections.Generic.IEnumerable<Column>)columns).GetEnumerator();
      }

      System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
      {
        return ((System.Collections.IEnumerable)columns).GetEnumerator();
      }
    }

    private void UpdateLastActivity(object o, System.EventArgs e)
    {
      // Stores the current UTC time in ticks in lastPickerCloseTicks.
      this.lastPickerCloseTicks = System.DateTime.UtcNow.Ticks;
    }
    /// <summary>
    /// Eight (a, b) offset pairs covering every combination of -1, 0 and 1 except (0, 0).
    /// </summary>
    private static int[,] NeighborOffsets = new int[,] { { -1, 0 }, { -1, 1 }, { 0, 1 }, { 1, 1 }, { 1, 0 }, { -1, -1 }, { 0, -1 }, { 1, -1 } };
    private static CellFlags[] DirectionOrder = new CellFlags[] { CellFlags.b, CellFlags.c, CellFlags.d, CellFlags.e, CellFlags.f, CellFlags.g, CellFlags.h, CellFlags.i };
    /// <summary>
    /// The same eight CellFlags as DirectionOrder, in a different order.
    /// </summary>
    private static CellFlags[] AlternateDirectionOrder = new CellFlags[] { CellFlags.h, CellFlags.i, CellFlags.f, CellFlags.e, CellFlags.d, CellFlags.g, CellFlags.b, CellFlags.c };
    /// <summary>
    /// A single three-element buffer, static and therefore shared by all grid instances.
    /// </summary>
    private static System.Drawing.Point[] ScratchPoints = new System.Drawing.Point[3];

    /// <summary>
    /// Holds a column name for a predicate that matches group descriptions with that PropertyName,
    /// skipping ExcludedGroupDescription instances.
    /// </summary>
    private sealed class ColumnGroupMatcher
    {
      public string columnName;
      internal bool MatchesColumn(GroupDescription gd)
      {
        return gd.PropertyName == this.columnName && (gd as ExcludedGroupDescription) == null;
      }
    }
  }
}
