/*
 * Models a span between two text pointers in a rich text document and works on it: it reads text
 * and formatting, splits the span into editable sub-ranges, copies it into a separate fragment
 * document, pastes a fragment over it, and applies styles. Reads walk the symbol stream from Start
 * to End through Symbols, Elements and Runs. Style writes go through ApplyStyle, and run-level
 * writes first call TrimRuns so that only the covered text changes. Table selections are resolved
 * through GetCellSpan and the selection flags into per-cell ranges by GetEditRanges, which
 * GetFragment then clones into a new BeldaTor. The private _requireExactEditRange flag is state
 * shared between ExactEditRanges and GetEditRanges.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Windows.UI.Text;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Documents;
using Windows.UI.Xaml.Media;

namespace C1.Xaml.RichTextBox.Documents
{
    /// <summary>
    /// Equality compares the Start and End pointers, not the object identity. Start and End can be
    /// replaced only by this class itself, for example by TrimRuns, the Text and Fragment setters,
    /// or its constructors.
    /// </summary>
    public class C1TextRange
    {
        /// <summary>
        /// GetText emits U+FFFC in place of every symbol that is neither a text string nor a tag,
        /// so embedded objects still take up one character in the returned text.
        /// </summary>
        public const char ObjectReplacementCharacter = '\xFFFC';

        /// <summary>
        /// Only the ExactEditRanges getter sets this flag, and it is read when GetEditRanges starts
        /// running. GetEditRanges is a lazy iterator, so the flag has to stay set until the
        /// enumeration has actually run.
        /// </summary>
        private bool _requireExactEditRange;

        #region Initialization

        /// <summary>
        /// Both ends must be non-null, but nothing checks that start comes before end.
        /// </summary>
        public C1TextRange(C1TextPointer start, C1TextPointer end)
        {
            if (start == null)
                throw new ArgumentNullException("start");
            if (end == null)
                throw new ArgumentNullException("end");
            Start = start;
            End = end;
        }

        /// <summary>
        /// Shares the same pointer objects as the source range instead of cloning them. A null
        /// range throws NullReferenceException.
        /// </summary>
        public C1TextRange(C1TextRange range)
        {
            Start = range.Start;
            End = range.End;
        }

        /// <summary>
        /// Creates a collapsed range, in which Start and End are the same pointer object.
        /// </summary>
        public C1TextRange(C1TextPointer pos)
        {
            Start = pos;
            End = pos;
        }

        /// <summary>
        /// Measures both offsets with TextTagFilter as the filter. When either offset runs past the
        /// available content, that end falls back to the root element's ContentEnd rather than
        /// throwing.
        /// </summary>
        public C1TextRange(C1TextElement element, int start, int length)
        {
            if (start < 0)
                throw new ArgumentException("start must be >= 0", "start");
            if (length < 0)
                throw new ArgumentException("length must be >= 0", "length");

            Start = element.ContentStart.GetPositionAtOffset(start, TextTagFilter)
                ?? element.Root.ContentEnd;
            End = Start.GetPositionAtOffset(length, TextTagFilter)
                ?? element.Root.ContentEnd;
        }

        #endregion

        #region State

        public C1TextPointer Start
        {
            get;
            private set;
        }

        public C1TextPointer End
        {
            get;
            private set;
        }

        /// <summary>
        /// Uses C1TextPointer's equality operator, so two distinct pointer objects at an equal
        /// position still count as empty.
        /// </summary>
        public bool IsEmpty
        {
            get { return Start == End; }
        }

        /// <summary>
        /// True when every symbol is a tag of an inline element, meaning there are no text strings,
        /// no block tags and no embedded objects. It is also true when there are no symbols at all,
        /// for example when Start equals End.
        /// </summary>
        internal bool IsContentEmpty
        {
            get
            {
                return Symbols.All(
                    s => s is Tag && (s as Tag).Element is C1Inline);
            }
        }

        /// <summary>
        /// Treats both ranges as closed intervals, so ranges that only touch, where this End equals
        /// the other Start, count as intersecting.
        /// </summary>
        public bool Intersects(C1TextRange range)
        {
            return Start <= range.End && End >= range.Start;
        }

        /// <summary>
        /// Interior positions always match. A position exactly on a boundary matches only when its
        /// LogicalDirection faces into the range: Backward at End and Forward at Start. For an
        /// empty range both conditions would have to hold at once, so nothing is contained.
        /// </summary>
        internal bool Contains(C1TextPointer position)
        {
            return (
                position < End ||
                position == End &&
                position.LogicalDirection == LogicalDirection.Backward) &&
                (position > Start ||
                position == Start &&
                position.LogicalDirection == LogicalDirection.Forward);
        }

        /// <summary>
        /// Takes the later of the two starts and the earlier of the two ends. For ranges that do
        /// not intersect, the result has its Start after its End.
        /// </summary>
        public C1TextRange Intersection(C1TextRange range)
        {
            return new C1TextRange(
                Start < range.Start ? range.Start : Start,
                End > range.End ? range.End : End);
        }

        /// <summary>
        /// True when child is the parent itself, or when child is parent's first child (firstOrLast
        /// true) or last child (false). Example: with 3 children and child at index 2, firstOrLast
        /// false gives 2 == 3 - 1, so true. A child that is not in Children gets index -1 and so
        /// gives false.
        /// </summary>
        private bool CanUseParentElement(
            C1TextElement parent, C1TextElement child, bool firstOrLast = true)
        {
            if (parent == child)
                return true;
            if (parent.Children.Count > 0)
            {
                int index = parent.Children.IndexOf(child);
                return firstOrLast && index == 0 ||
                       !firstOrLast && index == parent.Children.Count - 1;
            }
            return false;
        }

        /// <summary>
        /// Has three branches: a selection spanning several table cells, exact mode when
        /// _requireExactEditRange is set, and otherwise the range itself as its only edit range.
        /// </summary>
        internal IEnumerable<C1TextRange> GetEditRanges()
        {
            int fromRow, fromCol, toRow, toCol;
            // The span is half-open: rows fromRow..toRow-1 and columns fromCol..toCol-1, as the
            // loops and the toRow - 1, toCol - 1 lookup below show.
            C1TableHelper table = this.GetCellSpan(out fromRow, out fromCol, out toRow, out toCol);
            // The per-cell split applies only when the span covers at least two rows or two
            // columns and its first and last grid slots hold different cells. Example: rows 0..2
            // in one column where table[0,0] and table[1,0] are the same merged cell do not
            // qualify, so they fall through to the later branches.
            if (table != null &&
                (toRow - fromRow >= 2 ||
                toCol - fromCol >= 2) &&
                table[fromRow, fromCol] != table[toRow - 1, toCol - 1])
            {
                // With the whole table selected, every cell of every row gets its own range, and
                // the row span from GetCellSpan is ignored.
                if (IsTableSelected)
                {
                    foreach (C1TableRow row in Table.Rows)
                    {
                        foreach (C1TextElement cell in row.Children)
                        {
                            if (cell.ContentStart == null || cell.ContentEnd == null)
                                continue;
                            yield return new C1TextRange(
                                cell.ContentStart, cell.ContentEnd);
                        }
                    }
                }
                else
                {
                    for (int r = fromRow; r < toRow; r++)
                    {
                        C1TextPointer start = null, end = null;
                        // Column selection yields one range per cell in the half-open column span
                        // [SelectedColumnStartIndex, SelectedColumnEndIndex) for each row. If
                        // SelectedColumnEndIndex is null here, reading .Value throws
                        // InvalidOperationException.
                        if (SelectedColumnStartIndex != null)
                        {
                            for (int c = SelectedColumnStartIndex.Value;
                                c < SelectedColumnEndIndex.Value; c++)
                            {
                                C1TableCell cell = table[r, c];
                                if (cell == null)
                                    continue;
                                start = cell.ContentStart;
                                end = cell.ContentEnd;
                                if (start == null || end == null)
                                    continue;
                                yield return new C1TextRange(start, end);
                            }
                        }
                        else if (IsRowsSelected)
                        {
                            // Skips negative row indexes before calling GetRow.
                            if (r < 0)
                                continue;
                            C1TableRow row = Table.GetRow(r);
                            if (row == null)
                                continue;
                            foreach (C1TextElement cell in row.Children)
                            {
                                if (cell.ContentStart == null || cell.ContentEnd == null)
                                    continue;
                                yield return new C1TextRange(
                                    cell.ContentStart, cell.ContentEnd);
                            }
                        }
                        else
                        {
                            // A plain cell selection gives one range per row, from the content
                            // start of the first cell to the content end of the last cell in the
                            // column span. A cell equal to the one in the row above is skipped, so
                            // a vertically merged cell adds content only in its first row.
                            for (int c = fromCol; c < toCol; c++)
                            {
                                C1TableCell cell = table[r, c];
                                if (cell != null && cell != table[r - 1, c])
                                {
                                    if (start == null)
                                        start = cell.ContentStart;
                                    end = cell.ContentEnd;
                                }
                            }
                            if (start == null || end == null)
                                continue;
                            yield return new C1TextRange(start, end);
                        }
                    }
                }
                // Stops here so that a table selection never also yields the range itself from the
                // branches below.
                yield break;
            }

            // Walks every position from Start toward End. Consecutive editable leaf positions are
            // grouped into a [parentStart, parentEnd] range, and a group is closed whenever a
            // non-editable element interrupts it.
            if (_requireExactEditRange && Start != End)
            {
                C1TextPointer parentStart = null;
                C1TextPointer parentEnd = null;
                foreach (C1TextPointer p in Start.Enumerate(LogicalDirection.Forward))
                {
                    if (p == End)
                    {
                        // At End with at least one editable leaf seen, the last group is emitted.
                        // Each end widens back to the original Start or End when its recorded
                        // element is the same as, or the first (or last) child of, the boundary
                        // element.
                        if (parentEnd != null)
                        {
                            if (parentStart != null &&
                                CanUseParentElement(Start.Element, parentStart.Element))
                            {
                                parentStart = Start;
                            }
                            if (CanUseParentElement(End.Element, parentEnd.Element, false))
                            {
                                parentEnd = End;
                            }
                            // parentStart is null here when a non-editable element closed the
                            // previous group, because that clears parentStart but keeps parentEnd.
                            // The final group then starts at Start.
                            if (parentStart == null)
                                parentStart = Start;
                            if (parentStart == null || parentEnd == null)
                                break;
                            // When parentStart's element is parentEnd's element itself or its
                            // first child, the end pointer is rebuilt on parentStart's element,
                            // keeping parentEnd's offset.
                            if (CanUseParentElement(parentEnd.Element, parentStart.Element))
                                parentEnd = new C1TextPointer(parentStart.Element, parentEnd.Offset);
                            yield return new C1TextRange(parentStart, parentEnd);
                            break;
                        }
                        else
                        {
                            // No editable leaf was met before End. The whole range is emitted only
                            // when both end elements are editable and their text offsets differ by
                            // at most one; otherwise nothing is yielded.
                            if (!Start.Element.IsEditable ||
                                !End.Element.IsEditable ||
                                End.TextOffset - Start.TextOffset > 1)
                            {
                                break;
                            }
                            yield return new C1TextRange(Start, End);
                        }
                        break;
                    }
                    // A non-editable element ends the open group, but only when that group began
                    // at an editable element and at a different position.
                    if (!p.Element.IsEditable)
                    {
                        if (parentStart != null && parentStart.Element.IsEditable && p != parentStart)
                        {
                            if (parentStart != null &&
                                CanUseParentElement(Start.Element, parentStart.Element))
                            {
                                parentStart = Start;
                            }
                            if (parentEnd != null &&
                                CanUseParentElement(End.Element, parentEnd.Element, false))
                            {
                                parentEnd = End;
                            }
                            yield return new C1TextRange(parentStart, parentEnd);
                            // Clears only the start, so the next editable leaf opens a new group
                            // while parentEnd still holds the last leaf seen.
                            parentStart = null;
                        }
                    }
                    else
                    {
                        // Only leaf elements extend the group. Editable container positions are
                        // passed over.
                        if (p.Element.IsLeaf)
                        {
                            parentEnd = p;
                            if (parentStart == null)
                                parentStart = p;
                        }
                    }
                }
            }
            else
            {
                yield return this;
            }
        }

        /// <summary>
        /// ToList forces the lazy GetEditRanges to run completely while the flag is set. Returning
        /// the bare sequence would let it run later, after the flag has been reset, and exact mode
        /// would be lost.
        /// </summary>
        internal List<C1TextRange> ExactEditRanges
        {
            get
            {
                _requireExactEditRange = true;
                var ranges = GetEditRanges().ToList();
                _requireExactEditRange = false;
                return ranges;
            }
        }

        /// <summary>
        /// Lazy, and runs with whatever flag value is current at the time it is enumerated. That is
        /// normally false, which gives the table split or the range itself.
        /// </summary>
        public IEnumerable<C1TextRange> EditRanges
        {
            get { return GetEditRanges(); }
        }

        /// <summary>
        /// For a range with no text that starts in a run, such as a caret, the run itself is
        /// returned, so formatting getters and setters still have a target.
        /// </summary>
        public IEnumerable<C1Run> Runs
        {
            get
            {
                if (IsContentEmpty && Start.Element is C1Run)
                {
                    return Enumerable.Repeat(Start.Element as C1Run, 1);
                }
                return Elements.Where(e => e is C1Run).Cast<C1Run>();
            }
        }

        /// <summary>
        /// Starts from Start's element and continues forward through the document. It stops at the
        /// first element whose content begins at or after End, except one on End's element when
        /// that element has no content. It then drops elements whose content ends at or before
        /// Start, with the matching exception for Start's element.
        /// </summary>
        public IEnumerable<C1TextElement> Elements
        {
            get
            {
                return new[] { Start.Element }.Concat(
                        Start.Element.Enumerate(LogicalDirection.Forward))
                    .TakeWhile(el => el.ContentStart < End ||
                        el.ContentStart.Element == End.Element && !End.Element.HasContent)
                    .Where(el => el.ContentEnd > Start ||
                        el.ContentEnd.Element == Start.Element && !Start.Element.HasContent);
            }
        }

        /// <summary>
        /// Keeps only elements lying strictly inside the range, so elements cut by either end are
        /// excluded.
        /// </summary>
        public IEnumerable<C1TextElement> ContainedElements
        {
            get
            {
                return new[] { Start.Element }.Concat(
                        Start.Element.Enumerate(LogicalDirection.Forward))
                    .TakeWhile(el => el.ContentStart < End)
                    .Where(el => el.ContentStart > Start && el.ContentEnd < End);
            }
        }

        public IEnumerable<C1Block> Blocks
        {
            get { return GetSiblingsOfType<C1Block>(); }
        }

        public IEnumerable<C1TableCell> Cells
        {
            get { return GetSiblingsOfType<C1TableCell>(); }
        }

        /// <summary>
        /// Builds the chain of ancestors plus the element itself for each end, root first. It finds
        /// the deepest depth where either chain holds a T and both entries share a parent. Example:
        /// [root, p2, run] and [root, p4, run] match at depth 1, giving root's children p2, p3 and
        /// p4 filtered to T. Depth 0, the root, is never used, so an empty array comes back in that
        /// case.
        /// </summary>
        private IEnumerable<T> GetSiblingsOfType<T>()
        {
            var keepParents1 = Start.Element.GetParents();
            keepParents1.Add(Start.Element);
            var keepParents2 = End.Element.GetParents();
            keepParents2.Add(End.Element);
            int parentIndex = -1;
            for (int i = 0; i < keepParents1.Count && i < keepParents2.Count; i++)
            {
                if (!(keepParents1[i] is T) && !(keepParents2[i] is T))
                    continue;
                if (keepParents1[i].Parent == keepParents2[i].Parent)
                    parentIndex = i;
            }
            if (parentIndex > 0)
            {
                C1TextElement parent1 = keepParents1[parentIndex],
                    parent2 = keepParents2[parentIndex];
                return parent1.Parent.Children.Skip(parent1.Index)
                    .Take(parent2.Index - parent1.Index + 1)
                    .OfType<T>();
            }
            return new T[0];
        }

        /// <summary>
        /// Intersect keeps the order of the first sequence, which is root-first, so LastOrDefault
        /// picks the innermost list that encloses both ends, or null.
        /// </summary>
        public C1List List
        {
            get
            {
                return Start.Element.GetParents().Where(p => p is C1List)
                    .Intersect(End.Element.GetParents().Where(p => p is C1List))
                    .LastOrDefault() as C1List;
            }
        }

        /// <summary>
        /// Yields the list that encloses Start, if any, before the lists found among Elements.
        /// </summary>
        public IEnumerable<C1List> Lists
        {
            get
            {
                var s = Start.Element.GetClosestParent(p => p is C1List);
                if (s != null)
                    yield return (C1List)s;
                foreach (C1List list in Elements.OfType<C1List>())
                {
                    yield return list;
                }
            }
        }

        /// <summary>
        /// Selection flags set by the caller. GetEditRanges reads them to decide how a table
        /// selection splits into per-cell ranges.
        /// </summary>
        public bool IsTableSelected
        {
            get;
            set;
        }

        public bool IsRowsSelected
        {
            get;
            set;
        }

        /// <summary>
        /// Half-open column bounds. GetEditRanges uses them only when the start index has a value,
        /// and then also expects the end index to have one.
        /// </summary>
        public int? SelectedColumnStartIndex
        {
            get;
            set;
        }

        public int? SelectedColumnEndIndex
        {
            get;
            set;
        }

        #endregion

        /// <summary>
        /// Splits the runs at both ends so that the range boundaries fall on run boundaries. This
        /// lets SetRunsValue style exactly the covered text. The copies newStart and newEnd are
        /// refreshed with Update after each split, because splitting changes the tree that the
        /// original pointers refer to.
        /// </summary>
        public void TrimRuns()
        {
            var newStart = new C1TextPointer(Start);
            var newEnd = new C1TextPointer(End);

            newStart.InsertBefore = true;
            newEnd.InsertBefore = true;

            // Splits only when Start lies inside a run and not at its beginning. When the next
            // sibling is an empty run that starts exactly at Start, that run is reused instead of
            // being created by a split.
            if (Start.Element is C1Run && Start != Start.Element.ContentStart)
            {
                var r = Start.Element.NextSibling as C1Run;
                if (r == null || !string.IsNullOrEmpty(r.Text) || r.ContentStart.DistanceTo(Start) != 0)
                    Start.Split(true);
            }

            newStart.Update();
            newEnd.Update();
            // InsertBefore goes back to false before the End split, and is restored from the
            // original pointers once both splits are done.
            newStart.InsertBefore = false;
            newEnd.InsertBefore = false;

            // The same check applies at End: no split is made at a run's own end, nor when an
            // empty next run already sits at that position.
            if (newEnd.Element is C1Run && newEnd != newEnd.Element.ContentEnd)
            {
                var r = newEnd.Element.NextSibling as C1Run;
                if (r == null || !string.IsNullOrEmpty(r.Text) || r.ContentStart.DistanceTo(newEnd) != 0)
                    newEnd.Split(true);
            }

            newStart.Update();
            newEnd.Update();
            newStart.InsertBefore = Start.InsertBefore;
            newEnd.InsertBefore = End.InsertBefore;

            Start = newStart;
            End = newEnd;
        }

        /// <summary>
        /// Accepts every tag except the end tags of non-root blocks, but the end tag of the last
        /// top-level block is still accepted. GetText turns each rejected tag into a newline.
        /// Example: with two paragraphs under the root, only the first paragraph's end tag gives
        /// '\n'.
        /// </summary>
        public static bool TextTagFilter(Tag tag)
        {
            var el = tag.Element;
            return !(tag is EndTag) || !(el is C1Block) ||
                el.IsRoot || el.Parent.IsRoot && el == el.Parent.Children.Last();
        }

        private string GetOLMarker(C1Run run)
        {
            var runParents = run.GetParents();
            var listParents = runParents.Where(e => e is C1List);
            // A run gets a marker only when it has both a C1List and a C1ListItem ancestor. The
            // marker style comes from the last (innermost) list and the number from the innermost
            // item's 1-based index, so the third item in a Decimal list gives "3.\t".
            if (runParents.Where(e => e is C1List).Count() > 0 &&
                runParents.OfType<C1ListItem>().Any())
            {
                var list = (C1List)listParents.Last();
                var index = runParents.OfType<C1ListItem>().Last().Index + 1;
                switch (list.MarkerStyle)
                {
                    case TextMarkerStyle.Decimal: return index + ".\t";
                    case TextMarkerStyle.UpperLatin: return C1ListItemView.IntToLatin(index) + ".\t";
                    case TextMarkerStyle.LowerLatin: return C1ListItemView.IntToLatin(index).ToLowerInvariant() + ".\t";
                    case TextMarkerStyle.UpperRoman: return C1ListItemView.IntToRoman(index) + ".\t";
                    case TextMarkerStyle.LowerRoman: return C1ListItemView.IntToRoman(index).ToLowerInvariant() + ".\t";
                    // Bullet styles ignore the index. Any marker style not listed here falls
                    // through to the empty string.
                    case TextMarkerStyle.Box: return "■\t";
                    case TextMarkerStyle.Square: return "□\t";
                    case TextMarkerStyle.Disc: return "•\t";
                    case TextMarkerStyle.Circle: return "◦\t";
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Concatenates the symbols: text strings as they are, rejected block end tags as '\n', and
        /// all other objects as U+FFFC. With includeListMarker set, a list marker is written before
        /// each run start tag found inside the range.
        /// </summary>
        internal string GetText(bool includeListMarker)
        {
            var sb = new StringBuilder();
            if (includeListMarker && Symbols.Count() > 0)
            {
                var symbols = Symbols.ToList();
                // When the range begins at a run's first character, that run's start tag lies
                // outside the range. The first run tag is then an end tag, and the first string
                // equals the run's whole text, so the marker is added here instead.
                if (symbols[0] is string)
                {
                    string s = (string)symbols[0];
                    object obj = Symbols.FirstOrDefault(e => e is Tag && ((Tag)e).Element is C1Run);
                    if (obj != null)
                    {
                        var r = (obj as Tag).Element as C1Run;
                        if (obj is EndTag && r != null && r.Text.Equals(s))
                        {
                            var olMarker = GetOLMarker(r);
                            if (!olMarker.Equals(string.Empty))
                                sb.Append(olMarker);
                        }
                    }
                }
            }

            // Each pass over Symbols walks the document again from Start.
            foreach (var symbol in Symbols)
            {
                if (symbol is string)
                {
                    sb.Append((string)symbol);
                }
                else if (symbol is Tag)
                {
                    if (includeListMarker && symbol is StartTag && ((Tag)symbol).Element is C1Run)
                    {
                        var olMarker = GetOLMarker(((Tag)symbol).Element as C1Run);
                        if (!olMarker.Equals(string.Empty))
                            sb.Append(olMarker);
                    }
                    // Add \n if closing tag is not the last tag in the block.
                    if (!TextTagFilter((Tag)symbol))
                        sb.Append('\n');
                }
                else
                {
                    sb.Append(ObjectReplacementCharacter);
                }
            }
            return sb.ToString();
        }

        public string Text
        {
            get
            {
                return GetText(false);
            }
            set
            {
                // ReplaceText returns the range covering the new text, and this range is moved
                // onto it.
                var range = this.ReplaceText(value);
                Start = range.Start;
                End = range.End;
            }
        }

        public string Html
        {
            get
            {
                // Reads go through Fragment, so the HTML reflects the edit ranges rather than only
                // the span between Start and End.
                var converter = new HtmlFilter();
                return converter.ConvertFromDocument(Fragment, HtmlEncoding.StyleSheet);
            }
            set
            {
                var converter = new HtmlFilter();
                Fragment = converter.ConvertToDocument(value);
            }
        }

        /// <summary>
        /// Clones the ancestor chain of the first edit range into a new document, then copies each
        /// range's symbols into it. Between ranges it climbs to the shared ancestors and clones any
        /// new ancestors downward. If EditRanges yields nothing, ranges[0] throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public BeldaTor GetFragment(
            bool copyContentCellOnly)
        {
            var ranges = EditRanges.ToList();
            var keepParents1 = ranges[0].Start.Element.GetParents();
            int parentIndex = -1;
            bool complexCellContent = false;
            C1Paragraph topParagraph = null;

            if (copyContentCellOnly)
            {
                // Only copy content of the cell if both the start and the end are within the cell.
                // Otherwise work as usual.
                var keepParents2 = ranges[0].End.Element.GetParents();
                // find cells
                int count = Math.Min(keepParents1.Count, keepParents2.Count);
                // Records the deepest cell shared by the ancestor chains of both ends, stopping as
                // soon as the chains differ.
                for (int i = 0; i < count; i++)
                {
                    if (keepParents1[i] != keepParents2[i])
                        break;
                    if (keepParents1[i] is C1TableCell)
                        parentIndex = i;
                }
                // check if cell content can be a complex one
                for (int i = keepParents1.Count - 1; i > parentIndex; i--)
                {
                    if (keepParents1[i] is C1List)
                        complexCellContent = true;
                    if (keepParents1[i] is C1Paragraph &&
                        keepParents1[i].Parent is C1ListItem)
                    {
                        topParagraph = (C1Paragraph)keepParents1[i];
                    }
                }
                // copy cell content
                if (parentIndex != -1)
                    keepParents1.RemoveRange(1, parentIndex);
                // copy content of a complex cell
                if (complexCellContent && topParagraph != null)
                    keepParents1.Remove(topParagraph);
            }

            // Adds the start element so the cloned chain reaches down to the element that holds
            // the first symbol.
            keepParents1.Add(ranges[0].Start.Element);

            // The first chain entry must clone into a document root. Otherwise the copy has
            // nowhere to live, and the method throws.
            C1TextPointer newPos = keepParents1.First().ShallowClone().ContentStart;
            if (!(newPos.Element is BeldaTor))
            {
                throw new InvalidOperationException(
                    "Range ends are not in a document");
            }
            // Each shallow clone becomes the only child of the previous one, and newPos ends at
            // the content start of the deepest clone.
            foreach (C1TextElement el in keepParents1.Skip(1))
            {
                newPos.Element.Children.Add(el.ShallowClone());
                newPos = newPos.Element.Children.First().ContentStart;
            }

            var startPos = newPos;
            C1TextPointer rEnd = null;

            foreach (C1TextRange range in ranges)
            {
                if (rEnd != null)
                {
                    var keepParents2 = range.Start.Element.GetParents();
                    var clipboardParents = rEnd.Element.GetParents();
                    if (copyContentCellOnly && parentIndex != -1)
                    {
                        keepParents2.RemoveRange(1, parentIndex);
                        clipboardParents.RemoveRange(1, parentIndex);
                    }
                    keepParents2.Add(range.Start.Element);
                    clipboardParents.Add(rEnd.Element);

                    // Go up until we are no longer matching, or until reaching the top of the clipboard
                    newPos = newPos.Element.Root.ContentEnd;
                    // Starts at 1 because both chains share the root at index 0. Each matching
                    // level steps newPos back one symbol, into the clone that is still open at
                    // that depth.
                    int i = 1;
                    while (i < keepParents2.Count && i < clipboardParents.Count
                        && keepParents2[i] == clipboardParents[i])
                    {
                        newPos = newPos.GetPositionAtOffset(-1);
                        i++;
                    }
                    // copy elements down
                    while (i < keepParents2.Count)
                    {
                        newPos.Element.Children.Add(keepParents2[i].ShallowClone());
                        newPos = newPos.Element.Children.Last().ContentStart;
                        i++;
                    }
                }
                // rEnd keeps the source position where the previous range stopped, and the next
                // range uses it to find the common ancestors.
                rEnd = range.Start;

                while (rEnd < range.End)
                {
                    Tag tag = rEnd.Symbol as Tag;
                    if (tag != null)
                    {
                        // In complex cell content, tags of paragraphs directly under list items
                        // are dropped, so their content lands in the enclosing clone instead.
                        // Every other tag moves newPos by one, either into the new clone or past
                        // its end.
                        if (!complexCellContent || !(tag.Element is C1Paragraph) ||
                            !(tag.Element.Parent is C1ListItem))
                        {
                            if (tag is StartTag)
                            {
                                // Clone the element as a child of the last element
                                newPos.Element.Children.Add(tag.Element.ShallowClone());
                            }
                            newPos = newPos.GetPositionAtOffset(1);
                        }

                        rEnd = rEnd.GetPositionAtOffset(1);
                    }
                    else
                    {
                        // It's text, copy over only the parts we need
                        int start = range.Start.Element == rEnd.Element ? range.Start.Offset : 0;
                        // Copies only the slice inside the range. Example: a run "Hello" with the
                        // range starting at offset 1 and ending in a later element gives
                        // GetContent(1, 4), which is "ello".
                        int end = range.End.Element == rEnd.Element ? range.End.Offset : rEnd.Element.ContentEnd.Offset;
                        newPos.Element.SetContent(newPos.Offset, rEnd.Element.GetContent(start, end - start));
                        rEnd = rEnd.Element.ContentEnd;
                        newPos = newPos.Element.ContentEnd;
                    }
                }
            }

            // FragmentRange marks the copied span inside the new document, and the Fragment setter
            // reads it when pasting.
            var text = newPos.Element.Root as BeldaTor;
            text.FragmentRange = new C1TextRange(startPos, newPos);
            return text;
        }

        public BeldaTor Fragment
        {
            get
            {
                return GetFragment(false);
            }
            set
            {
                // Deletes the current content first, and pasting starts at the pointer that Delete
                // returns.
                var newPos = this.Delete(true, false);
                // A document that has no FragmentRange is pasted in full, through its
                // ContentRange.
                C1TextRange fragmentRange = value.FragmentRange ?? value.ContentRange;
                C1TextPointer pos = fragmentRange.Start;
                Start = newPos;
                while (pos != null && pos < fragmentRange.End)
                {
                    Tag tag = pos.Symbol as Tag;
                    // A row group start tag seen while the pointer is in a table is replaced by
                    // the symbol before the pointer.
                    if (tag != null && tag.Element is C1TableRowGroup && pos.Element is C1Table)
                    {
                        tag = pos.PreviousSymbol as Tag;
                    }
                    if (tag != null)
                    {
                        // A start tag inserts a clone of the whole element and then jumps to that
                        // element's end. A stray end tag splits the current target element, unless
                        // it is the root, so that later content goes into a new sibling.
                        if (tag is StartTag)
                        {
                            newPos = InsertElement(newPos, tag.Element);
                            pos = tag.Element.ContentEnd;
                        }
                        else if (!newPos.Element.IsRoot)
                        {
                            newPos = newPos.Split();
                        }
                    }
                    else
                    {
                        // Text positions insert the whole element that holds them, then continue
                        // after that element's end.
                        newPos = InsertElement(newPos, pos.Element);
                        pos = pos.Element.ContentEnd;
                    }
                    pos = pos.GetPositionAtOffset(1);
                }
                End = newPos;
            }
        }

        /// <summary>
        /// Splits upward until the target element accepts the element's type or the root is
        /// reached. It inserts a clone there and returns a pointer just after the clone.
        /// </summary>
        private static C1TextPointer InsertElement(
            C1TextPointer insertPos, C1TextElement element)
        {
            while (!insertPos.Element.IsRoot &&
                   !insertPos.Element.IsValidChild(element.GetType()))
            {
                insertPos = insertPos.Split();
            }

            // Clone the element in case we end up put it in more than once
            var newEl = element.Clone();
            // Freezes the computed style into the clone, so it keeps its look even outside its
            // original parents.
            newEl.Style = element.ComputedStyle;
            insertPos.Element.Children.Insert(insertPos.Offset, newEl);
            insertPos = new C1TextPointer(insertPos.Element, insertPos.Offset + 1);
            return insertPos;
        }

        /// <summary>
        /// Each run contributes one string, clipped to the range. Example: offsets 2 to 4 in run
        /// "abcdef" give "cd". Every other position, including a run's own ContentEnd, yields the
        /// single symbol after it.
        /// </summary>
        internal IEnumerable<object> Symbols
        {
            get
            {
                C1TextPointer pos = Start;
                while (pos < End)
                {
                    C1Run r = pos.Element as C1Run;
                    if (r != null && pos != pos.Element.ContentEnd)
                    {
                        int start = Start.Element == r ? Start.Offset : 0;
                        int end = End.Element == r ? End.Offset : r.Text.Length;
                        yield return r.Text.Substring(start, end - start);
                        pos = r.ContentEnd;
                    }
                    else
                    {
                        yield return pos.GetSymbol(LogicalDirection.Forward);
                        pos = pos.GetPositionAtOffset(1);
                    }
                }
            }
        }

        #region Properties

        /// <summary>
        /// Run-level getters return null when the runs disagree or there are none. Setters given
        /// null change nothing.
        /// </summary>
        public FontWeight? FontWeight
        {
            get { return GetRunsValue(r => r.FontWeight); }
            set { SetRunsValue(C1TextElement.FontWeightProperty, value); }
        }

        public FontStyle? FontStyle
        {
            get { return GetRunsValue(r => r.FontStyle); }
            set { SetRunsValue(C1TextElement.FontStyleProperty, value); }
        }

        public C1TextDecorationCollection TextDecorations
        {
            get { return GetRunsNullableValue(r => r.TextDecorations); }
            set { SetRunsValue(C1TextElement.TextDecorationsProperty, value); }
        }

        /// <summary>
        /// Block-level, so it reads and writes the blocks that Blocks finds rather than the runs.
        /// </summary>
        public C1TextAlignment? TextAlignment
        {
            get { return GetBlocksValue(r => r.TextAlignment); }
            set { SetBlocksValue(C1Block.TextAlignmentProperty, value); }
        }

        /// <summary>
        /// Applies to table cells only. The setter ignores null.
        /// </summary>
        public C1VerticalAlignment? VerticalAlignment
        {
            get { return (C1VerticalAlignment?)GetNullableValue(el => (object)el.VerticalAlignment, Cells.Cast<C1TextElement>()); }
            set { if (value != null) ApplyStyle(C1TextElement.VerticalAlignmentProperty, value.Value, Cells); }
        }

        /// <summary>
        /// Same style property as VerticalAlignment, but applied to runs instead of cells.
        /// </summary>
        public C1VerticalAlignment? InlineAlignment
        {
            get { return GetRunsValue(r => r.VerticalAlignment); }
            set { SetRunsValue(C1TextElement.VerticalAlignmentProperty, value); }
        }

        public FontFamily FontFamily
        {
            get { return GetRunsNullableValue(r => r.FontFamily); }
            set { SetRunsValue(C1TextElement.FontFamilyProperty, value); }
        }

        public double? FontSize
        {
            get { return GetRunsValue(r => r.FontSize); }
            set { SetRunsValue(C1TextElement.FontSizeProperty, value); }
        }

        public double? LineSpacing
        {
            get { return GetBlocksValue(r => r.LineSpacing); }
            set
            {
                // Writes the same value to both LineSpacing and LineHeight.
                SetBlocksValue(C1Block.LineSpacingProperty, value);
                SetBlocksValue(C1TextElement.LineHeightProperty, value);
            }
        }

        public Brush InlineBackground
        {
            get { return GetRunsNullableValue(r => r.Background); }
            set { SetRunsValue(C1TextElement.BackgroundProperty, value); }
        }

        public Brush BlockBackground
        {
            get { return GetBlocksNullableValue(r => r.Background); }
            set { SetBlocksValue(C1TextElement.BackgroundProperty, value); }
        }

        public Brush BorderBrush
        {
            get { return GetBlocksNullableValue(r => r.BorderBrush); }
            set { SetBlocksValue(C1TextElement.BorderBrushProperty, value); }
        }

        public Brush Foreground
        {
            get { return GetRunsNullableValue(r => r.Foreground); }
            set { SetRunsValue(C1TextElement.ForegroundProperty, value); }
        }

        /// <summary>
        /// Sides where the blocks disagree come back as NaN, and NaN sides passed to the setter are
        /// left unchanged.
        /// </summary>
        public Thickness Margin
        {
            get { return GetThickness(b => b.Margin); }
            set { SetThickness(C1TextElement.MarginProperty, value); }
        }

        public Thickness Padding
        {
            // Padding reads the cells of a multi-row cell span instead of the blocks.
            get { return GetThickness(b => b.Padding, true); }
            set { SetThickness(C1TextElement.PaddingProperty, value); }
        }

        public Thickness BorderThickness
        {
            get { return GetThickness(b => b.BorderThickness); }
            set { SetThickness(C1TextElement.BorderThicknessProperty, value); }
        }

        public C1Length? TableColumnWidth
        {
            get
            {
                int fromRow, toRow, fromCol, toCol;
                var table = this.GetCellSpan(out fromRow, out fromCol, out toRow, out toCol);

                if (table == null)
                {
                    return null;
                }
                // Columns that the table does not define count as Auto. The getter returns null as
                // soon as two widths in the span differ. Example: fromCol 1, toCol 3 with two
                // defined columns compares column 1 against Auto.
                if (fromCol >= table.Table.Columns.Count)
                {
                    return C1Length.Auto;
                }
                var width = table.Table.Columns[fromCol].Width;
                for (int r = fromCol + 1; r < toCol; r++)
                {
                    var w = r < table.Table.Columns.Count ? table.Table.Columns[r].Width : C1Length.Auto;
                    if (width != w)
                    {
                        return null;
                    }
                }
                return width;
            }
            set
            {
                if (value == null)
                    return;
                int fromRow, toRow, fromCol, toCol;
                var table = this.GetCellSpan(out fromRow, out fromCol, out toRow, out toCol);

                if (table == null)
                {
                    return;
                }
                // Clears explicit cell width and height in every row for the affected columns, so
                // the column width takes effect.
                for (int r = 0; r < table.RowCount; r++)
                {
                    for (int c = fromCol; c < toCol; c++)
                    {
                        var cell = table[r, c];
                        if (cell != null)
                        {
                            cell.ClearValue(C1TextElement.WidthProperty);
                            cell.ClearValue(C1TextElement.HeightProperty);
                        }
                    }
                }

                var len = value.Value;

                for (int i = fromCol; i < toCol; i++)
                {
                    // Grows the column collection until index i exists. The column is then
                    // replaced by a new one that keeps its background.
                    while (i >= table.Table.Columns.Count)
                        table.Table.Columns.Add(new C1TableColumn());
                    table.Table.Columns[i] = new C1TableColumn { Width = len, Background = table.Table.Columns[i].Background };
                }
            }
        }

        public C1Length? TableRowHeight
        {
            get
            {
                int fromRow, toRow, fromCol, toCol;
                var table = this.GetCellSpan(out fromRow, out fromCol, out toRow, out toCol);
                if (table == null)
                {
                    return null;
                }
                C1Length? height = null;
                // Compares every cell in the row span across all columns, returning null if any
                // two heights differ or if there are no cells.
                for (int r = fromRow; r < toRow; r++)
                {
                    for (int c = 0; c < table.ColumnCount; c++)
                    {
                        var cell = table[r, c];
                        if (cell != null)
                        {
                            if (height != null && height.Value != cell.Height)
                            {
                                return null;
                            }
                            height = cell.Height;
                        }
                    }
                }
                return height;
            }
            set
            {
                if (value == null)
                    return;
                int fromRow, toRow, fromCol, toCol;
                var table = this.GetCellSpan(out fromRow, out fromCol, out toRow, out toCol);
                if (table == null)
                {
                    return;
                }
                var len = value.Value;
                // Sets the height on every cell of the spanned rows, whatever the column span is.
                for (int r = fromRow; r < toRow; r++)
                {
                    for (int c = 0; c < table.ColumnCount; c++)
                    {
                        var cell = table[r, c];
                        if (cell != null)
                        {
                            cell.Height = len;
                        }
                    }
                }
            }
        }

        public C1Table Table
        {
            get
            {
                C1TableCell c1, c2;
                return this.FindTable(out c1, out c2);
            }
        }

        public IEnumerable<C1Table> Tables
        {
            get
            {
                // Yields the table that encloses Start, if any, before the tables found among
                // Elements.
                var s = Start.Element.GetClosestParent(p => p is C1Table);
                if (s != null)
                    yield return (C1Table)s;
                foreach (C1Table list in Elements.OfType<C1Table>())
                {
                    yield return list;
                }
            }
        }

        #endregion

        public void ToLowercase()
        {
            TextTransform((p, c) => char.ToLower(c));
        }

        public void ToUppercase()
        {
            TextTransform((p, c) => char.ToUpper(c));
        }

        public void ToggleCase()
        {
            TextTransform((p, c) => char.IsUpper(c) ? char.ToLower(c) : char.ToUpper(c));
        }

        public void CapitalizeWords()
        {
            // The pointer is passed so that word starts can be detected. Every other character is
            // lowercased.
            TextTransform((p, c) => p.IsWordStart ? char.ToUpper(c) : char.ToLower(c));
        }

        internal int Distance
        {
            get { return End.DistanceTo(Start); }
        }

        #region Comparison

        public override bool Equals(object obj)
        {
            var r = obj as C1TextRange;
            // Delegates to the == operator, so two ranges are equal when both pointer pairs are
            // equal.
            return (object)r != null ? r == this : false;
        }

        public static bool operator ==(C1TextRange range1,
            C1TextRange range2)
        {
            // The casts to object stop this operator from calling itself. Two nulls are equal, and
            // exactly one null is unequal.
            return (object)range1 == (object)range2 || (object)range1 != null && (object)range2 != null &&
                      range1.Start == range2.Start && range1.End == range2.End;
        }

        public static bool operator !=(C1TextRange range1,
            C1TextRange range2)
        {
            return !(range1 == range2);
        }

        public override int GetHashCode()
        {
            return Start.GetHashCode() ^ End.GetHashCode();
        }

        #endregion

        #region TextElement properties helper

        /// <summary>
        /// Returns the common value, or the default (null) when there are no elements or any two
        /// differ. object.Equals compares boxed structs by value. Example: font sizes 12, 12, 14
        /// give null.
        /// </summary>
        private static T GetNullableValue<T>(Func<C1TextElement, T> getValue,
            IEnumerable<C1TextElement> elements) where T : class
        {
            var e = elements.FirstOrDefault();
            if (e == null)
                return default(T);
            T value = getValue(e);

            foreach (C1TextElement r in elements)
            {
                if (!object.Equals(getValue(r), value))
                    return default(T);
            }
            return value;
        }

        internal T GetRunsNullableValue<T>(Func<C1TextElement, T> getValue) where T : class
        {
            return GetNullableValue(getValue, Runs.Cast<C1TextElement>());
        }

        private T? GetRunsValue<T>(Func<C1TextElement, T> getValue) where T : struct
        {
            // Boxes each struct value so the class-constrained helper can be reused. A null result
            // converts back to a null T?.
            return (T?)GetRunsNullableValue(el => (object)getValue(el));
        }

        /// <summary>
        /// For each element in the range, gathers itself and its ancestors of type T whose content
        /// lies within the range, or whose ends sit at a zero offset from Start or End when every
        /// tag is counted. An ancestor shared by several elements appears once for each of them.
        /// </summary>
        private IEnumerable<T> GetElements<T>() where T : C1TextElement
        {
            return Elements.SelectMany(el =>
            {
                List<C1TextElement> parents = el.GetParents();
                parents.Add(el);
                var result = new List<T>();

                foreach (C1TextElement p in parents)
                {
                    if (p is T &&
                        (p.ContentStart >= Start ||
                        Math.Abs(p.ContentStart.GetOffsetToPosition(Start, tag => true)) == 0) &&
                        (p.ContentEnd <= End ||
                        Math.Abs(p.ContentEnd.GetOffsetToPosition(End, tag => true)) == 0))
                    {
                        result.Add(p as T);
                    }
                }
                return result;
            });
        }

        internal void SetRunsValue<T>(StyleProperty property, T value)
        {
            // Trimming first keeps the style from spreading past the range ends. List items fully
            // inside the range get the value too, and list margins are then refreshed.
            TrimRuns();
            ApplyStyle(property, value, Runs);
            ApplyStyle(property, value, GetElements<C1ListItem>());
            RefreshList();
        }

        internal void RefreshList()
        {
            foreach (var list in GetElements<C1List>())
            {
                // Resets the margin and then widens the left margin to at least the measured width
                // of a bullet built for the first item, so the markers still fit after a style
                // change.
                list.ResetMargin();
                if (list.Children.Count() > 0)
                {
                    var firstItem = list.Children[0] as C1ListItem;
                    var tempView = new C1ListItemView(null, firstItem);
                    double width;
                    var bullet = tempView.CreateBullet(firstItem, 99, out width);
                    var margin = list.Margin.Left;
                    // Measuring with unbounded size makes DesiredSize the bullet's natural width.
                    bullet.Measure(new Windows.Foundation.Size(Double.PositiveInfinity, Double.PositiveInfinity));
                    margin = System.Math.Max(margin, bullet.DesiredSize.Width);
                    list.SetValue(
                        C1TextElement.MarginProperty,
                        new Thickness(
                            margin,
                            list.Margin.Top,
                            list.Margin.Right,
                            list.Margin.Bottom));
                }
            }
        }

        private void SetRunsValue<T>(StyleProperty property, T? value) where T : struct
        {
            if (value != null)
                SetRunsValue(property, value.Value);
        }

        private T GetBlocksNullableValue<T>(Func<C1Block, T> getValue) where T : class
        {
            return GetNullableValue(el => getValue(el as C1Block),
                Blocks.Cast<C1TextElement>());
        }

        private T? GetBlocksValue<T>(Func<C1Block, T> getValue) where T : struct
        {
            return (T?)GetBlocksNullableValue(el => (object)getValue(el));
        }

        private void SetBlocksValue<T>(StyleProperty property, T value)
        {
            ApplyStyle(property, value, Blocks);
        }

        private void SetBlocksValue<T>(StyleProperty property, T? value) where T : struct
        {
            if (value != null)
                SetBlocksValue(property, value.Value);
        }

        /// <summary>
        /// When an element holds a differing local value of an inherited property and its parent
        /// already supplies the target, the local value is cleared so the element inherits.
        /// Otherwise a local value is set only when the effective value differs, which avoids
        /// redundant local values.
        /// </summary>
        private static void ApplyStyle<E, T>(StyleProperty property, T value,
            IEnumerable<E> elements)
            where E : C1TextElement
        {
            foreach (var element in elements)
            {
                object elementValue;
                if (element.Style.TryGetValue(property, out elementValue) &&
                    !object.Equals(elementValue, value) && property.Inherited &&
                    element.Parent != null &&
                    object.Equals(element.Parent.GetValue<T>(property), value))
                {
                    element.ClearValue(property);
                }
                else if (!object.Equals(element.GetValue<T>(property), value))
                {
                    element.SetValue(property, value);
                }
            }
        }

        #endregion

        #region Text formatting

        /// <summary>
        /// Clips each run to the range, transforms its characters one at a time, then removes the
        /// old slice and inserts the new one at the same offset.
        /// </summary>
        private void TextTransform(Func<C1TextPointer, char, char> transform)
        {
            foreach (var run in Runs)
            {
                var newStart = run.ContentStart < Start ? Start : run.ContentStart;
                var newEnd = run.ContentEnd > End ? End : run.ContentEnd;

                var sb = new StringBuilder();
                for (var p = newStart; p < newEnd; p = p.GetPositionAtOffset(1))
                {
                    sb.Append(transform(p, run.Text[p.Offset]));
                }

                run.Remove(newStart.Offset, newEnd.Offset - newStart.Offset);
                run.Insert(newStart.Offset, sb.ToString());
            }
        }

        private Thickness GetThickness(Func<C1Block, Thickness> getValue,
            bool isPadding = false)
        {
            var blocks = Blocks.ToList();
            if (isPadding)
            {
                int fromRow, toRow, fromCol, toCol;
                var table = this.GetCellSpan(out fromRow, out fromCol, out toRow, out toCol);
                // With more than one row spanned, padding reads the distinct cells of the span
                // instead of the blocks. Contains stops merged cells that fill several slots from
                // being counted twice.
                if ((toRow - fromRow) > 1)
                {
                    blocks.Clear();
                    for (int r = fromRow; r < toRow; r++)
                    {
                        for (int c = fromCol; c < toCol; c++)
                        {
                            var cell = table[r, c];
                            if (cell != null && !blocks.Contains(cell))
                            {
                                blocks.Add(cell);
                            }
                        }
                    }
                }
            }
            var fb = blocks.FirstOrDefault();
            // With no blocks, the result is an all-zero Thickness. Once a side becomes NaN it
            // never compares equal again, so it stays NaN.
            Thickness value = fb != null ?
                getValue(fb) :
                default(Thickness);
            foreach (var block in blocks)
            {
                Thickness blockValue = getValue(block);
                if (blockValue.Left != value.Left)
                    value.Left = double.NaN;
                if (blockValue.Right != value.Right)
                    value.Right = double.NaN;
                if (blockValue.Top != value.Top)
                    value.Top = double.NaN;
                if (blockValue.Bottom != value.Bottom)
                    value.Bottom = double.NaN;
            }

            return value;
        }

        /// <summary>
        /// Sides given as NaN keep each block's current value. Example: new Thickness(NaN, 5, NaN,
        /// NaN) changes only Top. A block is written only when its thickness actually changes.
        /// </summary>
        private void SetThickness(StyleProperty property, Thickness value)
        {
            foreach (var block in Blocks)
            {
                Thickness newThickness = block.GetValue<Thickness>(property);
                if (!double.IsNaN(value.Left))
                    newThickness.Left = value.Left;
                if (!double.IsNaN(value.Right))
                    newThickness.Right = value.Right;
                if (!double.IsNaN(value.Top))
                    newThickness.Top = value.Top;
                if (!double.IsNaN(value.Bottom))
                    newThickness.Bottom = value.Bottom;

                if (newThickness != block.GetValue<Thickness>(property))
                    block.SetValue(property, newThickness);
            }
        }

        #endregion
    }
}
