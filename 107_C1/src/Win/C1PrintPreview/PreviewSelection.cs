/*
 * Keeps a text selection over the pages of a FenleVelPane as one SelectionSpan per page, stored in
 * _spans from the anchor page onward in the selection direction. Mouse input drives it through
 * BeginSelection, then ExtendSelection, then EndSelection; ExtendSelection throws unless a
 * selection is in progress. SelectWordAt, SelectAll and FindText clear the selection and build
 * spans directly. GetRectangles returns highlight bounds per page and GetSelectedLines returns
 * text. Both share the span conventions, and text grouping goes through FindGroup, AppendRow and a
 * per-character FragmentPosition map.
 */
using System;
using System.Collections.Specialized;
using System.Drawing;
using System.Text;

using C1.Util;

namespace C1.Win.C1PrintPreview
{
	/// <summary>
	/// Implements text selection and text search in the preview pane.
	/// </summary>
	internal class PreviewSelection
	{
		/// <summary>
		/// Internal class representing the part of the selection on one page.
		/// </summary>
		private class SelectionSpan
		{
			/// <summary>
			/// In a forward span StartFragment is the first fragment and StartChar the first
			/// selected character, and EndChar is the exclusive end in the last fragment, or the
			/// selected length when FragmentCount is 1. A backward span counts down from
			/// StartFragment, where StartChar is the exclusive end, and EndChar is the number of
			/// characters taken from the end of the first fragment, or the length back from
			/// StartChar when there is one fragment.
			/// </summary>
			public int StartFragment;
			public int StartChar;
			public int FragmentCount;
			public int EndChar;

			/// <summary>
			/// With a single fragment EndChar equals its length, so StartChar + EndChar still ends
			/// at the end of the text.
			/// </summary>
			public void InitFromPage(PreviewPage page)
			{
				StartFragment = 0;
				StartChar = 0;
                FragmentCount = page.bgs.bfy;
                EndChar = page.bgs.kb(page.bgs.bfy - 1).Text.Length;
			}

			/// <summary>
			/// Backward spans start just after the last character of the last fragment and run back to the
			/// end of fragment zero, which is fully included.
			/// </summary>
			public void InitFromPageReverse(PreviewPage page)
			{
				StartFragment = page.bgs.bfy-1;
                StartChar = page.bgs.kb(page.bgs.bfy - 1).Text.Length;
                FragmentCount = page.bgs.bfy;
                // The start index becomes cnt - EndChar = 0 in fragment zero, or StartChar -
                // EndChar = 0 when the page has one fragment.
                EndChar = page.bgs.kb(0).Text.Length;
			}

			/// <summary>
			/// after picks the forward reading; a backward span with StartFragment 5 and
			/// FragmentCount 3 covers fragments 3 to 5.
			/// </summary>
			public int GetFirstFragment(bool after)
			{
				if (after)
					return StartFragment;
				else
					return StartFragment - FragmentCount + 1;
			}

			public int GetLastFragment(bool after)
			{
				if (after)
					return StartFragment + FragmentCount - 1;
				else
					return StartFragment;
			}

			/// <summary>
			/// Backward with one fragment, StartChar 9 and EndChar 4 give start 5; with several
			/// fragments, cnt 12 and EndChar 4 give start 8 in the first fragment.
			/// </summary>
			public int GetStartCharIndex(bool after, int cnt)
			{
				if (after)
					return StartChar;
                if (FragmentCount != 1)
                    return cnt - EndChar;
                return StartChar - EndChar;
			}

			/// <summary>
			/// Forward one-fragment spans store a length, so StartChar 3 and EndChar 5 end at 8;
			/// backward spans end at StartChar in the last fragment.
			/// </summary>
			public int GetEndCharIndex(bool after, int cnt)
			{
                if (after)
                    if (FragmentCount != 1)
                        return EndChar;
                    else
                        return StartChar + EndChar;
				return (StartChar);
			}
		}

		private FenleVelPane _pane;

		/// <summary>
		/// The index into _spans is the distance from the anchor page in the selection direction,
		/// so a page outside the range, or behind the anchor, gives null.
		/// </summary>
		private SelectionSpan SelObj(int pageIdx)
		{
			int offset = IsForward ? pageIdx - _anchorPage : _anchorPage - pageIdx;
			if (offset >= 0 && offset < _spans.Count)
				return (SelectionSpan)_spans[offset];
			return null;
		}

		/// <summary>
		/// -1 means there is no selection, and IsSelectionEmpty tests it first.
		/// </summary>
		private int _anchorPage = -1;
		/// <summary>
		/// Index 0 belongs to the anchor page, and each later entry is one page further in the
		/// selection direction.
		/// </summary>
		private C1Stack _spans = new C1Stack();
		private bool _selecting = false;
		/// <summary>
		/// Picks which SelectionSpan convention every span uses; set by EndHnF and reset to true by
		/// ClearSelection.
		/// </summary>
		private bool _forward = true;

		public PreviewSelection(FenleVelPane pane)
		{
			_pane = pane;
			ClearSelection();
		}


		/// <summary>
		/// Returns currently selected rectangles.
		/// </summary>
		/// <param name="pageIdx">Page index.</param>
		public Rectangle[] GetRectangles(int pageIdx)
		{
			// Returns one rectangle per selected fragment: the first and last are cut to their
			// character ranges and the middle ones use full bounds. A page outside the selection
			// gets an empty array.
			SelectionSpan si = SelObj(pageIdx);
			if (si == null)
			    return new Rectangle[] {};
			Rectangle[] result = new Rectangle[si.FragmentCount];
			PreviewPage page = _pane.Pages[pageIdx];
            int fragStart = si.GetFirstFragment(IsForward);
            int fragEnd = si.GetLastFragment(IsForward);
			int ri = 0;
			for (int i = fragStart; i <= fragEnd; ++i)
			{
				Rectangle rc = page.bgs.kb(i).Bounds;
				if (i == fragStart)
				{
                    int charStart = si.GetStartCharIndex(IsForward, page.bgs.kb(i).Text.Length);
                    int charEnd = i == fragEnd ? si.GetEndCharIndex(IsForward, page.bgs.kb(i).Text.Length) : page.bgs.kb(i).Text.Length;
                    result[ri++] = page.bgs.kb(i).GetSpanBounds(charStart, charEnd - charStart);
				}
				else if (i == fragEnd)
				{
                    result[ri++] = page.bgs.kb(i).GetSpanBounds(0, si.GetEndCharIndex(IsForward, page.bgs.kb(i).Text.Length));
				}
				else
				{
					result[ri++] = rc;
				}
			}
			return result;
		}


		public bool IsSelectionEmpty
		{
			get
			{
				if (_anchorPage == -1)
					return true;
				if (_spans.IsEmpty)
					return true;
				if (_spans.Count > 1)
					return false;
				// A lone one-fragment span with EndChar 0 is the caret left by StartHnF, which
				// counts as empty.
				SelectionSpan si = (SelectionSpan)_spans.Top;
				if (si.FragmentCount == 0)
					return true;
				if (si.FragmentCount > 1)
					return false;
				return si.EndChar == 0;
			}
		}

		public bool IsSelecting
		{
			get
			{
                return _selecting;
			}
		}

		public bool IsForward
		{
			get
			{
				return _forward;
			}
		}

        /// <summary>
        /// Backward spans are stored from the anchor downward, so anchor 7 with 3 spans gives first
        /// page 5.
        /// </summary>
        public int FirstPageIndex
        {
            get
            {
                if (IsForward)
                    return _anchorPage;
                else
                    return _anchorPage - _spans.Count + 1;
            }
        }

        public int SpanCount
        {
            get
            {
                return _spans.Count;
            }
        }


		/// <summary>
		/// Returns true if the specified page is fully or partially selected.
		/// </summary>
		/// <param name="pageIdx"></param>
		public bool ContainsPage(int pageIdx)
		{
			// With no selection FirstPageIndex is -1 and SpanCount 0, so no page matches.
			int topPageIdx = FirstPageIndex;
			int pageCnt = SpanCount;
			return pageIdx >= topPageIdx && pageIdx < topPageIdx+pageCnt;
		}


		public void BeginSelection(Point pt)
		{
			ClearSelection();
			int pageIdx;
			Point ptPage = _pane.AW(pt, out pageIdx);
		    // A negative page index from AW leaves the selection cleared.
		    if (pageIdx >= 0)
			    StartHnF(pageIdx, ptPage);
		}

        /// <summary>
        /// Places an empty caret on the fragment under pt, using the hit character or 0 when CellAt
        /// returns a negative index; later EndHnF calls extend from this anchor.
        /// </summary>
        private void StartHnF(int pageIdx, Point pt)
        {
            _anchorPage = pageIdx;
            PreviewPage page = _pane.Pages[_anchorPage];
            TextRunInfo yotaText = page.bgs.jz(pt);
            SelectionSpan si = new SelectionSpan();
            si.StartFragment = yotaText.Index;
            si.StartChar = Math.Max(yotaText.CellAt(pt), 0);
            si.FragmentCount = 1;
            si.EndChar = 0;
            _spans.Push(si);
            _selecting = true;
        }


		public void ExtendSelection(Point pt)
		{
			if (!IsSelecting)
				throw new ArgumentException();
			int pageIdx;
			Point ptPage = _pane.AW(pt, out pageIdx);
			if (pageIdx < 0)
				return;
			// EndHnF rebuilds every span beyond the anchor on each call, so moving the point back
			// toward the anchor shrinks the selection.
			EndHnF(pageIdx, ptPage);
		}

        private void EndHnF(int pageIdx, Point pt)
        {
            _spans.RemoveRange(1, _spans.Count - 1);
            SelectionSpan si;
            PreviewPage endPage;
            TextRunInfo row;
            if (pageIdx != _anchorPage)
            {
                _forward = pageIdx > _anchorPage;
                si = SelObj(_anchorPage);
                PreviewPage page = _pane.Pages[_anchorPage];
                // Forward: the anchor span runs to its page end. bfy 5, StartFragment 4 and
                // StartChar 2 on a 10-character last row give FragmentCount 1 and EndChar 8. The
                // pages after it, up to pageIdx, are pushed whole.
                if (_forward)
                {
                    row = page.bgs.kb(page.bgs.bfy - 1);
                    si.FragmentCount = page.bgs.bfy - si.StartFragment;
                    si.EndChar = row.Text.Length - (si.FragmentCount == 1 ? si.StartChar : 0);
                    for (int i = _anchorPage + 1; i <= pageIdx; ++i)
                    {
                        si = new SelectionSpan();
                        si.InitFromPage(_pane.Pages[i]);
                        _spans.Push(si);
                    }
                }
                else
                {
                    // Backward: the anchor span runs back to fragment zero and ends before
                    // StartChar, and earlier pages down to pageIdx are pushed whole in reverse
                    // form.
                    row = page.bgs.kb(0);
                    si.FragmentCount = si.StartFragment + 1;
                    si.EndChar = si.FragmentCount == 1 ? si.StartChar : row.Text.Length;
                    for (int i = _anchorPage - 1; i >= pageIdx; --i)
                    {
                        si = new SelectionSpan();
                        si.InitFromPageReverse(_pane.Pages[i]);
                        _spans.Push(si);
                    }
                }
            }
            // The target page's span, either the anchor span or the last one pushed, is now
            // trimmed at pt.
            si = SelObj(pageIdx);
            endPage = _pane.Pages[pageIdx];
            row = endPage.bgs.jz(pt);
            int charIdx = row.CellAt(pt);

            // A negative result is treated as pt lying past the end of the row and a positive one
            // as pt lying before it; this picks the row edge when CellAt gives a negative index.
            int cmpStatus = ((IComparable)row).CompareTo(pt);
            // On the anchor page the direction follows the side of StartChar the point falls on;
            // forward, StartChar 3 and charIdx 7 give EndChar 5, covering characters 3 to 7.
            if (row.Index == si.StartFragment)
            {
                if (pageIdx == _anchorPage)
                    _forward = cmpStatus < 0 || charIdx >= si.StartChar;
                si.FragmentCount = 1;
                if (charIdx < 0)
                    charIdx = cmpStatus < 0 ? row.Text.Length - 1 : -1;
                if (_forward)
                    si.EndChar = charIdx - si.StartChar + 1;
                else
                    si.EndChar = si.StartChar - charIdx - 1;
            }
            else if (row.Index > si.StartFragment)
            {
                if (pageIdx == _anchorPage)
                    _forward = true;
                // EndChar is the exclusive end just after the hit character. It is 0 when pt is
                // before the row and the full length when pt is after it.
                si.FragmentCount = row.Index - si.StartFragment + 1;
                if (charIdx < 0)
                    charIdx = cmpStatus > 0 ? -1 : row.Text.Length-1;
                si.EndChar = charIdx + 1;
            }
            else
            {
                if (pageIdx == _anchorPage)
                    _forward = false;
                // EndChar counts from charIdx to the end of the row, so charIdx 2 on a
                // 10-character row gives 8; pt before the row takes the whole row, after it none.
                si.FragmentCount = si.StartFragment - row.Index + 1;
                if (charIdx < 0)
                    charIdx = cmpStatus > 0 ? 0 : row.Text.Length;
                si.EndChar = row.Text.Length - charIdx;
            }
        }

		public void EndSelection()
		{
			if (_selecting)
			    _selecting = false;
		}

        /// <summary>
        /// FindText uses this to continue from the current selection; with nothing selected it
        /// places a caret at Point.Empty on page 0 instead.
        /// </summary>
        public void ResumeSelection()
        {
            if (!_selecting)
            {
                if (IsSelectionEmpty)
                    StartHnF(0, Point.Empty);
                else
                    _selecting = true;
            }
        }

		public void ClearSelection()
		{
			EndSelection();
			_anchorPage = -1;
			_selecting = false;
			_forward = true;
			_spans.Clear();
		}

		/// <summary>
		/// Builds one full forward span per page from page 0. IsSelecting stays false, so
		/// ExtendSelection throws until ResumeSelection is called.
		/// </summary>
		public void SelectAll()
		{
			ClearSelection();
			if (_pane.Pages.IsEmpty)
				return;
            _anchorPage = 0;
			for (int pageIdx=_anchorPage; pageIdx<_pane.Pages.Count; ++pageIdx)
			{
				SelectionSpan si = new SelectionSpan();
				si.InitFromPage(_pane.Pages[pageIdx]);
				_spans.Push(si);
			}
		}


		/// <summary>
		/// Selects the letter-or-digit run under pt, looking across neighbouring rows so that a
		/// word split over several fragments is taken whole. Returns false when AW gives
		/// Point.Empty or pt is not on such a character.
		/// </summary>
		public bool SelectWordAt(Point pt)
		{
		    ClearSelection();
			// AW writes the page index straight into _anchorPage.
			Point ptPage = _pane.AW(pt, out _anchorPage);
			if (ptPage == Point.Empty)
				return false;
			PreviewPage page = _pane.Pages[_anchorPage];
			TextRunInfo textLine = page.bgs.jz(ptPage);
			int charIdx = textLine.CellAt(ptPage);
			Rectangle rc = textLine.Bounds;
		    int currLine = textLine.Index;
		    int first = currLine, last = currLine;
			// Get rows before and after the current row with identical top and bottom borders.
			for (int i = currLine - 1; i >= 0; --i)
			{
				textLine = page.bgs.kb(i);
				// The walk stops at the first row that fails the kk test against the growing
				// rectangle rc.
				if (!Geometry.kk(textLine.Bounds, rc))
				{
					first = i + 1;
					break;
				}
				else
				{
					first = i;
					rc = CombineRects(textLine.Bounds, rc);
				}
			}
			for (int i = currLine + 1; i < page.bgs.bfy; ++i)
			{
				textLine = page.bgs.kb(i);
				if (!Geometry.kk(rc, textLine.Bounds))
				{
					last = i - 1;
					break;
				}
				else
				{
					last = i;
					rc = CombineRects(rc, textLine.Bounds);
				}
			}

			// Ready to select. Combine all rows into string, memorize rows and
			// position of each character.
		    int idxInLine;
		    C1Stack charMap = new C1Stack();
			string s = FindGroup(page, first, last, currLine, charIdx, out idxInLine, charMap);
		    
			// Word = sequence of alphanum character (positioned in the point).
			int wordStart, wordEnd;
			FindWord(s, idxInLine, out wordStart, out wordEnd);
			// wordEnd is a length; wordStart past idxInLine means the character under pt is not a
			// letter or digit.
			if (wordEnd == 0 || wordStart > idxInLine)
				return false;

            FragmentPosition chStart = (FragmentPosition)charMap[wordStart];
            FragmentPosition chEnd = (FragmentPosition)charMap[wordStart+wordEnd-1];
			SelectionSpan si = new SelectionSpan();
			si.StartFragment = chStart.FragmentIndex;
			si.FragmentCount = chEnd.FragmentIndex-chStart.FragmentIndex+1;
			si.StartChar = chStart.CharIndex;
			// One-fragment spans store a length: characters 2 to 6 of fragment 3 give StartChar 2
			// and EndChar 5.
			si.EndChar = chEnd.CharIndex + 1 - (si.FragmentCount == 1 ? si.StartChar : 0);
			_spans.Push(si);

			return true;
		}

		/// <summary>
		/// Joins fragments first to last into one string and pushes one FragmentPosition per
		/// character into charMap, so any string index maps back to a fragment and character.
		/// idxInLine gets the string position of character idxInFirstLine of row firstLine, clamped
		/// to the last character.
		/// </summary>
		private String FindGroup(PreviewPage page, int first, int last, int firstLine, int idxInFirstLine, out int idxInLine, C1Stack charMap)
		{
			idxInLine = 0;
			StringBuilder sb = new StringBuilder();
			string lastRowTail = " ";	// fake first tail is space to prevent extra spaces at the beginning

            // The first row gets no separator, so its string offsets equal its character offsets,
            // which FindText relies on when cutting the string.
            Rectangle prevbgs = page.bgs.kb(first).Bounds;
            for (int i = first; i <= last; ++i)
			{
                TextRunInfo textLine = page.bgs.kb(i);
				int start = sb.Length;
				if (AppendRow(sb, textLine.Text, textLine, prevbgs, lastRowTail))
				{
					charMap.Push(new FragmentPosition(i, 0));	// for the space added for linefeed
					++start;
				}
				for (int j = 0; j < sb.Length-start; ++j)
				{
					charMap.Push(new FragmentPosition(i, j));
				}
				if (i == firstLine)
					idxInLine = Math.Min(start + Math.Max(idxInFirstLine, 0), sb.Length - 1);
				lastRowTail = textLine.Text;
				prevbgs = CombineRects(prevbgs, textLine.Bounds);
			}
			return sb.ToString();
		}

		/// <summary>
		/// Returns the selected text, one string per group of adjacent rows.
		/// </summary>
		public StringCollection GetSelectedLines()
		{
			// One AppendPageLines call per selected page; each page with a span adds at least one
			// string.
			StringCollection result = new StringCollection();
            int pageIdx = FirstPageIndex;
            for (int i = SpanCount, j = pageIdx; j < pageIdx + i; ++j)
			{
				AppendPageLines(result, j);
			}
			return result;
		}

        /// <summary>
        /// Searches page by page in direction fwd. With wraparound and a non-empty selection, the
        /// first page is the anchor page and only text past the current selection is examined.
        /// Every other page is selected whole and searched as one FindGroup string. A match
        /// replaces the selection with a forward span over it, and no match clears it.
        /// </summary>
        public bool FindText(string from, bool wraparound, bool fwd, bool exactCase, bool wholeWord)
		{
			if (_pane.Pages.IsEmpty)
				return false;
			if (from.Length == 0)
				return false;

			// Initial set up
			EndSelection();
			wraparound = wraparound && !IsSelectionEmpty;
			int first = wraparound ? _anchorPage : fwd ? 0 : _pane.Pages.Count - 1;
			int lim = fwd ? _pane.Pages.Count : -1;
			int step = fwd ? 1 : -1;
			// These far points make EndHnF stretch the selection to the page edge in the search
			// direction.
			Point ptStart = fwd ? Point.Empty : new Point(Int32.MaxValue-1, Int32.MaxValue-1);
			Point ptEnd = fwd ? new Point(Int32.MaxValue-1, Int32.MaxValue-1) : Point.Empty;
			if (!exactCase)
				from = from.ToLower();
			for (int pageIdx = first; pageIdx != lim; pageIdx += step)
			{
				if (wraparound && pageIdx == first)
				{
					// Extends the existing selection from its anchor to the page edge, so the span
					// starts where the previous match started.
					ResumeSelection();
				    EndHnF(pageIdx, ptEnd);
				}
				else
				{
					ClearSelection();
					StartHnF(pageIdx, ptStart);
					EndHnF(pageIdx, ptEnd);
				}
				PreviewPage page = _pane.Pages[pageIdx];
				SelectionSpan si = SelObj(pageIdx);
			    int cpPos;
			    C1Stack charMap = new C1Stack();
			    int rowFirst = si.GetFirstFragment(IsForward);
			    int rowLast = si.GetLastFragment(IsForward);
				string s = FindGroup(page, rowFirst, rowLast, 0, 0, out cpPos, charMap);
				bool headOK = true;
				bool tailOK = true;
				if (wraparound && pageIdx == first)
				{
					if (fwd)
					{
						// wrapped search, continuing from the head of the group
					    int charStart = si.GetStartCharIndex(IsForward, page.bgs.kb(rowFirst).Text.Length);
					    // Drops characters up to and including the first selected one so the same
					    // match is not found again; headOK records whether the character before
					    // the remaining text is not a letter or digit.
					    if (s.Length > charStart + 1)
					    {
					        if (wholeWord && charStart < s.Length)
					            headOK = !Char.IsLetterOrDigit(s, charStart);
					        s = s.Substring(charStart + 1);
					        charMap.RemoveRange(0, charStart + 1);
					    }
					}
					else
					{
						// wrapped search, continuing from the tail of the group
						int charEnd = page.bgs.kb(rowLast).Text.Length;
					    int charCnt = si.GetEndCharIndex(IsForward, charEnd);
					    // Trims ignoreCnt characters from the end: a 10-character last row with
					    // end index 4 trims 7 and keeps its first 3. tailOK tests the first
					    // trimmed character.
					    int ignoreCnt = charEnd - charCnt + 1;
					    if (s.Length >= ignoreCnt)
					    {
					        if (wholeWord && ignoreCnt > 0)
					            tailOK = !Char.IsLetterOrDigit(s, s.Length - ignoreCnt);
					        s = s.Substring(0, s.Length - ignoreCnt);
					        charMap.RemoveRange(charMap.Length - ignoreCnt, ignoreCnt);
					    }
					}
				}
				
				// Look for the search phrase in the searchee.
			    int foundAt = -1;
				// Lowered only here, since from was already lowered above.
				if (!exactCase)
					s = s.ToLower();
				// Steps from occurrence to occurrence until one has no letter or digit on either
				// side; at the string edges headOK and tailOK stand in for the missing neighbour.
				if (wholeWord)
				{
					bool precededOK = false;
					bool followedOK = false;
					int idx = fwd ? 0 : s.Length - 1;
					while (idx >= 0 && idx < s.Length && !(precededOK && followedOK))
					{
						if (fwd)
						{
							foundAt = s.IndexOf(from, idx);
							idx = foundAt + 1;
						}
						else
						{
							foundAt = s.LastIndexOf(from, idx);
							idx = foundAt - 1;
						}

						if (foundAt < 0)
							break;
						if (foundAt > 0)
							precededOK = !Char.IsLetterOrDigit(s, foundAt - 1);
						else
							precededOK = headOK;
						if (foundAt + from.Length < s.Length)
							followedOK = !Char.IsLetterOrDigit(s, foundAt + from.Length);
						else
							followedOK = tailOK;
					}
					if (!(precededOK && followedOK))
						foundAt = -1;
				}
				else
				{
					if (fwd)
						foundAt = s.IndexOf(from);
					else
						foundAt = s.LastIndexOf(from);
				}
				if (foundAt >= 0)
				{
					ClearSelection();
					_anchorPage = pageIdx;
				    // charMap turns the match's first and last string offsets back into fragment
				    // positions.
				    FragmentPosition chStart = (FragmentPosition)charMap[foundAt];
				    FragmentPosition chEnd = (FragmentPosition)charMap[foundAt+from.Length-1];
					si = new SelectionSpan();
					si.StartFragment = chStart.FragmentIndex;
					si.StartChar = chStart.CharIndex;
					si.FragmentCount = chEnd.FragmentIndex-chStart.FragmentIndex+1;
					si.EndChar = chEnd.CharIndex + 1 - (si.FragmentCount == 1 ? si.StartChar : 0);
					_spans.Push(si);
					return true;
				}
			}
			ClearSelection();
			return false;
		}

		/// <summary>
		/// first is the index after the nearest non-letter-or-digit at or before idx, and len is
		/// the length of the letter-or-digit run from there: for "ab cd1 e" and idx 4, first is 3
		/// and len 3.
		/// </summary>
		private void FindWord(string s, int idx, out int first, out int len)
		{
			first = 0;
			for (int i=idx; i>=0; --i)
			{
				if (!Char.IsLetterOrDigit(s, i))
				{
					first = i+1;
					break;
				}
			}
			len = s.Length - first;
			for (int i = first; i < s.Length; ++i)
			{
				if (!Char.IsLetterOrDigit(s, i))
				{
					len = i-first;
					break;
				}
			}
		}

		/// <summary>
		/// Adds the selected text of one page, starting a new string whenever a row fails the kk
		/// test against the accumulated bounds and joining passing rows through AppendRow. Only the
		/// first and last fragments are cut to their character ranges.
		/// </summary>
		private void AppendPageLines(StringCollection result, int idxPage)
		{
			SelectionSpan si = SelObj(idxPage);
			if (si == null)
				return;

			StringBuilder sb = new StringBuilder();
			PreviewPage page = _pane.Pages[idxPage];
            int fragStart = si.GetFirstFragment(IsForward);
            int fragEnd = si.GetLastFragment(IsForward);
			string lastRowTail = String.Empty;
            Rectangle prevbgs = Rectangle.Empty;
			string tail = String.Empty;
			for (int i = fragStart; i <= fragEnd; ++i)
			{
                TextRunInfo w = page.bgs.kb(i);
				if (Geometry.jy(w))
					continue;	// skip manual page breaks

				// Words in the first row might be fragmented.
				if (i == fragStart)
				{
                    int charStart = si.GetStartCharIndex(IsForward, w.Text.Length);
                    int charEnd = i == fragEnd ? si.GetEndCharIndex(IsForward, w.Text.Length) : w.Text.Length;
                    tail = w.Text.Substring(charStart, charEnd - charStart);
					prevbgs = w.Bounds;
					// Makes the first row, joined through AppendRow, get no leading space.
					lastRowTail = " ";
				}
				else if (i == fragEnd)
                    tail = w.Text.Substring(0, si.GetEndCharIndex(IsForward, w.Text.Length));
				else
					tail = w.Text;

				if (Geometry.kk(prevbgs, w.Bounds))
				{
					AppendRow(sb, tail, w, prevbgs, lastRowTail);
                    prevbgs = CombineRects(prevbgs, w.Bounds);
				}
				else
				{
                    result.Add(sb.ToString());
					sb.Remove(0, sb.Length);
					sb.Append(tail);
                    prevbgs = w.Bounds;
				}
				lastRowTail = tail;
			}
            result.Add(sb.ToString());			// copy last row (empty SB in most cases)
		}

        /// <summary>
        /// Appends head, first adding one space when tail does not end and head does not start with
        /// a space, and the rows either fail kk or lie more than 2 units apart horizontally.
        /// Returns true when that space was added so FindGroup can map it.
        /// </summary>
        private bool AppendRow(StringBuilder sb, string head, TextRunInfo current, Rectangle prevbgs, string tail)
		{
			bool rowCtd = false;			// in case this is a continuation of some other row
			if (!tail.EndsWith(" ") && !head.StartsWith(" "))
			{
				if (!Geometry.kk(prevbgs, current.Bounds) || HasGap(prevbgs, current.Bounds))
				{
					// words in different columns are separated by ' '
					sb.Append(' ');
					rowCtd = true;						
				}
			}
			sb.Append(head);
			return rowCtd;
		}

		/// <summary>
		/// Keeps p's location: width reaches from p.Left to c.Right and height spans both vertical
		/// extents, so p (10,20,30,10) with c (50,18,20,15) gives (10,20,60,15).
		/// </summary>
		private static Rectangle CombineRects(Rectangle p, Rectangle c)
		{
			p.Width = Math.Abs(c.Right - p.Left);
			p.Height = Math.Max(c.Bottom, p.Bottom) - Math.Min(c.Top, p.Top);
			return p;
		}

		private bool HasGap(Rectangle prevBgsRc, Rectangle curBgsRc)
		{
			return Math.Abs(prevBgsRc.Right-curBgsRc.Left) > 2;
		}
        /// <summary>
        /// One per character of a FindGroup string; an inserted separator space maps to character 0
        /// of its row.
        /// </summary>
        private struct FragmentPosition
        {
            public int FragmentIndex;
            public int CharIndex;
            public FragmentPosition(int fragIdx, int charIdx)
            {
                FragmentIndex = fragIdx;
                CharIndex = charIdx;
            }
        }
    }
}
