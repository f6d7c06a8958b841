/*
 * Combines the spans of several IStyleOverride sources into one sequence of non-overlapping spans
 * over a range, and re-raises any source's StylesChanged as its own. GetStyles turns each source's
 * spans into a stream of alternating start and end points. It then keeps advancing the stream with
 * the smallest point and emits the merged style for each gap since the previous point. The
 * constructor's handlers keep at most one subscription per source in Overrides across adds,
 * removes, replacements and resets.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using C1.WPF.Core;
using C1.WPF.RichTextBox.Documents;

namespace C1.WPF.RichTextBox
{
  /// <summary>
  /// Implementation of <see cref="IStyleOverride"/>. Merges the <see cref="IStyleOverride.GetStyles"/>
  /// </summary>
  public class C1StyleOverrideMerger : IStyleOverride
  {
    public C1StyleOverrideMerger()
    {
      _overrides.CollectionChanging += (s, e) =>
        {
          if (e.Action == NotifyCollectionChangedAction.Reset)
          {
            // remove the eventhandler here so that it is not invoked which result in a flood of source updates
            foreach (var o in _overrides)
              o.StylesChanged -= OnStylesChanged;
          }
        };
      _overrides.CollectionChanged += (s, e) =>
        {
          // remove first to ensure an eventhandler for a given overrid will only be added once
          if (e.OldItems != null)
            e.OldItems.OfType<IStyleOverride>().ForEach(o => o.StylesChanged -= OnStylesChanged);
          
          // Removing before adding each remaining source leaves exactly one handler from this
          // merger on it, even when the source is already subscribed.
          _overrides.ForEach(o => { o.StylesChanged -= OnStylesChanged; o.StylesChanged += OnStylesChanged; } );
        };
    }

    private C1ObservableCollection<IStyleOverride> _overrides = new C1ObservableCollection<IStyleOverride>();
    
    /// <summary>
    /// Gets a collection of style overrides
    /// </summary>
    public Collection<IStyleOverride> Overrides { get { return _overrides; } }

    public IEnumerable<C1RangeStyle> GetStyles(C1TextRange range)
    {
      // Only sources that produce at least one span are kept. The first MoveNext places each
      // stream on its first span's start.
      var enumerators = _overrides
        .Select(o => new RangeStyleEnumerator(o.GetStyles(range)))
        .Where(e => e.MoveNext())
        .ToList();

      var pos = range.Start;

      while (pos < range.End && enumerators.Count > 0)
      {
        var min = enumerators.Min();

        // Once the smallest point lies past pos, every stream's CurrentStyle covers [pos, that
        // point). Example: A on [0,10] and B on [5,15] give [0,5] with A, [5,10] with both, and
        // [10,15] with B.
        if (min.Current > pos)
        {
          var style = enumerators.Aggregate(new C1TextElementStyle(), (accum, e) => { accum.Add(e.CurrentStyle); return accum; });
          if (style.Count > 0)
            yield return new C1RangeStyle(new C1TextRange(pos, min.Current), style);
          pos = min.Current;
        }

        // Exhausted streams are dropped. The loop ends when none remain or pos reaches range.End.
        if (!min.MoveNext())
          enumerators.Remove(min);
      }
    }

    public event System.EventHandler<StyleOverrideChangeEventArgs> StylesChanged;

    void OnStylesChanged(object sender, StyleOverrideChangeEventArgs e)
    {
      if (StylesChanged != null)
        StylesChanged(this, e);
    }

    /// <summary>
    /// Presents a source's spans as alternating start and end points. isInside true means Current
    /// is the current span's End, and CurrentStyle is that span's style.
    /// </summary>
    private class RangeStyleEnumerator : 
      IEnumerator<C1TextPointer>,
      System.IComparable<RangeStyleEnumerator>
    {
      private IEnumerable<C1RangeStyle> enumerable;
      private IEnumerator<C1RangeStyle> enumerator;
      private bool isInside;

      public RangeStyleEnumerator(IEnumerable<C1RangeStyle> enumerable)
      {
        this.enumerable = enumerable;
        // Reset leaves isInside true, so the first MoveNext advances the inner enumerator to the
        // first span.
        this.Reset();
      }

      public C1TextPointer Current
      {
        get { return isInside ? enumerator.Current.Range.End : enumerator.Current.Range.Start; }
      }

      public C1TextElementStyle CurrentStyle
      {
        // Between spans, the stream contributes an empty style.
        get { return isInside ? enumerator.Current.Style : new C1TextElementStyle(); }
      }

      object System.Collections.IEnumerator.Current
      {
        get { return this.Current; }
      }

      /// <summary>
      /// Switching from a start to an end always succeeds. False is returned only when the source
      /// has no next span.
      /// </summary>
      public bool MoveNext()
      {
        if (isInside)
        {
          isInside = false;
          return enumerator.MoveNext();
        }
        else
        {
          isInside = true;
          return true;
        }
      }

      public void Reset()
      {
        // Calls GetEnumerator again, so the source sequence is enumerated afresh from its start.
        enumerator = enumerable.GetEnumerator();
        isInside = true;
      }

      public void Dispose()
      {
        System.GC.SuppressFinalize(this);
      }

      /// <summary>
      /// Orders streams by their current boundary point. Min relies on this to pick the stream to
      /// advance.
      /// </summary>
      public int CompareTo(RangeStyleEnumerator other)
      {
        return this.Current.CompareTo(other.Current);
      }
    }
  }
}
