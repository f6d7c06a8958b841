using C1.Xaml.RichTextBox.Documents;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;

namespace C1.Xaml.RichTextBox
{
    /// <summary>
    /// Indicated that styles provided by <see cref="IStyleOverride.GetStyles"/> are changed.
    /// </summary>
    public class StyleOverrideChangeEventArgs : EventArgs
    {
        /// <summary>
        /// Range on styles were changed,
        /// </summary>
        public C1TextRange Range { get; private set; }

        /// <summary>
        /// Creates an instance of the <see cref="StyleOverrideChangeEventArgs"/> class.
        /// </summary>
        /// <param name="range">Range that required new style provider.</param>
        public StyleOverrideChangeEventArgs(C1TextRange range)
        {
            Range = range;
        }
    }

    /// <summary>
    /// Defines a range of text along with styles that must be applied to this range.
    /// </summary>
    /// <remarks>
    /// <para><see cref="C1RangeStyle"/> defines a text range with a set of extra styles that must be applied to the range.
    /// In particular, extra styles can be used to override existing document styles within the range.
    /// The <see cref="C1RangeStyle"/> class is frequently used in combination with classes that implement
    /// the <see cref="IStyleOverride"/> interface.</para>
    /// </remarks>
    public class C1RangeStyle
    {
        /// <summary>
        /// Gets the range of text where the <see cref="Style"/> and other additional styles must be applied.
        /// </summary>
        public C1TextRange Range { get; private set; }

        /// <summary>
        /// Gets text styles additionally applied to the <see cref="Range"/>.
        /// </summary>
        public C1TextElementStyle Style { get; private set; }

        /// <summary>
        /// Creates an instance of C1RangeStyle to store styles of the specified range.
        /// </summary>
        /// <param name="range">Text range the styles are relevant to.</param>
        public C1RangeStyle(C1TextRange range)
        {
            Range = range;
            Style = new C1TextElementStyle();
        }
        public C1RangeStyle(C1TextRange range, C1TextElementStyle style) 
        {
            Range = range;
            Style = style;
        }
    }

    /// <summary>
    /// Combines multiple style overrides into one.
    /// </summary>
    public class C1StyleOverrideMerger : IStyleOverride
    {
        /// <summary>
        /// Merger subscribes to each override's StylesChanged and passes it on as its own event.
        /// </summary>
        private C1ObservableCollection<IStyleOverride> _overrides = new C1ObservableCollection<IStyleOverride>();

        public C1StyleOverrideMerger()
        {
            // On Reset the old items are gone before CollectionChanged, so their handlers are
            // removed here while they can still be enumerated.
            _overrides.CollectionChanging += (s, e) => {
                if (e.Action == NotifyCollectionChangedAction.Reset)
                {
                    foreach(var o in _overrides)
                        o.StylesChanged -= OnStylesChanged;
                }
            };
            _overrides.CollectionChanged += (s, e) => {
                if (e.OldItems != null)
                {
                    foreach (var o in e.OldItems.OfType<IStyleOverride>())
                        o.StylesChanged -= OnStylesChanged;
                }
                foreach (var o in _overrides)
                {
                    // Removing before adding keeps exactly one handler per override even when the
                    // same override appears again after a change.
                    o.StylesChanged -= OnStylesChanged;
                    o.StylesChanged += OnStylesChanged;
                }
            };
        }
        public Collection<IStyleOverride> Overrides { get { return _overrides; } }

        /// <summary>
        /// Merges the sources by sweeping all their boundaries in position order; each stretch gets
        /// the union of styles of the sources currently inside a range.
        /// </summary>
        public IEnumerable<C1RangeStyle> GetStyles(C1TextRange range)
        {
            // Sources that yield no ranges are dropped at once.
            var sources = _overrides.Select(o => new RangeStyleEnumerator(o.GetStyles(range))).Where(e => e.MoveNext()).ToList();
            var current = range.Start;
            while (current < range.End && sources.Count > 0)
            {
                // Picks the source whose next boundary is lowest, using the CompareTo below.
                var lowest = sources.Min();
                // A boundary at or before current gives no piece, so output begins at range.Start
                // even when sources start earlier.
                if (lowest.Current > current)
                {
                    // Sources sitting before a range add an empty style, so only sources inside a
                    // range contribute.
                    var style = sources.Aggregate(new C1TextElementStyle(), (accum, e) => { accum.Add(e.CurrentStyle); return accum; });
                    if (style.Count > 0)
                    {
                        yield return new C1RangeStyle(new C1TextRange(current, lowest.Current), style);
                    }
                    current = lowest.Current;
                }
                if (!lowest.MoveNext())
                {
                    sources.Remove(lowest);
                }
            }
        }

        /// <summary>
        /// Walks a source's ranges as a series of boundaries: start, end, next start, next end.
        /// </summary>
        private class RangeStyleEnumerator : IEnumerator<C1TextPointer>, IComparable<RangeStyleEnumerator>
        {
            private IEnumerable<C1RangeStyle> enumerable;
            private IEnumerator<C1RangeStyle> enumerator;
            /// <summary>
            /// True while Current is the end of the current range, meaning the sweep is inside that
            /// range.
            /// </summary>
            private bool isInside;

            public RangeStyleEnumerator(IEnumerable<C1RangeStyle> enumerable)
            {
                this.enumerable = enumerable;
                Reset();
            }

            public C1TextPointer Current
            {
                get
                {
                    if (isInside)
                        return enumerator.Current.Range.End;
                    return enumerator.Current.Range.Start;
                }
            }

            public C1TextElementStyle CurrentStyle
            {
                get
                {
                    if (isInside)
                        return enumerator.Current.Style;
                    return new C1TextElementStyle();
                }
            }
            object System.Collections.IEnumerator.Current
            {
                get { return Current; }
            }

            /// <summary>
            /// Going from outside to inside never advances the inner enumerator, so only leaving a
            /// range can end the walk.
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
                // Starts inside with no element read, so the first MoveNext advances the inner
                // enumerator and stands on the first start.
                isInside = true;
            }

            public void Dispose()
            {
                GC.SuppressFinalize(this);
            }

            public int CompareTo(RangeStyleEnumerator other)
            {
                return Current.CompareTo(other.Current);
            }
        }

        public event EventHandler<StyleOverrideChangeEventArgs> StylesChanged;
        private void OnStylesChanged(object sender, StyleOverrideChangeEventArgs e)
        {
            if (StylesChanged != null)
                StylesChanged(this, e);
        }
    }
}
