/*
 * Edits a rich-text tree of C1TextElement nodes through C1TextPointer positions and C1TextRange
 * ranges: deleting, inserting text, breaks and inlines, adding and removing hyperlinks and lists,
 * and building and reshaping tables and their borders. Delete does its work in DeleteAll, which
 * removes covered elements, rejoins the containers at both ends and restores style or hyperlink
 * context at the caret; ReplaceText and DeleteTable reach it through Delete. Table commands locate
 * the selection with FindTable and GetCellSpan on a C1TableHelper grid, several after
 * NormalizeTable has wrapped loose cells in rows. Changes are made in place, so pointers are
 * re-derived after each Split, Group or Remove.
 */
namespace C1.Xaml.RichTextBox
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Windows.UI;
    using Windows.UI.Xaml;
    using Windows.UI.Xaml.Documents;
    using Windows.UI.Xaml.Media;
    using C1.Xaml.RichTextBox.Documents;

    /// <summary>
    /// Provides extension methods for various operations over text elements.
    /// </summary>
    public static class EditExtensions
    {
        /// <summary>
        /// Deletes the content of the specified <paramref name="range"/>.
        /// </summary>
        /// <param name="range">The range to delete.</param>
        /// <param name="hasSelection">true if user selects text using the keybord or the mouse, otherwise false.</param>
        /// <param name="needDeleteTable">Should delete table containing on the <paramref name="range"/></param>
        public static C1TextPointer Delete(this C1TextRange range, bool hasSelection = true, bool needDeleteTable = false)
        {
            // Delete picks one outcome in this order: remove the whole table, do nothing for a
            // tag-only selection across cells, split into editable chunks, or clear content cell
            // by cell or in one DeleteAll pass; the returned pointer is where the caret goes
            // afterwards.
            if (range == null)
            {
                throw new ArgumentNullException("range");
            }

            // FindTable yields the deepest table shared by both ends and the cells of that table
            // holding each end; both cells stay null when the ends share no table.
            C1TableCell start;
            C1TableCell end;
            var table = range.FindTable(out start, out end);

            // The table path needs a first row group holding a first row holding at least one
            // cell, so the indexing below cannot run past empty children.
            if (needDeleteTable && table != null && table.Children.Count > 0 && table.Children[0].Children.Count > 0 && table.Children[0].Children[0].Children.Count > 0)
            {
                // && binds tighter than ||, so this holds when the range contains both table
                // content bounds, or when it runs exactly from the first caret of the start cell
                // to the last caret of the end cell.
                if (range.Contains(table.ContentStart) && range.Contains(table.ContentEnd) || (range.Start == start.ContentStart.ClosestCaret && range.End == end.ContentEnd.ClosestCaret))
                {
                    // The grid resolves row and column spans, so s is the cell covering the
                    // top-left slot and e the one covering the bottom-right slot.
                    var cellGrid = new C1TableHelper(table);
                    var s = cellGrid[0, 0];
                    var e = cellGrid[cellGrid.RowCount - 1, cellGrid.ColumnCount - 1];
                    // The table goes only when the selection runs from the very first cell to the
                    // very last and covers more than one cell; a one-cell table falls through and
                    // only its content is cleared.
                    if (s == start && e == end && start != end)
                    {
                        // DeleteTable widens the range over the table's own tags and calls Delete
                        // again with needDeleteTable false, so this branch is not re-entered;
                        // range.Start is returned as the caret.
                        DeleteTable(range);
                        return range.Start;
                    }
                }
            }

            // A selection that crosses cells but holds only tags, such as a run of empty cells, is
            // left as it is and the caret stays at its start, so the cell structure is kept.
            if (start != null && start != end)
            {
                if (range.Symbols.All(s => s is Tag))
                {
                    return range.Start;
                }
            }

            // EditRanges breaks the range into editable pieces; when its first piece is not the
            // range itself, each piece is deleted by a recursive call with the default flags, and
            // the pointer from the first piece that returns one becomes the caret.
            var editRanges = range.EditRanges.ToList();
            if (editRanges.First() != range)
            {
                C1TextPointer result = null;
                foreach (var chunk in editRanges)
                {
                    var tmp = Delete(chunk);
                    result = result ?? tmp;
                }

                return result;
            }
            else
            {
                // Selection across cells of one table: each cell is cleared between its first and
                // last caret, so cells and rows stay and only their content goes.
                if (table != null && start != null && end != null && start != end)
                {
                    C1TextPointer result = null;
                    // Walks NextSibling from the start cell until just past the end cell, so only
                    // cells in the start cell's row are visited; when the end cell sits in another
                    // row the walk stops where NextSibling becomes null.
                    for (C1TextElement cell = start; cell != null && cell != end.NextSibling; cell = cell.NextSibling)
                    {
                        var tmp = DeleteAll(new C1TextRange(cell.ContentStart.ClosestCaret, cell.ContentEnd.ClosestCaret));
                        result = result ?? tmp;
                    }

                    return result;
                }
                else
                {
                    // Both calls reach DeleteAll with the same hasSelection value, since the
                    // one-argument form defaults it to false; the flag decides whether a hyperlink
                    // holding both ends is kept or rebuilt around the caret.
                    if (!hasSelection)
                    {
                        return DeleteAll(range);
                    }
                    else
                    {
                        return DeleteAll(range, hasSelection);
                    }
                }
            }
        }

        /// <summary>
        /// Reports whether any element returned by GetParents is a C1ListItem; DeleteAll uses it so
        /// that inside lists whole elements are removed only at tag positions.
        /// </summary>
        private static bool HasC1ListItemParent(C1TextElement element)
        {
            var parents = element.GetParents();
            foreach (var parent in parents)
            {
                if (parent is C1ListItem)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Finds the hyperlink a pointer touches when looking in dir: the pointer's own element,
        /// then a hyperlink whose start tag (Forward) or end tag (Backward) lies among the
        /// positions at distance zero from the pointer, searched backwards and then forwards, and
        /// last the first hyperlink among the element's parents; null when none is found.
        /// </summary>
        private static C1TextElement GetHyperlink(this C1TextPointer pointer, LogicalDirection dir)
        {
            var startElement = pointer.Element;

            if (startElement is C1Hyperlink)
            {
                return startElement;
            }

            // Check hyperlink back
            var backPointer = pointer;
            // Steps back one position at a time while the distance stays zero, catching for
            // example the start tag of a link that begins exactly at a selection start.
            while (backPointer != null && backPointer.DistanceTo(pointer) == 0)
            {
                if (backPointer.Element is C1Hyperlink)
                {
                    if ((dir == LogicalDirection.Forward && backPointer.Symbol is StartTag) || (dir == LogicalDirection.Backward && backPointer.Symbol is EndTag))
                    {
                        return backPointer.Element;
                    }
                }

                backPointer = backPointer.GetPositionAtOffset(-1);
            }

            // Check hyperlink
            backPointer = pointer;
            // The same test going forward, catching a matching tag after the pointer at distance
            // zero, such as the end tag of a link that closes right after a selection end.
            while (backPointer != null && backPointer.DistanceTo(pointer) == 0)
            {
                if (backPointer.Element is C1Hyperlink)
                {
                    if ((dir == LogicalDirection.Forward && backPointer.Symbol is StartTag) || (dir == LogicalDirection.Backward && backPointer.Symbol is EndTag))
                    {
                        return backPointer.Element;
                    }
                }

                backPointer = backPointer.GetPositionAtOffset(1);
            }

            // Fallback when no tag touches the pointer: a hyperlink among the parents means the
            // pointer lies inside that link's content.
            return startElement.GetParents().Where(p => p is C1Hyperlink).FirstOrDefault();
        }

        /// <summary>
        /// Removes everything between range.Start and range.End, merges the containers at both
        /// ends, makes sure a run exists at the caret and restores the style, span or hyperlink
        /// that held the first deleted content; returns the caret pointer.
        /// </summary>
        private static C1TextPointer DeleteAll(C1TextRange range, bool hasSelection = false)
        {
            // Skips the tags of inline wrappers at the start, never past range.End, so the style
            // copied below belongs to the first element holding content rather than to an
            // enclosing span's tag.
            var start = range.Start;

            while (start.Symbol is Tag && (start.Symbol as Tag).Element is C1Inline && (start < range.End))
            {
                start = start.GetPositionAtOffset(1);
            }
            // The style is copied before anything is removed and reapplied later if deletion
            // leaves the caret in differently styled text; styledSpan is the span around that
            // first element, wrapped around the caret again if deletion empties and detaches it.
            var savedStyle = new C1TextElementStyle(start.ClosestCaret.Element.Style);
            var styledSpan = start.ClosestCaret.Element.Parent as C1Span;

            var isLinkWithinSelection = false;
            var overlappedStartLink = false;
            C1TextElement hyperlinkStart = null;
            C1TextElement hyperlinkEnd = null;
            // Only these local copies are put in document order for the hyperlink test; range
            // keeps its own order.
            var start1 = range.Start;
            var end1 = range.End;

            if (start1 > end1)
            {
                start1 = range.End;
                end1 = range.Start;
            }

            // The selection lies inside one link when the link touching its start looking forward
            // is the same as the one touching its end looking backward; selecting two letters in
            // the middle of a link gives that link from both calls.
            hyperlinkStart = start1.GetHyperlink(LogicalDirection.Forward);
            hyperlinkEnd = end1.GetHyperlink(LogicalDirection.Backward);

            if (hyperlinkStart != null && hyperlinkStart == hyperlinkEnd)
            {
                isLinkWithinSelection = true;
            }

            // Only when hasSelection is set does a selection inside one link keep the caret inside
            // that link after deletion.
            if (hasSelection)
            {
                overlappedStartLink = isLinkWithinSelection;
            }

            // Each pass either removes a whole element and resumes at its old slot, steps over a
            // non-editable position, or cuts children out of the current element; pos is rebuilt
            // after every removal because the offsets after it shift.
            for (C1TextPointer pos = range.Start; pos != null && pos <= range.End; )
            {
                C1TextElement element = pos.Element;
                bool hasParentC1ListItem = HasC1ListItemParent(element);
                // A whole element goes when pos is at its content start, its content ends inside
                // the range, and it is neither the root nor a table cell; inside a list item the
                // position must also hold a tag, otherwise list content is trimmed rather than
                // removed.
                if (pos == pos.Element.ContentStart && ((hasParentC1ListItem && pos.Symbol is Tag) || !hasParentC1ListItem) && range.End >= element.ContentEnd && !element.IsRoot && !(element is C1TableCell))
                {
                    // FindParent tests pos.Element itself and its ancestors, so anything inside a
                    // table cell is trimmed child by child instead of being removed whole.
                    if (FindParent(pos, el => el is C1TableCell) == null)
                    {
                        // The block where the range starts is kept so the text before the range
                        // stays in it and can be joined with the end block later; blocks beginning
                        // after range.Start and every covered inline are removed whole.
                        if (range.Start < element.ContentStart || element is C1Inline)
                        {
                            // The pointer is set to the element's index in its parent before
                            // removal; after Remove the next sibling takes that slot, so continue
                            // examines it next.
                            if (element.Parent.IsEditable)
                            {
                                pos = new C1TextPointer(element.Parent, element.Index);
                                element.Remove();
                                continue;
                            }
                        }
                    }
                }

                // Non-editable content is stepped over one position at a time and left unchanged.
                if (!element.IsEditable)
                {
                    pos = pos.GetPositionAtOffset(1);
                    continue;
                }

                // The range ends inside this element: cut from pos to the end offset and stop,
                // this being the last cut; for a run Hello with pos at 1 and the end at 4,
                // Remove(1, 3) leaves Ho.
                if (range.End.Element == element)
                {
                    element.Remove(pos.Offset, range.End.Offset - pos.Offset);
                    break;
                }

                // The element ends inside the range: cut from pos to its end, then move one
                // position on toward the following content.
                if (element.ContentEnd <= range.End)
                {
                    element.Remove(pos.Offset, element.ContentEnd.Offset - pos.Offset);
                    pos = pos.GetPositionAtOffset(1);
                    continue;
                }

                // Otherwise range.End lies deeper inside a later child: climb from the end's
                // element to the child of this element that contains it and cut everything before
                // that child, so the next pass moves into it.
                var rangeEndContainer = range.End.Element;
                while (rangeEndContainer.Parent != element)
                {
                    rangeEndContainer = rangeEndContainer.Parent;
                }

                element.Remove(pos.Offset, rangeEndContainer.Index - pos.Offset);
                pos = pos.GetPositionAtOffset(1);
            }

            // Merges the containers at both ends, first adjacent list items and only if none
            // merged adjacent non-cell blocks; deleting from after ab in paragraph abc to before
            // ef in paragraph def leaves one paragraph abef.
            if (!range.Start.Join(range.End, el => el is C1ListItem))
            {
                range.Start.Join(range.End, el => el is C1Block && !(el is C1TableCell));

                // When the start is outside any list but the end is inside one, the list items the
                // range touches are unmarked and turned back into paragraphs.
                var startLi = FindParent(range.Start, e => e is C1ListItem);
                var endLi = FindParent(range.End, e => e is C1ListItem);

                if (startLi == null && endLi != null)
                {
                    range.UndoList();
                }
            }

            // A caret directly inside a BeldaTor element gets a new empty paragraph at its offset,
            // and the caret moves to that paragraph's start before text is inserted.
            var position = range.Start.ClosestCaret;
            if (position.Element is BeldaTor)
            {
                var p = new C1Paragraph();
                position.Element.Children.Insert(position.Offset, p);
                position = p.ContentStart;
            }

            // Inserting empty text makes sure a run exists at the caret, reusing or creating one,
            // and the start of the range it returns is the final caret.
            position = InsertText(position, string.Empty).Start;
            // The saved style is kept only when hasSelection and isLinkWithinSelection agree: a
            // selection inside one link, or a deletion without selection that does not lie inside
            // one link; the other two cases drop it.
            if (hasSelection != isLinkWithinSelection)
            {
                savedStyle = null;
            }

            bool needFixBackgroung = savedStyle != null && savedStyle != position.Element.Style;
            bool needReInsertStyle = styledSpan != null && styledSpan.Parent == null && styledSpan.Children.Count == 0 && !(styledSpan is C1Hyperlink);
            // Both repairs act on the element at the caret, so a caret element that still has
            // content is first split at the caret, and the restored style and span then apply to
            // the element at the caret rather than the whole original element.
            if (needFixBackgroung || needReInsertStyle)
            {
                if (!position.Element.ContentRange.IsEmpty)
                {
                    position = position == position.Element.ContentStart
                        ? position.Split(true).GetPositionAtOffset(-1)
                        : position.Split().GetPositionAtOffset(-1).Split(true).GetPositionAtOffset(1);
                }

                if (needFixBackgroung)
                {
                    // Every saved property is written back as a local value on the caret element.
                    foreach (var kvp in savedStyle)
                    {
                        position.Element.SetValue(kvp.Key, kvp.Value);
                    }
                }

                if (needReInsertStyle)
                {
                    // Group wraps the one element at the caret in the detached span again, so that
                    // span and its formatting surround the text typed next.
                    position.Element.Parent.Group(styledSpan, position.Element.Index, 1);
                }
            }

            // Without a selection held inside one link the caret is returned as it is.
            if (!overlappedStartLink)
            {
                return position;
            }

            // The link survived: a caret before its content moves to the start of the first run
            // found from the link's start, and one after it to the end of the last run found back
            // from the link's end, so typing continues inside the link.
            if (hyperlinkStart != null && hyperlinkStart.Parent != null)
            {
                if (position < hyperlinkStart.ContentStart)
                {
                    var run = hyperlinkStart.ContentStart.Enumerate(LogicalDirection.Forward).Select(p => p.Element).OfType<C1Run>().FirstOrDefault();
                    position = run.ContentStart;
                }

                if (position > hyperlinkStart.ContentEnd)
                {
                    var run = hyperlinkStart.ContentEnd.Enumerate(LogicalDirection.Backward).Select(p => p.Element).OfType<C1Run>().FirstOrDefault();
                    position = run.ContentEnd;
                }
            }
            else
            {
                // The link was detached (hyperlinkStart is never null here, since
                // overlappedStartLink requires it): it is emptied, given one run carrying the
                // saved style, inserted again at the caret, and the caret placed in that run.
                hyperlinkStart.Children.Clear();
                var tempRun = new C1Run();
                if (savedStyle != null && savedStyle != tempRun.Style)
                {
                    foreach (var kvp in savedStyle)
                    {
                        tempRun.SetValue(kvp.Key, kvp.Value);
                    }
                }

                hyperlinkStart.Children.Add(tempRun);
                position.InsertInline(hyperlinkStart as C1Hyperlink);
                position = tempRun.ContentStart;
            }

            // The flag tells InsertText to keep this exact pointer instead of moving it to the
            // closest caret or in front of the link, so the next typed text lands inside the link.
            position.IsHyperlinkPosition = true;
            return position;
        }

        /// <summary>
        /// Inserts hard line break in the specified <paramref name="position"/>
        /// </summary>
        /// <param name="position">The position to insert line break.</param>
        /// <returns>Position after inserted line break.</returns>
        public static C1TextPointer InsertHardLineBreak(this C1TextPointer position)
        {
            // A new pointer with InsertBefore set is built from the argument; this is the pointer
            // the method works with and returns.
            position = new C1TextPointer(position)
            {
                InsertBefore = true
            };

            // Climbs to the nearest list item or table element; reaching neither leaves element
            // null.
            C1TextElement element = position.Element;
            while (element != null && !(element is C1ListItem) && !(IsTableElement(element)))
            {
                element = element.Parent;
            }

            var li = element as C1ListItem;
            if (li != null)
            {
                // In a list item with content the break starts a new list item after the caret,
                // given a paragraph with an empty run when it comes out with no children; in an
                // empty list item the break instead unmarks that item, ending the list there.
                if (li.HasContent)
                {
                    var result = Insert<C1ListItem, C1ListItem>(position);
                    if (result.IsLeaf)
                    {
                        result.Children.Add(new C1Paragraph() { new C1Run() });
                    }
                }
                else
                {
                    li.ContentRange.UndoList();
                }
            }
            else
            {
                // Outside lists the nearest block is split at the caret, or the inlines after the
                // caret are wrapped in a new paragraph when the split reaches the root or a table
                // element; an empty result gets a run so the caret has a place to go.
                var result = Insert<C1Block, C1Paragraph>(position);
                if (result.IsLeaf)
                {
                    result.Children.Add(new C1Run());
                }
            }

            return position;
        }

        /// <summary>
        /// Inserts soft line break in the specified the specified <paramref name="position"/>
        /// </summary>
        /// <param name="position">The position to insert line break.</param>
        /// <returns>Position after inserted line break.</returns>
        public static C1TextPointer InsertSoftLineBreak(this C1TextPointer position)
        {
            // At the very end of its block the caret's element is split first, the caret becomes
            // the start of the part after the split, and the newline is then inserted at the
            // original position; elsewhere the caret ends up after the inserted newline.
            if (position == null)
            {
                throw new ArgumentNullException("position");
            }

            var result = position;
            // block is the last C1Block or BeldaTor element in the GetParents list of the caret's
            // element.
            var block = result.Element.GetParents().LastOrDefault(e => e is C1Block || e is BeldaTor);
            if (block != null && block.ContentEnd.DistanceTo(result) == 0)
            {
                var newPos = result.Element.Split(result.Offset, true);
                var element = newPos.Element.Children[newPos.Offset];
                result = element.ContentStart;
                // The range returned here is not used; result was already taken from the split.
                ReplaceText(new C1TextRange(position, position), "\n");
            }
            else
            {
                result = ReplaceText(new C1TextRange(position, position), "\n").End;
            }

            return result;
        }

        /// <summary>
        /// Replaces all text in the specified <paramref name="range"/> with an specified <paramref name="text"/>.
        /// </summary>
        /// <param name="range">The range containing the text to replace.</param>
        /// <param name="text">The text to insert.</param>
        /// <returns>The range containing new text.</returns>
        [Obsolete("Use the overload without the styledRun parameter")]
        public static C1TextRange ReplaceText(C1TextRange range, string text, C1Run styledRun)
        {
            // styledRun is ignored; the call does the same as the two-argument overload.
            return ReplaceText(range, text);
        }

        /// <summary>
        /// Replaces all text in the specified <paramref name="range"/> with an specified <paramref name="text"/>.
        /// </summary>
        /// <param name="range">The range containing the text to replace.</param>
        /// <param name="text">The text to insert.</param>
        /// <returns>The range containing new text.</returns>
        public static C1TextRange ReplaceText(C1TextRange range, string text)
        {
            // A non-empty range is deleted first through Delete with its default flags, the caret
            // it returns becomes a collapsed range, and the text then goes in at that caret
            // through InsertText; empty text therefore only deletes and makes sure a run exists.
            if (range == null)
            {
                throw new ArgumentNullException("range");
            }

            if (!range.IsContentEmpty)
            {
                range = new C1TextRange(range.Delete());
            }

            return InsertText(range.Start, text);
        }

        /// <summary>
        /// Inserts the specified <paramref name="inline"/> element at the specified <paramref name="position"/>.
        /// </summary>
        /// <param name="position">The position to insert an element.</param>
        /// <param name="inline">The inline element to insert.</param>
        /// <returns>Position after inserted element.</returns>
        public static C1TextPointer InsertInline(this C1TextPointer position, C1Inline inline)
        {
            // Closest, measured with DistanceTo, moves the pointer to the nearest position whose
            // element has no children; a non-root inline there is split so the new inline goes
            // between the two halves, and the returned pointer addresses the inserted element's
            // slot.
            if (position == null)
            {
                throw new ArgumentNullException("position");
            }

            // Look upward to find first empty element.
            position = position.Closest(p => p.Element.Children.Count == 0, (p1, p2) => p1.DistanceTo(p2));

            // Split inlines for inserting.
            if (position.Element is C1Inline && !position.Element.IsRoot)
            {
                // The split leaves the pointer in the inline's parent between the halves, which is
                // the index the new inline is inserted at.
                position = position.Element.Split(position.Offset);
            }

            // Insert.
            position.Element.Children.Insert(position.Offset, inline);

            // Insert text for empty element for normal moving of the caret.
            if (inline is C1InlineUIContainer)
            {
                // An existing run following the inserted container is reused; only when something
                // else follows is a new empty run placed right after it.
                var next = position.Element.Children[position.Offset].NextSibling;
                if (!(next is C1Run))
                {
                    position.Element.Children.Insert(position.Offset + 1, new C1Run());
                }
            }

            return position;
        }

        /// <summary>
        /// Makes the specified range as hyperlink range with the specified <paramref name="uri"/> and <paramref name="targetName"/>.
        /// </summary>
        /// <param name="range">The range to format.</param>
        /// <param name="uri">The uri.</param>
        /// <param name="targetName">Name of the target.</param>
        public static void MakeHyperlink(this C1TextRange range, Uri uri, string targetName = null)
        {
            // Existing links in the range are removed first so links never nest, then leaf inlines
            // are grouped by parent and each group gets a hyperlink of its own; a range crossing
            // two paragraphs yields two links with the same uri and target.
            if (range == null)
            {
                throw new ArgumentNullException("range");
            }

            range.RemoveHyperlinks();
            range.TrimRuns();
            // Group wraps every child from the first to the last leaf of a parent, so any non-leaf
            // inline sitting between them is pulled into the link too.
            foreach (var parent in range.Elements.Where((C1TextElement el) => el.IsLeaf && el is C1Inline).GroupBy((C1TextElement el) => el.Parent))
            {
                // Blue foreground and underline are set on the link; the loop below also adds
                // underline to each run's own decorations, which RemoveHyperlinks takes off again.
                var link = new C1Hyperlink
                {
                    NavigateUri = uri,
                    Foreground = new SolidColorBrush(Colors.Blue),
                    TextDecorations = C1TextDecorations.Underline,
                    TargetName = targetName
                };

                var first = parent.First();
                first.Parent.Group(link, first.Index, parent.Last().Index - first.Index + 1);

                foreach (C1Run inline in parent.OfType<C1Run>())
                {
                    // style may be the run's own collection changed in place, so the property is
                    // cleared to null and set again rather than given the instance it already
                    // holds.
                    C1TextDecorationCollection style = inline.TextDecorations ?? new C1TextDecorationCollection();
                    var underline = C1TextDecorations.Underline[0];
                    if (!style.Contains(underline))
                    {
                        style.Add(underline);
                    }

                    inline.TextDecorations = null;
                    inline.TextDecorations = style;
                }
            }
        }

        /// <summary>
        /// Removes all hyperlinks from the specified range.
        /// </summary>
        /// <param name="range">The range that contains the hyperlinks to remove.</param>
        public static void RemoveHyperlinks(this C1TextRange range)
        {
            // Collects each hyperlink that is an element of the range or an ancestor of one,
            // strips underline from its runs, and only after the scan ungroups each link into its
            // children, so range.Elements is not walked while the tree changes.
            if (range == null)
            {
                throw new ArgumentNullException("range");
            }

            List<C1TextElement> unGrouped = new List<C1TextElement>();
            foreach (C1TextElement element in range.Elements)
            {
                var parents = element.GetParents().Concat(new[] { element });

                C1TextElement hyperlink = parents.FirstOrDefault(p => p is C1Hyperlink);
                // A link is skipped when it equals the last collected one, so consecutive elements
                // of the same link record it once.
                if (hyperlink != null && hyperlink != unGrouped.LastOrDefault())
                {
                    unGrouped.Add(hyperlink);

                    // remove underline text decoration from hyperlinked text
                    foreach (var run in hyperlink.Children.OfType<C1Run>())
                    {
                        // Only direct C1Run children of the link are handled; underline is
                        // dropped, every other decoration kept once, and an empty result clears
                        // the property entirely.
                        var decorations = run.TextDecorations;
                        if (decorations != null && decorations.Count > 0)
                        {
                            var newDecorations = new C1TextDecorationCollection();
                            foreach (var deleteItem in decorations.Except(C1TextDecorations.Underline))
                            {
                                if (!newDecorations.Contains(deleteItem))
                                {
                                    newDecorations.Add(deleteItem);
                                }
                            }

                            if (newDecorations.Count == 0)
                            {
                                run.TextDecorations = null;
                            }
                            else
                            {
                                run.TextDecorations = null;
                                run.TextDecorations = newDecorations;
                            }
                        }
                    }
                }
            }

            if (unGrouped.Count > 0)
            {
                unGrouped.ForEach(h => h.UnGroup());
            }
        }

        #region Text operations

        /// <summary>
        /// Inserts a text to the specified <paramref name="position"/>.
        /// </summary>
        /// <param name="position">The position to insert a text.</param>
        /// <param name="text">The text.</param>
        /// <returns>The range containing inserted text.</returns>
        public static C1TextRange InsertText(C1TextPointer position, string text)
        {
            // Moves the pointer to a caret unless it is flagged, normalizes newlines, finds or
            // creates the run that should take the text, inserts it and returns a range built from
            // the end of the new text.
            if (position == null)
            {
                throw new ArgumentNullException("position");
            }

            if (!position.IsHyperlinkPosition)
            {
                position = new C1TextPointer(position.ClosestCaret);
            }

            text = TextHelper.NormalizeNewlines(text);

            var run = position.Element as C1Run;
            // isBeforeLink: an unflagged caret at the very start of a run inside a hyperlink,
            // where typed text would otherwise become part of the link.
            var isBeforeLink = !position.IsHyperlinkPosition && run != null && position == run.ContentStart && run.GetParents().Where((C1TextElement p) => p is C1Hyperlink).Count() > 0;

            // Text goes straight into the caret's run unless there is no run or the caret sits at
            // a link's front; then, in order: append to a preceding run ending at the same spot,
            // open a new run just before the link, or build a run in the nearest container that
            // accepts one.
            if (run == null || isBeforeLink)
            {
                // The first run found walking backwards is used only if its end is at distance
                // zero from the caret and is a caret position; with a caret right after x and in
                // front of a link's run, the text is appended to x outside the link.
                var previousRun = position.Enumerate(LogicalDirection.Backward).Select(p => p.Element).OfType<C1Run>().FirstOrDefault();
                if (previousRun != null && position.DistanceTo(previousRun.ContentEnd) == 0 && previousRun.ContentEnd.IsCaretPosition)
                {
                    position = previousRun.ContentEnd;
                    run = previousRun;
                }
                else if (isBeforeLink)
                {
                    var link = run.GetParents().Where((C1TextElement p) => p is C1Hyperlink).FirstOrDefault();
                    run = new C1Run();
                    // The new empty run goes in at the link's own index in the link's parent,
                    // directly before the link.
                    link.Parent.Children.Insert(link.Index, run);

                    position = run.ContentStart;
                }
                else
                {
                    // Splits upward until the element accepts a run, stopping at a cell, the root,
                    // a list item, a section, or an element that already holds a run.
                    while (!position.Element.IsValidChild(typeof(C1Run)) && !(position.Element is C1TableCell) && !position.Element.IsRoot && !(position.Element is C1ListItem) && !(position.Element is C1Section) && position.Element.Children.Where(e => e is C1Run).Count() == 0)
                    {
                        position = position.Element.Split(position.Offset);
                    }

                    // A table cell gets a new paragraph at the caret so the run sits in a block
                    // rather than directly in the cell.
                    if (position.Element is C1TableCell)
                    {
                        var paragraph = new C1Paragraph();
                        position.Element.Children.Insert(position.Offset, paragraph);
                        position = paragraph.ContentStart;
                    }

                    // When the preceding run shares the new run's parent, a ShallowClone of it is
                    // used in place of a plain C1Run.
                    run = (previousRun != null && previousRun.Parent == position.Element) ? previousRun.ShallowClone() as C1Run : new C1Run();
                    position.Element.Children.Insert(position.Offset, run);
                    position = run.ContentStart;
                }
            }

            // The text goes in at the caret's offset inside the run, and the end pointer is
            // text.Length positions further on.
            run.Insert(position.Offset, text);

            C1TextPointer end = position.GetPositionAtOffset(text.Length);
            // The hyperlink flag moves from the start pointer to the end pointer, so the next
            // insertion, made at the returned end, also stays inside the link.
            if (position.IsHyperlinkPosition)
            {
                position.IsHyperlinkPosition = false;
                end.IsHyperlinkPosition = true;
            }

            return new C1TextRange(end);
        }
        #endregion

        #region List operations

        /// <summary>
        /// Unmarks all items in the specified range as list items.
        /// </summary>
        /// <param name="range">The range to unmark.</param>
        public static void UndoList(this C1TextRange range)
        {
            // For each list in the range, only the items whose content intersects the range are
            // unmarked.
            if (range == null)
            {
                throw new ArgumentNullException("range");
            }

            foreach (var list in range.Lists)
            {
                UndoList(range, list);
            }
        }

        /// <summary>
        /// Unmarks items in the specified <paramref name="list"/> as list items.
        /// </summary>
        /// <param name="range">The range to unmark.</param>
        /// <param name="list">The list to unmark.</param>
        private static void UndoList(C1TextRange range, C1List list)
        {
            // A null list is ignored; otherwise each touched item is taken out of its list and, if
            // it is a C1ListItem, replaced by its own blocks.
            if (list == null)
            {
                return;
            }

            var items = list.Children.Where(el => el.ContentRange.Intersects(range)).ToList();
            // The two splits cut the list before and after the item so it sits alone in a list,
            // and UnGroup then dissolves that one-item list, leaving the item among the
            // surrounding blocks.
            foreach (var item in items)
            {
                // Unmark items.
                item.Parent.Split(item.Index);
                item.Parent.Split(1);
                item.Parent.UnGroup();

                var li = item as C1ListItem;
                // A non-Left alignment of the list item is pushed down onto each of its child
                // blocks, because the item itself is about to be ungrouped.
                if (li != null)
                {
                    if (li.TextAlignment != C1TextAlignment.Left)
                    {
                        var textAlign = li.TextAlignment;
                        li.Children.OfType<C1Block>().ToList().ForEach(p => p.TextAlignment = textAlign);
                    }

                    // Group all inlines in paragraph.
                    item.Group(new C1Paragraph(), 0, item.Children.TakeWhile(el => el is C1Inline).Count());

                    // Group all last inlines in paragraph.
                    var last = item.Children.Reverse().TakeWhile(el => el is C1Inline).Count();
                    // Loose inlines at the start and at the end of the item are wrapped in
                    // paragraphs before the item is dissolved; an all-inline item is wrapped whole
                    // by the first Group, so this trailing count is zero.
                    item.Group(new C1Paragraph(), item.Children.Count - last, last);

                    // Remove C1ListItem.
                    item.UnGroup();
                }
            }
        }

        /// <summary>
        /// Formats all paragraphs in the specified <paramref name="range"/> as list items.
        /// </summary>
        /// <param name="range">The range contining the lists.</param>
        /// <param name="style">The style of the marker.</param>
        /// <returns>Created list.</returns>
        public static C1List MakeList(this C1TextRange range, TextMarkerStyle style)
        {
            // Clears existing lists in the range, then wraps each stretch of consecutive non-table
            // blocks in a new C1List whose children become C1ListItems, while table elements get a
            // recursive call on their own content; returns the last list created, or null when
            // none was.
            if (range == null)
            {
                throw new ArgumentNullException("range");
            }

            range.UndoList();
            C1List list = null;
            var blocks = range.Blocks.ToList();
            
            // The predicate given to GroupSequences holds only for two non-table blocks; for
            // blocks P1, P2, a table and P3 in order it holds for P1 and P2 only.
            foreach (var sameList in Algorithms.GroupSequences(blocks, (b, b2) => !IsTableElement(b) && !IsTableElement(b2)))
            {
                var block = sameList.First();
                if (IsTableElement(block))
                {
                    // Leading non-block children of a table element are first wrapped in a
                    // paragraph so the recursive call finds blocks; the range passed runs from the
                    // element's first to last caret, clamped to the original range.
                    if (!(block.Children.FirstOrDefault() is C1Block))
                    {
                        block.Group(new C1Paragraph(), 0, block.Children.TakeWhile(e => !(e is C1Block)).Count());
                    }

                    var start = block.ContentStart.Closest(
                        p => p.IsCaretPosition, 
                        (p1, p2) => p1.DistanceTo(p2),
                        block);
                    var end = block.ContentEnd.Closest(
                        p => p.IsCaretPosition,
                        (p1, p2) => p1.DistanceTo(p2),
                        block);

                    if (start < range.Start)
                    {
                        start = range.Start;
                    }

                    if (end > range.End)
                    {
                        end = range.End;
                    }

                    // The recursive call builds lists from the blocks inside the table element;
                    // continue skips the list wrapping below for this group.
                    MakeList(new C1TextRange(start, end), style);
                    continue;
                }

                // The list replaces the stretch from the first block's index to the last one's;
                // for blocks at indexes 2, 3 and 4 that is Group(list, 2, 3).
                int index = block.Index;
                int length = sameList.Last().Index - block.Index + 1;

                list = new C1List { MarkerStyle = style };

                block.Parent.Group(list, index, length);

                // Each block is wrapped in its own list item, whose font size, line height,
                // weight, family and style are taken from the block's deepest first descendant,
                // found by following first children down.
                foreach (var item in sameList)
                {
                    var li = new C1ListItem();
                    C1TextElement firstRun = item;
                    while (firstRun.Children.Any())
                    {
                        firstRun = firstRun.Children.First();
                    }

                    li.FontSize = firstRun.FontSize;
                    li.LineHeight = firstRun.LineHeight;
                    li.FontWeight = firstRun.FontWeight;
                    li.FontFamily = firstRun.FontFamily;
                    li.FontStyle = firstRun.FontStyle;

                    // Alignment moves from the block to the list item: a non-Left TextAlignment is
                    // taken and reset to Left on the block, otherwise a non-Left local value in
                    // the block's style is used; the block's local alignment entry is then
                    // removed.
                    var align = C1TextAlignment.Left;
                    if (item.TextAlignment != C1TextAlignment.Left)
                    {
                        align = item.TextAlignment;
                        item.TextAlignment = C1TextAlignment.Left;
                    }
                    else
                    {
                        if (item.Style.ContainsKey(C1Block.TextAlignmentProperty) && (C1TextAlignment)item.Style[C1Block.TextAlignmentProperty] != C1TextAlignment.Left)
                        {
                            align = (C1TextAlignment)item.Style[C1Block.TextAlignmentProperty];
                        }
                    }

                    if (align != C1TextAlignment.Left)
                    {
                        li.TextAlignment = align;
                    }

                    if (item.Style.ContainsKey(C1Block.TextAlignmentProperty))
                    {
                        item.Style.Remove(C1Block.TextAlignmentProperty);
                    }

                    item.Parent.Group(li, item.Index, 1);
                }
            }

            range.RefreshList();

            return list;
        }

        /// <summary>
        /// Formats all paragraphs in the specified <paramref name="range"/> as list items using <see cref="P:TextMarkerStyle.Disc"/> for marker style.
        /// </summary>
        /// <param name="range">The range contining the lists.</param>
        /// <returns>Created list.</returns>
        public static C1List MakeList(this C1TextRange range)
        {
            return range.MakeList(TextMarkerStyle.Disc);
        }

        /// <summary>
        /// Strips every newline from runs and dissolves every block in the range, keeping its
        /// children; the element list is copied first because UnGroup changes the tree being
        /// enumerated.
        /// </summary>
        internal static void RemoveBreaks(this C1TextRange range)
        {
            foreach (var element in range.Elements.ToList())
            {
                var run = element as C1Run;
                if (run != null)
                {
                    run.Text = new string(run.Text.ToCharArray().Where(c => c != '\n').ToArray());
                }
                else if (element is C1Block)
                {
                    element.UnGroup();
                }
            }
        }

        /// <summary>
        /// Splits the tree upward from the pointer until the element is a T or the root, then
        /// either splits that T at the pointer and returns the part after the caret, or, at the
        /// root or a table element, wraps the inlines after the pointer in a new FallbackT and
        /// returns it.
        /// </summary>
        private static T Insert<T, FallbackT>(C1TextPointer position)
            where T : C1TextElement
            where FallbackT : T, new()
        {
            while (!(position.Element is T) && !position.Element.IsRoot)
            {
                position = position.Element.Split(position.Offset, true);
            }

            T result = null;
            // A table element is never split; the consecutive inlines from the offset onward are
            // grouped instead, and since that count can be zero, callers add content when the
            // result IsLeaf.
            if (position.Element is T && !IsTableElement(position.Element))
            {
                // The split leaves the pointer between the two halves, and the child at its offset
                // is the half after the caret.
                position = position.Element.Split(position.Offset, true);
                result = position.Element.Children[position.Offset] as T;
            }
            else
            {
                int groupLength = 0;
                while (position.Offset + groupLength < position.Element.Children.Count && position.Element.Children[position.Offset + groupLength] is C1Inline)
                {
                    groupLength++;
                }

                result = new FallbackT();
                position.Element.Group(result, position.Offset, groupLength);
            }

            return result;
        }

        /// <summary>
        /// True for the table itself, its row groups, rows and cells.
        /// </summary>
        private static bool IsTableElement(C1TextElement el)
        {
            return
                el is C1Table ||
                el is C1TableRowGroup ||
                el is C1TableRow ||
                el is C1TableCell;
        }

        /// <summary>
        /// Finds the nearest element matching pred at each pointer, itself included, and merges
        /// them with JoinSibling only when the second is the first's next sibling and both have the
        /// same runtime type; returns whether a merge happened.
        /// </summary>
        private static bool Join(this C1TextPointer pos1, C1TextPointer pos2, Predicate<C1TextElement> pred)
        {
            C1TextElement first = pos1.FindParent(pred);
            C1TextElement second = pos2.FindParent(pred);
            if (first != null && second != null && first.NextSibling == second && first.GetType() == second.GetType())
            {
                first.JoinSibling();
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns the pointer's own element if it matches, else the nearest matching ancestor, or
        /// null when none matches.
        /// </summary>
        private static C1TextElement FindParent(this C1TextPointer position, Predicate<C1TextElement> pred)
        {
            var current = position.Element;
            while (current != null && !pred(current))
            {
                current = current.Parent;
            }

            return current;
        }

        /// <summary>
        /// Builds a new paragraph holding one empty run on every read, so each cell that adds it
        /// gets its own instance.
        /// </summary>
        private static C1TextElement DefaultCellContent
        {
            get
            {
                return new C1Paragraph { Children = { new C1Run() } };
            }
        }

        /// <summary>
        /// Inserts table at specified position.
        /// </summary>
        /// <param name="pos">The <see cref="C1TextPointer"/> at which to insert table.</param>
        /// <param name="rows">The row count.</param>
        /// <param name="columns">The column count.</param>
        /// <returns>Table that are inserted.</returns>
        public static C1Table InsertTable(this C1TextPointer pos, int rows, int columns)
        {
            // Creates a full-width table with BorderCollapse set, equal percentage columns and
            // rows of bordered cells holding an empty paragraph, then splits upward from pos until
            // the element accepts a table and inserts it there.
            var table = new C1Table
            {
                BorderCollapse = true,
                Width = new C1Length(100, C1LengthUnitType.Percent),
            };

            // Widths are rounded down, so 3 columns get 33% each for a total of 99%, while 4
            // columns get exactly 25%.
            var length = new C1Length((Math.Floor((100d / columns))), C1LengthUnitType.Percent);

            for (int j = 0; j < columns; j++)
            {
                table.Columns.Add(new C1TableColumn { Width = length });
            }

            var rowGroup = new C1TableRowGroup();

            for (int i = 0; i < rows; i++)
            {
                var row = new C1TableRow();
                // The row group is attached only once a first row exists, so a call with rows 0
                // leaves the table without a row group.
                if (i == 0)
                {
                    table.Children.Add(rowGroup);
                }

                rowGroup.Children.Add(row);
                for (int j = 0; j < columns; j++)
                {
                    // Every cell gets a black border of thickness 1 and padding of 7 on its left
                    // and right.
                    row.Children.Add(new C1TableCell
                    {
                        BorderBrush = new SolidColorBrush(Colors.Black),
                        BorderThickness = new Thickness(1),
                        Padding = new Thickness(7, 0, 7, 0),
                        Children = { DefaultCellContent }
                    });
                }
            }

            // Splits upward until the element at the pointer accepts a C1Table child or is the
            // root.
            while (!pos.Element.IsValidChild(typeof(C1Table)) && !pos.Element.IsRoot)
            {
                pos = pos.Split(true);
            }

            pos.Element.Children.Insert(pos.Offset, table);

            return table;
        }

        /// <summary>
        /// Converts text in range to table.
        /// </summary>
        /// <param name="range">The range containing text.</param>
        /// <returns>Table that are converted.</returns>
        public static C1Table ConvertTextToTable(this C1TextRange range)
        {
            // Converts the range text into a table: ideographic spaces become plain spaces, a
            // separator is chosen, a placeholder table marks the spot, the content after it is cut
            // at separators into per-cell element lists while cells per row are counted, and a
            // real table then receives those elements.
            string text = range.Text.Replace('\u3000', ' ');
            if (text.Length == 0)
            {
                return null;
            }

            // Empty lines are dropped, so blank lines make no rows; text made only of newlines
            // returns null.
            string[] rows = text.Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
            if (rows.Length == 0)
            {
                return null;
            }

            // Separator: tab when every row has the same non-zero tab count as the first, else
            // comma by the same rule, else tab if the first row has any, else comma if it has any,
            // else space; rows a,b and c have unequal comma counts, so the fourth rule picks
            // comma.
            char separator = ' ';
            var tabCount = rows[0].ToCharArray().Count(c => c == '\t');
            var commaCount = rows[0].ToCharArray().Count(c => c == ',');
            if (tabCount > 0 && rows.All(r => r.ToCharArray().Count(c => c == '\t') == tabCount))
            {
                separator = '\t';
            }
            else if (commaCount > 0 && rows.All(r => r.ToCharArray().Count(c => c == ',') == commaCount))
            {
                separator = ',';
            }
            else if (tabCount > 0)
            {
                separator = '\t';
            }
            else if (commaCount > 0)
            {
                separator = ',';
            }

            // cells maps a running cell number to the elements forming that cell, cellsCount maps
            // each row number to how many cells it got, and maxColumns becomes the column count of
            // the final table.
            Dictionary<int, List<C1TextElement>> cells = new Dictionary<int, List<C1TextElement>>();
            Dictionary<int, int> cellsCount = new Dictionary<int, int>();
            int totalCells = 0;
            int totalRows = 0;
            int currentColumns = 0;
            int maxColumns = 0;

            // The start is split when it is not at offset 0 so the placeholder can go in at the
            // range start; the end is split too so the walk can stop at range.End.
            if (range.Start.Offset > 0)
            {
                range.Start.Split();
            }

            // The 1 by 1 table only marks where the converted table will go; the walk starts just
            // after it and it is removed once the real table is in.
            C1Table newTable = range.Start.InsertTable(1, 1);

            range.End.Split();

            bool bNewCell = false;
            // bNewCell says the next content starts a new cell; it is set at a row boundary or
            // after a run whose text ended with the separator.
            C1TextPointer pos = newTable.ContentEnd.GetPositionAtOffset(1);

            while (pos < range.End)
            {
                var run = pos.Element as C1Run;
                // Runs outside hyperlinks are cut at separators here; runs inside a link and every
                // other symbol go to the symbol handling below.
                if (run != null && pos != pos.Element.ContentEnd)
                {
                    var hyperlink = run.GetParents().Where(p => p is C1Hyperlink).Count();

                    if (hyperlink == 0)
                    {
                        // Empty row between 2 UIElement
                        if (run.Text.Length == 0)
                        {
                            // A run with no text is skipped by jumping to its end.
                            pos = run.ContentEnd;
                            continue;
                        }

                        string text1 = run.Text.Substring(0, run.Text.Length);

                        // The backward search starts one character before the end, or at the last
                        // character when this run holds range.End or has fewer than two
                        // characters, so a separator ending the run is not cut off.
                        int startIdx = text1.Length - (run == range.End.Element || text1.Length < 2 ? 1 : 2);
                        bool hadSplit = false;
                        // Each separator found after index 0, searching from the right, splits the
                        // run at that index; for a run holding a, a tab and b the split at 1
                        // leaves a in this run and tab plus b in a new one, and the next search
                        // returns -1.
                        while ((startIdx = text1.LastIndexOf(separator, startIdx)) > 0)
                        {
                            run.Split(startIdx);
                            hadSplit = true;
                            startIdx--;
                        }

                        // For the very first cell, a separator at index 0 of a longer run is split
                        // off after it, so the text behind it becomes a run of its own.
                        if (totalCells == 0 && startIdx == 0 && text1.Length > 1)
                        {
                            run.Split(startIdx + 1);
                        }

                        // After any split the same position is processed again, now seeing the
                        // shortened first piece; the cut-off pieces are reached as the walk moves
                        // on.
                        if (hadSplit)
                        {
                            continue;
                        }

                        // After trimming the separator from both ends, a separator found at index
                        // 0, a run following a separator or row boundary, or the very first run
                        // opens a new cell, skipped when the text is empty; otherwise the run
                        // joins the previous cell. In the example a opens cell 0 and tab plus b,
                        // separator at index 0, opens cell 1 as b.
                        run.Text = run.Text.Trim(separator);
                        if (startIdx == 0 || (startIdx == -1 && bNewCell != false || totalCells == 0))
                        {
                            if (run.Text != "")
                            {
                                cells.Add(totalCells++, new List<C1TextElement> { run });
                                currentColumns++;
                            }
                        }
                        else if (startIdx == -1)
                        {
                            cells[totalCells - 1].Add(run);
                        }

                        // Records whether the untrimmed text ended with the separator, so the next
                        // piece starts a new cell.
                        bNewCell = text1.EndsWith(separator.ToString());
                        pos = run.ContentEnd;
                        continue;
                    }
                }

                // Tags that C1TextRange.TextTagFilter rejects close the current row: its cell
                // count is stored, maxColumns updated and the next content starts a new cell.
                var obj = pos.GetSymbol();

                if (obj is Tag)
                {
                    if (C1TextRange.TextTagFilter((Tag)obj) == false)
                    {
                        cellsCount.Add(totalRows++, currentColumns);
                        maxColumns = Math.Max(maxColumns, currentColumns);
                        currentColumns = 0;
                        bNewCell = true;
                    }
                }
                else
                {
                    // Any other symbol, including text inside a link, becomes cell content; a link
                    // is taken whole and the walk jumps to its end, so links are never cut at
                    // separators.
                    C1TextElement element = pos.Element;
                    var hyperlink = element.GetParents().Where(x => (x is C1Hyperlink)).FirstOrDefault();
                    if (hyperlink != null)
                    {
                        element = hyperlink;
                        pos = element.ContentEnd;
                    }

                    if (bNewCell || totalCells == 0)
                    {
                        cells.Add(totalCells++, new List<C1TextElement> { element });
                        currentColumns++;
                        bNewCell = false;
                    }
                    else
                    {
                        cells[totalCells - 1].Add(element);
                    }
                }

                // Every case that reaches here advances by one position.
                pos = pos.GetPositionAtOffset(1);
            }

            // The last row has no closing boundary inside the loop, so it is recorded here;
            // totalCells is reset to serve as the cell number while filling.
            cellsCount.Add(totalRows++, currentColumns);
            maxColumns = Math.Max(maxColumns, currentColumns);
            totalCells = 0;

            // The real table goes next to the placeholder, at the end of its previous sibling,
            // else of its next sibling, else of its parent; InsertTable splits upward from there,
            // and the placeholder is removed afterwards.
            C1TextPointer insertPos = newTable.Parent.ContentEnd;
            if (newTable.PreviousSibling != null)
            {
                insertPos = newTable.PreviousSibling.ContentEnd;
            }
            else if (newTable.NextSibling != null)
            {
                insertPos = newTable.NextSibling.ContentEnd;
            }

            C1Table createdTable = insertPos.InsertTable(totalRows, maxColumns);
            newTable.Remove();

            // Cells are filled row by row: row i takes the next cellsCount[i] element lists and
            // any further cells keep their empty default content, so rows with 2 and 1 cells give
            // a 2 by 2 table whose bottom-right cell stays empty.
            var rowGroup = createdTable.Children[0];

            for (int i = 0; i < totalRows; i++)
            {
                var row = rowGroup.Children[i];

                for (int j = 0; j < cellsCount[i]; j++)
                {
                    // The cell's default empty run is removed and its paragraph receives the
                    // collected elements, each detached from its old place first.
                    var newRun = row.Children[j].EnumerateSubtree().OfType<C1Run>().FirstOrDefault();
                    if (newRun != null)
                    {
                        var rowParent = newRun.Parent;
                        newRun.Remove();
                        var cell = cells[totalCells];

                        foreach (var element in cell)
                        {
                            if (element != null)
                            {
                                element.Remove();
                            }

                            rowParent.Children.Add(element);
                        }
                    }

                    totalCells++;
                }
            }

            return createdTable;
        }

        /// <summary>
        /// Determine whether we can instert columns or rows.
        /// </summary>
        /// <param name="range">The range containing lists.</param>
        /// <returns>True if we can insert columns or rows, otherwise false.</returns>
        public static bool CanInsertColumnsOrRows(this C1TextRange range)
        {
            // True when both ends of the range lie in cells of a shared table.
            C1TableCell start;
            C1TableCell end;
            range.FindTable(out start, out end);
            return start != null && end != null;
        }

        /// <summary>
        /// Inserts columns to the right of current selection.
        /// </summary>
        /// <param name="range">The range containing lists.</param>
        /// <returns>Columns that are inserted.</returns>
        public static IList<C1TableColumn> InsertColumnsRight(this C1TextRange range)
        {
            // Inserts one column at endCol for each distinct cell in the first selected row,
            // stepping by column span, so a cell with ColumnSpan 2 plus one plain cell adds two
            // columns; the same grid is used for every insert.
            var columns = new List<C1TableColumn>();
            int startRow, startCol, endRow, endCol;
            var cellGrid = range.GetCellSpan(out startRow, out startCol, out endRow, out endCol);

            int col = startCol;
            while (col < endCol)
            {
                var cell = cellGrid[startRow, col];
                var column = InsertColumn(cellGrid, endCol);
                if (column != null)
                {
                    columns.Add(column);
                }

                col += cell.ColumnSpan;
            }

            return columns;
        }

        /// <summary>
        /// Inserts columns to the left of current selection.
        /// </summary>
        /// <param name="range">The range containing lists.</param>
        /// <returns>Columns that are inserted.</returns>
        public static IList<C1TableColumn> InsertColumnsLeft(this C1TextRange range)
        {
            // Same counting as InsertColumnsRight, but every column goes in at startCol, left of
            // the selection.
            var columns = new List<C1TableColumn>();
            int startRow, startCol, endRow, endCol;
            var cellGrid = range.GetCellSpan(out startRow, out startCol, out endRow, out endCol);

            int col = startCol;
            while (col < endCol)
            {
                var cell = cellGrid[startRow, col];
                var column = InsertColumn(cellGrid, startCol);
                if (column != null)
                {
                    columns.Add(column);
                }

                col += cell.ColumnSpan;
            }

            return columns;
        }

        /// <summary>
        /// Inserts rows before the row of current selection.
        /// </summary>
        /// <param name="range">The range containing lists.</param>
        /// <returns>Rows that are inserted.</returns>
        public static IList<C1TableRow> InsertRowsAbove(this C1TextRange range)
        {
            // Inserts one row at startRow per band of the selection; a band's height is the
            // largest RowSpan among the cells covering that grid row, so a row holding a cell that
            // spans two rows counts once for both.
            var rows = new List<C1TableRow>();
            int startRow, startCol, endRow, endCol;
            var cellGrid = range.GetCellSpan(out startRow, out startCol, out endRow, out endCol);

            int row = startRow;
            while (row < endRow)
            {
                int height = 1;
                for (int col = 0; col < cellGrid.ColumnCount; col++)
                {
                    var cell = cellGrid[row, col];
                    if (cell != null)
                    {
                        height = Math.Max(height, cell.RowSpan);
                    }
                }

                var tableRow = InsertRow(cellGrid, startRow);
                if (tableRow != null)
                {
                    rows.Add(tableRow);
                }

                row += height;
            }

            return rows;
        }

        /// <summary>
        /// Inserts rows after the row of current selection.
        /// </summary>
        /// <param name="range">The range containing lists.</param>
        /// <returns>Rows that are inserted.</returns>
        public static IList<C1TableRow> InsertRowsBelow(this C1TextRange range)
        {
            // Same band counting as InsertRowsAbove, inserting at endRow, below the selection.
            var rows = new List<C1TableRow>();
            int startRow, startCol, endRow, endCol;
            var cellGrid = range.GetCellSpan(out startRow, out startCol, out endRow, out endCol);

            int row = startRow;
            while (row < endRow)
            {
                int height = 1;
                for (int col = 0; col < cellGrid.ColumnCount; col++)
                {
                    var cell = cellGrid[row, col];
                    if (cell != null)
                    {
                        height = Math.Max(height, cell.RowSpan);
                    }
                }

                // When the bottom cell of the first selected column spans several rows, endRow
                // becomes endRow minus (RowSpan - 1) if that table row has cells; endRow 4 with
                // RowSpan 2 gives 3, and the new value also bounds the outer loop.
                var lastCell = cellGrid[endRow - 1, startCol];
                if (lastCell.RowSpan > 1)
                {
                    var colIndex = endRow - (lastCell.RowSpan - 1);
                    var spannedRow = cellGrid.Table.RowGroups[0].Rows[colIndex];
                    if (spannedRow.Children.Count > 0)
                    {
                        endRow = colIndex;
                    }
                }

                var tableRow = InsertRow(cellGrid, endRow);
                if (tableRow != null)
                {
                    rows.Add(tableRow);
                }

                row += height;
            }

            return rows;
        }

        /// <summary>
        /// Adds a column definition at col, copying the width of the column now at col or, when
        /// appending, of the last column, rescales percentage widths past 100, then fills every
        /// grid row with cells; returns the new column, or null when no definition was added.
        /// </summary>
        internal static C1TableColumn InsertColumn(C1TableHelper cellGrid, int col)
        {
            C1TableColumn result = null;

            if (cellGrid.Table.Columns.Count > col)
            {
                result = new C1TableColumn { Width = cellGrid.Table.Columns[col].Width };
                cellGrid.Table.Columns.Insert(col, result);
            }

            if (cellGrid.Table.Columns.Count == col && col > 0)
            {
                result = new C1TableColumn { Width = cellGrid.Table.Columns[col - 1].Width };
                cellGrid.Table.Columns.Insert(col, result);
            }

            double totalPercent = 0;
            foreach (var column in cellGrid.Table.Columns)
            {
                if (column.Width.IsPercent)
                {
                    totalPercent += column.Width.Value;
                }
            }

            // Percent widths are scaled to total 100 when they exceed it: three 33% columns plus a
            // copied 33% make 132, and each becomes 33 / 132 * 100 = 25%.
            if (totalPercent > 100)
            {
                foreach (var column in cellGrid.Table.Columns)
                {
                    if (column.Width.IsPercent)
                    {
                        column.Width = new C1Length(column.Width.Value / totalPercent * 100, C1LengthUnitType.Percent);
                    }
                }
            }

            // Cells are read from cellGrid, which this method does not rebuild, so leftCell and
            // cell are the cells on either side of the new column's position.
            for (int row = 0; row < cellGrid.RowCount; row++)
            {
                var leftCell = cellGrid[row, col - 1];
                var cell = cellGrid[row, col];
                var span = 1;
                // span counts the following rows where both neighbours stay the same, so one new
                // cell with that RowSpan fills the whole stretch.
                for (; row + span < cellGrid.RowCount && cellGrid[row + span, col] == cell && cellGrid[row + span, col - 1] == leftCell; span++)
                {
                }

                // Acts only at the first row of such a stretch: a cell spanning across the new
                // position, left and right being the same cell, is widened by one column;
                // otherwise a new cell styled like its reference goes just before the right cell
                // or just after the left one.
                if (cell != cellGrid[row - 1, col] || leftCell != cellGrid[row - 1, col - 1])
                {
                    if (leftCell != null && cell == leftCell)
                    {
                        leftCell.ColumnSpan++;
                    }
                    else if (cell != null || leftCell != null)
                    {
                        // The right cell is the reference when the left cell continues from the
                        // row above, since that left cell's parent is an earlier row; otherwise
                        // the left cell, each falling back to the other when null.
                        C1TableCell reference = leftCell == cellGrid[row - 1, col - 1]
                            ? cell ?? leftCell
                            : leftCell ?? cell;

                        var newCell = CreateCell(reference, span, 1);
                        reference.Parent.Children.Insert(reference == cell ? cell.Index : leftCell.Index + 1, newCell);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Normalizes the table, places a new empty row at table row index row, appending rows when
        /// the table has fewer, then fills it by comparing grid rows row - 1 and row, which in the
        /// grid are the rows above and below the new one.
        /// </summary>
        internal static C1TableRow InsertRow(C1TableHelper cellGrid, int row)
        {
            NormalizeTable(cellGrid.Table);

            var tableRow = new C1TableRow();
            var rows = GetRows(cellGrid.Table).GetEnumerator();
            // Advancing row times leaves the next MoveNext on the row that will follow the new
            // one; each failed MoveNext adds an empty row to the first row group so the index can
            // be reached.
            for (int i = 0; i < row; i++)
            {
                if (!rows.MoveNext())
                {
                    // index out of range, add new rows in table
                    cellGrid.Table.Children[0].Children.Add(new C1TableRow());
                }
            }
            // insert new row in table
            if (rows.MoveNext())
            {
                rows.Current.Parent.Children.Insert(rows.Current.Index, tableRow);
            }
            else
            {
                cellGrid.Table.Children[0].Children.Add(tableRow);
            }


            for (int col = 0; col < cellGrid.ColumnCount; col++)
            {
                var cell = cellGrid[row - 1, col];
                var newCell = cellGrid[row, col];
                var span = 1;
                // span counts following columns covered by the same cell in the row below, or by
                // the same cell in the row above, so one new cell with that ColumnSpan fills the
                // stretch.
                for (; col + span < cellGrid.ColumnCount && (newCell != null && cellGrid[row, col + span] != null && cellGrid[row, col + span] == newCell || cell != null && cellGrid[row - 1, col + span] != null && cellGrid[row - 1, col + span] == cell); span++)
                {
                }

                // Acts only at the first column of a stretch: a cell from above that also covers
                // the row below grows its RowSpan; otherwise a new cell is added and col skips the
                // stretch. With A spanning rows 0 and 1 of column 0 and B, C in column 1,
                // inserting at row 1 makes A's RowSpan 3 and gives the new row one cell styled
                // like C.
                if (newCell != cellGrid[row, col - 1] || cell != cellGrid[row - 1, col - 1])
                {
                    if (cell != null && newCell == cell)
                    {
                        cell.RowSpan++;
                    }
                    else if (cell != null || newCell != null)
                    {
                        // The cell below is the reference unless it continues from the left, then
                        // the cell above; each falls back to the other when null.
                        C1TableCell reference = newCell == cellGrid[row, col - 1]
                            ? cell ?? newCell
                            : newCell ?? cell;

                        tableRow.Children.Add(CreateCell(reference, 1, span));
                        col += span - 1;
                    }
                }
            }

            return tableRow;
        }
#endregion

        #region Tables

        /// <summary>
        /// Determine whether we can delete cells in current selection.
        /// </summary>
        /// <param name="range">The range containing lists.</param>
        /// <returns>True if we can insert columns or rows, otherwise false.</returns>
        public static bool CanDeleteCells(this C1TextRange range)
        {
            // True whenever the range ends share a table, even when an end is not inside a cell.
            C1TableCell start;
            C1TableCell end;
            return range.FindTable(out start, out end) != null;
        }

        /// <summary>
        /// Deletes the cells in current selection.
        /// </summary>
        public static void DeleteCells(this C1TextRange range)
        {
            // Visits every grid slot of the selection: a cell that is its row's only child makes
            // DeleteRows remove that row, or the whole table when it is the only row; otherwise
            // the cell is removed, and the Parent check skips cells already detached at earlier
            // slots.
            int startRow, startCol, endRow, endCol;
            var cellGrid = range.GetCellSpan(out startRow, out startCol, out endRow, out endCol);
            if (cellGrid == null)
            {
                return;
            }

            for (var row = startRow; row < endRow; row++)
            {
                for (var col = startCol; col < endCol; col++)
                {
                    var cell = cellGrid[row, col];
                    if (cell != null && cell.Parent != null)
                    {
                        if (cell.Parent.Children.Count == 1)
                        {
                            DeleteRows(cell.ContentRange);
                        }
                        else
                        {
                            cell.Remove();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Deletes the rows in current selection.
        /// </summary>
        public static void DeleteRows(this C1TextRange range)
        {
            // Removes rows startRow to endRow - 1, deleting the table when it has one row; cells
            // reaching into those rows are shrunk, and cells starting in them and reaching below
            // are moved to the first surviving row.
            int startRow, startCol, endRow, endCol;
            var cellGrid = range.GetCellSpan(out startRow, out startCol, out endRow, out endCol);
            if (cellGrid == null)
            {
                return;
            }

            if (cellGrid.RowCount == 1)
            {
                DeleteTable(range);
                return;
            }

            NormalizeTable(cellGrid.Table);
            var rows = GetRows(cellGrid.Table).ToList();
            for (var row = 0; row < cellGrid.RowCount; row++)
            {
                for (var col = 0; col < cellGrid.ColumnCount; col++)
                {
                    var cell = cellGrid[row, col];
                    // The two inequalities pick each cell at its top-left slot only; the other two
                    // tests keep cells whose rows overlap the deleted band.
                    if (cell != null && cell != cellGrid[row - 1, col] && cell != cellGrid[row, col - 1] && row < endRow && startRow < row + cell.RowSpan)
                    {
                        // Move cells that begin in the deleted rows and extend below them to the first remaining row.
                        if (row >= startRow && row + cell.RowSpan > endRow && endRow < rows.Count)
                        {
                            // GetRowIndex gives the child index in the surviving row that keeps
                            // column order for the moved cell.
                            var tableRow = rows[endRow];
                            var colIndex = GetRowIndex(cellGrid, tableRow, endRow, col);
                            cell.Remove();
                            tableRow.Children.Insert(colIndex, cell);
                        }

                        // RowSpan loses the overlap between the cell's rows and the band; a cell
                        // at row 1 with RowSpan 3, with only row 2 deleted (startRow 2, endRow 3),
                        // loses min(3, 4) - max(1, 2) = 1 and spans 2.
                        cell.RowSpan -= Math.Min(endRow, row + cell.RowSpan) - Math.Max(row, startRow);
                    }
                }
            }

            // Rows come from the list taken before any cell moved, so the indexes still refer to
            // the original rows.
            for (var row = startRow; row < endRow && row < rows.Count; row++)
            {
                rows[row].Remove();
            }
        }

        /// <summary>
        /// Deletes the columns in current selection.
        /// </summary>
        public static void DeleteColumns(this C1TextRange range)
        {
            // Removes columns startCol to endCol - 1, deleting the table when it has one column;
            // cells fully inside are removed and overlapping ones lose the overlap, so a cell at
            // column 0 spanning 3 with startCol 1 and endCol 3 loses min(3, 3) - max(0, 1) = 2 and
            // spans 1.
            int startRow, startCol, endRow, endCol;
            var cellGrid = range.GetCellSpan(out startRow, out startCol, out endRow, out endCol);
            if (cellGrid == null)
            {
                return;
            }

            if (cellGrid.ColumnCount == 1)
            {
                DeleteTable(range);
                return;
            }

            NormalizeTable(cellGrid.Table);
            for (var row = 0; row < cellGrid.RowCount; row++)
            {
                for (var col = 0; col < cellGrid.ColumnCount; col++)
                {
                    var cell = cellGrid[row, col];
                    if (cell != null && cell != cellGrid[row - 1, col] && cell != cellGrid[row, col - 1])
                    {
                        if (col >= startCol && col + cell.ColumnSpan <= endCol)
                        {
                            cell.Remove();
                        }
                        else if (col < endCol && startCol < col + cell.ColumnSpan)
                        {
                            cell.ColumnSpan -= Math.Min(endCol, col + cell.ColumnSpan) - Math.Max(col, startCol);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Deletes the table in current selection.
        /// </summary>
        public static void DeleteTable(this C1TextRange range)
        {
            // The table's content range is widened by one position on each side to take in the
            // table's own tags, keeping a bound as is when no such position exists, and Delete
            // then removes it.
            C1TableCell start;
            C1TableCell end;
            var table = range.FindTable(out start, out end);
            if (table != null)
            {
                var newRange = table.ContentRange;
                newRange = new C1TextRange(newRange.Start.GetPositionAtOffset(-1) ?? newRange.Start, newRange.End.GetPositionAtOffset(1) ?? newRange.End);
                newRange.Delete();
            }
        }

        /// <summary>
        /// Moves the start forward and the end backward to the nearest caret positions, leaving
        /// ends that already are caret positions unchanged.
        /// </summary>
        private static C1TextRange GetInsideCarets(C1TextRange range)
        {
            var start = range.Start.IsCaretPosition ? range.Start : range.Start.Enumerate(LogicalDirection.Forward).First(p => p.IsCaretPosition);
            var end = range.End.IsCaretPosition ? range.End : range.End.Enumerate(LogicalDirection.Backward).First(p => p.IsCaretPosition);
            return new C1TextRange(start, end);
        }

        /// <summary>
        /// Gets the cell content range in current selection.
        /// </summary>
        public static C1TextRange CellRange(this C1TextRange range)
        {
            // A selection inside a single cell becomes that cell's content trimmed to caret
            // positions; any other range is returned unchanged.
            C1TableCell start;
            C1TableCell end;
            var table = range.FindTable(out start, out end);
            if (table != null && start == end)
            {
                return GetInsideCarets(start.ContentRange);
            }

            return range;
        }

        /// <summary>
        /// Gets the column range in current selection.
        /// </summary>
        public static C1TextRange ColumnRange(this C1TextRange range)
        {
            // Selects from the topmost cell in startCol at or above startRow to the bottommost
            // cell in column endCol - 1 at or below it; since that pointer range also spans cells
            // of other columns, SelectedColumnStartIndex and SelectedColumnEndIndex record the
            // intended columns.
            int startRow, startCol, endRow, endCol;
            var cellGrid = range.GetCellSpan(out startRow, out startCol, out endRow, out endCol);
            if (cellGrid != null && cellGrid.RowCount > 0)
            {
                C1TableCell start = null;
                C1TableCell end = null;
                for (int row = 0; row <= startRow; row++)
                {
                    start = cellGrid[row, startCol];
                    if (start != null)
                    {
                        break;
                    }
                }

                for (int row = cellGrid.RowCount - 1; row >= startRow; row--)
                {
                    end = cellGrid[row, endCol - 1];
                    if (end != null)
                    {
                        break;
                    }
                }

                if (start != null && end != null)
                {
                    range = GetInsideCarets(new C1TextRange(start.ContentStart, end.ContentEnd));
                    range.SelectedColumnStartIndex = startCol;
                    range.SelectedColumnEndIndex = endCol;
                    return range;
                }
            }

            return range;
        }

        /// <summary>
        /// Gets the row range in current selection.
        /// </summary>
        public static C1TextRange RowRange(this C1TextRange range)
        {
            // Selects from the first cell of startRow to the last cell of row endRow - 1 and marks
            // a row selection; when the grid's last column is empty there, the column index comes
            // from the child count of the start cell's row.
            int startRow, startCol, endRow, endCol;
            var cellGrid = range.GetCellSpan(out startRow, out startCol, out endRow, out endCol);
            if (cellGrid != null && cellGrid.RowCount > 0)
            {
                var start = cellGrid[startRow, 0];
                var end = cellGrid[endRow - 1, cellGrid.ColumnCount - 1];
                if (end == null)
                {
                    end = cellGrid[endRow - 1, start.Parent.Children.Count - 1];
                }

                if (start != null && end != null)
                {
                    range = GetInsideCarets(new C1TextRange(start.ContentStart, end.ContentEnd));
                    range.IsRowsSelected = true;
                    return range;
                }
            }

            return range;
        }

        /// <summary>
        /// Gets the table range in current selection.
        /// </summary>
        public static C1TextRange TableRange(this C1TextRange range)
        {
            // Selects from the top-left cell to the rightmost occupied slot of the last row and
            // marks a table selection.
            int startRow, startCol, endRow, endCol;
            var cellGrid = range.GetCellSpan(out startRow, out startCol, out endRow, out endCol);
            if (cellGrid != null && cellGrid.RowCount > 0)
            {
                var start = cellGrid[0, 0];
                C1TableCell end = null;
                for (int col = cellGrid.ColumnCount - 1; col >= 0; col--)
                {
                    end = cellGrid[cellGrid.RowCount - 1, col];
                    if (end != null)
                    {
                        break;
                    }
                }

                if (start != null && end != null)
                {
                    range = new C1TextRange(start.ContentStart, end.ContentEnd);
                    range.IsTableSelected = true;
                    return range;
                }
            }

            return range;
        }

        /// <summary>
        /// Determine whether we can merge cells in current selection.
        /// </summary>
        /// <param name="range">The range containing lists.</param>
        /// <returns>True if we can merge cells, otherwise false.</returns>
        public static bool CanMergeCells(this C1TextRange range)
        {
            // A merge needs a rectangle at least two columns or two rows wide whose corners are
            // different cells, with no cell reaching out of it: no cell continues from above into
            // the first row or from the left into the first column, and none starting inside runs
            // past the bottom or right edge. Two side-by-side cells where the right one has
            // RowSpan 2 fail the bottom test.
            int startRow, startCol, endRow, endCol;
            var cellGrid = range.GetCellSpan(out startRow, out startCol, out endRow, out endCol);
            if (cellGrid == null || (endCol - startCol < 2 && endRow - startRow < 2) || cellGrid[startRow, startCol] == cellGrid[endRow - 1, endCol - 1])
            {
                return false;
            }

            for (var row = startRow; row < endRow; row++)
            {
                for (var col = startCol; col < endCol; col++)
                {
                    var cell = cellGrid[row, col];
                    var upCell = cellGrid[row - 1, col];
                    var leftCell = cellGrid[row, col - 1];
                    if (cell != null &&
                        (row == startRow && cell == upCell ||
                        (col == startCol && cell == leftCell) ||
                        (cell != upCell && row + cell.RowSpan > endRow) ||
                        (cell != leftCell && col + cell.ColumnSpan > endCol)))
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Merges the cell in the current selection.
        /// </summary>
        /// <param name="range">The range containing lists.</param>
        /// <returns>Cell that are merged.</returns>
        public static C1TableCell MergeCells(this C1TextRange range)
        {
            // MergeCells does not call CanMergeCells and only requires a rectangle at least two
            // wide or two high; the top-left cell takes the rectangle as its spans and absorbs
            // every other cell.
            int startRow, startCol, endRow, endCol;
            var cellGrid = range.GetCellSpan(out startRow, out startCol, out endRow, out endCol);
            if (cellGrid == null || endCol - startCol < 2 && endRow - startRow < 2)
            {
                return null;
            }

            NormalizeTable(cellGrid.Table);

            var cell = cellGrid[startRow, startCol];
            cell.RowSpan = endRow - startRow;
            cell.ColumnSpan = endCol - startCol;

            // Starts from the top-left cell's own right and bottom borders; the cell at the
            // top-right slot supplies the right border and the one at the bottom-left slot the
            // bottom border, so the merged cell carries the rectangle's outer edges.
            var rightBorder = cell.BorderThickness.Right;
            var bottomBorder = cell.BorderThickness.Bottom;

            for (var row = startRow; row < endRow; row++)
            {
                for (var col = startCol; col < endCol; col++)
                {
                    var tempCell = cellGrid[row, col];
                    if (tempCell != cell)
                    {
                        var parent = tempCell.Parent;
                        if (parent != null)
                        {
                            if (row == startRow && col == endCol - 1)
                            {
                                rightBorder = tempCell.BorderThickness.Right;
                            }

                            if (row == endRow - 1 && col == startCol)
                            {
                                bottomBorder = tempCell.BorderThickness.Bottom;
                            }

                            tempCell.Remove();

                            // Content is copied into the merged cell by Clone unless the removed
                            // cell holds only one child with empty content.
                            if (tempCell.Children.Count > 1 || (tempCell.Children.Count == 1 && !tempCell.Children.First().ContentRange.IsContentEmpty))
                            {
                                foreach (var element in tempCell.Children)
                                {
                                    cell.Children.Add(element.Clone());
                                }
                            }
                        }
                    }
                }
            }

            // BorderThickness is read, changed and assigned back as a whole value.
            var thickness = cell.BorderThickness;
            thickness.Bottom = bottomBorder;
            thickness.Right = rightBorder;
            cell.BorderThickness = thickness;

            return cell;
        }

        /// <summary>
        /// Determine whether we can unmerge cell in current selection.
        /// </summary>
        /// <param name="range">The range containing lists.</param>
        /// <returns>True if we can insert columns or rows, otherwise false.</returns>
        public static bool CanUnmergeCell(this C1TextRange range)
        {
            // True for a selection inside one cell that spans more than one row or column.
            C1TableCell start;
            C1TableCell end;
            range.FindTable(out start, out end);
            return start != null && start == end && (start.RowSpan > 1 || start.ColumnSpan > 1);
        }

        /// <summary>
        /// Unmerges the cell.
        /// </summary>
        public static void UnmergeCell(this C1TextRange range)
        {
            // Splits a spanned cell into single cells: ColumnSpan - 1 new cells follow it in its
            // own row, each further row it covered gets ColumnSpan new cells at the matching
            // position, rows are added when missing, and the original keeps its content with spans
            // of 1.
            C1TableCell start;
            C1TableCell end;
            var table = range.FindTable(out start, out end);
            if (start == null || start != end || start.RowSpan == 1 && start.ColumnSpan == 1)
            {
                return;
            }

            NormalizeTable(table);
            C1TableHelper cellGrid = new C1TableHelper(table, false);

            int row = 0;
            int col = 0;

            // Finds the grid slot of the cell's top-left corner; setting i and j to their limits
            // ends both loops at the first match.
            for (int i = 0; i < cellGrid.RowCount; i++)
            {
                for (int j = 0; j < cellGrid.ColumnCount; j++)
                {
                    if (cellGrid[i, j] == start)
                    {
                        row = i;
                        col = j;
                        i = cellGrid.RowCount;
                        j = cellGrid.ColumnCount;
                    }
                }
            }

            for (var c = 1; c < start.ColumnSpan; c++)
            {
                start.Parent.Children.Insert(start.Index + 1, CreateCell(start, 1, 1));
            }

            // Moving the enumerator row + 1 times leaves it on the cell's own row, so the next
            // MoveNext yields the first row below.
            var rowEnumerator = GetRows(table).GetEnumerator();
            for (int i = 0; i < row + 1; i++)
            {
                rowEnumerator.MoveNext();
            }

            for (int i = row + 1; i < row + start.RowSpan; i++)
            {
                C1TableRow tableRow;
                if (rowEnumerator.MoveNext())
                {
                    tableRow = rowEnumerator.Current;
                }
                else
                {
                    tableRow = new C1TableRow();
                    table.Children[0].Children.Add(tableRow);
                }

                // The index is computed once per row and every new cell is inserted there, which
                // places them side by side at that position.
                int index = GetRowIndex(cellGrid, tableRow, i, col);

                for (int j = 0; j < start.ColumnSpan; j++)
                {
                    tableRow.Children.Insert(index, CreateCell(start, 1, 1));
                }
            }

            start.ColumnSpan = 1;
            start.RowSpan = 1;
        }

        /// <summary>
        /// Returns the child index in tableRow where a cell for grid column col belongs: one past
        /// the last cell left of col that starts in this row; cells at columns 0 and 2 at child
        /// indexes 0 and 1 give 2 for col 3 and 1 for col 1.
        /// </summary>
        private static int GetRowIndex(C1TableHelper cellGrid, C1TableRow tableRow, int row, int col)
        {
            int index = 0;
            for (int j = 0; j < col; j++)
            {
                var cellTemp = cellGrid[row, j];
                if (cellTemp != null && cellTemp.Parent == tableRow && cellTemp != cellGrid[row, j - 1])
                {
                    index = cellTemp.Index + 1;
                }
            }

            return index;
        }

        /// <summary>
        /// Lazily yields every row that is a direct child of the table or of a row group directly
        /// under it, in document order; other children are passed over without entering them.
        /// </summary>
        private static IEnumerable<C1TableRow> GetRows(C1Table table)
        {
            var start = table.ContentStart;
            while (start != table.ContentEnd)
            {
                // At the end of an element's children the pointer steps out by one position.
                if (start.Offset >= start.Element.Children.Count)
                {
                    start = start.GetPositionAtOffset(1);
                    continue;
                }

                var element = start.Element.Children[start.Offset];
                var tableRow = element as C1TableRow;
                if (tableRow != null)
                {
                    yield return tableRow;
                    start = tableRow.ContentEnd.GetPositionAtOffset(1);
                }
                else if (element is C1TableRowGroup && element.Parent == table)
                {
                    start = element.ContentStart;
                }
                else
                {
                    start = new C1TextPointer(start.Element, start.Offset + 1);
                }
            }
        }

        /// <summary>
        /// Walks like GetRows and wraps each stretch of consecutive cells found directly under the
        /// table or a row group in a new C1TableRow; cells already in rows are never reached
        /// because rows are passed over, not entered.
        /// </summary>
        internal static void NormalizeTable(C1Table table)
        {
            var start = table.ContentStart;
            while (start != table.ContentEnd)
            {
                if (start.Offset >= start.Element.Children.Count)
                {
                    start = start.GetPositionAtOffset(1);
                    continue;
                }

                var element = start.Element.Children[start.Offset];

                if (element is C1TableCell)
                {
                    var count = 1;
                    var loopValue = element;
                    while (loopValue.NextSibling is C1TableCell)
                    {
                        count++;
                        loopValue = loopValue.NextSibling;
                    }

                    var group = new C1TableRow();
                    element.Parent.Group(group, element.Index, count);
                    start = group.ContentEnd.GetPositionAtOffset(1);
                }
                else if (element is C1TableRowGroup && element.Parent == table)
                {
                    start = element.ContentStart;
                }
                else
                {
                    start = new C1TextPointer(start.Element, start.Offset + 1);
                }
            }
        }

        /// <summary>
        /// Same as the full overload with collapseBorders false.
        /// </summary>
        internal static C1TableHelper GetCellSpan(this C1TextRange range, out int startRow, out int startCol, out int endRow, out int endCol)
        {
            return GetCellSpan(range, out startRow, out startCol, out endRow, out endCol, false);
        }

        /// <summary>
        /// Returns the grid plus the smallest rectangle, end values exclusive, holding the start
        /// and end cells from their top-left slots with their spans; start at (0,0) and end at
        /// (1,2) with ColumnSpan 2 give rows 0 to 2 and columns 0 to 4. Without a table or either
        /// cell all four are 0 and the grid is null.
        /// </summary>
        internal static C1TableHelper GetCellSpan(this C1TextRange range, out int startRow, out int startCol, out int endRow, out int endCol, bool collapseBorders)
        {
            C1TableCell start;
            C1TableCell end;
            var table = range.FindTable(out start, out end);
            if (table == null || start == null || end == null)
            {
                startRow = startCol = endRow = endCol = 0;
                return null;
            }

            C1TableHelper cellGrid = new C1TableHelper(table, collapseBorders);

            startRow = int.MaxValue;
            startCol = int.MaxValue;
            endRow = 0;
            endCol = 0;

            for (int row = 0; row < cellGrid.RowCount; row++)
            {
                for (int col = 0; col < cellGrid.ColumnCount; col++)
                {
                    var cell = cellGrid[row, col];
                    if (cell == start || cell == end)
                    {
                        if (cell != cellGrid[row - 1, col] && cell != cellGrid[row, col - 1])
                        {
                            startRow = Math.Min(startRow, row);
                            startCol = Math.Min(startCol, col);
                            endRow = Math.Max(endRow, row + cell.RowSpan);
                            endCol = Math.Max(endCol, col + cell.ColumnSpan);
                        }
                    }
                }
            }

            return cellGrid;
        }

        /// <summary>
        /// Builds each end's ancestor chain with the element itself appended, walks the part both
        /// chains share from the front and keeps the last table seen there, the deepest shared one;
        /// each end's cell is the first C1TableCell after that table in its own chain.
        /// </summary>
        internal static C1Table FindTable(this C1TextRange range, out C1TableCell startCell, out C1TableCell endCell)
        {
            var start = range.Start.Element.GetParents();
            start.Add(range.Start.Element);

            var end = range.End.Element.GetParents();
            end.Add(range.End.Element);

            C1Table table = null;
            int i;
            for (i = 0; i < start.Count && i < end.Count && start[i] == end[i]; i++)
            {
                table = start[i] as C1Table ?? table;
            }

            startCell = endCell = null;
            if (table != null)
            {
                startCell = start.SkipWhile(e => e != table).OfType<C1TableCell>().FirstOrDefault();
                endCell = end.SkipWhile(e => e != table).OfType<C1TableCell>().FirstOrDefault();
            }

            return table;
        }

        /// <summary>
        /// A new element of the reference's type from CreateNewElement, with a new
        /// C1TextElementStyle built from the reference's style, fresh empty content and the given
        /// spans.
        /// </summary>
        private static C1TableCell CreateCell(C1TableCell reference, int rowSpan, int colSpan)
        {
            C1TableCell result = (C1TableCell)reference.CreateNewElement();
            result.Style = new C1TextElementStyle(reference.Style);
            result.Children.Add(DefaultCellContent);
            result.RowSpan = rowSpan;
            result.ColumnSpan = colSpan;
            return result;
        }

        /// <summary>
        /// Determines the border style in the current range.
        /// </summary>
        /// <param name="range">The specified range.</param>
        public static C1BorderFlags GetVisibleBorders(this C1TextRange range)
        {
            // Starts with every flag set and clears one for each invisible edge found: in a table
            // the rectangle's edges are read from a grid built with collapsed borders, elsewhere
            // each block's border widths and brush are checked.
            C1BorderFlags result = C1BorderFlags.All;

            int startRow, startCol, endRow, endCol;
            var cellGrid = range.GetCellSpan(out startRow, out startCol, out endRow, out endCol, true);
            if (cellGrid != null)
            {
                for (int row = startRow; row <= endRow; row++)
                {
                    for (int col = startCol; col <= endCol; col++)
                    {
                        // Vertical edges lie between columns col - 1 and col of each selected row:
                        // the one at startCol is the left edge, at endCol the right edge, the rest
                        // inner lines.
                        if (row < endRow)
                        {
                            var border = cellGrid.GetBorder(row, col - 1, row, col);
                            if (!border.IsVisible())
                            {
                                if (col == startCol)
                                {
                                    result &= ~C1BorderFlags.Left;
                                }
                                else if (col == endCol)
                                {
                                    result &= ~C1BorderFlags.Right;
                                }
                                else
                                {
                                    result &= ~C1BorderFlags.Vertical;
                                }
                            }
                        }

                        // Horizontal edges lie between rows row - 1 and row of each selected
                        // column and are classed the same way as top, bottom or inner lines.
                        if (col < endCol)
                        {
                            var border = cellGrid.GetBorder(row - 1, col, row, col);
                            if (!border.IsVisible())
                            {
                                if (row == startRow)
                                {
                                    result &= ~C1BorderFlags.Top;
                                }
                                else if (row == endRow)
                                {
                                    result &= ~C1BorderFlags.Bottom;
                                }
                                else
                                {
                                    result &= ~C1BorderFlags.Horizontal;
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                // Outside a table, Top comes from the first block, Bottom from the last, Left and
                // Right from every block, and Horizontal from the bottom of each block that
                // another follows.
                C1Block lastBlock = null;
                foreach (var block in range.Blocks)
                {
                    var visible = block.BorderBrush.IsVisible();
                    if (lastBlock != null)
                    {
                        if (lastBlock.BorderThickness.Bottom == 0 || !lastBlock.BorderBrush.IsVisible())
                        {
                            result &= ~C1BorderFlags.Horizontal;
                        }
                    }
                    else
                    {
                        if (block.BorderThickness.Top == 0 || !visible)
                        {
                            result &= ~C1BorderFlags.Top;
                        }
                    }

                    if (block.BorderThickness.Left == 0 || !visible)
                    {
                        result &= ~C1BorderFlags.Left;
                    }

                    if (block.BorderThickness.Right == 0 || !visible)
                    {
                        result &= ~C1BorderFlags.Right;
                    }

                    lastBlock = block;
                }

                if (lastBlock != null)
                {
                    if (lastBlock.BorderThickness.Bottom == 0 || !lastBlock.BorderBrush.IsVisible())
                    {
                        result &= ~C1BorderFlags.Bottom;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Sets border style to the specified range.
        /// </summary>
        /// <param name="range">The specified range.</param>
        /// <param name="flags">The flags specified the parts of border to set brush and thickness.</param>
        /// <param name="brush">The brush.</param>
        /// <param name="thickness">The thickness.</param>
        public static void SetBorders(this C1TextRange range, C1BorderFlags flags, Brush brush, double thickness)
        {
            // In a table the loops also visit one slot beyond the rectangle on every side so
            // neighbouring cells can be adjusted; BorderBrush is one value per cell, so setting
            // any side changes the brush of the whole cell.
            int startRow, startCol, endRow, endCol;
            var cellGrid = range.GetCellSpan(out startRow, out startCol, out endRow, out endCol, true);
            if (cellGrid != null)
            {
                bool collapseBorders = cellGrid.Table.BorderCollapse;
                for (int row = startRow - 1; row <= endRow; row++)
                {
                    for (int col = startCol - 1; col <= endCol; col++)
                    {
                        var cell = cellGrid[row, col];
                        if (cell != null)
                        {
                            // Vertical
                            if (row >= startRow && row < endRow)
                            {
                                if ((flags & C1BorderFlags.Left) != 0)
                                {
                                    if (col == startCol)
                                    {
                                        cell.BorderBrush = brush;
                                        var widths = cell.BorderThickness;
                                        widths.Left = thickness;
                                        cell.BorderThickness = widths;
                                    }

                                    // With BorderCollapse, the cell just left of the selection
                                    // gets a zero right border so the selected cell's new left
                                    // border alone draws the shared edge; the Right, Top and
                                    // Bottom cases below treat their outside neighbours the same
                                    // way.
                                    if (collapseBorders && col == startCol - 1)
                                    {
                                        var widths = cell.BorderThickness;
                                        widths.Right = 0;
                                        cell.BorderThickness = widths;
                                    }
                                }

                                if ((flags & C1BorderFlags.Right) != 0)
                                {
                                    if (col == endCol - 1)
                                    {
                                        cell.BorderBrush = brush;
                                        var widths = cell.BorderThickness;
                                        widths.Right = thickness;
                                        cell.BorderThickness = widths;
                                    }

                                    if (collapseBorders && col == endCol)
                                    {
                                        var widths = cell.BorderThickness;
                                        widths.Left = 0;
                                        cell.BorderThickness = widths;
                                    }
                                }

                                // Inner vertical lines are set on both sides of each inner edge:
                                // left borders from the second selected column on, right borders
                                // up to the second-to-last.
                                if ((flags & C1BorderFlags.Vertical) != 0)
                                {
                                    if (col > startCol && col < endCol)
                                    {
                                        cell.BorderBrush = brush;
                                        var widths = cell.BorderThickness;
                                        widths.Left = thickness;
                                        cell.BorderThickness = widths;
                                    }

                                    if (col >= startCol && col < endCol - 1)
                                    {
                                        cell.BorderBrush = brush;
                                        var widths = cell.BorderThickness;
                                        widths.Right = thickness;
                                        cell.BorderThickness = widths;
                                    }
                                }
                            }

                            // Horizontal
                            if (col >= startCol && col < endCol)
                            {
                                if ((flags & C1BorderFlags.Top) != 0)
                                {
                                    if (row == startRow)
                                    {
                                        cell.BorderBrush = brush;
                                        var widths = cell.BorderThickness;
                                        widths.Top = thickness;
                                        cell.BorderThickness = widths;
                                    }

                                    if (collapseBorders && row == startRow - 1)
                                    {
                                        var widths = cell.BorderThickness;
                                        widths.Bottom = 0;
                                        cell.BorderThickness = widths;
                                    }
                                }

                                if ((flags & C1BorderFlags.Bottom) != 0)
                                {
                                    if (row == endRow - 1)
                                    {
                                        cell.BorderBrush = brush;
                                        var widths = cell.BorderThickness;
                                        widths.Bottom = thickness;
                                        cell.BorderThickness = widths;
                                    }

                                    if (collapseBorders && row == endRow)
                                    {
                                        var widths = cell.BorderThickness;
                                        widths.Top = 0;
                                        cell.BorderThickness = widths;
                                    }
                                }

                                if ((flags & C1BorderFlags.Horizontal) != 0)
                                {
                                    if (row > startRow && row < endRow)
                                    {
                                        cell.BorderBrush = brush;
                                        var widths = cell.BorderThickness;
                                        widths.Top = thickness;
                                        cell.BorderThickness = widths;
                                    }

                                    if (row >= startRow && row < endRow - 1)
                                    {
                                        cell.BorderBrush = brush;
                                        var widths = cell.BorderThickness;
                                        widths.Bottom = thickness;
                                        cell.BorderThickness = widths;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                // Outside a table, blocks in order: the first takes Top, every block Left and
                // Right, the last Bottom; between two blocks the Horizontal flag puts the border
                // on the upper block's bottom and zeroes the lower block's top.
                C1Block lastBlock = null;
                foreach (var block in range.Blocks)
                {
                    if (lastBlock != null)
                    {
                        if ((flags & C1BorderFlags.Horizontal) != 0)
                        {
                            block.BorderBrush = brush;
                            var widths = block.BorderThickness;
                            widths.Top = 0;
                            block.BorderThickness = widths;
                            lastBlock.BorderBrush = brush;
                            widths = lastBlock.BorderThickness;
                            widths.Bottom = thickness;
                            lastBlock.BorderThickness = widths;
                        }

                        // Whenever another block follows, the upper block's bottom margin is moved
                        // into its bottom padding and the margin set to 0, whether or not
                        // Horizontal is set, keeping the spacing inside its border.
                        if (lastBlock.Margin.Bottom > 0)
                        {
                            var margin = lastBlock.Margin;
                            var padding = lastBlock.Padding;
                            padding.Bottom = padding.Bottom + margin.Bottom;
                            margin.Bottom = 0;
                            lastBlock.Margin = margin;
                            lastBlock.Padding = padding;
                        }
                    }
                    else
                    {
                        if ((flags & C1BorderFlags.Top) != 0)
                        {
                            block.BorderBrush = brush;
                            var widths = block.BorderThickness;
                            widths.Top = thickness;
                            block.BorderThickness = widths;
                        }
                    }

                    if ((flags & C1BorderFlags.Left) != 0)
                    {
                        block.BorderBrush = brush;
                        var widths = block.BorderThickness;
                        widths.Left = thickness;
                        block.BorderThickness = widths;
                    }

                    if ((flags & C1BorderFlags.Right) != 0)
                    {
                        block.BorderBrush = brush;
                        var widths = block.BorderThickness;
                        widths.Right = thickness;
                        block.BorderThickness = widths;
                    }

                    lastBlock = block;
                }

                if (lastBlock != null && (flags & C1BorderFlags.Bottom) != 0)
                {
                    lastBlock.BorderBrush = brush;
                    var widths = lastBlock.BorderThickness;
                    widths.Bottom = thickness;
                    lastBlock.BorderThickness = widths;
                }
            }
        }
        #endregion
    }
}
