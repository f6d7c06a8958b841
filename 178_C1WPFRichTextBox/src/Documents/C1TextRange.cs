/*
 * Models a span of a rich-text element tree as two C1TextPointer endpoints, and reads, copies,
 * replaces and styles the content between them. Symbols is the basic walk: it yields run text as
 * clipped strings and every other position as a single tag or object. IsContentEmpty, Runs and
 * GetText are built on that walk, and Elements and Blocks on a forward walk of elements.
 * GetEditRanges splits the span into editable pieces or table-cell pieces, and GetFragment copies
 * those pieces into a new BeldaTor tree. The Fragment and Html setters delete the span and insert
 * a fragment through InsertElement. Styling getters fold one value over runs, blocks or cells and
 * return null when the values differ, while run setters first call TrimRuns so that a change stops
 * exactly at the endpoints.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using SmartAssembly.Attributes;

namespace C1.WPF.RichTextBox.Documents
{
    /// <summary>Represents a segment of the document.</summary>
    public class C1TextRange
    {
        /// <summary>Represents an object in text.</summary>
        public const char ObjectReplacementCharacter = '￼';

        /// <summary>Initializes a new instance of the <see cref="C1TextRange"/> class.</summary>
        /// <param name="start">Start of the text range.</param>
        /// <param name="end">End of the text range.</param>
        public C1TextRange(C1TextPointer start, C1TextPointer end)
        {
            // Only this constructor rejects null endpoints, and the null checks run before
            // anything is stored.
            if (start == null)
                throw new ArgumentNullException("start");
            if (end == null)
                throw new ArgumentNullException("end");

            // Endpoints are stored in the order given and are not compared. A reversed pair (Start
            // after End) makes Symbols yield nothing, because its loop runs only while position <
            // End.
            Start = start;
            End = end;
        }

        /// <summary>Initializes a new instance of the <see cref="C1TextRange"/> class.</summary>
        /// <param name="range">Another <see cref="C1TextRange"/> that the text range is based on.</param>
        public C1TextRange(C1TextRange range)
        {
            // The other range's pointer objects are shared by reference, not copied. TrimRuns
            // later replaces Start and End with new pointers instead of changing these ones.
            Start = range.Start;
            End = range.End;
        }

        /// <summary>Initializes a new instance of the <see cref="C1TextRange"/> class.</summary>
        /// <param name="pos">Start and end point of the text range.</param>
        public C1TextRange(C1TextPointer pos)
        {
            // One pointer serves as both ends, which gives a collapsed range where IsEmpty is
            // true.
            Start = pos;
            End = pos;
        }

        /// <summary>Initializes a new instance of the <see cref="C1TextRange"/> class.</summary>
        /// <param name="element">An element in the document.</param>
        /// <param name="start">Position from the element's content start to start at.</param>
        /// <param name="length">Length of the text range.</param>
        public C1TextRange(C1TextElement element, int start, int length)
        {
            // Both offsets are relative: start counts from the element's ContentStart, and length
            // counts from the resulting Start.
            if (start < 0)
                throw new ArgumentException("start must be >= 0", "start");
            if (length < 0)
                throw new ArgumentException("length must be >= 0", "length");

            // Offsets are measured with TextTagFilter, the tag rule that Text also uses. When the
            // walk runs past the document, the null result falls back to the root's ContentEnd, so
            // a length longer than the remaining content ends the range at the document end.
            Start = element.ContentStart.GetPositionAtOffset(start, TextTagFilter) ?? element.Root.ContentEnd;
            End = Start.GetPositionAtOffset(length, TextTagFilter) ?? element.Root.ContentEnd;
        }

        /// <summary>Gets the text range's starting point.</summary>
        public C1TextPointer Start { get; private set; }

        /// <summary>Gets the text range's ending point.</summary>
        public C1TextPointer End { get; private set; }

        /// <summary>Gets a value indicating whether the text range is a 0-length insertion pointer.</summary>
        public bool IsEmpty 
        { 
            // Uses the C1TextPointer equality operator, so the result depends on position equality
            // rather than on the two pointers being one object.
            get { return Start == End; }
        }

        /// <summary>Gets a value indicating whether the text range contains only tags of inline elements.</summary>
        internal bool IsContentEmpty
        {
            // All returns true for an empty sequence, so a range with no symbols counts as
            // content-empty. So does a range that holds only start and end tags of inline
            // elements. Any text string, any block tag or any embedded object makes the result
            // false.
            get { return Symbols.All(s => s is Tag && (s as Tag).Element is C1Inline); }
        }

        /// <summary>Checks if another <see cref="C1TextRange"/> intersects with this one.</summary>
        /// <param name="range">Another <see cref="C1TextRange"/>.</param>
        /// <returns>true if the text ranges intersects, otherwise false.</returns>
        public bool Intersects(C1TextRange range)
        {
            // Both ends are inclusive. Ranges that only touch count as intersecting: a range
            // ending at position 10 intersects one starting at position 10.
            return Start <= range.End && End >= range.Start;
        }
        /// <summary>
        /// A boundary position counts as inside only when it faces into the range. At End it must
        /// lean Backward, and at Start it must lean Forward, so a caret at a shared boundary
        /// belongs to just one of two adjacent ranges.
        /// </summary>
        internal bool Contains(C1TextPointer position)
        {
            return (position < End || (position == End && position.LogicalDirection == System.Windows.Documents.LogicalDirection.Backward)) 
                && (position > Start || (position == Start && position.LogicalDirection == System.Windows.Documents.LogicalDirection.Forward));
        }

        /// <summary>Returns a text range representing the intersection of two text ranges.</summary>
        /// <param name="range">Another <see cref="C1TextRange"/>.</param>
        public C1TextRange Intersection(C1TextRange range)
        {
            // Takes the later start and the earlier end. For disjoint ranges the result has Start
            // after End, and Symbols yields nothing for such a range.
            return new C1TextRange(Start < range.Start ? range.Start : Start, 
                End > range.End ? range.End : End);
        }

        /// <summary>
        /// Decides whether a span found on a child element may be widened to a pointer in the
        /// parent. The answer is true when both are the same element, or when the child is the
        /// parent's first child (firstOrLast true) or its last child (firstOrLast false). For a
        /// parent with three children, a child at index 2 passes only with firstOrLast false.
        /// </summary>
        private bool CanUseParentElement(C1TextElement parent, C1TextElement child, bool firstOrLast = true)
        {
            if (parent == child)
                return true;

            // A parent with no children can only match itself, and that case was handled above.
            if (parent.Children.Count > 0)
            {
                var index = parent.Children.IndexOf(child);
                return (firstOrLast && index == 0) || (!firstOrLast && index == parent.Children.Count - 1);
            }

            return false;
        }

        /// <summary>Returns a collection of <see cref="C1TextRange"/> representing editable ranges,
        /// essentially excluding embedded objects in the range that are non-editable.</summary>
        internal IEnumerable<C1TextRange> GetEditRanges()
        {
            int endRow;
            int startCol, endCol;
            // GetCellSpan returns the cell grid and the half-open bounds of the selection: rows
            // startRow up to but not including endRow, and columns startCol up to but not
            // including endCol. Every loop below uses < against the end bounds.
            var cellGrid = this.GetCellSpan(out int startRow, out startCol, out endRow, out endCol);
            // The range is handled as ordinary text when it is not in a table, when it covers one
            // cell (fewer than 2 rows and fewer than 2 columns), or when its first and last grid
            // slots hold the same merged cell. For example, rows 1 to 2 and columns 0 to 1 give
            // one cell and take this path.
            if (cellGrid == null || ((endRow - startRow) < 2 && (endCol - startCol) < 2) || cellGrid[startRow, startCol] == cellGrid[endRow - 1, endCol - 1])
            {
                // The position-by-position walk runs only while ExactEditRanges has set the flag,
                // and only for a non-collapsed range. Every other call returns the range unchanged
                // at the bottom of this branch.
                if (_requireExactEditRange && this.Start != this.End)
                {
                    // nextStart and nextEnd hold the span of editable leaf positions collected
                    // since the last non-editable element. That span becomes the next yielded
                    // range.
                    C1TextPointer nextStart = null;
                    C1TextPointer nextEnd = null;
                    // The walk has no other exit than the break at End, so it relies on End being
                    // reachable forward from Start.
                    foreach (var pos in this.Start.Enumerate(LogicalDirection.Forward))
                    {
                        // At End, the last pending span is flushed, with its edges widened back to
                        // the range's own endpoints where the elements allow it.
                        if (pos == End)
                        {
                            if (nextEnd != null)
                            {
                                // When Start's element is the element of the span's first
                                // position, or that element is Start's element's first child, the
                                // span can begin exactly at Start.
                                if (nextStart != null && CanUseParentElement(this.Start.Element, nextStart.Element))
                                {
                                    nextStart = this.Start;
                                }
                                // The mirror test for the end: the span's last element must be
                                // End's element or End's element's last child.
                                if (CanUseParentElement(this.End.Element, nextEnd.Element, false))
                                {
                                    nextEnd = this.End;
                                }
                                // nextStart is cleared after every emitted span while nextEnd
                                // keeps its value. A start still missing here therefore falls back
                                // to the range's Start.
                                if (nextStart == null)
                                {
                                    nextStart = this.Start;
                                }
                                if (nextStart != null && nextEnd != null)
                                {
                                    // When both edges fall under one element, the end is rebuilt
                                    // on nextStart's element at nextEnd's offset, so that both
                                    // pointers refer to the same element.
                                    if (CanUseParentElement(nextEnd.Element, nextStart.Element))
                                    {
                                        nextEnd = new C1TextPointer(nextStart.Element, nextEnd.Offset);
                                    }
                                    yield return new C1TextRange(nextStart, nextEnd);
                                }
                            }
                            else if (this.Start.Element.IsEditable && this.End.Element.IsEditable && this.End.TextOffset - this.Start.TextOffset <= 1)
                            {
                                // No editable leaf was seen. The range is still returned as a
                                // whole when both endpoint elements are editable and they are at
                                // most one text position apart, for example a one-character
                                // selection.
                                yield return new C1TextRange(this.Start, this.End);
                            }
                            break;
                        }

                        // A non-editable element ends the current span. The span is yielded only
                        // if it began in an editable element and not at this same position.
                        if (!pos.Element.IsEditable)
                        {
                            if (nextStart != null && nextStart.Element.IsEditable && pos != nextStart)
                            {
                                if (nextStart != null && CanUseParentElement(this.Start.Element, nextStart.Element))
                                {
                                    nextStart = this.Start;
                                }
                                if (nextEnd != null && CanUseParentElement(this.End.Element, nextEnd.Element, false))
                                {
                                    nextEnd = this.End;
                                }
                                yield return new C1TextRange(nextStart, nextEnd);
                                // Clearing the start makes the next editable leaf open a new span.
                                // nextEnd is left in place.
                                nextStart = null;
                            }
                        }
                        else if (pos.Element.IsLeaf)
                        {
                            // Each editable leaf moves the span's end forward, and the first such
                            // leaf also fixes its start.
                            nextEnd = pos;
                            if (nextStart == null)
                            {
                                nextStart = pos;
                            }
                        }
                    }
                }
                else
                {
                    yield return this;
                }
            }
            else
            {
                // A whole-table selection ignores the span bounds and yields every cell of every
                // row as its own range. Cells missing either content pointer are skipped.
                if (this.IsTableSelected)
                {
                    foreach (var row in this.Table.Rows)
                    {
                        foreach (var cell in row.Children)
                        {
                            if (cell.ContentStart != null && cell.ContentEnd != null)
                            {
                                yield return new C1TextRange(cell.ContentStart, cell.ContentEnd);
                            }
                        }
                    }
                }
                else
                {
                    for (var row = startRow; row < endRow; row++)
                    {
                        C1TextPointer nextStart = null;
                        C1TextPointer nextEnd = null;

                        // A column selection yields one range per non-null cell in the selected
                        // column indices of each row within the span.
                        if (SelectedColumnStartIndex != null)
                        {
                            for (var col = SelectedColumnStartIndex.Value; col < SelectedColumnEndIndex.Value; col++)
                            {
                                var cell = cellGrid[row, col];
                                if (cell != null)
                                {
                                    nextStart = cell.ContentStart;
                                    nextEnd = cell.ContentEnd;
                                    if (nextStart != null && nextEnd != null)
                                    {
                                        yield return new C1TextRange(nextStart, nextEnd);
                                    }
                                }
                            }
                        }
                        else if (this.IsRowsSelected)
                        {
                            // A row selection yields every cell of the table row at this index,
                            // one range per cell.
                            if (row >= 0)
                            {
                                var selectionRow = this.Table.GetRow(row);
                                if (selectionRow != null)
                                {
                                    foreach (var cell in selectionRow.Children)
                                    {
                                        if (cell.ContentStart != null && cell.ContentEnd != null)
                                        {
                                            yield return new C1TextRange(cell.ContentStart, cell.ContentEnd);
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            // For a rectangular selection, each row becomes a single range from
                            // its first cell's content start to its last cell's content end. Cells
                            // A, B and C across columns 0 to 2 give one range from A.ContentStart
                            // to C.ContentEnd.
                            for (var col = startCol; col < endCol; col++)
                            {
                                var cell = cellGrid[row, col];
                                // A cell equal to the one in the row above continues a row span
                                // and is skipped so it is not emitted twice; above the first
                                // row the grid reads null.
                                if (cell != null && cell != cellGrid[row - 1, col])
                                {
                                    // The ?? keeps the first cell's start, while the end moves on
                                    // with every new cell.
                                    nextStart = nextStart ?? cell.ContentStart;
                                    nextEnd = cell.ContentEnd;
                                }
                            }

                            if (nextStart != null && nextEnd != null)
                            {
                                yield return new C1TextRange(nextStart, nextEnd);
                            }
                        }
                    }
                }
            }
        }

        [DoNotObfuscate]
        internal List<C1TextRange> ExactEditRanges
        {
            [DoNotObfuscate]
            get
            {
                // GetEditRanges is a lazy iterator that reads the flag only once enumeration
                // reaches that check. ToList forces the whole walk before the flag is reset;
                // returning the lazy sequence would let it run later with the flag already false.
                _requireExactEditRange = true;
                var ranges = GetEditRanges().ToList();
                _requireExactEditRange = false;
                return ranges;
            }
        }
        /// <summary>
        /// Instance state read by GetEditRanges. While it is true, any enumeration of EditRanges on
        /// this range also takes the exact walk.
        /// </summary>
        private bool _requireExactEditRange;

        /// <summary>Returns a collection of <see cref="C1TextRange"/>, essentially excluding embedded objects in the range that are non-editable.</summary>
        public IEnumerable<C1TextRange> EditRanges
        {
            // A new lazy sequence is returned on each read, so each enumeration repeats the table
            // and position walk.
            get { return GetEditRanges(); }
        }

        /// <summary>Gets a collection of <see cref="C1Run"/> objects located in the text range.</summary>
        public IEnumerable<C1Run> Runs
        {
            get
            {
                // A range made only of inline tags, such as a caret inside a run, reports the run
                // holding Start as its single run. The styling getters then have a value to read.
                if (IsContentEmpty && Start.Element is C1Run)
                {
                    return Enumerable.Repeat((C1Run)Start.Element, 1);
                }
                // Otherwise the runs are the C1Run instances among the elements that overlap the
                // range.
                return Elements.Where(e => e is C1Run).Cast<C1Run>();
            }
        }

        /// <summary>Gets a collection of <see cref="C1TextElement"/> contained within the text range's start and end.</summary>
        public IEnumerable<C1TextElement> Elements
        {
            get
            {
                // Starts with Start's element, followed by what Start.Element.Enumerate yields
                // forward. TakeWhile stops at the first element whose content begins at or after
                // End, unless it is End's own element with no content. Where then drops elements
                // that end at or before Start, unless that is Start's own empty element. A
                // collapsed range in an empty element therefore still returns that element.
                return new C1TextElement[] { Start.Element }.Concat(Start.Element.Enumerate(LogicalDirection.Forward))
                    .TakeWhile(el => el.ContentStart < End 
                        || (el.ContentStart.Element == End.Element && !End.Element.HasContent))
                    .Where(el => el.ContentEnd > Start 
                        || (el.ContentEnd.Element == Start.Element && !Start.Element.HasContent));
            }
        }

        /// <summary>Gets a collection of <see cref="C1TextElement"/> contained within the text range.</summary>
        public IEnumerable<C1TextElement> ContainedElements
        {
            get
            {
                // Same forward walk, but an element is kept only when it lies strictly inside: it
                // must begin after Start and end before End. Elements touching either endpoint,
                // including Start's own element, are left out.
                return new C1TextElement[] { Start.Element }.Concat(Start.Element.Enumerate(LogicalDirection.Forward))
                    .TakeWhile(el => el.ContentStart < End)
                    .Where(el => el.ContentStart > Start && el.ContentEnd < End);
            }
        }

        /// <summary>Gets a collection of <see cref="C1Block"/> objects.</summary>
        public IEnumerable<C1Block> Blocks
        {
            // Blocks are the siblings of type C1Block between the two endpoints' branches, chosen
            // by GetSiblingsOfType.
            get { return GetSiblingsOfType<C1Block>(); }
        }

        /// <summary>Gets a collection of table cells.</summary>
        public IEnumerable<C1TableCell> Cells
        {
            // Cells use the same sibling search with C1TableCell, so they are found only when both
            // ends share an ancestor level holding cells.
            get { return GetSiblingsOfType<C1TableCell>(); }
        }

        private IEnumerable<T> GetSiblingsOfType<T>()
        {
            // Each chain is the endpoint's ancestors with the element itself appended, root first.
            // That order matches the ancestor list used elsewhere, where the last entry is the
            // innermost.
            var startParents = Start.Element.GetParents();
            startParents.Add(Start.Element);
            var endParents = End.Element.GetParents();
            endParents.Add(End.Element);
            int siblingPos = -1;

            // Keeps the deepest depth at which either chain has a T and both chains' nodes share
            // one parent. Walking to the shorter chain's length means the deeper match overwrites
            // the shallower one.
            for (int i = 0; i < startParents.Count && i < endParents.Count; ++i)
            {
                if (startParents[i] is T || endParents[i] is T)
                {
                    if (startParents[i].Parent == endParents[i].Parent)
                    {
                        siblingPos = i;
                    }
                }
            }

            // Depth 0 is the root, so a match found only there, or no match, gives an empty
            // result.
            if (siblingPos > 0)
            {
                var startElement = startParents[siblingPos];
                var endElement = endParents[siblingPos];
                // Returns the parent's children from the start branch's index through the end
                // branch's index, filtered to T. Paragraphs at indices 2 and 4 under the root give
                // the three children 2, 3 and 4.
                return (startElement.Parent.Children.Skip(startElement.Index).Take(endElement.Index - startElement.Index + 1)).OfType<T>();
            }

            return Array.Empty<T>();
        }

        /// <summary>Gets the list object the text range belongs to.</summary>
        public C1List List
        {
            get
            {
                // Keeps the lists that enclose both endpoints. Intersect keeps the order of the
                // first sequence, root first, so LastOrDefault picks the innermost shared list, or
                // null when there is none.
                return Start.Element.GetParents().Where(p => p is C1List)
                     .Intersect(End.Element.GetParents().Where(p => p is C1List))
                     .LastOrDefault() as C1List;
            }
        }

        /// <summary>Gets a collection of lists in the text range.</summary>
        public IEnumerable<C1List> Lists
        {
            get
            {
                // The list enclosing Start comes first, because it begins before the range and
                // Elements would not report it. It is followed by every list element that Elements
                // yields.
                var firstList = Start.Element.GetClosestParent(p => p is C1List) as C1List;
                if (firstList != null) yield return firstList;
                foreach (var item in Elements.OfType<C1List>())
                {
                    yield return item;
                }
            }
        }

        /// <summary>Gets or sets whether the whole table is selected.</summary>
        public bool IsTableSelected { get; set; }

        /// <summary>Gets or sets whether the whole row or rows within the selection are selected.</summary>
        public bool IsRowsSelected { get; set; }

        /// <summary>Gets or sets the start column index of the selection.</summary>
        public int? SelectedColumnStartIndex { get; set; }

        /// <summary>Gets or sets the end column index of the selection.</summary>
        public int? SelectedColumnEndIndex { get; set; }

        /// <summary>Trims the runs at the start and end edges, splitting the runs so that the endpoints are at the edge of runs, not within.</summary>
        public void TrimRuns()
        {
            // Works on copies of the endpoints. InsertBefore is set on them while the tree is
            // split, and Update re-resolves them afterwards. The original InsertBefore values are
            // put back before the copies replace Start and End.
            var newStart = new C1TextPointer(Start);
            var endPointer = new C1TextPointer(End);

            newStart.InsertBefore = true;
            endPointer.InsertBefore = true;
            // Start's run is split only when Start lies inside it. The split is skipped when the
            // next sibling is an empty run starting exactly at Start, because that boundary
            // already exists.
            if (Start.Element is C1Run run && Start != Start.Element.ContentStart)
            {
                var run2 = run.NextSibling as C1Run;
                if (run2 == null || !String.IsNullOrEmpty(run2.Text) || (run2.ContentStart.DistanceTo(Start) != 0))
                    Start.Split(true);
            }
            // The first split changes the tree, so both copies are re-resolved before the end is
            // examined.
            newStart.Update();
            endPointer.Update();
            newStart.InsertBefore = false;
            endPointer.InsertBefore = false;

            // The end test uses the updated copy, not End, because splitting at Start may have
            // moved End into a different run.
            if (endPointer.Element is C1Run run1 && endPointer != endPointer.Element.ContentEnd)
            {
                var run2 = run1.NextSibling as C1Run;
                if(run2 == null || !String.IsNullOrEmpty(run2.Text) || (run2.ContentStart.DistanceTo(endPointer) != 0))
                    endPointer.Split(true);
            }

            newStart.Update();
            endPointer.Update();
            newStart.InsertBefore = Start.InsertBefore;
            endPointer.InsertBefore = End.InsertBefore;

            // After the splits, Start begins at a run's start and End sits at a run's end. Only
            // runs inside the range are then touched by style changes.
            Start = newStart;
            End = endPointer;
        }
        /// <summary>Determines whether a tag should be included when getting the <see cref="C1TextRange.Text"/> of range.</summary>
        /// <param name="tag">The tag to check.</param>
        /// <returns>true if tag should be included, otherwise false.</returns>
        public static bool TextTagFilter(Tag tag)
        {
            // Rejects only one kind of tag: the end tag of a non-root block that is not the last
            // child of the root. Every start tag, every inline end tag and the root's end tag
            // pass. GetText writes '\n' for each rejected tag, so three top-level paragraphs a, b
            // and c give "a\nb\nc".
            var element = tag.Element;
            return !(tag is EndTag) || !(element is C1Block) || element.IsRoot ||
                (element.Parent.IsRoot && element == element.Parent.Children.Last());
        }

        private string GetOLMarker(C1Run run)
        {
            // The chain is root first. The marker needs at least one list and one list item among
            // the ancestors, otherwise the empty string is returned.
            var parents = run.GetParents();
            var listParents = parents.Where(e => e is C1List);
            if (parents.Where(e => e is C1List).Any() && parents.OfType<C1ListItem>().Any())
            {
                // The numbering style comes from the last list in the ancestor chain, which is
                // the innermost one, and the number comes from the innermost list item.
                var listElement = (C1List)listParents.Last();
                // List item indexes are zero-based, so the item at index 2 gets number 3 and a
                // decimal list yields "3.\t".
                var index = parents.OfType<C1ListItem>().Last().Index + 1;
                switch (listElement.MarkerStyle)
                {
                    case TextMarkerStyle.Decimal:
                        return index.ToString() + ".\t";
                    case TextMarkerStyle.UpperLatin:
                        return C1ListItemView.IntToLatin(index) + ".\t";
                    case TextMarkerStyle.LowerLatin:
                        return C1ListItemView.IntToLatin(index).ToLower(CultureInfo.InvariantCulture) + ".\t";
                    case TextMarkerStyle.UpperRoman:
                        return C1ListItemView.IntToRoman(index) + ".\t";
                    case TextMarkerStyle.LowerRoman:
                        return C1ListItemView.IntToRoman(index).ToLower(CultureInfo.InvariantCulture) + ".\t";
                    // Bullet styles ignore the number and return a fixed glyph followed by a tab.
                    case TextMarkerStyle.Box: return "◼\t";
                    case TextMarkerStyle.Square: return "□\t";
                    case TextMarkerStyle.Disc: return "•\t";
                    case TextMarkerStyle.Circle: return "◦\t";
                }
            }
            // Also returned for any marker style not listed in the switch. Callers treat the empty
            // string as "no marker".
            return string.Empty;
        }
        /// <summary>
        /// Symbols is enumerated again for each use here, and every pass re-walks the range from
        /// Start.
        /// </summary>
        internal string GetText(bool includeListMarker)
        {
            StringBuilder text = new StringBuilder();

            // Handles a range that begins exactly at a run's start, so the run's start tag lies
            // outside the range. The first symbol is then that run's whole text, and the first run
            // tag seen is its end tag.
            if (includeListMarker && Symbols.Any())
            {
                var list = Symbols.ToList();

                if (list[0] is string)
                {
                    string beginingMarker = (string)list[0];
                    var endTag = Symbols.FirstOrDefault(e => (e is Tag) && ((Tag)e).Element is C1Run);
                    if (endTag != null)
                    {
                        var r = (endTag as Tag).Element as C1Run;
                        // Requiring the leading string to equal the run's whole text confirms that
                        // nothing of the run was cut off before Start. In that case the marker for
                        // that run is written ahead of its text.
                        if ((endTag as Tag is EndTag) && r != null && r.Text.Equals(beginingMarker))
                        {
                            var str = GetOLMarker(r);
                            if (!str.Equals(string.Empty))
                            {
                                text.Append(str);

                            }
                        }
                    }
                }
            }
            foreach (var symbol in Symbols)
            {
                if (symbol is string)
                {
                    text.Append(symbol as string);
                }
                else if (symbol is Tag)
                {
                    // Every run start tag inside the range gets its list marker before the run's
                    // text follows.
                    if (includeListMarker && (symbol as Tag is StartTag) && ((Tag)symbol).Element is C1Run r1)
                    {
                        var str = GetOLMarker((symbol as Tag).Element as C1Run);
                        if (!str.Equals(string.Empty))
                        {
                            text.Append(str);
                        }                        
                    }
                    // Tags rejected by TextTagFilter become line breaks. Other tags add nothing to
                    // the text.
                    if (!C1TextRange.TextTagFilter((Tag)symbol))
                        text.Append('\n');
                }
                else
                {
                    // Symbols that are neither text nor tags, such as embedded objects, each add
                    // one object replacement character.
                    text.Append(C1TextRange.ObjectReplacementCharacter);
                }               
            }
            return text.ToString();
        }

        /// <summary>Gets the text range as plain text.</summary>
        /// <returns>Plain text string inside the text range.</returns>
        public string Text
        {
            get
            {
                return GetText(false);
            }
            set
            {
                // ReplaceText does the edit, and the range then takes the returned range's
                // endpoints. After assignment the range spans the new text.
                var newRange = this.ReplaceText(value);

                Start = newRange.Start;
                End = newRange.End;
            }
        }


        /// <summary>Gets the text range as HTML markup.</summary>
        /// <returns>HTML string inside the text range.</returns>
        public string Html
        {
            get
            {
                // The HTML is produced from the Fragment copy with style-sheet encoding. The
                // setter parses HTML into a document and assigns it through the Fragment setter.
                var converter = new HtmlFilter();
                return converter.ConvertFromDocument(Fragment, HtmlEncoding.StyleSheet);
            }
            set
            {
                var converter = new HtmlFilter();
                Fragment = converter.ConvertToDocument(value);
            }
        }

        /// <summary>Gets the text range as a document fragment.</summary>
        public BeldaTor GetFragment(bool copyContentCellOnly)
        {
            // Create fragment
            var editRanges = EditRanges.ToList();
            // The first edit range's start decides the ancestor chain that is rebuilt as the
            // fragment's skeleton.
            var parents = editRanges[0].Start.Element.GetParents();

            int matchIndex = -1;
            bool haveList = false;
            C1Paragraph headerParagraph = null;
            // When only cell content is wanted, matchIndex finds the deepest table cell that both
            // ends of the first edit range share. The ancestors below it are scanned for lists and
            // for paragraphs directly inside list items.
            if (copyContentCellOnly)
            {
                var otherParents = editRanges[0].End.Element.GetParents();
                int max = Math.Min(parents.Count, otherParents.Count);
                for (int i = 0; i < max; i++)
                {
                    // The chains are compared from the root down, so the first difference ends the
                    // shared part.
                    if (parents[i] != otherParents[i]) break;
                    if (parents[i] is C1TableCell)
                        matchIndex = i;
                }

                for (int i = parents.Count - 1; i > matchIndex; i--)
                {
                    if (parents[i] is C1List) haveList = true;

                    if (parents[i] is C1Paragraph && parents[i].Parent is C1ListItem)
                        headerParagraph = (C1Paragraph)parents[i];
                }

                // Removes the ancestors from index 1 through the cell and keeps the root. For
                // example, [doc, table, rowgroup, row, cell, para] with matchIndex 4 becomes [doc,
                // para].
                if (matchIndex != -1)
                    parents.RemoveRange(1, matchIndex);
                // Inside a list, the list item's paragraph is left out of the skeleton. Its tags
                // are also skipped during the copy, which keeps the skeleton and the copied tags
                // matched.
                if (haveList && headerParagraph != null)
                    parents.Remove(headerParagraph);
            }
            parents.Add(editRanges[0].Start.Element);
            // The fragment root is a shallow clone of the chain's first entry, and it has to be a
            // BeldaTor.
            var fragmentStart = parents.First().ShallowClone().ContentStart;
            if (!(fragmentStart.Element is BeldaTor))
                throw new InvalidOperationException("Range ends are not in a document");
            // Each remaining ancestor is cloned shallowly as the first child of the previous
            // clone. fragmentStart ends at the content start of the innermost clone.
            foreach (var element in parents.Skip(1))
            {
                fragmentStart.Element.Children.Add(element.ShallowClone());
                fragmentStart = fragmentStart.Element.Children.First().ContentStart;
            }
            var fragmentContentStart = fragmentStart;

            // edgePosition holds where the previous edit range stopped copying. It decides how
            // much of the skeleton a later range can reuse.
            C1TextPointer edgePosition = null;
            foreach (var editRange in editRanges)
            {
                if (edgePosition != null)
                {
                    // For each later edit range, its ancestor chain is compared with the previous
                    // edge's chain, after the same cell-level trimming applied to the skeleton.
                    var parents2 = editRange.Start.Element.GetParents();
                    var edgeParents = edgePosition.Element.GetParents();

                    if (copyContentCellOnly && matchIndex != -1)
                    {
                        parents2.RemoveRange(1, matchIndex);
                        edgeParents.RemoveRange(1, matchIndex);
                    }

                    parents2.Add(editRange.Start.Element);
                    edgeParents.Add(edgePosition.Element);
                    // Starting from the fragment root's end, each shared ancestor level moves one
                    // position back, which enters the last clone at that depth. The levels that
                    // differ are then cloned fresh under it.
                    fragmentStart = fragmentStart.Element.Root.ContentEnd;
                    int i = 1;
                    for (; i < parents2.Count && i < edgeParents.Count && parents2[i] == edgeParents[i]; ++i)
                    {
                        fragmentStart = fragmentStart.GetPositionAtOffset(-1);
                    }
                    for (; i < parents2.Count; ++i)
                    {
                        fragmentStart.Element.Children.Add(parents2[i].ShallowClone());
                        fragmentStart = fragmentStart.Element.Children.Last().ContentStart;
                    }
                }
                edgePosition = editRange.Start;

                // Tags are copied one at a time. A start tag adds a shallow clone and moves both
                // pointers on by one. Text content is copied in one slice, and both pointers then
                // jump to the ends of their elements.
                while(edgePosition < editRange.End)
                {
                    var tag = edgePosition.Symbol as Tag;
                    if (tag != null)
                    {
                        // With a list in the skeleton, tags of paragraphs directly inside list
                        // items are skipped. fragmentStart stays where it is while the source
                        // pointer moves on.
                        if (!haveList || !(tag.Element is C1Paragraph && tag.Element.Parent is C1ListItem))
                        {
                            if (tag is StartTag)
                            {
                                fragmentStart.Element.Children.Add(tag.Element.ShallowClone());
                            }
                            fragmentStart = fragmentStart.GetPositionAtOffset(1);
                        }
                        edgePosition = edgePosition.GetPositionAtOffset(1);
                    }
                    else
                    {
                        // The slice is clipped to the edit range inside its own endpoint elements
                        // and runs whole elsewhere. With a range starting at offset 2 of "Hello"
                        // and ending in a later element, the slice is GetContent(2, 3), which is
                        // "llo".
                        var startOffset = editRange.Start.Element == edgePosition.Element ? editRange.Start.Offset : 0;
                        var endOffset = editRange.End.Element == edgePosition.Element ? editRange.End.Offset : edgePosition.Element.ContentEnd.Offset;
                        fragmentStart.Element.SetContent(fragmentStart.Offset, edgePosition.Element.GetContent(startOffset, endOffset - startOffset));
                        edgePosition = edgePosition.Element.ContentEnd;
                        fragmentStart = fragmentStart.Element.ContentEnd;
                    }
                }
            }

            var fragmentDoc = fragmentStart.Element.Root as BeldaTor;
            // FragmentRange records exactly the copied content, so the Fragment setter can
            // reinsert that span without the skeleton's outer edges.
            fragmentDoc.FragmentRange = new C1TextRange(fragmentContentStart, fragmentStart);
            return fragmentDoc;
        }
        /// <summary>Gets or sets the text range as a document fragment.</summary>        
        /// <remarks>
        /// Gets the contents within the text range as a fragment that can later 
        /// be inserted back into the document using the same text range.
        /// </remarks>
        public BeldaTor Fragment
        {
            get
            {
                return GetFragment(false);
            }
            set
            {
                // Deleting the current content gives the insertion point, which becomes the new
                // Start. Without a FragmentRange, the source fragment's whole ContentRange is
                // inserted.
                var start = this.Delete(true);
                var insertRange = value.FragmentRange ?? value.ContentRange;
                var position = insertRange.Start;
                this.Start = start;

                while (position != null && position < insertRange.End)
                {
                    var tag = position.Symbol as Tag;

                    // At a table-row-group tag reached while positioned in a table, the walk uses
                    // the preceding symbol instead.
                    if (tag != null && tag.Element is C1TableRowGroup && position.Element is C1Table)
                    {
                        tag = position.PreviousSymbol as Tag;
                    }
                    
                    if(tag != null)
                    {
                        // A start tag inserts the whole element and skips to its end. An end tag
                        // of a non-root destination element splits there, so later content lands
                        // after that element.
                        if (tag is StartTag)
                        {
                            start = InsertElement(start, tag.Element);
                            position = tag.Element.ContentEnd;
                        }
                        else if (!start.Element.IsRoot)
                        {
                            start = start.Split();
                        }
                    }
                    else
                    {
                        // A non-tag position, such as run text, inserts the element holding it and
                        // then moves to that element's end.
                        start = InsertElement(start, position.Element);
                        position = position.Element.ContentEnd;
                    }
                    // One step past the current tag or element end moves the walk on to the next
                    // symbol.
                    position = position.GetPositionAtOffset(1);
                }
                // The final insertion point becomes End, so the range covers everything inserted.
                End = start;
            }
        }

        private static C1TextPointer InsertElement(C1TextPointer insertPos, C1TextElement element)
        {
            // Splits upward until the current element accepts a child of this type, or until the
            // root is reached.
            while (!insertPos.Element.IsRoot && 
                !insertPos.Element.IsValidChild(element.GetType()))
            {
                insertPos = insertPos.Split();
            }

            var newElement = element.Clone();
            // The computed style becomes the copy's own style, so inherited formatting from the
            // source survives under a different parent.
            newElement.Style = element.ComputedStyle;
            insertPos.Element.Children.Insert(insertPos.Offset, newElement);
            // The returned pointer sits just after the inserted child, ready for the next
            // insertion.
            insertPos = new C1TextPointer(insertPos.Element, insertPos.Offset + 1);
            return insertPos;
        }

        internal IEnumerable<object> Symbols
        {
            get
            {
                // A run's text is yielded as one string, clipped by Start or End when they fall in
                // that run. Start at offset 1 and End at offset 3 of "abcd" yield "bc". Each other
                // position yields its single forward symbol and advances one step.
                C1TextPointer position = Start;
                while (position < End)
                {
                    var run = position.Element as C1Run;
                    int moveDistance = 1;
                    // A position at a run's ContentEnd is not text, so it falls through and emits
                    // the run's end tag.
                    if (run != null && position != run.ContentEnd)
                    {
                        var startOffset = Start.Element == run ? Start.Offset : 0;
                        var endOffset = End.Element == run ? End.Offset : run.Text.Length;
                        yield return run.Text.Substring(startOffset, endOffset - startOffset);
                        position = run.ContentEnd;
                        continue;
                    }
                    yield return position.GetSymbol(System.Windows.Documents.LogicalDirection.Forward);
                    position = position.GetPositionAtOffset(moveDistance);
                }
            }
        }

        #region Styling Properties

        /// <summary>Gets or sets the weight or thickness of the font style in the text range.</summary>
        public FontWeight? FontWeight
        {
            get
            {
                // Returns null when runs differ in weight, or when there are no runs.
                return GetRunsValue(r => r.FontWeight);
            }
            set
            {
                // A null value is ignored by the nullable overload. Otherwise runs are trimmed
                // first, so only the selected part changes.
                SetRunsValue(C1TextElement.FontWeightProperty, value);
            }
        }

        /// <summary>Gets or sets the style information for the font in the text range.</summary>
        public FontStyle? FontStyle
        {
            get
            {
                return GetRunsValue(r => r.FontStyle);
            }
            set
            {
                SetRunsValue(C1TextElement.FontStyleProperty, value);
            }
        }

        /// <summary>Gets or sets the text decorations added to text in the text range.</summary>
        public C1TextDecorationCollection TextDecorations
        {
            get
            {
                // Reference-type values use the nullable fold directly, with no boxing.
                return GetRunsNullableValue(r => r.TextDecorations);
            }
            set
            {
                SetRunsValue(C1TextElement.TextDecorationsProperty, value);
            }
        }

        /// <summary>Gets or sets the text-alignment option for the text range.</summary>
        public C1TextAlignment? TextAlignment
        {
            get
            {
                // Alignment is read from the blocks that GetSiblingsOfType finds, so it can be
                // null when the ends share no block-level parent.
                return GetBlocksValue(r => r.TextAlignment);
            }
            set
            {
                SetBlocksValue(C1Block.TextAlignmentProperty, value);
            }
        }

        /// <summary>Gets or sets the type of vertical alignment for contents in the text range.</summary>
        public C1VerticalAlignment? VerticalAlignment
        {
            // Read from the cells between the endpoints. Null means the range holds no cells or
            // the cells differ.
            get { return (C1VerticalAlignment?)GetNullableValue(el => (object)el.VerticalAlignment, Cells); }
            set
            {
                // A null value leaves the cells unchanged.
                if (value != null)
                    ApplyStyle(C1TextElement.VerticalAlignmentProperty, value.Value, Cells);
            }
        }

        /// <summary>Gets or sets the vertical alignment of text within the text range.</summary>
        public C1VerticalAlignment? InlineAlignment
        {
            get
            {
                // The same vertical-alignment property as for cells, applied here to the runs in
                // the range.
                return GetRunsValue(r => r.VerticalAlignment);
            }
            set
            {
                SetRunsValue(C1TextElement.VerticalAlignmentProperty, value);
            }
        }

        /// <summary>Gets or sets the family name of the font for text within the text range.</summary>
        public FontFamily FontFamily
        {
            get
            {
                return GetRunsNullableValue(r => r.FontFamily);
            }
            set
            {
                SetRunsValue(C1TextElement.FontFamilyProperty, value);
            }
        }

        /// <summary>Gets or sets the font size in the text range.</summary>
        public double? FontSize
        {
            get
            {
                return GetRunsValue(r => r.FontSize);
            }
            set
            {
                SetRunsValue(C1TextElement.FontSizeProperty, value);
            }
        }

        /// <summary>Gets or sets the line spacing for the block elements in the text range.</summary>
        public double? LineSpacing
        {
            // Line spacing is null when blocks differ, and a null setter value changes nothing.
            get { return GetBlocksValue(r => r.LineSpacing); }
            set
            {
                SetBlocksValue(C1Block.LineSpacingProperty, value);
            }
        }

        /// <summary>Gets or sets the brush to use for painting the background of text or inline objects within the text range.</summary>
        public Brush InlineBackground
        {
            get
            {
                // The run background is separate from BlockBackground, although both use
                // BackgroundProperty.
                return GetRunsNullableValue(r => r.Background);
            }
            set
            {
                SetRunsValue(C1TextElement.BackgroundProperty, value);
            }
        }

        /// <summary>Gets or sets the brush to use for painting the background of block elements in the text range.</summary>
        public Brush BlockBackground
        {
            get
            {
                return GetBlocksNullableValue(r => r.Background);
            }
            set
            {
                SetBlocksValue(C1TextElement.BackgroundProperty, value);
            }
        }

        /// <summary>Gets or sets the brush to use for painting the borders of block elements in the text range.</summary>
        public Brush BorderBrush
        {
            get
            {
                return GetBlocksNullableValue(r => r.BorderBrush);
            }
            set
            {
                SetBlocksValue(C1TextElement.BorderBrushProperty, value);
            }
        }

        /// <summary>Gets or sets the brush to use for painting the text of the text range.</summary>
        public Brush Foreground
        {
            get
            {
                return GetRunsNullableValue(r => r.Foreground);
            }
            set
            {
                SetRunsValue(C1TextElement.ForegroundProperty, value);
            }
        }

        /// <summary>Gets or sets the margin of the block elements in the text range.</summary>
        public Thickness Margin
        {
            get
            {
                // Sides on which the blocks differ come back as NaN. The setter treats NaN as
                // "leave unchanged", so one side of a mixed selection can be changed through the
                // round trip.
                return GetThickness(b => b.Margin);
            }
            set
            {
                SetThickness(C1TextElement.MarginProperty, value);
            }
        }

        /// <summary>Gets or sets the padding of the block elements or table cells in the text range.</summary>
        public Thickness Padding
        {
            get
            {
                // Padding alone switches to table cells when the selection spans more than one
                // row.
                return GetThickness(b => b.Padding, isPadding: true);
            }
            set
            {
                SetThickness(C1TextElement.PaddingProperty, value);
            }
        }

        /// <summary>Gets or sets the thickness of the borders of block elements in the text range.</summary>
        public Thickness BorderThickness
        {
            get
            {
                return GetThickness(b => b.BorderThickness);
            }
            set
            {
                SetThickness(C1TextElement.BorderThicknessProperty, value);
            }
        }

        /// <summary>Gets or sets the length of a table column.</summary>
        public C1Length? TableColumnWidth
        {
            get
            {
                // The width is common to columns startColumn up to endColumn. Columns beyond the
                // defined list count as Auto. Widths 100, 100 and Auto selected together give
                // null.
                var table = this.GetCellSpan(out int startRow, out int startColumn, out int endRow, out int endColumn);
                if (table == null)
                    return null;

                // A start column with no column definition reports Auto.
                if (startColumn >= table.Table.Columns.Count)
                    return C1Length.Auto;

                var value = table.Table.Columns[startColumn].Width;
                for (int nextColumn = startColumn + 1; nextColumn < endColumn; nextColumn++)
                {
                    var otherValue = nextColumn < table.Table.Columns.Count ? table.Table.Columns[nextColumn].Width : C1Length.Auto;
                    if (value != otherValue)
                        return null;
                }

                return value;
            }
            set
            {
                if (value == null)
                    return;

                var table = this.GetCellSpan(out int startRow, out int startColumn, out int endRow, out int endColumn);
                if (table == null)
                    return;

                // Explicit Width and Height are cleared from every cell in the chosen columns, in
                // all rows and not only the selected ones. The column width then takes effect.
                for (int row = 0; row < table.RowCount; row++)
                {
                    for (int col = startColumn; col < endColumn; col++)
                    {
                        var cell = table[row, col];
                        if (cell != null)
                        {
                            cell.ClearValue(C1TextElement.WidthProperty);
                            cell.ClearValue(C1TextElement.HeightProperty);
                        }
                    }
                }

                var newValue = value.Value;
                for (int col = startColumn; col < endColumn; col++)
                {
                    // Missing column definitions are appended until the index exists.
                    while (col >= table.Table.Columns.Count)
                        table.Table.Columns.Add(new C1TableColumn());
                    // The column object is replaced rather than edited, and its Background is
                    // carried over.
                    table.Table.Columns[col] = new C1TableColumn { Width = newValue, Background = table.Table.Columns[col].Background };
                }
            }
        }

        /// <summary>Gets or sets the height of table rows.</summary>
        public C1Length? TableRowHeight
        {
            get
            {
                var table = this.GetCellSpan(out int startRow, out int startColumn, out int endRow, out int endColumn);
                if (table == null)
                    return null;

                // Walks every column of the selected rows, so a row's height counts only if all
                // its cells agree. No cells gives null.
                C1Length? value = null;
                for (int row = startRow; row < endRow; row++)
                {
                    for (int col = 0; col < table.ColumnCount; col++)
                    {
                        var cell = table[row, col];
                        if (cell != null)
                        {
                            if (value != null && value.Value != cell.Height)
                                return null;
                            value = cell.Height;
                        }
                    }
                }
                return value;
            }
            set
            {
                if (value == null)
                    return;

                var table = this.GetCellSpan(out int startRow, out int startColumn, out int endRow, out int endColumn);
                if (table == null)
                    return;

                var newValue = value.Value;

                // Sets the height on every cell of each selected row, whatever the selected
                // columns are.
                for (int row = startRow; row < endRow; row++)
                {
                    for (int col = 0; col < table.ColumnCount; col++)
                    {
                        var cell = table[row, col];
                        if (cell != null)
                        {
                            cell.Height = newValue;
                        }
                    }
                }
            }
        }

        /// <summary>Gets the table that the text range belongs to.</summary>
        public C1Table Table
        {
            get
            {
                // FindTable also reports two cells, which this property does not need.
                C1TableCell unused1, unused2;
                return this.FindTable(out unused1, out unused2);
            }
        }

        /// <summary>Gets a collection of tables in the text range.</summary>
        public IEnumerable<C1Table> Tables
        {
            get
            {
                // The table enclosing Start comes first, because Elements starts inside it and
                // would not report it.
                var firstTable = Start.Element.GetClosestParent(p => p is C1Table) as C1Table;
                if (firstTable != null)
                    yield return firstTable;
                foreach (var item in Elements.OfType<C1Table>())
                {
                    yield return item;
                }
            }
        }
        #endregion

        #region Case

        /// <summary>Changes the case of contained text to lowercase.</summary>
        public void ToLowercase()
        {
            // Each case method routes through TextTransform. Conversions use the current culture.
            TextTransform((p, c) => Char.ToLower(c, CultureInfo.CurrentCulture));
        }

        /// <summary>Changes the case of contained text to uppercase.</summary>
        public void ToUppercase()
        {
            TextTransform((p, c) => Char.ToUpper(c, CultureInfo.CurrentCulture));
        }

        /// <summary>Toggles case of contained text.</summary>
        /// <remarks>
        /// Uppercase characters become lowercase and all other characters become uppercase.
        /// </remarks>
        public void ToggleCase()
        {
            // Any character that is not upper case, including non-letters, goes through ToUpper.
            // That leaves digits and punctuation unchanged.
            TextTransform((p, c) => Char.IsUpper(c) ? Char.ToLower(c, CultureInfo.CurrentCulture) : Char.ToUpper(c, CultureInfo.CurrentCulture));
        }

        /// <summary>Capitalizes the first character of each word of contained text.</summary>
        public void CapitalizeWords()
        {
            // The pointer is passed along with the character, so the word-start test can read the
            // surrounding text.
            TextTransform((p, c) => p.IsWordStart ? Char.ToUpper(c, CultureInfo.CurrentCulture) : Char.ToLower(c, CultureInfo.CurrentCulture));
        }

        #endregion

        #region Comparing ranges

        internal int Distance
        {
            get
            {
                return End.DistanceTo(Start);
            }
        }

        /// <summary>Determines whether an object is equal to this text range.</summary>
        /// <param name="obj">The object to check.</param>
        /// <returns>true if they are equal, otherwise false.</returns>
        public override bool Equals(object obj)
        {
            // Equality is defined by the == operator, which means endpoint equality.
            var range = obj as C1TextRange;
            return range != null && range == this;
        }
        /// <summary>Determines whether 2 text ranges are equal.</summary>
        /// <param name="range1">The first text range.</param>
        /// <param name="range2">The second text range.</param>
        /// <returns>true if they are equal, otherwise false.</returns>
        public static bool operator ==(C1TextRange range1, C1TextRange range2)
        {
            // Casting to Object compares references and avoids calling this operator again. Two
            // nulls are equal, and one null against a range is unequal.
            return (Object)range1 == range2 ||
                ((Object)range1 != null && (Object)range2 != null &&
                    range1.Start == range2.Start && range1.End == range2.End);
        }
        /// <summary>Determines whether 2 text ranges are not equal.</summary>
        /// <param name="range1">The first text range.</param>
        /// <param name="range2">The second text range.</param>
        /// <returns>true if they are not equal, otherwise false.</returns>
        public static bool operator !=(C1TextRange range1, C1TextRange range2)
        {
            return !(range1 == range2);
        }
        /// <summary>Gets the hash code of the text range.</summary>
        /// <returns>The hash code.</returns>
        public override int GetHashCode()
        {
            // A range built from a single pointer XORs a hash with itself and gets 0.
            return Start.GetHashCode() ^ End.GetHashCode();
        }

        #endregion

        #region Styling functions

        /// <summary>
        /// The first element's value is the candidate, and every element, including the first, must
        /// match it by Object.Equals. Any mismatch or an empty sequence gives null.
        /// </summary>
        private static T GetNullableValue<T>(Func<C1TextElement, T> getValue, IEnumerable<C1TextElement> elements)
            where T : class
        {
            var elem = elements.FirstOrDefault();
            if (elem == null)
                return null;
            var val = getValue(elem);
            foreach (var elem2 in elements)
            {
                if (!Object.Equals(getValue(elem2), val))
                {
                    return null;
                }
            }
            return val;
        }
        internal T GetRunsNullableValue<T>(Func<C1TextElement, T> getValue)
            where T : class
        {
            return GetNullableValue(getValue, Runs);
        }
        private T? GetRunsValue<T>(Func<C1TextElement, T> getValue)
            where T : struct
        {
            // The value is boxed so the class-only fold can handle structs. Casting a null object
            // to T? gives null, and a boxed T unboxes to T?.
            return (T?)GetRunsNullableValue<object>(el => getValue(el));
        }
        private IEnumerable<T> GetElements<T>() where T : C1TextElement
        {
            // For every element in the range, its ancestors or itself of type T are collected, if
            // they lie within the range according to GetRangeSelfOrParents.
            return Elements.SelectMany(this.GetRangeSelfOrParents<T>);
        }
        internal void SetRunsValue<T>(StyleProperty property, T value)
        {
            // Runs are trimmed so that only the selected text changes. List items lying wholly in
            // the range get the same value, and the lists then recompute their margins.
            TrimRuns();
            ApplyStyle(property, value, Runs);
            ApplyStyle(property, value, GetElements<C1ListItem>());
            RefreshList();
        }
        [DoNotObfuscate]
        internal void RefreshList()
        {
            var lists = GetElements<C1List>();
            foreach (var l in lists)
            {
                // The margin is reset first, so the width check starts from the list's default
                // margin instead of a value widened earlier.
                l.ResetMargin();
                if (l.Children.Any())
                {
                    var li = l.Children[0] as C1ListItem;
                    var lIView = new C1ListItemView(null, li);
                    double newMargin;
                    var bullet = lIView.CreateBullet(li, 99, out newMargin);
                    double thick = l.Margin.Left;
                    // The bullet is measured with unbounded space. The left margin grows to the
                    // bullet's width if that is larger: margin 20 and bullet width 28 give 28.
                    bullet.Measure(new Size(Double.PositiveInfinity, Double.PositiveInfinity));
                    thick = Math.Max(thick, bullet.DesiredSize.Width);
                    l.SetValue(C1TextElement.MarginProperty, new Thickness(thick, l.Margin.Top, l.Margin.Right, l.Margin.Bottom));
                }
            }
        }
        private void SetRunsValue<T>(StyleProperty property, T? value) where T : struct
        {
            // A null value means "no change" and skips trimming as well.
            if (value != null)
                SetRunsValue(property, value.Value);
        }
        private T GetBlocksNullableValue<T>(Func<C1Block, T> getValue)
            where T : class 
        {
            return GetNullableValue(el => getValue(el as C1Block), Blocks);
        }
        private T? GetBlocksValue<T>(Func<C1Block, T> getValue)
            where T : struct
        {
            // Blocks use the same boxing step as runs, with the fold running over Blocks.
            return (T?)GetBlocksNullableValue<object>(el => getValue(el));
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
        
        /// <summary>Sets or clears the property on each of the elements.</summary>
        /// <param name="property">The property to set or clear.</param>
        /// <param name="value">The value to set.</param>
        /// <param name="elements">The elements to apply the value to.</param>
        /// <remarks>
        /// The property is cleared when the element has its own different value for an inheritable property
        /// and the value inherited from its parent equals the value to set. Otherwise the property is set
        /// when the element's current value differs from the value to set.
        /// </remarks>
        private static void ApplyStyle<E, T>(StyleProperty property, T value, IEnumerable<E> elements) where E : C1TextElement
        {
            // A run holding its own non-bold value, under a bold parent, is cleared when bold is
            // set, so it inherits bold instead of storing it. An element already showing the value
            // is left untouched.
            foreach (var e in elements)
            {
                object current;
                if (e.Style.TryGetValue(property, out current) && !Object.Equals(current, value) &&
                    property.Inherited && e.Parent != null &&
                    Object.Equals(e.Parent.GetValue<T>(property), value))
                {
                    e.ClearValue(property);
                }
                else if (!Object.Equals(e.GetValue<T>(property), value))
                {
                    e.SetValue(property, value);
                }
            }
        }

        private void TextTransform(Func<C1TextPointer, char, char> transform)
        {
            foreach (var run in Runs)
            {
                // Each run is clipped to the range, so only its part between Start and End is
                // changed.
                var start = run.ContentStart < Start ? Start : run.ContentStart;
                var end = run.ContentEnd > End ? End : run.ContentEnd;
                var sb = new StringBuilder();
                for (var position = start; position < end; position = position.GetPositionAtOffset(1))
                {
                    // position.Offset indexes run.Text, so the run's positions are assumed to
                    // match its character offsets.
                    sb.Append(transform(position, run.Text[position.Offset]));
                }
                // Removing and reinserting the same number of characters at the same offset keeps
                // the run's length and the later offsets unchanged.
                run.Remove(start.Offset, end.Offset - start.Offset);
                run.Insert(start.Offset, sb.ToString());
            }
        }

        private Thickness GetThickness(Func<C1Block, Thickness> getValue, bool isPadding = false)
        {
            var blocks = Blocks.ToList();
            if (isPadding) 
            {
                // With a selection covering more than one row, the distinct cells in the span
                // replace the blocks. Merged cells, which fill several grid slots, are counted
                // once.
                var cellSpan = this.GetCellSpan(out var startRow, out var startColumn, out var endRow, out var endColumn);
                if (endRow - startRow > 1)
                {
                    blocks.Clear();
                    for (int row = startRow; row < endRow; row++)
                    {
                        for (int col = startColumn; col < endColumn; col++)
                        {
                            var cell1 = cellSpan[row, col];
                            if (cell1 != null && !blocks.Contains(cell1))
                                blocks.Add(cell1);
                        }
                    }
                }
            }
            var first = blocks.FirstOrDefault();
            // No blocks gives a default Thickness of all zeros. Otherwise the first block's sides
            // are the reference.
            var thickness = first != null ? getValue(first) : default(Thickness);
            foreach (var block in blocks)
            {
                var blockThickness = getValue(block);
                if (blockThickness.Left != thickness.Left)
                {
                    thickness.Left = Double.NaN;
                }
                if (blockThickness.Right != thickness.Right)
                {
                    thickness.Right = Double.NaN;
                }
                if (blockThickness.Top != thickness.Top)
                {
                    thickness.Top = Double.NaN;
                }
                if (blockThickness.Bottom != thickness.Bottom)
                {
                    thickness.Bottom = Double.NaN;
                }
            }
            return thickness;
        }

        private void SetThickness(StyleProperty property, Thickness value)
        {
            // Each block keeps its own value on sides where the given value is NaN. Setting (NaN,
            // 5, NaN, NaN) on a block margin of (10, 0, 10, 0) gives (10, 5, 10, 0).
            foreach (var block in Blocks)
            {
                var thickness = block.GetValue<Thickness>(property);
                if (!Double.IsNaN(value.Left))
                {
                    thickness.Left = value.Left;
                }
                if (!Double.IsNaN(value.Right))
                {
                    thickness.Right = value.Right;
                }
                if (!Double.IsNaN(value.Top))
                {
                    thickness.Top = value.Top;
                }
                if (!Double.IsNaN(value.Bottom))
                {
                    thickness.Bottom = value.Bottom;
                }
                // The value is written only when it changed, which avoids setting an unchanged
                // value.
                if (thickness != block.GetValue<Thickness>(property))
                {
                    block.SetValue<Thickness>(property, thickness);
                }
            }
        }

        /// <summary>
        /// Keeps each ancestor or self of type T that begins at or after Start and ends at or
        /// before End.
        /// </summary>
        private IEnumerable<T> GetRangeSelfOrParents<T>(C1TextElement el) where T : C1TextElement
        {
            var parents = el.GetParents();
            parents.Add(el);
            var list = new List<T>();
            foreach (var item in parents)
            {
                if (item is T)
                {
                    // A zero offset to Start, counted with a filter that accepts every tag, also
                    // counts as inside. An element starting at a position equal to Start is then
                    // kept even if the pointer comparison says otherwise.
                    if (item.ContentStart >= Start || Math.Abs(item.ContentStart.GetOffsetToPosition(Start, _ => true)) == 0)
                    {
                        if (item.ContentEnd <= End || Math.Abs(item.ContentEnd.GetOffsetToPosition(End, _ => true)) == 0)
                            list.Add(item as T);
                    }
                    continue;
                }
            }
            return list;
        }
        #endregion
    }
}
