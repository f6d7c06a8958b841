using C1.Xaml.RichTextBox.Documents;
using System;
using System.Collections.Generic;
using System.Linq;



namespace C1.Xaml.RichTextBox
{
	/// <summary>
	/// This class contains helper methods that can be used to directly modify 
	/// the document structure/content. As an alternative, one could derive from
	/// <see cref="C1.Xaml.RichTextBox.Documents.C1Typing"/> and override insertion/deletion operations.
	/// </summary>
	/// <remarks>
	/// <para>The editing process is split into two distinct, isolated steps: deletion and insertion.</para>
	/// <para>Deletion is a function of the form del : E -> E x O, where I is the 
	/// set of documents and O is the set of source locations within the documents;
	/// this function takes an editing event (E) and yields a version of the 
	/// document without the content that was to be deleted, along with source
	/// location information that specifies where the content was deleted. </para>
	/// <para>Insertion is a function of the form ins : E x O x T -> D, where E is
	/// the editing event, O is the source location data, T is the text to be 
	/// inserted, and D is the document.</para>
	/// </remarks>
	public static class EditExtensions
	{
		/// <summary>
		/// Apply deletion process to the editing event E, and yields 
		/// a version of the document without the content that was to be 
		/// deleted.
		/// </summary>
		/// <param name="range">The <see cref="C1.Xaml.RichTextBox.Documents.C1TextRange"/> that is will be deleted.</param>
		/// <param name="hasSelection">Indicates whether there is a selection before deleteion.</param>
		/// <param name="needDeleteTable">Indicates whether to delete tables.</param>
		/// <returns>The text position right after the deleted content.</returns>
		public static C1.Xaml.RichTextBox.Documents.C1TextPointer Delete(this C1.Xaml.RichTextBox.Documents.C1TextRange range, bool hasSelection = true, bool needDeleteTable = false)
		{
			if (range == null)
			{
				throw new ArgumentNullException("range");
			}
			C1TableCell startCell, endCell;
			C1Table parentTable = range.FindTable(out startCell, out endCell);
			if (needDeleteTable && parentTable != null && parentTable.Children.Count > 0 && parentTable.Children[0].Children.Count > 0 && parentTable.Children[0].Children[0].Children.Count > 0)
			{
				// The whole table is removed only when the range covers it from end to end, or
				// exactly spans from the first cell's content to the last's. It must also run from
				// the top-left cell to the bottom-right cell and involve more than one cell.
				if ((range.Contains(parentTable.ContentStart) && range.Contains(parentTable.ContentEnd)) || (range.Start == startCell.ContentStart.ClosestCaret && range.End == endCell.ContentEnd.ClosestCaret))
				{
					C1TableHelper cellGrid = new C1TableHelper(parentTable);
					C1TableCell startCell1 = cellGrid[0, 0];
					C1TableCell endCell1 = cellGrid[cellGrid.RowCount - 1, cellGrid.ColumnCount - 1];
					if (startCell1 == startCell && endCell1 == endCell && startCell != endCell)
					{
						DeleteTable(range);
						return range.Start;
					}
				}
			}
			// When the selection crosses cells but holds only tags, there is no text to delete.
			// Removing tags would break the cell structure, so the position is returned as is.
			if (startCell != null && startCell != endCell)
			{
				if (range.Symbols.All(s => s is Tag))
				{
					return range.Start;
				}
			}

			var listRanges = range.EditRanges.ToList();
			// EditRanges splits the range, for example around hyperlinks. Each piece is deleted on
			// its own, and the position from the first piece is returned.
			if (listRanges.First() != range)
			{
				// remove ranges in hyperlink at first.
				C1TextPointer textpointer = null;
				foreach (var item in listRanges)
				{
					C1TextPointer posRemove = Delete(item);
					textpointer = textpointer ?? posRemove;
				}
				return textpointer;
			}
			else if (parentTable != null && startCell != null && endCell != null && startCell != endCell)
			{
				C1TextPointer position = null;
				// Across several cells, each cell's content is cleared in turn from startCell to
				// endCell, but the cells stay. The returned position is in the start cell.
				for (C1TextElement current = startCell; current != null && current != endCell.NextSibling; current = current.NextSibling)
				{
					C1TextPointer res = DeleteAll(new C1TextRange(current.ContentStart.ClosestCaret, current.ContentEnd.ClosestCaret));
					position = position ?? res; //return the position of start cell.
				}
				return position;
			}

			// Both calls end in DeleteAll. Only hasSelection differs, and it decides whether a
			// hyperlink wholly in the range is rebuilt around the caret.
			if (!hasSelection)
			{
				return DeleteAll(range);
			}

			return DeleteAll(range, hasSelection);
		}

		static bool HasC1ListItemParent(C1.Xaml.RichTextBox.Documents.C1TextElement element)
		{
			var parents = element.GetParents();
			foreach (var item in parents)
			{
				if (item is C1.Xaml.RichTextBox.Documents.C1ListItem)
				{
					return true;
				}
			}
			return false;
		}

		// Helper function to get hyperlink content correctlly.
		static C1.Xaml.RichTextBox.Documents.C1TextElement GetHyperlink(C1.Xaml.RichTextBox.Documents.C1TextPointer pointer, Windows.UI.Xaml.Documents.LogicalDirection dir)
		{
			C1.Xaml.RichTextBox.Documents.C1TextPointer p = pointer;
			var link = p.Element;
			if (link is C1Hyperlink)
			{
				return link;
			}

			// backward.
			p = pointer;
			// Checks the positions at the same character distance on either side. A pointer just
			// outside a hyperlink's tag still counts as being at that link. Going forward, a start
			// tag matches. Going backward, an end tag matches.
			while (p != null && p.DistanceTo(pointer) == 0)
			{
				if (p.Element is C1Hyperlink)
				{
					if (dir == Windows.UI.Xaml.Documents.LogicalDirection.Forward ? p.Symbol is StartTag : p.Symbol is EndTag)
					{
						return p.Element;
					}
				}
				p = p.GetPositionAtOffset(-1);
			}

			//foward.
			p = pointer;
			while (p != null && p.DistanceTo(pointer) == 0)
			{
				if (p.Element is C1Hyperlink)
				{
					if (dir == Windows.UI.Xaml.Documents.LogicalDirection.Forward ? p.Symbol is StartTag : p.Symbol is EndTag)
					{
						return p.Element;
					}
				}
				p = p.GetPositionAtOffset(1);
			}
			// With no tag next to the pointer, the outermost hyperlink around the element is used.
			// This can be null.
			return link.GetTopParent(el => el is C1Hyperlink);
		}

		static C1.Xaml.RichTextBox.Documents.C1TextPointer DeleteAll(C1.Xaml.RichTextBox.Documents.C1TextRange range, bool hasSelection = false)
		{
			var root = range.Start.Element.Root;

			// Move start text point
			var p1 = range.Start;
			// The start is moved past the opening tags of inline elements, so the saved style is
			// the one of the first text the deletion touches.
			while (p1.Symbol is Tag && (p1.Symbol as Tag).Element is C1Inline && p1 < range.End)
			{
				p1 = p1.GetPositionAtOffset(1);
			}
			var style = new C1TextElementStyle(p1.ClosestCaret.Element.Style);
			// The enclosing span is remembered. If deletion empties and detaches it, the span is
			// put back around the caret run, so its formatting survives.
			var styleSpan = p1.ClosestCaret.Element.Parent as C1Span; // If the element parnet is span, check whether the span can be deleted.

			bool isRangeInOneHyperlink = false;
			bool isHyperlinkSelected = false;

			C1TextElement s_hyperlink = null;
			C1TextElement e_hyperlink = null;

			var startPos = range.Start;
			var endpos = range.End;
			if (startPos > endpos)
			{
				startPos = range.End;
				endpos = range.Start;
			}
			s_hyperlink = GetHyperlink(startPos, Windows.UI.Xaml.Documents.LogicalDirection.Forward);
			e_hyperlink = GetHyperlink(endpos, Windows.UI.Xaml.Documents.LogicalDirection.Backward);
			// The range lies in one hyperlink when the links found at both ends are the same one.
			if (s_hyperlink != null && s_hyperlink == e_hyperlink)
			{
				isRangeInOneHyperlink = true;
			}
			if (hasSelection)
			{
				isHyperlinkSelected = isRangeInOneHyperlink;
			}

			var pos = range.Start;

			while (pos != null && pos <= range.End)
			{
				var element = pos.Element;
				bool isItemParent = HasC1ListItemParent(element);
				// Inside a list item, only a position on a tag may remove whole elements. This
				// keeps list item content from being dropped as a unit.
				if (pos == pos.Element.ContentStart && (isItemParent && pos.Symbol is Tag || !isItemParent))
				{
					// Clearing the whole element, if possible.
					if (range.End >= element.ContentEnd && !element.IsRoot && !(element is C1TableCell))
					{
						// Whole elements inside table cells are never removed, so the cell
						// structure is kept.
						if (FindParent(pos, el => el is C1TableCell) == null)
						{
							if (range.Start < element.ContentStart || element is C1Inline)
							{
								if (element.Parent.IsEditable)
								{
									// The pointer moves to the parent at the removed element's
									// index before removal, so it stays valid. The loop then
									// continues there.
									pos = new C1TextPointer(element.Parent, element.Index);
									element.Remove();
									continue;
								}
							}
						}
					}
				}

				if (!element.IsEditable)
				{
					pos = pos.GetPositionAtOffset(1);
					continue;
				}
				if (range.End.Element == element)
				{
					element.Remove(pos.Offset, range.End.Offset - pos.Offset);
					break;
				}
				else if (element.ContentEnd <= range.End)
				{
					// Partial deletion in the start element
					element.Remove(pos.Offset, element.ContentEnd.Offset - pos.Offset);
					pos = pos.GetPositionAtOffset(1);
				}
				else
				{
					// Partial deletion in the end element
					var child = range.End.Element;	// For deleting end tag, should be item content, but now is item element.
					while (child.Parent != element)
					{
						child = child.Parent;
					}
					element.Remove(pos.Offset, child.Index - pos.Offset);
					pos = pos.GetPositionAtOffset(1);
				}
			}

			// if first or end character is list item, should not join blocks, otherwise it will create new list item unexpectedly.
			if (!Join(range.Start, range.End, p => p is C1ListItem))
			{
				Join(range.Start, range.End, p => p is C1Block && !(p is C1TableCell));

				var pStart = FindParent(range.Start, p => p is C1ListItem);	// p is C1ListItem instead of C1ListItemContent.
				var pEnd = FindParent(range.End, p => p is C1ListItem);
				// New line in list is a new parapgraph. 
				if (pStart == null && pEnd != null)
				{
					// from listItem to other element. so need list.
					UndoList(range);
				}
			}

			var pos1 = range.Start.ClosestCaret;
			// When the caret is directly in the document, a paragraph is inserted so the following
			// text insertion has a block to hold its run.
			if (pos1.Element is BeldaTor)
			{
				// Handle html and empty document:
				// html: <html xmlns:mso="urn:schemas-microsoft-com:office:office" xmlns:msdt="uuid:C2F41010-65B3-11d1-A29F-00AA00C14882" xmlns:v="urn:schemas-microsoft-com:vml">
				// empty document calee the method without any properties, so donot need to check.
				var newParagraph = new C1Paragraph();
				pos1.Element.Children.Insert(pos1.Offset, newParagraph);
				pos1 = newParagraph.ContentStart;
			}

			// Inserting empty text makes sure a run exists at the caret to carry the restored
			// style.
			pos1 = InsertText(pos1, "").Start;

			bool styleNotEmpty = style != null && style != pos1.Element.Style;
			bool styleSpanHasNoChild = styleSpan != null && styleSpan.Parent == null && styleSpan.Children.Count == 0 && !(styleSpan is C1Hyperlink);

			// apply style that starts this range, if there was one:
			if (styleNotEmpty || styleSpanHasNoChild)
			{
				if (!pos1.Element.ContentRange.IsEmpty)
				{
					// If the caret run has text, it is split at the caret so the style applies
					// only to a new empty run and not to the surrounding text.
					pos1 = pos1 == pos1.Element.ContentStart
						? pos1.Split(true).GetPositionAtOffset(-1)
						: pos1.Split().GetPositionAtOffset(-1).Split(true).GetPositionAtOffset(1);
				}
				if (styleNotEmpty)
				{
					foreach (var kv in style)
					{
						pos1.Element.SetValue(kv.Key, kv.Value);
					}
				}
				if (styleSpanHasNoChild)
				{
					pos1.Element.Parent.Group(styleSpan, pos1.Element.Index, 1);
				}
			}

			// The selection lay inside one hyperlink. If the link still exists, the caret moves
			// into its first or last run. If the link was removed, it is rebuilt with one styled
			// empty run, so typing goes on inside the link.
			if (isHyperlinkSelected)
			{
				if (s_hyperlink != null && s_hyperlink.Parent != null)
				{
					if (pos1 < s_hyperlink.ContentStart)	// keep editable. otherwise OleLoadPicture has runtime problem(property Text is empty).
					{
						pos1 = s_hyperlink.ContentStart.Enumerate(Windows.UI.Xaml.Documents.LogicalDirection.Forward).Select(p => p.Element).OfType<C1Run>().FirstOrDefault().ContentStart;
					}
					if (pos1 > s_hyperlink.ContentEnd)
					{
						pos1 = s_hyperlink.ContentEnd.Enumerate(Windows.UI.Xaml.Documents.LogicalDirection.Backward).Select(p => p.Element).OfType<C1Run>().FirstOrDefault().ContentEnd;
					}
				}
				else
				{
					s_hyperlink.Children.Clear();
					var run = new C1Run();

					// add the style
					if (style != null && style != run.Style)
					{
						foreach (var styleProperty in style)
						{
							run.SetValue(styleProperty.Key, styleProperty.Value);
						}
					}

					s_hyperlink.Children.Add(run);
					InsertInline(pos1, s_hyperlink as Documents.C1Hyperlink);
					pos1 = run.ContentStart;
				}
				// Marks the caret as inside a hyperlink, so InsertText does not move it out to the
				// nearest caret.
				pos1.IsHyperlinkPosition = true;
			}

			return pos1;
		}


		/// <summary>
		/// Inserts a hard/forced line break at the specified position, which
		/// starts a new paragraph of the same type.
		/// </summary>
		/// <param name="position">The position at which to insert the line break.</param>
		/// <returns>The new position after the break.</returns>
		public static C1TextPointer InsertHardLineBreak(this C1TextPointer position)
		{
			position = new C1TextPointer(position) { InsertBefore = true };
			C1TextElement parent = position.Element;
			// The climb stops at a list item or a table element. Inside a table, the break
			// therefore splits a paragraph in the cell and never the table.
			while (parent != null && !(parent is C1.Xaml.RichTextBox.Documents.C1ListItem || IsTableElement(parent)))
			{
				parent = parent.Parent;
			}
			C1ListItem listItem = parent as C1ListItem;
			if (listItem != null)
			{
				// Enter in an empty list item leaves the list instead of adding another empty
				// item.
				if (listItem.HasContent)
				{
					var newParagraph = Insert<C1ListItem, C1ListItem>(position);
					// A new element with no children gets an empty paragraph and run, so it has a
					// caret position.
					if (newParagraph.IsLeaf)
					{
						newParagraph.Children.Add(new C1.Xaml.RichTextBox.Documents.C1Paragraph() { new C1.Xaml.RichTextBox.Documents.C1Run() });
					}
				}
				else
				{
					// delete the empty list item.
					UndoList(listItem.ContentRange);
				}
			}
			else
			{
				var newParagraph = Insert<C1Block, C1.Xaml.RichTextBox.Documents.C1Paragraph>(position);
				if (newParagraph.IsLeaf)
				{
					newParagraph.Children.Add(new C1.Xaml.RichTextBox.Documents.C1Run());
				}
			}
			return position;
		}

		/// <summary>
		/// Inserts a wrapping line break at the specified position.
		/// </summary>
		/// <param name="position">The position at which to insert the line break.</param>
		/// <returns>The new position after the break.</returns>
		/// <exception cref="ArgumentNullException"><paramref name="position"/> is null.</exception>
		public static C1TextPointer InsertSoftLineBreak(this C1TextPointer position)
		{
			if (position == null)
			{
				throw new ArgumentNullException("position");
			}
			C1TextPointer newPos = position;
			var parent = newPos.Element.GetClosestParent(e => (e is Documents.C1Block || e is Documents.BeldaTor));
			// At the very end of a block, the element is split first and the caret is placed at
			// the start of the new part. The break then goes before that caret and the caret ends
			// up on the new line.
			if (parent != null && parent.ContentEnd.DistanceTo(newPos) == 0)
			{
				//new char should add to content start
				var newPos2 = newPos.Element.Split(newPos.Offset, true);
				newPos = newPos2.Element.Children[newPos2.Offset].ContentStart;
				ReplaceText(new C1TextRange(position, position), "\n");
			}
			else
			{
				newPos = ReplaceText(new C1TextRange(position, position), "\n").End;
			}
			return newPos;
		}

		/// <summary>
		/// Replaces given range with the specified text.
		/// </summary>
		/// <param name="range">Range to be replaced.</param>
		/// <param name="text">The text to replace content in range.</param>
		/// <param name="styledRun">Run used to set styles to all new text.</param>
		/// <returns>Range of newly inserted text.</returns>
		[Obsolete("Use the overload without the styledRun parameter")]
		public static C1TextRange ReplaceText(C1TextRange range, string text, C1Run styledRun)
		{
			return ReplaceText(range, text);
		}

		/// <summary>
		/// Replaces given range with the specified text.
		/// </summary>
		/// <param name="range">Range to be replaced.</param>
		/// <param name="text">The text to replace content in range.</param>
		/// <returns>Range of newly inserted text.</returns>
		public static C1TextRange ReplaceText(this C1TextRange range, string text)
		{
			if (range == null)
			{
				throw new ArgumentNullException("range");
			}
			// Content is deleted first, and the text goes in at the resulting caret position. An
			// empty range is a pure insert.
			if (!range.IsContentEmpty)
			{
				var pos = Delete(range, true);
				range = new C1TextRange(pos);
			}
			return InsertText(range.Start, text);
		}

		/// <summary>
		/// Inserts an inline element (e.g. place holder for ole object, masked
		/// edit control etc.) at the specified position.
		/// </summary>
		/// <param name="position">The position at which to insert the inline element.</param>
		/// <param name="inline">The inline element to insert.</param>
		/// <returns>The new position after the inline element.</returns>
		/// <exception cref="ArgumentNullException"><paramref name="position"/> is null.</exception>
		public static C1TextPointer InsertInline(this C1TextPointer position, C1Inline inline)
		{
			if (position == null)
			{
				throw new ArgumentNullException("position");
			}
			// The position moves to the nearest leaf element, so the inline lands among inline
			// content.
			position = position.Closest(
				p => p.Element.Children.Count == 0,
				(p1, p2) => p1.DistanceTo(p2));

			// Inside an inline other than the root, that inline is split, so the new element
			// becomes a sibling and not a child of a run.
			if (position.Element is C1Inline && !position.Element.IsRoot)
			{
				position = position.Element.Split(position.Offset);
			}
			
			position.Element.Children.Insert(position.Offset, inline);
			
			// An embedded UI element is followed by a run when none follows, so there is always a
			// caret position after it.
			if (inline is C1.Xaml.RichTextBox.Documents.C1InlineUIContainer &&
				!(position.Element.Children[position.Offset].NextSibling is C1.Xaml.RichTextBox.Documents.C1Run))
			{
				position.Element.Children.Insert(position.Offset + 1, new C1.Xaml.RichTextBox.Documents.C1Run());
			}
			return position;
		}

		/// <summary>
		/// Adds a hyperlink to the content in the given range.
		/// </summary>
		/// <param name="range">The range that is to become a hyperlink.</param>
		/// <param name="uri">Url to which the hyperlink links.</param>
		/// <param name="targetName"><see cref="C1.Xaml.RichTextBox.Documents.C1Hyperlink.TargetName"/> property.</param>
		/// <exception cref="ArgumentNullException"><paramref name="range"/> is null.</exception>
		public static void MakeHyperlink(this C1TextRange range, Uri uri, string targetName = null)
		{
			if (range == null)
			{
				throw new ArgumentNullException("range");
			}

			range.RemoveHyperlinks();
			range.TrimRuns();

			// Leaf inlines are grouped by parent, because one hyperlink element cannot span
			// different parents. Each group becomes its own hyperlink.
			var enumerator =
				from el in range.Elements
				where el.IsLeaf && el is Documents.C1Inline
				group el by el.Parent into elementGroup
				select elementGroup;

			foreach (var elementGroup in enumerator)
			{
				var link = new Documents.C1Hyperlink
				{
					NavigateUri = uri,
					Foreground = new Windows.UI.Xaml.Media.SolidColorBrush(Windows.UI.Colors.Blue),
					TextDecorations = Documents.C1TextDecorations.Underline,
					TargetName = targetName
				};
				C1.Xaml.RichTextBox.Documents.C1TextElement start = elementGroup.First();

				// The link wraps the group's index range, from its first to its last element,
				// within the parent.
				start.Parent.Group(link, start.Index, elementGroup.Last().Index - start.Index + 1);

				foreach (var element in elementGroup.OfType<C1Run>())
				{
					C1TextDecorationCollection decorations = element.TextDecorations ?? new C1TextDecorationCollection();
					C1TextDecoration underlineDecoration = Documents.C1TextDecorations.Underline[0];

					if (!decorations.Contains(underlineDecoration))
					{
						decorations.Add(underlineDecoration);
					}

					// Setting null before the new collection makes the change register as a change
					// even when the same instance is reused.
					element.TextDecorations = null;
					element.TextDecorations = decorations;
				}

				var lastRun = elementGroup.OfType<C1Run>().LastOrDefault();
				if (lastRun != null)
				{
					// An empty run after the link copies the last run's style without underline.
					// Typing after the link is then not formatted as link text.
					var newRun = new C1Run();
					if (lastRun.Style.Keys.Count > 0)
					{
						foreach (var key in lastRun.Style.Keys)
						{
							if (key == Documents.C1TextElement.TextDecorationsProperty)
							{
								var deco = new Documents.C1TextDecorationCollection();
								foreach (var item in lastRun.TextDecorations)
								{
									deco.Add(item);
								}
								deco.Remove(Documents.C1TextDecorations.Underline[0]);
								if (deco.Count == 0)
								{
									deco = null;
								}
								newRun.TextDecorations = deco;
							}
							else
							{
								newRun.Style[key] = lastRun.Style[key];
							}
						}
					}
					link.Parent.Children.Add(newRun);
				}
			}
		}

		/// <summary>
		/// Removes hyperlinks from the given range in document.
		/// </summary>
		/// <param name="range">The range.</param>
		/// <exception cref="ArgumentNullException"><paramref name="range"/> is null.</exception>
		public static void RemoveHyperlinks(this C1TextRange range)
		{
			if (range == null)
			{
				throw new ArgumentNullException("range");
			}

			var hyperlinks = new List<C1.Xaml.RichTextBox.Documents.C1TextElement>();
			foreach (var el in range.Elements)
			{

				// HACK: WinRT do not support T[] Concat<T>(this T[] src0, IEnumerable<T> src1)
				var hyperlink =
					el.GetParents().Concat(new[] { el }).FirstOrDefault(p => p is Documents.C1Hyperlink);
				// Nearby elements often share a link, so only a hyperlink different from the last
				// one collected is added. Underline is stripped from its direct runs, and the
				// other decorations are kept.
				if (hyperlink != null && hyperlink != hyperlinks.LastOrDefault())
				{
					hyperlinks.Add(hyperlink);
					foreach (var element in hyperlink.Children.OfType<Documents.C1Run>())
					{
						var deco = element.TextDecorations;
						if (deco != null && deco.Count > 0)
						{
							var newDeco = new Documents.C1TextDecorationCollection();
							foreach (var item in deco.Except(Documents.C1TextDecorations.Underline))
							{
								if (!newDeco.Contains(item))
								{
									newDeco.Add(item);
								}
							}
							if (newDeco.Count == 0)
							{
								element.TextDecorations = null;
							}
							else
							{
								// Clear first to make the layout changed.
								element.TextDecorations = null;
								element.TextDecorations = newDeco;
							}
						}
					}
				}
			}
			if (hyperlinks.Count > 0)
			{
				// Links are ungrouped after the scan, so the elements being enumerated are not
				// restructured mid-loop.
				hyperlinks.ForEach(h => h.UnGroup());
			}
		}

		/// <summary>
		/// Inserts the specified document at the region given by range.
		/// </summary>
		/// <param name="position">Position where to insert the text.</param>
		/// <param name="text">The text.</param>
		/// <returns>Range of inserted text.</returns>
		/// <exception cref="ArgumentNullException"><paramref name="position"/> is null.</exception>
		public static C1TextRange InsertText(C1TextPointer position, string text)
		{
			if (position == null)
			{
				throw new ArgumentNullException("position");
			}

			// A hyperlink position is kept exactly. Otherwise it moves to the closest caret, which
			// could leave or enter the link.
			if (!position.IsHyperlinkPosition)
			{
				position = new C1TextPointer(position.ClosestCaret);
			}

			text = TextHelper.NormalizeNewlines(text);
			C1Run run = position.Element as C1Run;
			// At the very start of a run inside a hyperlink, the text should go before the link,
			// not into it.
			bool isLinkStart = !position.IsHyperlinkPosition && run != null && position == run.ContentStart && run.GetClosestParent(p => p is C1Hyperlink) != null;
			if (run == null || isLinkStart)
			{
				var newRun = position.Enumerate(Windows.UI.Xaml.Documents.LogicalDirection.Backward).Select(p => p.Element).OfType<C1.Xaml.RichTextBox.Documents.C1Run>().FirstOrDefault();
				// The text is appended to the preceding run when the caret is right at its end. It
				// then inherits that run's style.
				if (newRun != null && position.DistanceTo(newRun.ContentEnd) == 0 && newRun.ContentEnd.IsCaretPosition)
				{ //new run
					position = newRun.ContentEnd;
					run = newRun;
				}
				else
				{
					if (isLinkStart)
					{
						var topHyperlink = run.GetTopParent(p => p is C1Hyperlink);
						run = new C1Run();
						topHyperlink.Parent.Children.Insert(topHyperlink.Index, run);
						position = run.ContentStart;
					}
					else
					{
						// The structure is split upward until a run is allowed, stopping at cells,
						// list items, sections or the root. The split stops once the element
						// already holds a run.
						while (!position.Element.IsValidChild(typeof(C1Run)) && !(position.Element is C1TableCell) && !position.Element.IsRoot && !(position.Element is Documents.C1ListItem) && !(position.Element is Documents.C1Section))
						{
							// check whether this is the only run holding element
							if (position.Element.Children.Where(e => e is C1Run).Count() == 0)
							{
								position = position.Element.Split(position.Offset);
							}
							else
							{
								break;
							}
						}

						// When textbox is null, the cell element is document. So need juage it specially. 
						if (position.Element is C1TableCell)
						{
							var p = new C1Paragraph();
							position.Element.Children.Insert(position.Offset, p);
							position = p.ContentStart;
						}

						// The new run copies the style of the preceding run when both share the
						// parent.
						run = newRun != null && newRun.Parent == position.Element ? newRun.ShallowClone() as C1Run : new C1Run();
						position.Element.Children.Insert(position.Offset, run);
						position = run.ContentStart;
					}
				}
			}
			run.Insert(position.Offset, text);
			var endPos = position.GetPositionAtOffset(text.Length);
			//Add position.IsHyperlinkPosition before inserting. when parent is document and hyperlink.
			if (position.IsHyperlinkPosition)
			{
				position.IsHyperlinkPosition = false;
				endPos.IsHyperlinkPosition = true;
			}
			return new C1TextRange(endPos);
		}

		/// <summary>
		/// Unmakes selectable list items to non list items
		/// </summary>
		/// <param name="range">Selected range</param>
		public static void UndoList(this C1TextRange range)
		{
			if (range == null)
			{
				throw new ArgumentNullException("range");
			}

			// If range begins or ends middle list, it need split two lists and remove interset lists.
			foreach (var list in range.Lists)
			{
				UndoList(range, list);
			}

		}
		static private void UndoList(C1TextRange range, C1List list)
		{
			if (list == null)
			{
				return;
			}

			// Split prevent merging previous of next sibling when call UnGroup.
			foreach (var child in list.Children.Where(el => el.ContentRange.Intersects(range)).ToList())
			{
				child.Parent.Split(child.Index);
				child.Parent.Split(1);
				child.Parent.UnGroup();
				if (child is C1ListItem)
				{
					var textAlign = (child as C1ListItem).TextAlignment;
					// use default value:C1TextAlignment.Left.
					if (textAlign != C1.Xaml.RichTextBox.Documents.C1TextAlignment.Left)
					{
						child.Children.OfType<C1Block>().ToList().ForEach(p => p.TextAlignment = textAlign);
					}
					// Loose inlines at the start and end of the item are wrapped in paragraphs, so
					// ungrouping the item leaves only blocks.
					child.Group(new Documents.C1Paragraph(), 0, child.Children.TakeWhile(el => !(el is Documents.C1Inline)).Count());
					var count = child.Children.Reverse().TakeWhile(el => !(el is Documents.C1Inline)).Count();
					child.Group(new Documents.C1Paragraph(), child.Children.Count - count, count);
					child.UnGroup();
				}
			}
		}

		/// <summary>
		/// Makes the selected blocks of text items of a list. It removes all TAB
		/// characters inside the selection, and moves the text to a new list (and
		/// list items).
		/// </summary>
		/// <param name="range">Range to transform in list</param>
		/// <param name="style">Marker style.</param>
		/// <returns>List from range</returns>
		/// <exception cref="ArgumentNullException"><paramref name="range"/> is null.</exception>
		public static C1List MakeList(this C1TextRange range, TextMarkerStyle style)
		{
			if (range == null)
			{
				throw new ArgumentNullException("range");
			}

			UndoList(range);
			C1List result = null;

			// Consecutive blocks become one list, and any table element forms a group on its own.
			// For a table, the list is built from the content of its cells, clipped to the range.
			foreach (var group in range.Blocks.ToList().GroupSequences((b, b2) => !IsTableElement(b) && !IsTableElement(b2)))
			{
				var first = group.First();
				if (IsTableElement(first))
				{
					// Inline content at the start of a table element is wrapped in a paragraph
					// first, so it has a block to turn into a list item.
					if (!(first.Children.FirstOrDefault() is Documents.C1Block))
					{
						first.Group(new Documents.C1Paragraph(), 0, first.Children.TakeWhile(e => !(e is Documents.C1Block)).Count());
					}
					var pos1 = first.ContentStart.Closest(
						p => p.IsCaretPosition,
						(p1, p2) => p1.DistanceTo(p2), first);
					var pos2 = first.ContentEnd.Closest(
						p => p.IsCaretPosition,
						(p1, p2) => p1.DistanceTo(p2), first);

					if (pos1 < range.Start)
					{
						pos1 = range.Start;
					}
					if (pos2 > range.End)
					{
						pos2 = range.End;
					}
					MakeList(new C1TextRange(pos1, pos2), style);
				}
				else
				{
					var index = first.Index;
					var count = group.Last().Index - first.Index + 1;

					result = new C1List() { MarkerStyle = style };
					first.Parent.Group(result, index, count);

					foreach (var el in group)
					{
						var listItem = new C1ListItem();

						// Reset style of list items using the first element style.
						C1TextElement dest = el;
						// Font settings are taken from the deepest first descendant, which is the
						// first run's text, and placed on the list item.
						while (dest.Children.Any())
						{
							dest = dest.Children.First();
						}

						// Use style of inner element because the list item keeps lists' style and text position when release.
						listItem.FontSize = dest.FontSize;
						listItem.LineHeight = dest.LineHeight;
						listItem.FontWeight = dest.FontWeight;
						listItem.FontFamily = dest.FontFamily;
						listItem.FontStyle = dest.FontStyle;

						// Move align to list item adding to pubu.
						C1.Xaml.RichTextBox.Documents.C1TextAlignment textAlign = C1.Xaml.RichTextBox.Documents.C1TextAlignment.Left;
						// A non-Left alignment moves from the block to the list item, and the
						// block itself is reset to Left.
						if (el.TextAlignment != C1.Xaml.RichTextBox.Documents.C1TextAlignment.Left)
						{
							textAlign = el.TextAlignment;
							el.TextAlignment = C1.Xaml.RichTextBox.Documents.C1TextAlignment.Left;
						}
						else
						{
							if (el.Style.ContainsKey(C1Block.TextAlignmentProperty) && (C1.Xaml.RichTextBox.Documents.C1TextAlignment)el.Style[C1Block.TextAlignmentProperty] != C1.Xaml.RichTextBox.Documents.C1TextAlignment.Left)
							{
								textAlign = (C1.Xaml.RichTextBox.Documents.C1TextAlignment)el.Style[C1Block.TextAlignmentProperty];
							}
						}
						if (textAlign != C1.Xaml.RichTextBox.Documents.C1TextAlignment.Left)
						{
							listItem.TextAlignment = textAlign;
						}

						if (el.Style.ContainsKey(Documents.C1Block.TextAlignmentProperty))
						{
							el.Style.Remove(Documents.C1Block.TextAlignmentProperty);
						}

						el.Parent.Group(listItem, el.Index, 1);
					}
				}
			}
			// The result is the last list created. It is null when the range holds only tables.
			range.RefreshList();
			return result;
		}

		/// <summary>
		/// Makes the selected blocks of text items of a list. It removes all TAB
		/// characters inside the selection, and moves the text to a new list (and
		/// list items).
		/// </summary>
		/// <param name="range">Range to transform in list.</param>
		/// <returns>List from range.</returns>
		/// <exception cref="ArgumentNullException"><paramref name="range"/> is null.</exception>
		public static C1List MakeList(this C1TextRange range)
		{
			return MakeList(range, TextMarkerStyle.Disc);
		}

		/// <summary>
		/// Remove all soft line breaks.
		/// </summary>
		/// <param name="range">Range in which to remove all soft line breaks.</param>
		internal static void RemoveBreaks(this C1TextRange range)
		{
			foreach (var el in range.Elements.ToList())
			{
				if (el is Documents.C1Run)
				{
					// HACK: WinRT do not has Array.RemoveAt<T>(index)
					(el as Documents.C1Run).Text = new string((el as Documents.C1Run).Text.ToCharArray().Where(c => c != '\n').ToArray());
				}
				else if (el is Documents.C1Block)
				{
					el.UnGroup();
				}
			}
		}

		/// <summary>
		/// Inserts an object of type <typeparamref name="T"/> at the given 
		/// position. If the object does not fit at the given position, content 
		/// will be split.
		/// </summary>
		/// <typeparam name="T">Generic type.</typeparam>
		/// <typeparam name="FallbackT">Generic type.</typeparam>
		/// <param name="position">Position in which to insert the object.</param>
		/// <returns>New <typeparamref name="T"/> instance.</returns>
		private static T Insert<T, FallbackT>(C1.Xaml.RichTextBox.Documents.C1TextPointer position)
			where T : Documents.C1TextElement
			where FallbackT : T, new()
		{
			while (!(position.Element is T) && !position.Element.IsRoot)
			{
				// Splits upward until an element of type T contains the position, or the root is
				// reached.
				position = position.Element.Split(position.Offset, true);
			}

			if (position.Element is T && !IsTableElement(position.Element))
			{
				// Splitting inside a T yields a new sibling T, and the second half is returned.
				// Tables are never split this way.
				position = position.Element.Split(position.Offset, true);
				var newElement = position.Element.Children[position.Offset] as T;
				return newElement;
			}
			else
			{
				// At the root or a table element, the run of inlines starting at the position is
				// wrapped in a new FallbackT. If there are no inlines, it wraps none and stays
				// empty.
				int n = 0;
				while (position.Offset + n < position.Element.Children.Count &&
					position.Element.Children[position.Offset + n] is Documents.C1Inline)
				{
					n++;
				}
				var newElement = new FallbackT();
				position.Element.Group(newElement, position.Offset, n);
				return newElement;
			}
		}

		private static bool IsTableElement(C1.Xaml.RichTextBox.Documents.C1TextElement el)
		{
			return el is Documents.C1Table || el is Documents.C1TableRowGroup || el is Documents.C1TableRow || el is Documents.C1TableCell;
		}

		private static bool Join(C1.Xaml.RichTextBox.Documents.C1TextPointer pos1, Documents.C1TextPointer pos2, Predicate<Documents.C1TextElement> pred)
		{
			var p1 = FindParent(pos1, pred);
			var p2 = FindParent(pos2, pred);

			// Only neighbouring siblings of the same type are joined, such as two paragraphs or
			// two list items.
			if (p1 != null && p2 != null && p1.NextSibling == p2 && p1.GetType() == p2.GetType())
			{
				p1.JoinSibling();
				return true;
			}
			return false;
		}

		private static Documents.C1TextElement FindParent(Documents.C1TextPointer position, Predicate<Documents.C1TextElement> pred)
		{
			var p = position.Element;
			while (p != null && !pred(p))
			{
				p = p.Parent;
			}
			return p;
		}

		private static Documents.C1TextElement DefaultCellContent
		{
			get
			{
				return new Documents.C1Paragraph() { Children = { new C1.Xaml.RichTextBox.Documents.C1Run() } };
			}
		}

		/// <summary>
		/// Insert a table with default setting.
		/// </summary>
		/// <param name="pos">The content position for insert a table.</param>
		/// <param name="rows">The row count.</param>
		/// <param name="columns">The culumn count.</param>
		/// <returns>Returns the new created table.</returns>
		public static Documents.C1Table InsertTable(this C1TextPointer pos, int rows, int columns)
		{
			// Construct table.
			var table = new Documents.C1Table()
			{
				BorderCollapse = true,
				Width = new Documents.C1Length(100, Documents.C1LengthUnitType.Percent)
			};

			// Column.
			var width = new Documents.C1Length((Math.Floor(100.0 / columns)), Documents.C1LengthUnitType.Percent);
			for (var j = 0; j < columns; j++)
			{
				table.Columns.Add(new Documents.C1TableColumn() { Width = width });
			}

			// Cell.
			var tableGroup = new Documents.C1TableRowGroup();
			for (var i = 0; i < rows; i++)
			{
				var tableRow = new Documents.C1TableRow();
				// Ensure add tableGroup before add rows.
				if (i == 0)
				{
					table.Children.Add(tableGroup);
				}
				tableGroup.Children.Add(tableRow);

				for (var j = 0; j < columns; j++)
				{
					var cell = new Documents.C1TableCell()
					{
						BorderBrush = new Windows.UI.Xaml.Media.SolidColorBrush(Windows.UI.Colors.Black),
						BorderThickness = new Windows.UI.Xaml.Thickness(1),
						Padding = new Windows.UI.Xaml.Thickness(7, 0, 7, 0),

						Children = 
						{
							DefaultCellContent,
						},
					};
					tableRow.Children.Add(cell);
				}
			}

			// Splits up to the first element that accepts a table as a child.
			while (!pos.Element.IsValidChild(typeof(Documents.C1Table)) && !pos.Element.IsRoot)
			{
				pos = pos.Split(true);
			}

			pos.Element.Children.Insert(pos.Offset, table);
			return table;
		}
		/// <summary>
		/// Convert text to a table.
		/// </summary>
		/// <param name="range">Selecting text range.</param>
		/// <returns>Returns the created table.</returns>
		/// <remarks>
		/// This method will select the max count letters as the spreator(Tab first, then ,).
		/// Please use following text as a tab to make sure the spreator is a tab not a space.
		/// ＡＢＣ　Ｈ　４　DEFG			abc	4	fgh	jk
		/// Null２Null３						null	2	null	3
		/// Excel	2003	A	B	C		Excel	2002	D	E	F
		/// Word	2003	a	b	c		Word	2002	d	e	f
		/// It also suppots to convert following text(split it with ","):
		/// あ,い
		/// う,え，草
		/// お,						'草'is full-width.
		/// ,か
		/// ,　
		/// </remarks>
		public static Documents.C1Table ConvertTextToTable(this C1TextRange range)
		{
			// Ideographic (full-width) spaces are treated as ordinary spaces. Empty lines are
			// dropped, so text made only of newlines yields no table.
			var text = range.Text.Replace('　', ' ');
			if (text.Length == 0)
			{
				return null;
			}
			string[] lines = text.Split(new char[] { '\n' },
				StringSplitOptions.RemoveEmptyEntries);

			if (lines.Length == 0)
			{
				return null;
			}

			//Select the spreator(Tab first, then ,).
			var splitter = ' ';
			// The separator is chosen from the first line. Tab wins when every line has the same
			// non-zero tab count, then comma under the same rule. If neither count is consistent,
			// any tab beats any comma. With neither present it stays a space, which still splits
			// runs at spaces.
			var tabCount = lines[0].ToCharArray().Count(c => c == '\t');
			var commaCount = lines[0].ToCharArray().Count(c => c == ',');
			if (tabCount > 0 && lines.All(r => r.ToCharArray().Count(c => c == '\t') == tabCount))
			{
				splitter = '\t';
			}
			else if (commaCount > 0 && lines.All(r => r.ToCharArray().Count(c => c == ',') == commaCount))
			{
				splitter = ',';
			}
			else if (tabCount > 0)
			{
				splitter = '\t';
			}
			else if (commaCount > 0)
			{
				splitter = ',';
			}

			var dict = new Dictionary<int, List<C1TextElement>>();
			var lineCount = new Dictionary<int, int>();
			var i = 0;
			var lineIndex = 0;
			//The max number lines that per rows contained.
			var j = 0;
			var max = 0;

			// The start is split only when it is inside an element, so the temporary table is
			// inserted at a boundary.
			if (range.Start.Offset > 0)
			{
				range.Start.Split();
			}
			var tempTable = range.Start.InsertTable(1, 1);

			range.End.Split();
			//If there no space in the end of previous cell, add a empty line to split.
			var isSplit = false;
			// Scanning begins right after the temporary table, which holds the content that
			// followed the split start.
			var pos = tempTable.ContentEnd.GetPositionAtOffset(1);
			while (pos < range.End)
			{
				//support hyperlink
				var run = pos.Element as C1Run;
				if (run != null && pos != pos.Element.ContentEnd)
				{
					if (run.GetClosestParent(p => p is C1Hyperlink) == null)
					{
						if (run.Text.Length == 0)
						{
							pos = run.ContentEnd;
							continue;
						}
						var runText = run.Text.Substring(0, run.Text.Length);

						// The search skips the last character of a non-final run, unless the run
						// is a single character.
						var aIndex = runText.Length - ((run == range.End.Element || runText.Length < 2) ? 1 : 2);
						bool isSplitAtBreak = false;
						// Scans splitter positions from right to left so each Split leaves the
						// text before it in this run, and earlier indices stay valid. The loop
						// stops at index 0, so a leading splitter is never split off here. For a
						// run that is not the range end and has at least two characters, the
						// search starts one character before the last, so a trailing splitter is
						// not split off either.
						while ((aIndex = runText.LastIndexOf(splitter, aIndex)) > 0)
						{
							run.Split(aIndex);
							isSplitAtBreak = true;
							aIndex--;
						}

						// On the very first cell, a leading splitter at index 0 is cut off as a
						// separate piece so that it does not become part of the first cell's text.
						if (i == 0 && aIndex == 0 && runText.Length > 1)
						{
							run.Split(aIndex + 1);
						}

						// After any split the loop re-reads the same position, which now sits in
						// the shortened left run, and handles each piece on a later pass.
						if (isSplitAtBreak)
						{
							continue;
						}

						run.Text = run.Text.Trim(splitter);
						// A new cell starts when the piece came from a split (aIndex 0), when the
						// previous piece ended with a splitter, or for the first piece. Otherwise
						// the run is appended to the current cell. Empty pieces after trimming
						// never open a cell, so "a,,b" yields two cells, not three.
						if (aIndex == 0 || (aIndex == -1 && isSplit) || i == 0)
						{
							if (run.Text != "")
							{
								dict.Add(i++, new List<C1TextElement>() { run });
								++j;
							}

						}
						else if (aIndex == -1)
						{
							dict[i - 1].Add(run);
						}
						// Remembers whether this piece ended with a splitter, so the next run or
						// element starts a new cell instead of joining this one.
						isSplit = runText.EndsWith(splitter.ToString());
						//Skip the text run.
						pos = run.ContentEnd;
						continue;
					}
				}

				var symbol = pos.GetSymbol(Windows.UI.Xaml.Documents.LogicalDirection.Forward);
				if (symbol is Tag)
				{
					//Skip the text point, because it must contain in another text range.
					if (!C1TextRange.TextTagFilter((Tag)symbol))
					{
						lineCount.Add(lineIndex++, j);
						max = Math.Max(max, j);
						j = 0;
						isSplit = true;
					}
				}
				else
				{
					var el = pos.Element;
					var topHyperlink = el.GetTopParent(x => x is C1Hyperlink);
					// A hyperlink is kept whole. The pointer jumps to its end so its inner runs
					// are never split into separate cells.
					if (topHyperlink != null)
					{
						el = topHyperlink;
						pos = el.ContentEnd;
					}

					if (isSplit || i == 0)
					{
						dict.Add(i++, new List<C1TextElement>() { el });
						++j;
						isSplit = false;
					}
					else
					{
						dict[i - 1].Add(el);
					}
				}
				pos = pos.GetPositionAtOffset(1);
			}
			// The last row has no closing tag inside the range, so its count is recorded here.
			lineCount.Add(lineIndex++, j);
			max = Math.Max(max, j);
			i = 0;

			// The one-cell temporary table only marks the insertion point while the range is
			// scanned. The real table is placed next to a sibling, so removing the temporary table
			// leaves the position valid.
			var pos1 = tempTable.Parent.ContentEnd;
			if (tempTable.PreviousSibling != null)
			{
				pos1 = tempTable.PreviousSibling.ContentEnd;
			}
			else if (tempTable.NextSibling != null)
			{
				pos1 = tempTable.NextSibling.ContentEnd;
			}

			var table = pos1.InsertTable(lineCount.Count, max);
			tempTable.Remove();

			var rowGroup = table.Children[0];
			for (var row = 0; row < lineCount.Count; row++)
			{
				var tableRow = rowGroup.Children[row];
				for (var col = 0; col < lineCount[row]; col++)
				{
					//Remove the run.
					var run = tableRow.Children[col].EnumerateSubtree().OfType<C1Run>().FirstOrDefault();
					if (run != null)
					{
						var parent = run.Parent;
						run.Remove();

						// dict is indexed by a running cell number, i, across all rows. The order
						// must match the scan order, and rows shorter than max leave their
						// trailing cells with the default empty paragraph.
						foreach (var item in dict[i])
						{
							if (item != null)
							{
								item.Remove();
							}
							parent.Children.Add(item);
						}
					}
					i++;
				}
			}

			return table;

		}

		/// <summary>
		/// Can insert columns or rows.
		/// </summary>
		/// <param name="range">The selection range.</param>
		/// <returns>True if the selection begins and ends in table cells.</returns>
		public static bool CanInsertColumnsOrRows(this C1TextRange range)
		{
			C1TableCell startCell, endCell;
			range.FindTable(out startCell, out endCell);
			return startCell != null && endCell != null;
		}

		/// <summary>
		/// Insert a column to the right side.
		/// </summary>
		/// <param name="range">The selection range.</param>
		/// <returns>A list of inserted columns</returns>
		public static System.Collections.Generic.IList<Documents.C1TableColumn> InsertColumnsRight(this C1TextRange range)
		{
			var list = new List<Documents.C1TableColumn>();

			int minRow, minCol, maxRow, maxCol;
			var cellGrid = range.GetCellSpan(out minRow, out minCol, out maxRow, out maxCol);

			for (var col = minCol; col < maxCol; )
			{
				var cell = cellGrid[minRow, col];
				var rowSpan = cell.RowSpan;
				// One column is inserted per selected cell across the top row. Wide cells advance
				// col by their span, so each counts once.
				var column = InsertColumn(cellGrid, maxCol);
				if (column != null)
				{
					list.Add(column);
				}
				// Increase merged cells.
				col += cell.ColumnSpan;
			}
			return list;
		}

		/// <summary>
		/// Insert a column to the left side.
		/// </summary>
		/// <param name="range">The selection range.</param>
		/// <returns>A list of inserted columns.</returns>
		public static System.Collections.Generic.IList<Documents.C1TableColumn> InsertColumnsLeft(this C1TextRange range)
		{
			var list = new List<Documents.C1TableColumn>();

			int minRow, minCol, maxRow, maxCol;
			var cellGrid = range.GetCellSpan(out minRow, out minCol, out maxRow, out maxCol);

			for (var col = minCol; col < maxCol; )
			{
				var cell = cellGrid[minRow, col];
				var rowSpan = cell.RowSpan;
				var column = InsertColumn(cellGrid, minCol);
				if (column != null)
				{
					list.Add(column);
				}
				// Increase merged cells.
				col += cell.ColumnSpan;
			}
			return list;
		}

		/// <summary>
		/// Insert a row above the selection.
		/// </summary>
		/// <param name="range">The selection range.</param>
		/// <returns>A list of inserted rows.</returns>
		public static System.Collections.Generic.IList<Documents.C1TableRow> InsertRowsAbove(this C1TextRange range)
		{
			var list = new List<Documents.C1TableRow>();

			int minRow, minCol, maxRow, maxCol;
			var cellGrid = range.GetCellSpan(out minRow, out minCol, out maxRow, out maxCol);

			for (var row = minRow; row < maxRow; )
			{
				// Handling merging cells.
				int currRowSpan = 1;
				for (int col = 0; col < cellGrid.ColumnCount; col++)
				{
					var cell = cellGrid[row, col];
					if (cell != null)
					{
						currRowSpan = Math.Max(currRowSpan, cell.RowSpan);
					}
				}

				// Every new row goes in at minRow. Rows are inserted above the selection, one per
				// row span step.
				var rowObj = InsertRow(cellGrid, minRow);
				if (rowObj != null)
				{
					list.Add(rowObj);
				}
				// Increase merged cells.
				row += currRowSpan;
			}
			return list;
		}

		/// <summary>
		/// Insert a row bellow the selection.
		/// </summary>
		/// <param name="range">The selection range.</param>
		/// <returns>A list of inserted rows.</returns>
		public static System.Collections.Generic.IList<Documents.C1TableRow> InsertRowsBelow(this C1TextRange range)
		{
			var list = new List<Documents.C1TableRow>();

			int minRow, minCol, maxRow, maxCol;
			var cellGrid = range.GetCellSpan(out minRow, out minCol, out maxRow, out maxCol);

			for (var row = minRow; row < maxRow; )
			{
				// Handling merging cells.
				int currRowSpan = 1;
				for (int col = 0; col < cellGrid.ColumnCount; col++)
				{
					var cell = cellGrid[row, col];
					if (cell != null)
					{
						currRowSpan = Math.Max(currRowSpan, cell.RowSpan);

					}
				}

				// When the last selected row is covered by a cell spanning up from above, the
				// insertion row moves up to where that spanning cell starts. This only happens if
				// that row has cells.
				var lastCell = cellGrid[maxRow - 1, minCol];
				if (lastCell.RowSpan > 1)
				{
					var index = maxRow - (lastCell.RowSpan - 1);
					if (cellGrid.Table.RowGroups[0].Rows[index].Children.Count > 0)
					{
						maxRow = index;
					}
				}

				var rowObj = InsertRow(cellGrid, maxRow);
				if (rowObj != null)
				{
					list.Add(rowObj);
				}
				// Increase merged cells.
				row += currRowSpan;
			}
			return list;
		}

		internal static Documents.C1TableColumn InsertColumn(C1TableHelper cellGrid, int col)
		{
			Documents.C1TableColumn column = null;

			// Column.
			if (cellGrid.Table.Columns.Count > col)
			{
				column = new Documents.C1TableColumn() { Width = cellGrid.Table.Columns[col].Width };
				cellGrid.Table.Columns.Insert(col, column);
			}
			// This check runs after the insertion above. Because the insert only happens when
			// count > col, the count never equals col afterwards, so both branches cannot fire
			// together.
			if (cellGrid.Table.Columns.Count == col && col > 0)
			{
				column = new Documents.C1TableColumn() { Width = cellGrid.Table.Columns[col - 1].Width };
				cellGrid.Table.Columns.Insert(col, column);
			}

			// Auto fix width sum > 100%
			double totalWidth = 0;
			foreach (var cl in cellGrid.Table.Columns)
			{
				if (cl.Width.IsPercent)
				{
					totalWidth += cl.Width.Value;
				}
			}
			// Column widths in percent are rescaled so they again total 100. For example, widths
			// 50, 50 and a copied 50 total 150 and become 33.3 each. Widths in other units are not
			// counted or changed.
			if (totalWidth > 100)
			{
				foreach (var cl in cellGrid.Table.Columns)
				{
					if (cl.Width.IsPercent)
					{
						cl.Width = new Documents.C1Length((cl.Width.Value / totalWidth * 100), Documents.C1LengthUnitType.Percent);
					}
				}
			}

			// Cell.
			for (var row = 0; row < cellGrid.RowCount; row++)
			{
				var left = cellGrid[row, col - 1];
				var right = cellGrid[row, col];
				var count = 1;
				// count is how many following rows share the same left and right neighbours. A new
				// cell created for them gets this row span, so one cell covers the whole merged
				// stretch.
				while (row + count < cellGrid.RowCount && cellGrid[(row + count), col] == right && cellGrid[(row + count), col - 1] == left)
				{
					count++;
				}
				// Only the first row of such a stretch is acted on. Rows where both neighbours
				// repeat the row above were covered by the span created there.
				if (right != cellGrid[row - 1, col] || left != cellGrid[row - 1, col - 1])
				{
					// When the same cell sits on both sides of the new column, it spans the
					// insertion point. Widening it by one covers the new column without adding a
					// cell.
					if (left != null && right == left)
					{
						left.ColumnSpan++;
					}
					else if (!(right == null && left == null))
					{
						//insert right cell
						var reference =
							left == cellGrid[row - 1, col - 1] ? (right ?? left) : (left ?? right);
						var cell = CreateCell(reference, count, 1);
						reference.Parent.Children.Insert(
							reference == right ? right.Index : left.Index + 1, cell);
					}
				}
			}

			return column;
		}

		internal static Documents.C1TableRow InsertRow(C1TableHelper cellGrid, int row)
		{
			// Loose cells are wrapped in rows first. GetRows only yields C1TableRow elements, so
			// unwrapped cells would shift the row indices.
			NormalizeTable(cellGrid.Table);
			// Insert a table row before the specified row
			if (cellGrid.Table.RowGroups[0].Rows.Count > row)
			{
				var temp = cellGrid.Table.RowGroups[0].Rows[row];
			}
			var tableRow = new Documents.C1TableRow();

			var rows = GetRows(cellGrid.Table).GetEnumerator();
			// The row enumerator is advanced to the target index. Missing rows are appended as
			// empty rows to the last row group, so inserting past the end still has a row to
			// insert before.
			for (var rowIndex = 0; rowIndex < row; ++rowIndex)
			{
				if (!rows.MoveNext())
				{
					int rowsCount = cellGrid.Table.Children.Count;
					cellGrid.Table.Children[rowsCount - 1].Children.Add(new Documents.C1TableRow());
				}
			}

			if (rows.MoveNext())
			{
				rows.Current.Parent.Children.Insert(rows.Current.Index, tableRow);
			}
			else
			{
				int rowsCount = cellGrid.Table.Children.Count;
				cellGrid.Table.Children[rowsCount - 1].Children.Add(tableRow);
			}
			// Insert a cell for each column.
			for (var col = 0; col < cellGrid.ColumnCount; col++)
			{
				var up = cellGrid[(row - 1), col];
				var down = cellGrid[row, col];
				var count = 1;
				// count extends across the following columns that belong to the same cell above or
				// below. The new cell then gets that column span, and col skips past the columns
				// it covers.
				while (col + count < cellGrid.ColumnCount && (down != null && cellGrid[row, col + count] != null && cellGrid[row, col + count] == down || up != null && cellGrid[(row - 1), (col + count)] != null && cellGrid[(row - 1), col + count] == up))
				{
					count++;
				}
				// Only the first column of a run is acted on. Where both neighbours repeat the
				// column to the left, the cell was already handled or stretched.
				if (down != cellGrid[row, col - 1] || up != cellGrid[row - 1, col - 1])
				{
					// A cell above that continues below spans the new row, so its row span grows
					// instead of a cell being added.
					if (up != null && down == up)
					{
						up.RowSpan++;
					}
					else if (!(down == null && up == null))
					{
						var reference =
							down == cellGrid[row, col - 1] ? (up ?? down) : (down ?? up);
						tableRow.Children.Add(CreateCell(reference, 1, count));
						col = col + count - 1;
					}
				}
			}

			return tableRow;
		}

		/// <summary>
		/// Can delete cells.
		/// </summary>
		/// <param name="range">The selection range.</param>
		/// <returns>True if we can delete cells.</returns>
		public static bool CanDeleteCells(this C1TextRange range)
		{
			C1TableCell startCell, endCell;
			return range.FindTable(out startCell, out endCell) != null;
		}

		/// <summary>
		/// Remove the cells in the selection.
		/// </summary>
		/// <param name="range">The selection range.</param>
		public static void DeleteCells(this C1TextRange range)
		{
			int minRow, minCol, maxRow, maxCol;
			var cellGrid = range.GetCellSpan(out minRow, out minCol, out maxRow, out maxCol);
			if (cellGrid == null)
			{
				return;
			}

			for (var row = minRow; row < maxRow; row++)
			{
				for (var col = minCol; col < maxCol; col++)
				{
					var cell = cellGrid[row, col];

					if (cell != null && cell.Parent != null)
					{
						// Removing the last cell of a row would leave an empty row, so the whole
						// row is deleted instead.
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
		/// Remove rows in the selection.
		/// </summary>
		/// <param name="range">The selection range.</param>
		public static void DeleteRows(this C1TextRange range)
		{
			int minRow, minCol, maxRow, maxCol;
			var cellGrid = range.GetCellSpan(out minRow, out minCol, out maxRow, out maxCol);
			if (cellGrid == null)
			{
				return;
			}

			// A single-row table cannot lose a row and keep a valid table, so the whole table is
			// deleted.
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
					// Each cell is handled once, at its top-left grid slot, and only if its rows
					// overlap the deleted band [minRow, maxRow).
					if (cell != null && cell != cellGrid[(row - 1), col] && cell != cellGrid[row, (col - 1)] && row < maxRow && minRow < row + cell.RowSpan)
					{
						// A cell that starts inside the band but reaches below it would vanish
						// with its row. It is moved into the first surviving row, at the index its
						// column implies, before the rows are removed.
						if (row >= minRow && row + cell.RowSpan > maxRow && maxRow < rows.Count)
						{
							var reference = rows[maxRow];
							int startIndex = GetRowIndex(cellGrid, reference, maxRow, col);
							cell.Remove();
							reference.Children.Insert(startIndex, cell);
						}

						// The span shrinks by the overlap with the band. For example, a cell at
						// row 1 with RowSpan 4 and a band of rows 2 to 3 (maxRow 4) overlaps rows
						// 2 and 3, so it loses 2 and ends with RowSpan 2.
						cell.RowSpan -= Math.Min(maxRow, row + cell.RowSpan) - Math.Max(row, minRow);
					}
				}
			}
			// Rows are removed only after every span has been adjusted, because the grid indices
			// above refer to the table before removal.
			for (var row = minRow; row < maxRow && row < rows.Count; row++)
			{
				rows[row].Remove();
			}
		}

		public static void DeleteColumns(this C1TextRange range)
		{
			int minRow, minCol, maxRow, maxCol;
			var cellGrid = range.GetCellSpan(out minRow, out minCol, out maxRow, out maxCol);
			if (cellGrid == null)
			{
				return;
			}

			// Deleting the only column would leave an empty table, so the table itself is deleted.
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
					if (cell != null && cell != cellGrid[(row - 1), col] && cell != cellGrid[row, (col - 1)])
					{
						// A cell that lies wholly inside the column band is removed. A cell that
						// straddles the band edge only narrows by its overlap. For example, col 1
						// with ColumnSpan 3 and band 2 to 3 (maxCol 3) loses 1 and ends with
						// ColumnSpan 2.
						if (col >= minCol && col + cell.ColumnSpan <= maxCol)
						{
							cell.Remove();
						}
						else if (col < maxCol && minCol < (col + cell.ColumnSpan))
						{
							cell.ColumnSpan -= Math.Min(maxCol, (col + cell.ColumnSpan)) - Math.Max(col, minCol);
						}
					}
				}
			}
			// Column definitions are removed from the highest index down so the lower indices stay
			// valid. The bound is clamped to the column count, in case the grid reports more
			// columns than are defined.
			for (var col = Math.Min(maxCol, cellGrid.Table.Columns.Count) - 1; col >= minCol; col--)
			{
				cellGrid.Table.Columns.RemoveAt(col);
			}
		}

		public static void DeleteTable(this C1TextRange range)
		{
			C1TableCell startCell, endCell;
			var table = range.FindTable(out startCell, out endCell);
			if (table != null)
			{
				var pos = table.ContentRange;
				// The range widens by one symbol each side, so the table's own tags are removed
				// with its content.
				pos = new C1TextRange(pos.Start.GetPositionAtOffset(-1) ?? pos.Start,
					pos.End.GetPositionAtOffset(1) ?? pos.End);
				Delete(pos);
			}
		}

		//Remove undo caret pos when selection show range.
		private static C1TextRange GetInsideCarets(C1TextRange range)
		{
			C1TextPointer startPos;
			if (!range.Start.IsCaretPosition)
			{
				// Start and end are pulled inward to the nearest caret positions, so the range
				// does not begin or end on a structural tag.
				startPos = range.Start.GetClosestPointer(Windows.UI.Xaml.Documents.LogicalDirection.Forward, p => p.IsCaretPosition);
			}
			else
			{
				startPos = range.Start;
			}

			var endPos = range.End.IsCaretPosition ? range.End : range.End.GetClosestPointer(Windows.UI.Xaml.Documents.LogicalDirection.Backward, p => p.IsCaretPosition);

			return new C1TextRange(startPos, endPos);
		}

		/// <summary>
		/// Get the cell range of selection
		/// </summary>
		/// <param name="range">The selection range.</param>
		/// <returns>The range of the cell where the selection begins and ends</returns>
		public static C1TextRange CellRange(this C1TextRange range)
		{
			C1TableCell startCell, endCell;
			if (range.FindTable(out startCell, out endCell) != null && startCell == endCell)
			{
				return GetInsideCarets(startCell.ContentRange);
			}
			return range;
		}

		/// <summary>
		/// Get the column range of selection
		/// </summary>
		/// <param name="range">The selection range.</param>
		/// <returns>The range of the columns where the selection begins and ends</returns>
		public static C1TextRange ColumnRange(this C1TextRange range)
		{
			int minRow, minCol, maxRow, maxCol;
			var cellGrid = range.GetCellSpan(out minRow, out minCol, out maxRow, out maxCol);
			if (cellGrid != null && cellGrid.RowCount > 0)
			{
				C1TableCell first = null;
				C1TableCell last = null;
				// The first cell found in column minCol on or above minRow. Rows covered by a span
				// from above hold null here.
				for (int col = 0; col <= minRow; col++)
				{
					first = cellGrid[col, minCol];
					if (first != null)
					{
						break;
					}
				}
				for (int col = cellGrid.RowCount - 1; col >= minRow; col--)
				{
					last = cellGrid[col, maxCol - 1];
					if (last != null)
					{
						break;
					}
				}
				if (first != null && last != null)
				{
					range = GetInsideCarets(new C1TextRange(first.ContentStart, last.ContentEnd));
					range.SelectedColumnStartIndex = minCol;
					range.SelectedColumnEndIndex = maxCol;
					return range;
				}
			}
			return range;
		}

		/// <summary>
		/// Get the row range of selection
		/// </summary>
		/// <param name="range">The selection range.</param>
		/// <returns>The range of the rows where the selection begins and ends</returns>
		public static C1TextRange RowRange(this C1TextRange range)
		{
			int minRow, minCol, maxRow, maxCol;
			var cellGrid = range.GetCellSpan(out minRow, out minCol, out maxRow, out maxCol);
			if (cellGrid != null && cellGrid.RowCount > 0)
			{
				var first = cellGrid[minRow, 0];
				// The row may not contain enough columns when the previous cells merge.
				var last = cellGrid[maxRow - 1, cellGrid.ColumnCount - 1];
				if (last == null)
				{
					// A short row, narrowed by merged cells above, is read by the count of cells
					// in the first row instead.
					last = cellGrid[(maxRow - 1), first.Parent.Children.Count - 1];
				}
				if (first != null && last != null)
				{
					range = GetInsideCarets(new C1TextRange(first.ContentStart, last.ContentEnd));
					range.IsRowsSelected = true;
					return range;
				}
			}
			return range;
		}

		/// <summary>
		/// Get the whole table range of selection
		/// </summary>
		/// <param name="range">The selection range.</param>
		/// <returns>The whole table range. Returns original range if it is not a table selected</returns>
		public static C1TextRange TableRange(this C1TextRange range)
		{
			int minRow, minCol, maxRow, maxCol;
			var cellGrid = range.GetCellSpan(out minRow, out minCol, out maxRow, out maxCol);
			if (cellGrid != null && cellGrid.RowCount > 0)
			{
				var first = cellGrid[0, 0];
				C1TableCell last = null;
				// The last row may be short, so the scan runs from its right end to the last cell
				// present.
				for (int col = cellGrid.ColumnCount - 1; col >= 0; col--)
				{
					last = cellGrid[cellGrid.RowCount - 1, col];
					if (last != null)
					{
						break;
					}
				}
				if (first != null && last != null)
				{
					range = new C1TextRange(first.ContentStart, last.ContentEnd);
					range.IsTableSelected = true;
					return range;
				}
			}
			return range;
		}

		/// <summary>
		/// Can merge cells.
		/// </summary>
		/// <param name="range">The selection range.</param>
		/// <returns>True if we can merge cells.</returns>
		public static bool CanMergeCells(this C1TextRange range)
		{
			int minRow, minCol, maxRow, maxCol;
			var cellGrid = range.GetCellSpan(out minRow, out minCol, out maxRow, out maxCol);

			// Must have multiple cells, and the first and last selected cells must differ.
			if (cellGrid == null || (maxCol - minCol < 2 && maxRow - minRow < 2) || cellGrid[minRow, minCol] == cellGrid[maxRow - 1, maxCol - 1])
			{
				return false;
			}

			for (var row = minRow; row < maxRow; row++)
			{
				for (var col = minCol; col < maxCol; col++)
				{
					var cell = cellGrid[row, col];
					var up = cellGrid[(row - 1), col];
					var left = cellGrid[row, (col - 1)];

					if (cell != null)
					{
						// Merging is refused when a selected cell starts above or to the left of
						// the selection, or when a cell's span reaches past the bottom or right
						// edge. The merged block must be an exact rectangle of whole cells.
						if ((row == minRow && cell == up) || (col == minCol && cell == left) ||
							(cell != up && row + cell.RowSpan > maxRow) ||
							(cell != left && col + cell.ColumnSpan > maxCol))
						{
							return false;
						}
					}
				}
			}
			return true;
		}

		/// <summary>
		/// Merge selected cells.
		/// </summary>
		/// <param name="range">The selection range.</param>
		/// <returns>The merged cell.</returns>
		public static Documents.C1TableCell MergeCells(this C1TextRange range)
		{
			int minRow, minCol, maxRow, maxCol;
			var cellGrid = range.GetCellSpan(out minRow, out minCol, out maxRow, out maxCol);

			// Although it is already filter by CanMerge, but I want to be more steady.
			if (cellGrid == null || (maxCol - minCol < 2 && maxRow - minRow < 2))
			{
				return null;
			}

			NormalizeTable(cellGrid.Table);

			var result = cellGrid[minRow, minCol];
			result.RowSpan = (maxRow - minRow);
			result.ColumnSpan = (maxCol - minCol);
			var right = result.BorderThickness.Right;
			var bottom = result.BorderThickness.Bottom;
			for (var row = minRow; row < maxRow; row++)
			{
				for (var col = minCol; col < maxCol; col++)
				{
					var cell = cellGrid[row, col];
					// The grid was built before any removal. cell.Parent being null means a cell
					// spanning several slots was already removed at its first slot.
					if (cell != result && cell.Parent != null)
					{
						// The merged cell takes its right border from the top-right cell and its
						// bottom border from the bottom-left cell, so its outline keeps the outer
						// edges of the block.
						if (row == minRow && col == maxCol - 1)
						{
							right = cell.BorderThickness.Right;
						}
						if (row == maxRow - 1 && col == minCol)
						{
							bottom = cell.BorderThickness.Bottom;
						}
						//Remove.
						cell.Remove();

						//Add cells to result.
						if (cell.Children.Count > 1 || (cell.Children.Count == 1 && !cell.Children.First().ContentRange.IsContentEmpty))
						{
							foreach (var temp in cell.Children)
							{
								result.Children.Add(temp.Clone());
							}
						}
					}
				}
			}
			//Recalculate BorderThickness.
			var th = result.BorderThickness;
			th.Bottom = bottom;
			th.Right = right;
			result.BorderThickness = th;
			return result;
		}

		/// <summary>
		/// Check whether the cell can be unmerged.
		/// </summary>
		/// <param name="range">The selection range.</param>
		/// <returns>True if we can unmerge the cell.</returns>
		public static bool CanUnmergeCell(this C1TextRange range)
		{
			C1TableCell startCell, endCell;
			range.FindTable(out startCell, out endCell);
			return startCell != null && startCell == endCell && (startCell.RowSpan > 1 || startCell.ColumnSpan > 1);
		}

		/// <summary>
		/// Unmerge selected cells.
		/// </summary>
		/// <param name="range">The selection range.</param>
		public static void UnmergeCell(this C1TextRange range)
		{
			C1TableCell startCell, endCell;
			var table = range.FindTable(out startCell, out endCell);
			if (startCell == null || startCell != endCell || (startCell.RowSpan == 1 && startCell.ColumnSpan == 1))
			{
				return;
			}

			NormalizeTable(table);
			var grid = new C1TableHelper(table, false);
			var row = 0;
			var col = 0;
			for (var r = 0; r < grid.RowCount; r++)
			{
				for (var c = 0; c < grid.ColumnCount; c++)
				{
					// Finds the grid slot of the merged cell, its top-left corner. Setting r and c
					// to their bounds ends both loops.
					if (grid[r, c] == startCell)
					{
						row = r;
						col = c;
						r = grid.RowCount;
						c = grid.ColumnCount;
					}
				}
			}

			//Add new cell to the original row.
			for (var c = 1; c < startCell.ColumnSpan; c++)
			{
				startCell.Parent.Children.Insert((startCell.Index + 1), CreateCell(startCell, 1, 1));
			}

			//Add new cell to new rows between the orignal row.
			var rows = GetRows(table).GetEnumerator();
			// Moves past the row that holds the merged cell, so the next MoveNext yields the first
			// row it spanned below.
			for (var count = 0; count < row + 1; count++)
			{
				rows.MoveNext();
			}
			for (var r = row + 1; r < row + startCell.RowSpan; r++)
			{
				Documents.C1TableRow rowObj;

				if (rows.MoveNext())
				{
					rowObj = rows.Current;
				}
				else
				{
					rowObj = new Documents.C1TableRow();
					int rowsCount = grid.Table.Children.Count;
					table.Children[rowsCount - 1].Children.Add(rowObj);
				}

				// Both the index and the grid come from before any insertion. Inserting repeatedly
				// at the same index places ColumnSpan new cells where the merged cell covered that
				// row.
				var index = GetRowIndex(grid, rowObj, r, col);
				for (var c = 0; c < startCell.ColumnSpan; c++)
				{
					rowObj.Children.Insert(index, CreateCell(startCell, 1, 1));
				}
			}

			// Spans are reset last, because the loops above read RowSpan and ColumnSpan as the
			// original extent.
			startCell.ColumnSpan = 1;
			startCell.RowSpan = 1;
		}

		/// <summary>
		/// Returns the index in tableRow just after the last cell that starts in this row to the
		/// left of col. Cells that belong to other rows through row spans, and repeat slots of wide
		/// cells, are skipped. It returns 0 when there is none.
		/// </summary>
		private static int GetRowIndex(C1TableHelper cellGrid, Documents.C1TableRow tableRow, int row, int col)
		{
			// Gets the index of the right most cell in a row before the specified column
			var index = 0;

			for (var c = 0; c < col; c++)
			{
				var cell = cellGrid[row, c];
				if (cell != null && cell.Parent == tableRow && cell != cellGrid[row, c - 1])
				{
					index = cell.Index + 1;
				}
			}
			return index;
		}

		/// <summary>
		/// Walks the table's content by pointer, yielding rows directly under the table or inside a
		/// row group that is a direct child. Other children are stepped over one offset at a time.
		/// </summary>
		private static IEnumerable<Documents.C1TableRow> GetRows(Documents.C1Table table)
		{
			C1TextPointer pos = table.ContentStart;
			while (pos != table.ContentEnd)
			{
				// Past the last child of an element, the pointer moves out one symbol to continue
				// with its parent.
				if (pos.Offset >= pos.Element.Children.Count)
				{
					pos = pos.GetPositionAtOffset(1);
					continue;
				}

				var element = pos.Element.Children[pos.Offset];

				var tableRow = element as Documents.C1TableRow;
				if (tableRow != null)
				{
					yield return tableRow;
					pos = tableRow.ContentEnd.GetPositionAtOffset(1);
					continue;
				}

				if (element is Documents.C1TableRowGroup && element.Parent == table)
				{
					pos = element.ContentStart;
				}
				else
				{
					pos = new C1TextPointer(pos.Element, pos.Offset + 1);
				}
			}
		}

		/// <summary>
		/// Consecutive cells that sit outside any row are grouped into one new C1TableRow, so later
		/// code can treat every cell as a row child.
		/// </summary>
		internal static void NormalizeTable(Documents.C1Table table)
		{
			var pos = table.ContentStart;
			// Wrap table cells with rows.
			while (pos != table.ContentEnd)
			{
				if (pos.Offset >= pos.Element.Children.Count)
				{
					pos = pos.GetPositionAtOffset(1);
					continue;
				}

				var element = pos.Element.Children[pos.Offset];
				if (element is Documents.C1TableCell)
				{
					int cellCount = 1;
					var sibling = element;
					while (sibling.NextSibling is Documents.C1TableCell)
					{
						cellCount++;
						sibling = sibling.NextSibling;
					}

					var row = new Documents.C1TableRow();
					element.Parent.Group(row, element.Index, cellCount);
					pos = row.ContentEnd.GetPositionAtOffset(1);
				}
				else if (element is Documents.C1TableRowGroup && element.Parent == table)
				{
					pos = element.ContentStart;
				}
				else
				{
					pos = new C1TextPointer(pos.Element, pos.Offset + 1);
				}
			}
		}

		internal static C1TableHelper GetCellSpan(this C1TextRange range, out int startRow, out int startCol, out int endRow, out int endCol)
		{
			return GetCellSpan(range, out startRow, out startCol, out endRow, out endCol, false);
		}

		internal static C1TableHelper GetCellSpan(this C1TextRange range, out int startRow, out int startCol, out int endRow, out int endCol, bool collapseBorders)
		{
			C1.Xaml.RichTextBox.Documents.C1TableCell startCell, endCell;
			var table = range.FindTable(out startCell, out endCell);
			if (table == null || startCell == null || endCell == null)
			{
				startRow = startCol = endRow = endCol = 0;
				return null;
			}

			// Normalize table done by FindTable.
			var cellGrid = new C1TableHelper(table, collapseBorders);

			// The extent starts inverted, so the first match sets it. Only the two boundary cells
			// count, each at its top-left slot. The result is a half-open rectangle: for example,
			// a start cell at (1,0) and a 2x2 end cell at (2,2) give rows 1 to 4 and columns 0 to
			// 4.
			startRow = int.MaxValue;
			startCol = int.MaxValue;
			endRow = 0;
			endCol = 0;

			for (var row = 0; row < cellGrid.RowCount; row++)
			{
				for (var col = 0; col < cellGrid.ColumnCount; col++)
				{
					var cell = cellGrid[row, col];
					if (cell == startCell || cell == endCell)
					{
						if (cell != cellGrid[(row - 1), col] && cell != cellGrid[row, (col - 1)])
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

		internal static C1Table FindTable(this C1TextRange range, out C1.Xaml.RichTextBox.Documents.C1TableCell startCell, out C1.Xaml.RichTextBox.Documents.C1TableCell endCell)
		{
			var start = range.Start.Element.GetParents();
			start.Add(range.Start.Element);
			var end = range.End.Element.GetParents();
			end.Add(range.End.Element);

			Documents.C1Table table = null;
			// Both ancestor chains start at the root. The deepest table the two share before they
			// diverge becomes the common table, so a range in a nested table picks the innermost
			// table holding both ends.
			for (var i = 0; i < start.Count && i < end.Count; ++i)
			{
				if (start[i] != end[i])
				{
					break;
				}
				table = start[i] as Documents.C1Table ?? table;
			}

			startCell = endCell = null;
			if (table != null)
			{
				// The boundary cells are the first cells below the common table on each chain.
				// These are cells of that table, not of a nested one.
				startCell =
					(from element in start.SkipWhile(e => e != table)
					 let cell = element as C1.Xaml.RichTextBox.Documents.C1TableCell
					 where cell != null
					 select cell).FirstOrDefault();

				endCell =
					(from element in end.SkipWhile(e => e != table)
					 let cell = element as C1.Xaml.RichTextBox.Documents.C1TableCell
					 where cell != null
					 select cell).FirstOrDefault();
			}
			return table;
		}

		private static Documents.C1TableCell CreateCell(Documents.C1TableCell reference, int rowSpan, int colSpan)
		{
			// The new cell copies the reference's type and style, but not its content, and gets
			// one empty paragraph.
			var result = (Documents.C1TableCell)reference.CreateNewElement();
			result.Style = new C1TextElementStyle(reference.Style);
			result.Children.Add(DefaultCellContent);
			result.RowSpan = rowSpan;
			result.ColumnSpan = colSpan;
			return result;
		}

		/// <summary>
		/// Gets the borders which are visible for the current range and not on the outside of the table.
		/// </summary>
		/// <param name="range">The selection range.</param>
		/// <returns>Visible borders.</returns>
		public static C1BorderFlags GetVisibleBorders(this C1TextRange range)
		{
			var flags = C1BorderFlags.All;
			int minRow;
			int minCol;
			int maxRow;
			int maxCol;

			C1TableHelper cellGrid = GetCellSpan(range, out minRow, out minCol, out maxRow, out maxCol, true);
			if (cellGrid != null)
			{
				for (int row = minRow; row <= maxRow; row++)
				{
					for (int col = minCol; col <= maxCol; col++)
					{
						// The scan covers one row and one column past the extent, so the outer
						// right and bottom edges are tested too. A vertical edge exists only for
						// rows inside the band, and a horizontal edge only for columns inside it.
						// Any invisible edge clears the matching flag, so a flag stays set only if
						// every such edge is visible.
						if (row < maxRow && !cellGrid.GetBorder(row, col - 1, row, col).IsVisible())
						{
							if (col == minCol)
							{
								flags &= ~C1BorderFlags.Left;
							}
							else if (col == maxCol)
							{
								flags &= ~C1BorderFlags.Right;
							}
							else
							{
								flags &= ~C1BorderFlags.Vertical;
							}
						}
						if (col < maxCol && !cellGrid.GetBorder(row - 1, col, row, col).IsVisible())
						{
							if (row == minRow)
							{
								flags &= ~C1BorderFlags.Top;
							}
							else if (row == maxRow)
							{
								flags &= ~C1BorderFlags.Bottom;
							}
							else
							{
								flags &= ~C1BorderFlags.Horizontal;
							}
						}
					}
				}
			}
			else
			{
				// Outside a table, the selected blocks act as a stack. The first block's top, the
				// last block's bottom and each block's sides map to the outer flags, and the edges
				// between neighbours map to Horizontal.
				var prev = default(C1.Xaml.RichTextBox.Documents.C1Block);
				foreach (var block in range.Blocks)
				{
					var visible = block.BorderBrush.IsVisible();
					if (prev == null)
					{
						if (block.BorderThickness.Top == 0 || !visible)
						{
							flags &= ~C1BorderFlags.Top;
						}
					}
					else
					{
						if (prev.BorderThickness.Bottom == 0 || !prev.BorderBrush.IsVisible())
						{
							flags &= ~C1BorderFlags.Horizontal;
						}
					}
					if (block.BorderThickness.Left == 0 || !visible)
					{
						flags &= ~C1BorderFlags.Left;
					}
					if (block.BorderThickness.Right == 0 || !visible)
					{
						flags &= ~C1BorderFlags.Right;
					}
					prev = block;
				}
				if (prev != null)
				{
					if (prev.BorderThickness.Bottom == 0 || !prev.BorderBrush.IsVisible())
					{
						flags &= ~C1BorderFlags.Bottom;
					}
				}
			}
			return flags;
		}

		/// <summary>
		/// Sets the borders of the cells and blocks based on the range.
		/// </summary>
		/// <param name="range">The selection range.</param>
		/// <param name="flags">Border type.</param>
		/// <param name="brush">Border brush.</param>
		/// <param name="thickness">The thickness of the border.</param>
		public static void SetBorders(this C1TextRange range, C1BorderFlags flags, Windows.UI.Xaml.Media.Brush brush, double thickness)
		{
			var minRow = 0;
			var minCol = 0;
			var maxRow = 0;
			var maxCol = 0;

			var grid = GetCellSpan(range, out minRow, out minCol, out maxRow, out maxCol, true);
			if (grid != null)
			{

				var collapse = grid.Table.BorderCollapse;
				// The loop also visits the cells just outside the extent. With collapsed borders,
				// their shared edge is cleared so that only the selected cell draws it.
				for (var row = minRow - 1; row <= maxRow; row++)
				{
					for (var col = minCol - 1; col <= maxCol; col++)
					{
						var cell = grid[row, col];
						if (cell != null)
						{
							if (row >= minRow && row < maxRow)
							{
								if ((flags & C1BorderFlags.Left) != 0)
								{
									if (col == minCol)
									{
										cell.BorderBrush = brush;
										var th = cell.BorderThickness;
										th.Left = thickness;
										cell.BorderThickness = th;
									}
									if (collapse && col == minCol - 1)
									{
										var th = cell.BorderThickness;
										th.Right = 0;
										cell.BorderThickness = th;
									}
								}
								if ((flags & C1BorderFlags.Right) != 0)
								{
									if (col == maxCol - 1)
									{
										cell.BorderBrush = brush;
										var th = cell.BorderThickness;
										th.Right = thickness;
										cell.BorderThickness = th;
									}
									if (collapse && col == maxCol)
									{
										var th = cell.BorderThickness;
										th.Left = 0;
										cell.BorderThickness = th;
									}
								}
								if ((flags & C1BorderFlags.Vertical) != 0)
								{
									// An inner vertical edge is drawn as the left side of the cell
									// after it and the right side of the cell before it, so both
									// neighbours carry the same thickness.
									if (col > minCol && col < maxCol)
									{
										cell.BorderBrush = brush;
										var th = cell.BorderThickness;
										th.Left = thickness;
										cell.BorderThickness = th;
									}
									if (col >= minCol && col < (maxCol - 1))
									{
										cell.BorderBrush = brush;
										var th = cell.BorderThickness;
										th.Right = thickness;
										cell.BorderThickness = th;
									}
								}
							}
							if (col >= minCol && col < maxCol)
							{
								if ((flags & C1BorderFlags.Top) != 0)
								{
									if (row == minRow)
									{
										cell.BorderBrush = brush;
										var th = cell.BorderThickness;
										th.Top = thickness;
										cell.BorderThickness = th;
									}
									if (collapse && row == minRow - 1)
									{
										var th = cell.BorderThickness;
										th.Bottom = 0;
										cell.BorderThickness = th;
									}
								}

								if ((flags & C1BorderFlags.Bottom) != 0)
								{
									if (row == maxRow - 1)
									{
										cell.BorderBrush = brush;
										var th = cell.BorderThickness;
										th.Bottom = thickness;
										cell.BorderThickness = th;
									}
									if (collapse && row == maxRow)
									{
										var th = cell.BorderThickness;
										th.Top = 0;
										cell.BorderThickness = th;
									}
								}
								if ((flags & C1BorderFlags.Horizontal) != 0)
								{
									if (row > minRow && row < maxRow)
									{
										cell.BorderBrush = brush;
										var th = cell.BorderThickness;
										th.Top = thickness;
										cell.BorderThickness = th;
									}
									if (row >= minRow && row < (maxRow - 1))
									{
										cell.BorderBrush = brush;
										var th = cell.BorderThickness;
										th.Bottom = thickness;
										cell.BorderThickness = th;
									}
								}
							}
						}
					}
				}
			}
			else
			{
				Documents.C1Block prev = null;
				foreach (var block in range.Blocks)
				{
					var visible = block.BorderBrush.IsVisible();

					if (prev == null)
					{
						if ((flags & C1BorderFlags.Top) != 0)
						{
							block.BorderBrush = brush;
							var brushth = block.BorderThickness;
							brushth.Top = thickness;
							block.BorderThickness = brushth;
						}
					}
					else
					{
						// Between stacked blocks, the shared line is drawn once, as the bottom of
						// the upper block. The lower block's top is cleared.
						if ((flags & C1BorderFlags.Horizontal) != 0)
						{
							block.BorderBrush = brush;
							var brushth = block.BorderThickness;
							brushth.Top = 0;
							block.BorderThickness = brushth;

							prev.BorderBrush = brush;
							brushth = prev.BorderThickness;
							brushth.Bottom = thickness;
							prev.BorderThickness = brushth;
						}
						// The upper block's bottom margin is moved into padding, so the spacing
						// stays inside the border and adjacent borders meet.
						if (prev.Margin.Bottom > 0)
						{
							var th = prev.Margin;
							var pad = prev.Padding;
							pad.Bottom += th.Bottom;
							th.Bottom = 0;
							prev.Margin = th;
							prev.Padding = pad;
						}
					}
					if ((flags & C1BorderFlags.Left) != 0)
					{
						block.BorderBrush = brush;
						var brushth = block.BorderThickness;
						brushth.Left = thickness;
						block.BorderThickness = brushth;
					}
					if ((flags & C1BorderFlags.Right) != 0)
					{
						block.BorderBrush = brush;
						var brushth = block.BorderThickness;
						brushth.Right = thickness;
						block.BorderThickness = brushth;
					}
					prev = block;
				}
				if (prev != null)
				{
					if ((flags & C1BorderFlags.Bottom) != 0)
					{
						prev.BorderBrush = brush;
						var brushth = prev.BorderThickness;
						brushth.Bottom = thickness;
						prev.BorderThickness = brushth;
					}
				}
			}
		}
	}

}
