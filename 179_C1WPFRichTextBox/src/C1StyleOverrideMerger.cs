/*
 * Merges the styles reported by several style overrides into one ordered stream of non-overlapping
 * styled ranges, and relays each override's change notification as this object's own StylesChanged
 * event. The Overrides collection's change events keep exactly one subscription per current
 * override. GetStyles turns each override's result into a sequence of start and end points. It
 * repeatedly advances whichever override has the nearest point, emitting the combined style for
 * the stretch of text just passed.
 */
using C1.WPF.RichTextBox.Documents;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;

namespace C1.WPF.RichTextBox
{
    /// <summary>
    /// Represents a class that overrides or merges styles of the control's text.
    /// </summary>
    public class C1StyleOverrideMerger : IStyleOverride
    {
        private C1ObservableCollection<IStyleOverride> _overrides = new C1ObservableCollection<IStyleOverride>();

        /// <summary>
        /// Creates an instance of class.
        /// </summary>
        public C1StyleOverrideMerger()
        {
            // On Reset every current override is unsubscribed here, before the collection is
            // emptied, because the CollectionChanged handler below only unsubscribes items listed
            // in OldItems.
            _overrides.CollectionChanging += (s, e) =>
            {
                if (e.Action == NotifyCollectionChangedAction.Reset)
                {
                    foreach (var overrider in _overrides)
                    {
                        overrider.StylesChanged -= OnStylesChanged;
                    }
                }
            };

            _overrides.CollectionChanged += (s, e) =>
            {
                if (e.OldItems != null)
                {
                    foreach (var overrider in e.OldItems.OfType<IStyleOverride>())
                    {
                        overrider.StylesChanged -= OnStylesChanged;
                    }
                }

                // Removing before adding leaves each remaining override with exactly one handler,
                // however many times this runs.
                foreach (var overrider in _overrides)
                {
                    overrider.StylesChanged -= OnStylesChanged;
                    overrider.StylesChanged += OnStylesChanged;
                }
            };
        }

        /// <summary>
        /// Walks one override's ranges as alternating boundary points (start, then end, then the
        /// next start). Its style counts only between a start and its end.
        /// </summary>
        private class RangeStyleEnumerator : IEnumerator<C1TextPointer>, IComparable<RangeStyleEnumerator>
        {
            public RangeStyleEnumerator(IEnumerable<C1RangeStyle> enumerable)
            {
                this.enumerable = enumerable;
                Reset();
            }

            public C1TextPointer Current
            {
                get { return isInside ? enumerator.Current.Range.End : enumerator.Current.Range.Start; }
            }

            public C1TextElementStyle CurrentStyle
            {
                get { return isInside ? enumerator.Current.Style : new C1TextElementStyle(); }
            }

            object IEnumerator.Current
            {
                get { return Current; }
            }

            /// <summary>
            /// From inside a range, the next point is the following range's Start, and false is
            /// returned once there are none. From outside, the next point is the current range's
            /// End and always exists.
            /// </summary>
            public bool MoveNext()
            {
                if (isInside)
                {
                    isInside = false;
                    return enumerator.MoveNext();
                }

                isInside = true;
                return true;
            }

            public void Reset()
            {
                enumerator = enumerable.GetEnumerator();
                isInside = true;
            }

            public void Dispose()
            {
                GC.SuppressFinalize(this);
            }

            /// <summary>
            /// Lets enumerators.Min() pick the override whose next boundary comes first.
            /// </summary>
            public int CompareTo(RangeStyleEnumerator other)
            {
                return Current.CompareTo(other.Current);
            }

            private IEnumerable<C1RangeStyle> enumerable;
            private IEnumerator<C1RangeStyle> enumerator;
            private bool isInside;
        }

        /// <summary>
        /// Returns all styles set in the specified range of text, order by position in text.
        /// </summary>
        /// <param name="range">Range of text to get styles.</param>
        /// <returns>All styles set in the specified range of text.</returns>
        public IEnumerable<C1RangeStyle> GetStyles(C1TextRange range)
        {
            // The priming MoveNext moves to the first range's Start, and overrides that return no
            // styles are dropped.
            var enumerators = _overrides.Select(o => new RangeStyleEnumerator(o.GetStyles(range))).Where(e => e.MoveNext()).ToList();
            var start = range.Start;
            while (start < range.End && enumerators.Count > 0)
            {
                var end = enumerators.Min();
                // Example: A yields bold [2,5), B italic [4,8), range [0,10). The empty stretch
                // [0,2) is skipped, then the loop emits [2,4) bold, [4,5) bold+italic and [5,8)
                // italic.
                if (end.Current > start)
                {
                    var style = enumerators.Aggregate(new C1TextElementStyle(), (accum, e) => { accum.Add(e.CurrentStyle); return accum; });
                    if (style.Count > 0)
                    {
                        yield return new C1RangeStyle(new C1TextRange(start, end.Current), style);
                    }
                    start = end.Current;
                }

                // An exhausted override no longer contributes, and the loop ends when none remain.
                if (!end.MoveNext())
                {
                    enumerators.Remove(end);
                }
            }
        }

        /// <summary>
        /// Called when range of text styles should be updated.
        /// </summary>
        public event EventHandler<StyleOverrideChangeEventArgs> StylesChanged;

        /// <summary>
        /// Gets an enumerable collection of Style Overrides.
        /// </summary>
        public Collection<IStyleOverride> Overrides
        {
            get { return _overrides; }
        }

        private void OnStylesChanged(object sender, StyleOverrideChangeEventArgs e)
        {
            if (StylesChanged != null)
            {
                StylesChanged(this, e);
            }
        }
    }
}
