using System;
using System.Collections.Generic;
using System.Linq;
#if WINDOWS_UWP
using Windows.UI.Xaml;
using Windows.UI.Xaml.Documents;
#else
using System.Windows;
using System.Windows.Documents;
#endif

#if WINDOWS_UWP
namespace C1.Xaml.RichTextBox.Documents
#else
namespace C1.WPF.RichTextBox.Documents
#endif
{
    [System.Diagnostics.DebuggerDisplay("{_element}, {_offset}")]
    public class C1TextPointer : IComparable<C1TextPointer>
    {
        /// <summary>
        /// Always assign this field in the Update method.
        /// </summary>
        private C1TextElement _element;
        /// <summary>
        /// Always assign this field in the Update method.
        /// </summary>
        private int _offset;
        private TextGeneration _generation;

        /// <summary>
        /// Get the element containing this position.
        /// </summary>
        public C1TextElement Element 
        {
            get
            {
                Update();
                return _element;
            }
        }

        /// <summary>
        /// The offset of this position.
        /// </summary>
        public int Offset
        {
            get
            {
                Update();
                return _offset;
            }
        }

        /// <summary>
        /// The logical direction of the cursor.
        /// </summary>
        public LogicalDirection LogicalDirection { get; internal set; }

        /// <summary>
        /// Passed to the generation transforms when this position is updated.
        /// </summary>
        internal bool InsertBefore { get; set; }

        /// <summary>
        /// This property is only used in the end position.
        /// </summary>
        internal bool IsHyperlinkPosition { get; set; }

        /// <summary>
        /// Create a new instance.
        /// </summary>
        /// <param name="element">The element of the position.</param>
        /// <param name="offset">The offset of the element.</param>
        public C1TextPointer(C1TextElement element, int offset) : this(element, offset, LogicalDirection.Forward) { }

        public C1TextPointer(C1TextElement element, int offset, LogicalDirection logicalDirection)
        {
            _element = element;
            _offset = offset;
            LogicalDirection = logicalDirection;
            _generation = _element.LastGeneration;
        }

        /// <summary>
        /// Create a position with the element and offset from the existing position.
        /// </summary>
        /// <param name="position"></param>
        public C1TextPointer(C1TextPointer position) : this(position.Element, position.Offset, position.LogicalDirection) {
            IsHyperlinkPosition = position.IsHyperlinkPosition;
        }

        public int CompareTo(C1TextPointer other)
        {
            if (Element == other.Element)
            {
                return Offset.CompareTo(other.Offset);
            }

            var anc1 = new List<C1TextElement>();
            var anc2 = new List<C1TextElement>();
            anc1.Add(Element);
            anc2.Add(other.Element);
            Element.AddParents(anc1);
            other.Element.AddParents(anc2);
            if (anc1[anc1.Count - 1] != anc2[anc2.Count - 1])
            {
                throw new ArgumentException("Argument not in the same document.", "other");
            }
            int index = 0;
            while (index + 1 < anc1.Count && index + 1 < anc2.Count && anc1[anc1.Count - index - 2] == anc2[anc2.Count - index - 2])
            {
                index++;
            }
            int indexInParent1 = index + 1 < anc1.Count ? anc1[anc1.Count - index - 2].Index * 2 + 1 : Offset * 2;
            int indexInParent2 = index + 1 < anc2.Count ? anc2[anc2.Count - index - 2].Index * 2 + 1 : other.Offset * 2;

            return indexInParent1.CompareTo(indexInParent2);
        }

        public override bool Equals(object obj)
        {
            var pos = obj as C1TextPointer;
            return pos != null && pos == this;
        }

        public override int GetHashCode()
        {
            return Element.GetHashCode() + Offset.GetHashCode();
        }

        public static bool operator ==(C1TextPointer pointer1, C1TextPointer pointer2)
        {
            return ((object)pointer1 == null && (object)pointer2 == null) || ((object)pointer1 != null && (object)pointer2 != null && pointer1.Element == pointer2.Element && pointer1.Offset == pointer2.Offset);
        }
        public static bool operator !=(C1TextPointer pointer1, C1TextPointer pointer2)
        {
            return !(pointer1 == pointer2);
        }
        public static bool operator <(C1TextPointer pointer1, C1TextPointer pointer2)
        {
            return pointer1.CompareTo(pointer2) < 0;
        }
        public static bool operator >(C1TextPointer pointer1, C1TextPointer pointer2)
        {
            return pointer1.CompareTo(pointer2) > 0;
        }
        public static bool operator <=(C1TextPointer pointer1, C1TextPointer pointer2)
        {
            return pointer1.CompareTo(pointer2) <= 0;
        }
        public static bool operator >=(C1TextPointer pointer1, C1TextPointer pointer2)
        {
            return pointer1.CompareTo(pointer2) >= 0;
        }

        /// <summary>
        /// Gets the offset of a position from the current position.
        /// </summary>
        /// <param name="offset">How many Unicode symbols to move.</param>
        /// <param name="tagFilter">The filter of tag.</param>
        /// <returns>The position of the offset from the current position. If there are not enought positions before or after, null is returned.</returns>
        /// <remarks>
        /// Tags represent dummy symbols used to be summerized into the offset of the position.
        /// </remarks>
        public C1TextPointer GetPositionAtOffset(int offset, Predicate<Tag> tagFilter)
        {
            var result = new C1TextPointer(Element, Offset);
            while (offset > 0)
            {
                if (result == result.Element.ContentEnd)
                {
                    if (result.Element.Parent == null)
                    {
                        return null;
                    }
                    if (tagFilter == null || !tagFilter((Tag)result.Element.EndTag))
                    {
                        offset--;
                    }
                    result = new C1TextPointer(result.Element.Parent, result.Element.Index + 1);
                }
                else if (result.Element.Children.Count > result.Offset)
                {
                    result = result.Element.Children[result.Offset].ContentStart;
                    if (tagFilter == null || !tagFilter((Tag)result.Element.StartTag))
                    {
                        offset--;
                    }
                }
                else
                {
                    int addition = Math.Min(result.Element.ContentEnd.Offset - result.Offset, offset);
                    result._offset += addition;
                    offset -= addition;
                }
            }
            while (offset < 0)
            {
                if (result == result.Element.ContentStart)
                {
                    if (result.Element.Parent == null)
                    {
                        return null;
                    }
                    if (tagFilter == null || !tagFilter((Tag)result.Element.StartTag))
                    {
                        offset++;
                    }
                    result = new C1TextPointer(result.Element.Parent, result.Element.Index);
                }
                else if (result.Element.Children.Count > result.Offset - 1)
                {
                    result = result.Element.Children[result.Offset - 1].ContentEnd;
                    if (tagFilter == null || !tagFilter((Tag)result.Element.EndTag))
                    {
                        offset++;
                    }
                }
                else
                {
                    int subtraction = Math.Min(result.Offset - result.Element.ContentStart.Offset, -offset);
                    result._offset -= subtraction;
                    offset += subtraction;
                }
            }
            return result;
        }

        /// <summary>
        /// Gets the offset of a position from the current position.
        /// </summary>
        /// <param name="offset">How many Unicode symbols to move.</param>
        /// <returns>The position of the offset from the current position. If there are not enought positions before or after, null is returned.</returns>
        /// <remarks>
        /// Tags represent dummy symbols used to be summerized into the offset of the position.
        /// </remarks>
        public C1TextPointer GetPositionAtOffset(int offset)
        {
            return GetPositionAtOffset(offset, null);
        }

        /// <summary>
        /// Gets the the offset between this position and the specified position.
        /// </summary>
        /// <param name="position"></param>
        /// <param name="tagFilter">The filter of tag.</param>
        /// <returns>The offset of the two positions. If the position is before the current position, a negative offset is returned, otherwize, a positive is returned.</returns>
        public int GetOffsetToPosition(C1TextPointer position, Predicate<Tag> tagFilter)
        {
            int comparison = this.CompareTo(position);
            C1TextPointer startPosition, endPosition;
            int direction = 1;
            if (comparison < 0)
            {
                startPosition = this;
                endPosition = position;
            }
            else if (comparison > 0)
            {
                startPosition = position;
                endPosition = this;
                direction = -1;
            }
            else return 0;
            int result = 0;
            var current = startPosition;
            while (current != endPosition)
            {
                if (current.Element.IsLeaf && current != current.Element.ContentEnd)
                {
                    if (endPosition.Element == current.Element)
                    {
                        result += endPosition.Offset - current.Offset;
                        current = endPosition;
                    }
                    else
                    {
                        result += current.Element.ContentEnd.Offset - current.Offset;
                        current = current.Element.ContentEnd;
                    }
                }
                else
                {
                    if (tagFilter == null || !tagFilter((Tag)current.GetSymbol(LogicalDirection.Forward)))
                    {
                        result++;
                    }
                    current = current.GetPositionAtOffset(1);
                }
            }
            return result * direction;
        }

        /// <summary>
        /// Gets the the offset between this position and the specified position.
        /// </summary>
        /// <param name="position"></param>
        /// <returns>The offset of the two positions. If the position is before the current position, a negative offset is returned, otherwize, a positive is returned.</returns>
        public int GetOffsetToPosition(C1TextPointer position)
        {
            return GetOffsetToPosition(position, null);
        }

        /// <summary>
        /// Enumerate the positions from the current position.
        /// </summary>
        /// <param name="dir"></param>
        /// <returns></returns>
        public IEnumerable<C1TextPointer> Enumerate(LogicalDirection dir)
        {
            int delta = dir == LogicalDirection.Forward ? 1 : -1;
            var next = GetPositionAtOffset(delta);
            while (next != null)
            {
                if (next.Symbol is char && ((char)next.Symbol).IsLowSurrogate())
                {
                    next = next.GetPositionAtOffset(delta);
                }
                else
                {
                    yield return next;
                    next = next.GetPositionAtOffset(delta);
                }
            }
        }

        /// <summary>
        /// Gets the closest position in the given direction that matches the predicate.
        /// </summary>
        /// <param name="dir"></param>
        /// <param name="Pre"></param>
        /// <returns></returns>
        internal C1TextPointer GetClosestPointer(LogicalDirection dir, Predicate<C1TextPointer> Pre)
        {
            int delta = dir == LogicalDirection.Forward ? 1 : -1;
            var next = GetPositionAtOffset(delta);
            while (next != null)
            {
                if (next.Symbol is char && ((char)next.Symbol).IsLowSurrogate())
                {
                    next = next.GetPositionAtOffset(delta);
                }
                else
                {
                    if (Pre(next))
                    {
                        return next;
                    }
                    else
                    {
                        next = next.GetPositionAtOffset(delta);
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Enumerate the positions after the current position.
        /// </summary>
        /// <returns></returns>
        public IEnumerable<C1TextPointer> Enumerate()
        {
            return Enumerate(LogicalDirection.Forward);
        }

        /// <summary>
        /// Gets the offset of the position within a C1RichTextBox's text buffer. This is a zero-based offset.
        /// </summary>
        public int TextOffset
        {
            get
            {
                return Element.Root.ContentStart.GetOffsetToPosition(this, C1TextRange.TextTagFilter);
            }
        }

        /// <summary>
        /// Gets a value indicating whether the current position is at the start of a word.
        /// </summary>
        public bool IsWordStart
        {
            get
            {
                return IsWordBoundary(GetContent(LogicalDirection.Backward), GetContent(LogicalDirection.Forward));
            }
        }

        public bool IsWordEnd
        {
            get
            {
                return IsWordBoundary(GetContent(LogicalDirection.Forward), GetContent(LogicalDirection.Backward));
            }
        }

        public bool IsSentenceEnd
        {
            get
            {
                return IsSentanceEnd(GetContent(LogicalDirection.Backward));
            }
        }

        public object GetSymbol(LogicalDirection direction)
        {
            var position = direction == LogicalDirection.Forward ? this : GetPositionAtOffset(-1);
            if (position == null) return Element.StartTag;
            if (position.Offset < position.Element.Children.Count)
            {
                return position.Element.Children[position.Offset].StartTag;
            }
            if (position == position.Element.ContentEnd)
            {
                return position.Element.EndTag;
            }
            return position.Element.GetContent(position.Offset);
        }

        public object Symbol
        {
            get
            {
                return GetSymbol(LogicalDirection.Forward);
            }
        }

        public object PreviousSymbol
        {
            get
            {
                return GetSymbol(LogicalDirection.Backward);
            }
        }

        /// <summary>
        /// Gets a value indicating whether the current position is a caret position.
        /// </summary>
        public bool IsCaretPosition
        {
            get
            {
                if ((Editable(Element) &&
                    (Siblings.All(c => !Editable(c)) ||
                    (this == Element.ContentEnd && Element is C1Block && Element.Children.LastOrDefault() is C1Hyperlink))) ||
                    (Element.IsRoot && Offset == 0 && Element.EnumerateSubtree().All(c => !Editable(c))))
                {
                    if (this != Element.ContentEnd || !object.Equals(PreviousSymbol, '\n'))
                    {
                        return !this.IsHyperlinkEnd;
                    }
                }
                return false;
            }
        }

        private IEnumerable<C1TextElement> Siblings
        {
            get
            {
                if (Offset > 0 && Element.Children.Count > 0)
                {
                    yield return Element.Children[Offset - 1];
                }
                if (Offset < Element.Children.Count)
                {
                    yield return Element.Children[Offset];
                }
            }
        }

        private static bool Editable(C1TextElement e)
        {
            return e.IsEditable && e.Visibility == C1Visibility.Visible && !e.IsCollapsed;
        }

        /// <summary>
        /// Return true when this point is at the end of a hyperlink.
        /// </summary>
        internal bool IsHyperlinkEnd
        {
            get
            {
                C1TextPointer next = this;
                while (next == next.Element.ContentEnd && next.Element is C1Inline)
                {
                    if (next.Element is C1Hyperlink)
                    {
                        return true;
                    }
                    next = next.GetPositionAtOffset(1);
                }
                return false;
            }
        }

        internal bool IsHyperlinkStart
        {
            get
            {
                C1TextPointer next = this;
                while (next == next.Element.ContentStart && next.Element is C1Inline)
                {
                    if (next.Element is C1Hyperlink)
                    {
                        return true;
                    }
                    next = next.GetPositionAtOffset(-1);
                }
                return false;
            }
        }

        /// <summary>
        /// Gets the closest caret position.
        /// </summary>
        public C1TextPointer ClosestCaret
        {
            get
            {
                return Closest(p => p.IsCaretPosition, (p1, p2) => p1.DistanceTo(p2));
            }
        }

        /// <summary>
        /// Splits the element of this position from the current position.
        /// </summary>
        /// <param name="splitEdges">Indicate whether to ignore the position at the edge.</param>
        /// <returns>The new position after splitting has happened.</returns>
        public C1TextPointer Split(bool splitEdges)
        {
            return Element.Split(Offset, splitEdges);
        }

        /// <summary>
        /// Splits the element of this position from the current position.
        /// </summary>
        /// <returns>The new position after splitting has happened.</returns>
        public C1TextPointer Split()
        {
            return Element.Split(Offset);
        }

        internal IEnumerable<C1TextPointer> EnumerateCarets(LogicalDirection dir)
        {
            int lastOffset = 0;
            var original = this;
            foreach (var position in this.Enumerate(dir).Where(p => p.IsCaretPosition))
            {
                int offset = position.DistanceTo(original);
                if (offset != 0)
                {
                    if (dir == LogicalDirection.Forward)
                    {
                        yield return position;
                    }
                    else
                    {
                        if (lastOffset > 0)
                        {
                            yield return original;
                        }
                    }
                }
                lastOffset += offset;
                original = position;
            }
            if (dir == LogicalDirection.Backward && original != this)
            {
                // the last preferred position
                yield return original;
            }
        }

        internal bool IsPreferredCaretPosition
        {
            get
            {
                var preceding = this.GetClosestPointer(LogicalDirection.Backward, p => p.IsCaretPosition);
                return preceding == null || DistanceTo(preceding) > 0;
            }
        }


        private bool IsChild(C1TextPointer child, C1TextElement parent)
        {
            var root = child.Element.Parent;
            while (root != null)
            {
                if (root == parent) return true;
                root = root.Parent;
            }
            return false;
        }

        /// <summary>
        /// Gets the closest caret position by comparing the distances in both sides.
        /// </summary>
        /// <param name="predicate">The filter predicate.</param>
        /// <param name="distance">The method to calculate the distance between two positions.</param>
        /// <param name="range"></param>
        /// <returns></returns>
        public C1TextPointer Closest(Func<C1TextPointer, bool> predicate, Func<C1TextPointer, C1TextPointer, int> distance, C1TextElement range)
        {
            if (predicate(this))
            {
                return this;
            }
            C1TextPointer result = null;
            C1TextPointer min = null;
            var after = Enumerate(LogicalDirection.Forward).Where(predicate);
            var before = Enumerate(LogicalDirection.Backward).Where(predicate);
            if (range != null)
            {
                foreach (var position in after)
                {
                    if (IsChild(position, range))
                    {
                        result = position;
                        break;
                    }
                }
                foreach (var position in before)
                {
                    if (IsChild(position, range))
                    {
                        min = position;
                        break;
                    }
                }
            }
            else
            {
                result = after.FirstOrDefault();
                min = before.FirstOrDefault();
            }
            if (min != null)
            {
                if (result == null || distance(min, this) <= distance(result, this))
                {
                    return min;
                }
            }
            return result;
        }

        public C1TextPointer Closest(Func<C1TextPointer, bool> predicate, Func<C1TextPointer, C1TextPointer, int> distance)
        {
            return Closest(predicate, distance, null);
        }

        /// <summary>
        /// Gets the distance to another position.
        /// </summary>
        /// <param name="position"></param>
        /// <returns></returns>
        internal int DistanceTo(C1TextPointer position)
        {
            return Math.Abs(GetOffsetToPosition(position, tag => !(tag.Element is C1Block)));
        }

        /// <summary>
        /// Gets the next character or structural tag.
        /// </summary>
        /// <param name="dir"></param>
        /// <returns></returns>
        internal object GetContent(LogicalDirection dir)
        {
            var positions = Enumerate(dir);
            if (dir == LogicalDirection.Forward)
            {
                positions = new C1TextPointer[] { this }.Concat(positions);
            }
            foreach (var position in positions)
            {
                var symbol = position.Symbol;
                var tag = symbol as Tag;
                if (symbol != null && (tag == null || tag.Element is C1Block))
                {
                    return symbol;
                }
            }
            return null;
        }

        /// <summary>
        /// Update the _element and _offset field according to the generation transform.
        /// </summary>
        internal void Update()
        {
            if (_generation.Transform == null) return;
            int uniqueId = _element.UniqueId;
            while (_generation.Transform != null)
            {
                _generation.Transform.Transform(ref uniqueId, ref _offset, InsertBefore);
                _generation = _generation.Transform.Next;
            }
            if (uniqueId != _element.UniqueId)
            {
                _element = (C1TextElement)_generation.Root.FindUniqueId(uniqueId);
            }
        }

        private static bool IsWordBoundary(object outside, object inside)
        {
            if (inside is char && (char.IsWhiteSpace((char)inside) || (char.IsLetterOrDigit((char)inside) || char.IsSurrogate((char)inside))))
            {
                return (!(outside is char) || !char.IsLetterOrDigit((char)outside) && !char.IsSurrogate((char)outside)) && (char.IsLetterOrDigit((char)inside) || char.IsSurrogate((char)inside));
            }
            return true;
        }

        private static bool IsSentanceEnd(object symbol)
        {
            return !(symbol is char) || TextHelper.IsSentanceEndPunctuation((char)symbol);
        }
    }
}
