using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using C1.Xaml.RichTextBox.Documents;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;

namespace C1.Xaml.RichTextBox
{
    /// <summary>
    /// Delegate IStyleOverride implementation.
    /// </summary>
    internal class DelegateStyleOverride : IStyleOverride
    {
        private Func<C1TextRange, IEnumerable<C1RangeStyle>> _getStyles;

        /// <summary>
        /// Initializes a new instance of the <see cref="DelegateStyleOverride"/> class.
        /// </summary>
        /// <param name="getStyles">The delegate for GetStyles method.</param>
        public DelegateStyleOverride(Func<C1TextRange, IEnumerable<C1RangeStyle>> getStyles)
        {
            _getStyles = getStyles;
        }

        /// <summary>
        /// Returns merged ranges of styles. This implementation simply delegates call to a function
        /// passes in constructor.
        /// </summary>
        /// <param name="range">The range that will define elements to be returned.</param>
        /// <returns>A enumerable collection of <see cref="C1RangeStyle" /> items sequence.</returns>
        public IEnumerable<C1RangeStyle> GetStyles(C1TextRange range)
        {
            return _getStyles(range);
        }

        /// <summary>
        /// This implementation never fires this event.
        /// </summary>
        public event EventHandler<StyleOverrideChangeEventArgs> StylesChanged;
    }

    /// <summary>
    /// Provides data for the <see cref="C1RangeStyleCollection.StylesChanged"/> event.
    /// </summary>
    public class StyleOverrideChangeEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the <see cref="C1TextRange" /> to which this event instance corresponds.
        /// </summary>
        public C1TextRange Range { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="StyleOverrideChangeEventArgs"/> class.
        /// </summary>
        /// <param name="range">The <see cref="C1TextRange"/> to which this event instance corresponds.</param>
        public StyleOverrideChangeEventArgs(C1TextRange range)
        {
            Range = range;
        }
    }

    /// <summary>
    /// Represents an association between a <see cref="C1TextRange">range</see> with a <see cref="C1TextElementStyle">style</see>.
    /// </summary>
    public class C1RangeStyle
    {
        /// <summary>
        /// Gets the range.
        /// </summary>
        public C1TextRange Range { get; private set; }

        /// <summary>
        /// Gets the style.
        /// </summary>
        public C1TextElementStyle Style { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="C1RangeStyle"/> class.
        /// </summary>
        /// <param name="range">The range.</param>
        public C1RangeStyle(C1TextRange range)
        {
            Range = range;
            Style = new C1TextElementStyle();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="C1RangeStyle"/> class.
        /// </summary>
        /// <param name="range">The range.</param>
        /// <param name="style">The style.</param>
        public C1RangeStyle(C1TextRange range, C1TextElementStyle style)
        {
            Range = range;
            Style = style;
        }
    }

    /// <summary>
    /// Represents a merge of several <see cref="IStyleOverride"/> instances.
    /// </summary>
    public class C1StyleOverrideMerger : IStyleOverride
    {
        private C1ObservableCollection<IStyleOverride> _overrides = new C1ObservableCollection<IStyleOverride>();

        /// <summary>
        /// Initializes a new instance of the <see cref="C1StyleOverrideMerger"/> class.
        /// </summary>
        public C1StyleOverrideMerger()
        {
            // On Reset, CollectionChanged gives no OldItems, so handlers are detached here while
            // the old items are still in the collection.
            _overrides.CollectionChanging += (s, e) => 
            {
                if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Reset)
                {
                    foreach (var o in _overrides)
                    {
                        o.StylesChanged -= OnStylesChanged;
                    }
                }
            };
            _overrides.CollectionChanged += (s, e) => 
            {
                if (e.OldItems != null)
                {
                    foreach (var o in e.OldItems.OfType<IStyleOverride>())
                    {
                        o.StylesChanged -= OnStylesChanged;
                    }
                }
                // Detaching before attaching keeps each override subscribed only once, however
                // often this handler runs.
                foreach (var o in _overrides)
                {
                    o.StylesChanged -= OnStylesChanged;
                    o.StylesChanged += OnStylesChanged;
                }
            };
        }

        /// <summary>
        /// Gets the collection of <see cref="IStyleOverride"/> instances.
        /// </summary>
        public System.Collections.ObjectModel.Collection<IStyleOverride> Overrides
        {
            get
            {
                return _overrides;
            }
        }

        /// <summary>
        /// IStyleOverride.GetStyles implementation.
        /// </summary>
        /// <param name="range">The range that will define styles to be returned.</param>
        /// <returns>Merged enumeration of styles.</returns>
        public IEnumerable<C1RangeStyle> GetStyles(C1TextRange range)
        {
            // Only overrides that return at least one piece take part. The first MoveNext moves
            // each enumerator onto the start of its first piece.
            var enumerators = _overrides
                .Select(o => new RangeStyleEnumerator(o.GetStyles(range)))
                .Where(e => e.MoveNext())
                .ToList();
            if (enumerators.Count == 0) yield break;

            // Output begins at range.Start, and anything before it is dropped. The sweep ends at
            // range.End or when every source is exhausted.
            C1TextPointer start = range.Start;
            while (start < range.End && enumerators.Count > 0)
            {
                // Min picks the source whose next boundary comes first, using CompareTo, so pieces
                // are cut at every boundary of every source.
                var min = enumerators.Min();
                // Equal boundaries produce no empty piece; only the enumerator advances.
                if (min.Current > start)
                {
                    // Sources that are between pieces add an empty style, so the merged style
                    // holds only the sources currently inside a piece.
                    var style = enumerators.Aggregate(new C1TextElementStyle(), (accum, e) => { accum.Add(e.CurrentStyle); return accum; });
                    if (style.Count > 0)
                    {
                        yield return new C1RangeStyle(new C1TextRange(start, min.Current), style);
                    }
                    start = min.Current;
                }
                if (!min.MoveNext())
                {
                    enumerators.Remove(min);
                }                
            }
        }

        /// <summary>
        /// Enumerates range style pieces.
        /// </summary>
        /// <seealso cref="System.Collections.Generic.IEnumerator{C1TextPointer}" />
        /// <seealso cref="System.Collections.IEnumerator" />
        /// <seealso cref="System.IDisposable" />
        /// <seealso cref="System.IComparable{RangeStyleEnumerator}" />
        private class RangeStyleEnumerator : IEnumerator<C1TextPointer>, IEnumerator, IDisposable, IComparable<RangeStyleEnumerator>
        {
            private IEnumerable<C1RangeStyle> enumerable;
            private IEnumerator<C1RangeStyle> enumerator;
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
                    // While inside a piece, the next boundary is that piece's end; otherwise it is
                    // the next piece's start.
                    return isInside ? enumerator.Current.Range.End : enumerator.Current.Range.Start;
                }
            }

            public C1TextElementStyle CurrentStyle
            {
                get
                {
                    // Between pieces this source adds no style.
                    return isInside ? enumerator.Current.Style : new C1TextElementStyle();
                }
            }

            object IEnumerator.Current
            {
                get
                {
                    return Current;
                }
            }

            /// <summary>
            /// Alternates between a piece's start and end. Leaving a piece moves on to the next one
            /// and reports false when the source has no more.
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
                }
                return true;
            }

            public void Reset()
            {
                enumerator = enumerable.GetEnumerator();
                // isInside starts as true so that the first MoveNext calls enumerator.MoveNext and
                // lands on the first piece's start with isInside false.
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

        /// <summary>
        /// Occurs when the styles of any of the merged override instances change.
        /// </summary>
        public event EventHandler<StyleOverrideChangeEventArgs> StylesChanged;
        private void OnStylesChanged(object sender, StyleOverrideChangeEventArgs e)
        {
            if (StylesChanged != null)
            {
                StylesChanged(this, e);
            }
        }
    }
}
