/*
 * Stores styles bound to document ranges and keeps a position-sorted list of start and end edges
 * in step with the items. GetStyles can then sweep the edges once and produce non-overlapping
 * spans, each with the merged style of the items active over it. Each insert, replace, remove or
 * clear goes through the Collection overrides, which add or drop the item's two edges and raise
 * StylesChanged with the affected range. Edges are also chained through Next, which FindEdge
 * passes to the search as each edge's upper bound.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using C1.WPF.RichTextBox.Documents;

namespace C1.WPF.RichTextBox
{
  public class C1RangeStyleCollection : Collection<C1RangeStyle>, IStyleOverride
  {
    /// <summary>
    /// Removes all RangeStyles that overlap a given document range.
    /// </summary>
    public void RemoveRange(C1TextRange range)
    {
      // Edges are swept in order over a copy, because Remove changes _edges during the loop.
      // Example: a style on [10,20] with range [15,30] is marked at start 10 ≤ 30 and removed at
      // end 20 ≥ 15. A style on [40,50] is never marked, so it stays.
      var disableRemove = new Dictionary<C1RangeStyle, bool>();
      foreach (var edge in _edges.ToList())
      {
        if (edge.IsStart)
        {
          if (edge.Position <= range.End)
            disableRemove[edge.RangeStyle] = true;
        }
        else if (edge.Position >= range.Start)
        {
          if (disableRemove.ContainsKey(edge.RangeStyle))
            Remove(edge.RangeStyle);
        }
      }
    }

    /// <summary>
    /// Walks the edges with a list of active styles and emits a span between consecutive edge
    /// positions. Example: A on [0,10] and B on [5,15] give spans [0,5] with A, [5,10] with A and
    /// B, and [10,15] with B.
    /// </summary>
    public IEnumerable<C1RangeStyle> GetStyles(C1TextRange range)
    {
      if (_edges.Count == 0)
        yield break;

      var styles = new List<C1RangeStyle>();

      var pos = _edges[0].Position;

      for (int i = 0; i < _edges.Count && pos < range.End; i++)
      {
        var newPos = _edges[i].Position;

        // pos != newPos skips zero-length gaps where several edges share a position. newPos >
        // range.Start skips spans that end at or before the range.
        if (styles.Count > 0 && newPos > range.Start && pos != newPos)
        {
          var style = new C1TextElementStyle();
          styles.ForEach(s => style.Add(s.Style));

          // A span whose merged style is empty is not returned.
          if (style.Count > 0)
            yield return new C1RangeStyle(new C1TextRange(pos, newPos), style);
        }

        if (_edges[i].IsStart)
          styles.Add(_edges[i].RangeStyle);
        else
          styles.Remove(_edges[i].RangeStyle);

        pos = newPos;
      }
    }

    public event System.EventHandler<StyleOverrideChangeEventArgs> StylesChanged;

    void OnStylesChanged(C1TextRange range)
    {
      if (StylesChanged != null)
        StylesChanged(this, new StyleOverrideChangeEventArgs(range));
    }

    /// <summary>
    /// One boundary of an item. Its position is copied from the range's Start or End when the edge
    /// is created.
    /// </summary>
    class RangeStyleEdge
    {
      public C1RangeStyle RangeStyle;
      public bool IsStart;
      public C1TextPointer Position { get; set; }
      public RangeStyleEdge Next { get; set; }

      public RangeStyleEdge(C1RangeStyle rangeStyle, bool isStart)
      {
        RangeStyle = rangeStyle;
        IsStart = isStart;
        Position = IsStart ? RangeStyle.Range.Start : RangeStyle.Range.End;
      }
    }

    /// <summary>
    /// Sorted by position, and kept in step with the collection's items.
    /// </summary>
    List<RangeStyleEdge> _edges = new List<RangeStyleEdge>();

    #region collection overrides

    protected override void ClearItems()
    {
      base.ClearItems();

      C1TextRange range = null;
      // The affected range runs from the first edge to the last, and is taken before clearing. An
      // empty collection raises no event.
      if (_edges.Count > 0)
        range = new C1TextRange(_edges.First().Position, _edges.Last().Position);

      _edges.Clear();

      if (range != null)
        OnStylesChanged(range);
    }

    protected override void InsertItem(int index, C1RangeStyle item)
    {
      base.InsertItem(index, item);
      AddEdges(item);

      OnStylesChanged(item.Range);
    }

    protected override void RemoveItem(int index)
    {
      // The item is read before removal, because its edges are located by reference afterwards.
      var item = this[index];
      base.RemoveItem(index);

      RemoveEdges(item);
    }

    protected override void SetItem(int index, C1RangeStyle item)
    {
      var oldItem = this[index];
      base.SetItem(index, item);

      // The old edges are removed first, so the replaced item's range is reported and no longer
      // appears in GetStyles.
      RemoveEdges(oldItem);
      AddEdges(item);
    }
    #endregion

    #region edge management

    /// <summary>
    /// The start edge is inserted first and the end edge always after it, so a zero-length style
    /// opens and closes at one position, leaving it out of every span.
    /// </summary>
    private void AddEdges(C1RangeStyle item)
    {
      // insert start edge
      int startIndex = FindEdge(item.Range.Start);
      AddEdge(startIndex, new RangeStyleEdge(item, true));

      // insert end edge
      AddEdge(System.Math.Max(FindEdge(item.Range.End), startIndex + 1), new RangeStyleEdge(item, false));

      OnStylesChanged(item.Range);
    }

    /// <summary>
    /// Relinks the predecessor and the new edge before Insert, while index still refers to the list
    /// as it was before insertion.
    /// </summary>
    private void AddEdge(int index, RangeStyleEdge edge)
    {
      if (index < _edges.Count)
      {
        edge.Next = _edges[index];
      }
      if (index > 0)
        _edges[index - 1].Next = edge;

      _edges.Insert(index, edge);
    }

    private void RemoveEdges(C1RangeStyle item)
    {
      C1TextPointer start = null;
      C1TextPointer end = null;
      // The index advances only when nothing is removed, because RemoveEdge shifts later edges
      // down. StylesChanged fires only if both edges were found.
      for (int i = 0; i < _edges.Count; )
      {
        if (ReferenceEquals(_edges[i].RangeStyle, item))
        {
          if (_edges[i].IsStart)
            start = _edges[i].Position;
          else
            end = _edges[i].Position;

          RemoveEdge(i);
        }
        else
          i++;
      }

      if (start != null && end != null)
        OnStylesChanged(new C1TextRange(start, end));
    }

    private void RemoveEdge(int index)
    {
      // The predecessor's Next skips the removed edge, or becomes null when the removed edge was
      // last.
      if (index > 0)
        _edges[index - 1].Next = index + 1 < _edges.Count ? _edges[index + 1] : null;

      _edges.RemoveAt(index);
    }

    private int FindEdge(C1TextPointer position)
    {
      if (_edges.Count == 0)
        return 0;

      int index = Algorithms.FindValue(_edges, (RangeStyleEdge e) => e.Position, (RangeStyleEdge e) => e.Next != null ? e.Next.Position : e.Position, position);

      if (index < 0) // first edge position > position
        return 0;

      if (index == _edges.Count) // last edge position <= position
        return _edges.Count;

      // An exact match inserts at that edge's index, ahead of it. Otherwise the found edge lies
      // before position and insertion goes just after it.
      if (_edges[index].Position == position)
        return index;
      else
        return index + 1;
    }

    #endregion
  }
}
