using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Text;
using System.Drawing;

namespace C1.Win.FenleVel
{
	// this class handles all aspects of the client-side selection created
	// by the FenleVelPane as the user drags the mouse with the left
	// button down, or (eventually) via the keyboard.
	// 
	// since this operation is often done along page boundaries, selections can span
	// multiple pages.  therefore, this class works with a list of page selections.
	// the first page in the selection has a starting index and one or more items selected, 
	// and all remaining pages are selected - all the way or all around, depending on direction.
	// if the selection spans 3 pages, then the first page selection
	// has values for startIdx and fragCount; the second has fragCount==1 and fragIdx==0, and
	// the last has fragCount==1 and fragIdx==_onsetFragIdx-1.  This is an inefficient data structure
	// but unlikely to be changed since the user may navigate the selection backwards and forwards and backwards
	// as they drag the mouse around, including across page boundaries.  The text ranges of the constituent fragments in
	// a page selection can be computed trivially.  The whole selection can be queried quickly by calling flattened methods
	// in this class, the implementation hides the page structure.

	internal class PreviewSelection
	{

		#region fields

		FenleVelPane _pane;
		bool _selecting;
		int _startPageIdx = -1;
		List<PageSelection> _pageSels = new List<PageSelection>();
		bool _forward = true;

		#endregion

		#region properties
		
		#endregion

		#region construction

		public PreviewSelection(FenleVelPane pane)
		{
			_pane = pane;
			Clear();
			// Any change of document or pages drops the selection because its indexes would no
			// longer match.
			_pane.PropertyChanged += _pane_PropertyChanged;
			_pane.Pages.PagesChanging += Pages_PagesChanging;
		}
		
		#endregion

		#region frontend internal intf

		// return the rectangles in the given page to be drawn.
		// clients must know the page index since the client-server transformation
		// differs for each page.

		public Rectangle[] SelectedRects(int pageIdx)
		{

			PageSelection ps = _selByPageIdx(pageIdx);
			if (ps == null)
			{
				return new Rectangle[] { };
			}
			Rectangle[] rects = new Rectangle[ps.FragCount];
			PreviewPageBase pg = _pane.Pages[pageIdx];
			EmfPageMap map = pg.GetPageMap(_pane.DpiX, _pane.DpiY);
			int first = ps.FirstFragIdx(Forward);
			int last = ps.LastFragIdx(Forward);
			int i = 0;
			for (int idx = first; idx <= last; idx++)
			{
				EmfPageMapElem pme = map.ElemAt(idx);
				if (idx == first)
				{
					// first item:
					int first_char = ps.FirstCharIdx(Forward, pme.Text.Length);
					int last_char = (idx == last) ? ps.AfterLastCharIdx(Forward, pme.Text.Length) : pme.Text.Length;
					rects[i] = pme.CharRect(first_char, last_char - first_char);
				}
				else if (idx == last)
				{
					// last item:
					rects[i] = pme.CharRect(0, ps.AfterLastCharIdx(Forward, pme.Text.Length));
				}
				else
				{
					// non-first or last item
					rects[i] = pme.Rect;
				}
				rects[i] = map.EmfToPix(rects[i]);
				i++;
			}
			return rects;
		}

		#endregion frontend internal intf

		#region internal intf

		// returns true iff no text is or was selected.  
		public bool IsEmpty
		{
			get
			{
				// -1 marks that no selection has been started.
				if (_startPageIdx == -1)
				{
					return true;
				}
				if (_pageSels.Count == 0)
				{
					return true;
				}
				if (_pageSels.Count > 1)
				{
					return false;
				}
				PageSelection lastPs = _pageSels[_pageSels.Count - 1];
				if (lastPs.FragCount == 0)
				{
					return true;
				}
				if (lastPs.FragCount > 1)
				{
					return false;
				}
				// A single fragment with zero characters is what a fresh mouse-down leaves.
				return (lastPs.CharCountInFinalFrag == 0);
			}
		}

		// is the selection active (being mouse-dragged, for example)
		public bool Selecting
		{
			get
			{
				return _selecting;
			}
		}

		// if _selecting, the mouse is being dragged down and to the right, etc.
		public bool Forward
		{
			get
			{
				return _forward;
			}
		}

		// the first page with selected content.
		public int FirstPageIdx
		{
			get
			{
				if (Forward)
				{
					return _startPageIdx;
				}
				else
				{
					// Pages run downward from the start page, so the earliest one is PageCount - 1
					// before it.
					return _startPageIdx - _pageSels.Count + 1;
				}
			}
		}

		// the total number of pages with selected content.
		public int PageCount
		{
			get
			{
				return _pageSels.Count;
			}
		}

		// returns true iff any text on the given page is selected
		public bool PageHasSelection(int pageIdx)
		{
			int first = FirstPageIdx;
			int count = PageCount;
			return ((pageIdx >= first) && (pageIdx < first + count));
		}

		public StringCollection SelectedLines()
		{
			StringCollection sc = new StringCollection();
			int first = FirstPageIdx;
			int count = PageCount;
			for (int pageIdx = first; pageIdx < first + count; pageIdx++)
			{
				_selectedLines(sc, pageIdx);
			}

			return sc;
		}

		// mouse-down starts a selection governed by mouse movements
		public void Start(Point clientPt)
		{
			Clear();
			int pageIdx;
			PointF ptf;
			if (_pane.ClientToDocument(clientPt, out pageIdx, out ptf))
			{
				PreviewPageBase pg = _pane.Pages[pageIdx];
				EmfPageMap map = pg.GetPageMap(_pane.DpiX, _pane.DpiY);
				Point ptEmf = map.PixToEmf(ptf);
				_start(pageIdx, ptEmf);
			}
		}

		// mouse moved - while holding the left button and the selection is active (ie. the button is held down)
		public void Add(Point clientPt)
		{
			if (!Selecting)
			{
				// Add is only valid between Start or Resume and Stop.
				throw new ArgumentException();
			}
			int pageIdx;
			PointF ptf;
			if (_pane.ClientToDocument(clientPt, out pageIdx, out ptf))
			{
				PreviewPageBase pg = _pane.Pages[pageIdx];
				EmfPageMap map = pg.GetPageMap(_pane.DpiX, _pane.DpiY);
				Point ptEmf = map.PixToEmf(ptf);
				_add(pageIdx, ptEmf);
			}
		}

		// mouse up, or programmatic selection complete
		public void Stop()
		{
			if (Selecting)
			{
				_selecting = false;
			}
		}

		// resume selecting programmatically
		public void Resume()
		{
			if (!_selecting)
			{
				if (IsEmpty)
				{
					// With nothing selected, resuming starts at the top of the first page.
					Clear();
					_start(0, Point.Empty);
				}
				else
				{
					_selecting = true;
				}
			}
		}

		public void Clear()
		{
			Stop();
			_startPageIdx = -1;
			_selecting = false;
			_forward = true;
			_pageSels.Clear();
		}

		public void SelectAll()
		{
			Clear();
			if (_pane.Pages.IsEmpty)
			{
				return;
			}
			_startPageIdx = 0;
			for (int pageIdx = _startPageIdx; pageIdx <= _pane.Pages.Count - 1; pageIdx++)
			{
				PageSelection ps = new PageSelection();
				ps.SelectPageForward(_pane, _pane.Pages[pageIdx]);
				_pageSels.Add(ps);
			}
		}

		public void SelectPage(int pageIdx)
		{
			Clear();
			if (_pane.Pages.IsEmpty)
			{
				return;
			}
			if ((pageIdx < 0) || (pageIdx >= _pane.Pages.Count))
			{
				throw new IndexOutOfRangeException();
			}
			_startPageIdx = pageIdx;
			PageSelection ps = new PageSelection();
			ps.SelectPageForward(_pane, _pane.Pages[pageIdx]);
			_pageSels.Add(ps);
		}

		// we have to find word boundaries from the client point -
		// the client point has to map to logical content, on a page.
		// then we find and fake up the lines containing the point,
		// and decide where that word starts and ends.  finally
		// we select that range.
		public bool SelectWord(Point clientPt)
		{
			Clear();
			PointF ptf;
			// The page index is written straight into _startPageIdx; on failure Clear has already
			// made the selection empty.
			if (!_pane.ClientToDocument(clientPt, out _startPageIdx, out ptf))
			{
				return false;
			}

			// first describe a 1-element selection
			PreviewPageBase pg = _pane.Pages[_startPageIdx];
			EmfPageMap map = pg.GetPageMap(_pane.DpiX, _pane.DpiY);
			Point ptEmf = map.PixToEmf(ptf);
			EmfPageMapElem pme = map.ElemAt(ptEmf);
			int pmeCharIdx = pme.CharIdxAt(ptEmf);
			Rectangle pmeR = pme.Rect;
			int pmeIdx = pme.Idx;

			// find all the elements on this line
			int lineStart, lineEnd;
			_findLine(map, pme, out lineStart, out lineEnd);

			// reassemble the line from the map, inserting
			// space glyphs so that the mapping is clear.
			int lineCharIdx;
			ArrayList charmap = new ArrayList();
			string line = _makeMappedLine(pg, lineStart, lineEnd, pmeIdx, pmeCharIdx, out lineCharIdx, charmap);

			// find the word in the line
			int wordPos, wordLen;
			_locateWord(line, lineCharIdx, out wordPos, out wordLen);
			if (wordLen == 0 || wordPos > lineCharIdx)
			{
				// no word found, probably empty line, or the point is between words.
				return false;
			}

			// we found a word so now build a one-element page selection
			// using the charmap
			CharMapElem cmeFirst = (CharMapElem)charmap[wordPos];
			CharMapElem cmeLast = (CharMapElem)charmap[wordPos + wordLen - 1];
			PageSelection ps = new PageSelection();
			ps.StartFragIdx = cmeFirst.FragIdx;
			ps.FragCount = (cmeLast.FragIdx - cmeFirst.FragIdx + 1);
			ps.StartCharIdx = cmeFirst.CharIdx;
			// With several fragments the final count runs from character 0 of the last fragment.
			ps.CharCountInFinalFrag = (cmeLast.CharIdx + 1) - ((ps.FragCount == 1) ? ps.StartCharIdx : 0);
			_pageSels.Add(ps);
			return true;
		}

		public void SelectFragment(C1TextFragment frag)
		{

			Clear();

			// map this fragment to elem coords
			PreviewPageBase pg = _pane.Pages[frag.PageIdx];
			EmfPageMap map = pg.GetPageMap(_pane.DpiX, _pane.DpiY);
			int charIdxInLine;
			ArrayList charmap = new ArrayList();
			// Maps the whole page as one string, matching the positions FindAll recorded in the
			// fragment.
			_makeMappedLine(pg, 0, map.ElemCount - 1, 0, 0, out charIdxInLine, charmap);
			CharMapElem first = (CharMapElem)charmap[frag.StartPos];
			CharMapElem last = (CharMapElem)charmap[frag.StartPos + frag.Text.Length - 1];
			_startPageIdx = frag.PageIdx;
			PageSelection ps = new PageSelection();
			ps.StartFragIdx = first.FragIdx;
			ps.FragCount = (last.FragIdx - first.FragIdx + 1);
			ps.StartCharIdx = first.CharIdx;
			ps.CharCountInFinalFrag = (last.CharIdx + 1) - ((ps.FragCount == 1) ? ps.StartCharIdx : 0);
			_pageSels.Add(ps);
		}

		// answer all instances of the target string in the given document
		// and return fragments which hold indexes into the doc where target appears.
		public C1TextFragment[] FindAll(string searchTxt, bool matchCase, bool matchWords, bool backward)
		{

			if (_pane.Pages.IsEmpty)
			{
				return new C1TextFragment[] { };
			}
			if (searchTxt.Length == 0)
			{
				return new C1TextFragment[] { };
			}

			// carve the page into lines at client scale, the find the
			// string in the page.

			List<C1TextFragment> ret = new List<C1TextFragment>();
			int first = (backward) ? _pane.Pages.Count - 1 : 0;
			int last = (backward) ? -1 : _pane.Pages.Count;
			int step = (backward) ? -1 : 1;
			// Backward runs from the last page down to 0; last is one step past the end in either
			// direction.
			for (int pageIdx = first; pageIdx != last; pageIdx += step)
			{
				PreviewPageBase pg = _pane.Pages[pageIdx];
				EmfPageMap map = pg.GetPageMap(_pane.DpiX, _pane.DpiY);
				int charIdxInLine;
				int lineStart = 0, lineEnd = map.ElemCount - 1;
				ArrayList charmap = new ArrayList();
				string line = _makeMappedLine(pg, lineStart, lineEnd, 0, 0, out charIdxInLine, charmap);

				// find the string in the line                    
				int[] foundPos = TextSearchUtil.FindTextInstances(searchTxt, line, (backward) ? line.Length - 1 : 0, line.Length, int.MaxValue, !backward, matchCase, matchWords);


				foreach (int pos in foundPos)
				{
					C1TextFragment tf = new C1TextFragment(pageIdx, pos, searchTxt.Length);
					// this index can be off by less than the number of fragments preceding
					// this one on the page, whether previously searched or not.  this
					// can happen if there are spaces in the line or if there aren't, and fragments
					// may be leading space and all, or nearly so.
					CharMapElem cme = (CharMapElem)charmap[pos];
					EmfPageMapElem frag = map.ElemAt(cme.FragIdx);
					tf.Prefix = frag.Text.Substring(0, cme.CharIdx);
					// The match may run past this element's end; Text and Suffix keep to the part
					// inside the element.
					int inFragLen = Math.Min(searchTxt.Length, frag.Text.Length - cme.CharIdx);
					tf.Text = frag.Text.Substring(cme.CharIdx, inFragLen);
					tf.Suffix = frag.Text.Substring(cme.CharIdx + inFragLen);
					ret.Add(tf);
				}
			}
			return ret.ToArray();
		}

		// returns true iff the string was found, and that makes the selection if it was found.
		// the selection range has to fit exactly on searchTxt
		public bool FindText(string searchTxt, bool fromSelection, bool forward, bool matchCase, bool wholeWord)
		{

			if (_pane.Pages.IsEmpty)
			{
				return false;
			}
			if (searchTxt.Length == 0)
			{
				return false;
			}

			Stop();
			// Searching from an empty selection behaves as searching from the document start or
			// end.
			fromSelection = fromSelection && !IsEmpty;
			int firstPg = (fromSelection) ? _startPageIdx : ((forward) ? 0 : _pane.Pages.Count - 1);
			int lastPg = (forward) ? _pane.Pages.Count : -1;
			int stepPg = (forward) ? 1 : -1;
			// Points beyond every element put the drag at the page's first or last element;
			// MaxValue - 1 leaves room for the rectangle's Right and Bottom.
			Point initial = (forward) ? Point.Empty : new Point(Int32.MaxValue - 1, Int32.MaxValue - 1); // operator extrema
			Point final = (forward) ? new Point(Int32.MaxValue - 1, Int32.MaxValue - 1) : Point.Empty;
			for (int searchIdx = firstPg; searchIdx != lastPg; searchIdx += stepPg)
			{
				if (fromSelection && (searchIdx == firstPg))
				{
					Resume();
					// Extends the current selection to the page end so the mapped line covers what
					// lies after it.
					_add(searchIdx, final);
				}
				else
				{
					Clear();
					_start(searchIdx, initial);
					_add(searchIdx, final);
				}
				PreviewPageBase pg = _pane.Pages[searchIdx];
				EmfPageMap map = pg.GetPageMap(_pane.DpiX, _pane.DpiY);
				PageSelection ps = _selByPageIdx(searchIdx);
				int charIdxInLine;
				ArrayList charmap = new ArrayList();
				int fragFirst = ps.FirstFragIdx(Forward);
				int fragLast = ps.LastFragIdx(Forward);
				string line = _makeMappedLine(pg, fragFirst, fragLast, fragFirst, 0, out charIdxInLine, charmap);
				int[] findPos;
				int first, last;
				if (fromSelection && (searchIdx == firstPg))
				{
					if (forward)
					{
						int firstCharIdx = ps.FirstCharIdx(Forward, map.ElemAt(fragFirst).Text.Length);
						// Starts one past the current selection's first character so the same
						// match is not found again.
						findPos = TextSearchUtil.FindTextInstances(searchTxt, line, charIdxInLine + firstCharIdx + 1, int.MaxValue, 1, forward, matchCase, wholeWord);
					}
					else
					{
						int lastNChars = map.ElemAt(fragLast).Text.Length;
						int lastCharIdx = ps.AfterLastCharIdx(Forward, lastNChars);
						// Converts the selection's end within the last fragment into a line
						// position, minus one to step before it.
						findPos = TextSearchUtil.FindTextInstances(searchTxt, line, line.Length - lastNChars + lastCharIdx - 1, int.MaxValue, 1, forward, matchCase, wholeWord);
					}
				}
				else
				{
					if (forward)
					{
						findPos = TextSearchUtil.FindTextInstances(searchTxt, line, 0, int.MaxValue, 1, forward, matchCase, wholeWord);
					}
					else
					{
						findPos = TextSearchUtil.FindTextInstances(searchTxt, line, line.Length - 1, int.MaxValue, 1, forward, matchCase, wholeWord);
					}
				}
				if (findPos.Length == 1)
				{
					first = last = findPos[0];
				}
				else
				{
					first = last = -1;
				}
				if (first >= 0)
				{
					Clear();
					_startPageIdx = searchIdx;
					CharMapElem firstCme = (CharMapElem)charmap[first];
					CharMapElem lastCme = (CharMapElem)charmap[first + searchTxt.Length - 1];
					ps = new PageSelection();
					ps.StartFragIdx = firstCme.FragIdx;
					ps.FragCount = (lastCme.FragIdx - firstCme.FragIdx + 1);
					ps.StartCharIdx = firstCme.CharIdx;
					ps.CharCountInFinalFrag = (lastCme.CharIdx + 1) - ((ps.FragCount == 1) ? ps.StartCharIdx : 0);
					_pageSels.Add(ps);
					return true;
				}
			}
			// No match on any page leaves an empty selection.
			Clear();
			return false;
		}

		#endregion internal intf

		#region implementation

		PageSelection _selByPageIdx(int pageIdx)
		{
			// Page selections are stored in drag order from the start page, so a backward
			// selection counts down from _startPageIdx.
			int idx = (Forward) ? pageIdx - _startPageIdx : _startPageIdx - pageIdx;
			if ((idx >= 0) && (idx < _pageSels.Count))
			{
				return _pageSels[idx];
			}
			return null;
		}

		void _start(int pageIdx, Point emfPt)
		{
			_startPageIdx = pageIdx;
			PreviewPageBase pg = _pane.Pages[_startPageIdx];
			EmfPageMap map = pg.GetPageMap(_pane.DpiX, _pane.DpiY);
			EmfPageMapElem pme = map.ElemAt(emfPt);
			// set up selection as one fragment, Forward == true:
			PageSelection ps = new PageSelection();
			ps.StartFragIdx = pme.Idx;
			ps.StartCharIdx = Math.Max(pme.CharIdxAt(emfPt), 0);
			ps.FragCount = 1;
			ps.CharCountInFinalFrag = 0;
			_pageSels.Add(ps);
			_selecting = true;
		}

		void _add(int pageIdx, Point emfPt)
		{
			// re-initialize all but the _onsetPageIdx
			_pageSels.RemoveRange(1, _pageSels.Count - 1);

			// re-initialize the first page in the selection
			PageSelection ps;
			PreviewPageBase pg;
			EmfPageMap map;
			EmfPageMapElem pme;
			int i, k;

			if (pageIdx != _startPageIdx)
			{
				// remap the first page selection
				_forward = (pageIdx > _startPageIdx);
				ps = _selByPageIdx(_startPageIdx);
				pg = _pane.Pages[_startPageIdx];
				map = pg.GetPageMap(_pane.DpiX, _pane.DpiY);
				if (_forward)
				{
					pme = map.ElemAt(map.ElemCount - 1);
					ps.FragCount = map.ElemCount - ps.StartFragIdx;
					// With one fragment, the count is measured from StartCharIdx; with several,
					// the final fragment counts from its own start.
					ps.CharCountInFinalFrag = pme.Text.Length - ((ps.FragCount == 1) ? ps.StartCharIdx : 0); // relies on weirdo computation :)
					for (i = _startPageIdx + 1; i <= pageIdx; i++)
					{
						ps = new PageSelection();
						ps.SelectPageForward(_pane, _pane.Pages[i]);
						_pageSels.Add(ps);
					}
				}
				else
				{
					pme = map.ElemAt(0);
					ps.FragCount = ps.StartFragIdx + 1;
					// Backward, CharCountInFinalFrag counts characters leading back from the end
					// of the earliest fragment, so one fragment keeps StartCharIdx characters.
					ps.CharCountInFinalFrag = (ps.FragCount == 1) ? ps.StartCharIdx : pme.Text.Length;
					for (k = _startPageIdx - 1; k >= pageIdx; k--)
					{
						ps = new PageSelection();
						ps.SelectPageBackward(_pane, _pane.Pages[k]);
						_pageSels.Add(ps);
					}
				}
			}
			ps = _selByPageIdx(pageIdx);
			pg = _pane.Pages[pageIdx];
			map = pg.GetPageMap(_pane.DpiX, _pane.DpiY);
			pme = map.ElemAt(emfPt);
			int pmeCharIdx = pme.CharIdxAt(emfPt);
			// A negative result means the element lies before the point, which decides how a miss
			// between characters is resolved.
			int comp = ((IComparable)pme).CompareTo(emfPt);

			if (pme.Idx == ps.StartFragIdx)
			{
				// new is same as old; operations are degenerative
				if (pageIdx == _startPageIdx)
				{
					// On the start page, the direction follows whether the pointer lies past the
					// start character.
					_forward = (comp < 0) || (pmeCharIdx >= ps.StartCharIdx);
				}
				ps.FragCount = 1;
				if (pmeCharIdx < 0)
				{
					// Past the element, everything to its end is taken; before it, -1 makes the
					// count come out empty.
					pmeCharIdx = (comp < 0) ? pme.Text.Length - 1 : -1;
				}
				if (Forward)
				{
					// Example: StartCharIdx 2 and pointer on char 5 selects 4 characters, 2
					// through 5.
					ps.CharCountInFinalFrag = (pmeCharIdx - ps.StartCharIdx + 1);
				}
				else
				{
					// Backward excludes the character under the pointer: StartCharIdx 5, pointer
					// on 2 gives 2, chars 3 and 4.
					ps.CharCountInFinalFrag = ps.StartCharIdx - pmeCharIdx - 1;
				}
			}
			else if (pme.Idx > ps.StartFragIdx)
			{
				// forward
				if (pageIdx == _startPageIdx)
				{
					_forward = true;
				}
				ps.FragCount = pme.Idx - ps.StartFragIdx + 1;
				if (pmeCharIdx < 0)
				{
					pmeCharIdx = (comp > 0) ? -1 : pme.Text.Length - 1;
				}
				ps.CharCountInFinalFrag = pmeCharIdx + 1;
			}
			else
			{
				// backward
				if (pageIdx == _startPageIdx)
				{
					_forward = false;
				}
				ps.FragCount = ps.StartFragIdx - pme.Idx + 1;
				if (pmeCharIdx < 0)
				{
					// A miss before the element selects all of it; after it, selects nothing.
					pmeCharIdx = (comp > 0) ? 0 : pme.Text.Length;
				}
				ps.CharCountInFinalFrag = pme.Text.Length - pmeCharIdx;
			}
		}

		// creates a _string_ in which multiple lines hide as elements, like crypsis in air travel
		// and charmap maps the index of a character in the string to a fragment idx, charidx pair
		private string _makeMappedLine(PreviewPageBase pg, int pmeFrom, int pmeTo, int pmeOrg, int charIdxInPmeOrg, out int charIdxInLine, ArrayList charmap)
		{
			charIdxInLine = 0;
			StringBuilder sb = new StringBuilder();
			// The seed '\0' differs from a space, so the first element may get a separator when it
			// does not start with a space.
			string lastString = new string('\0', 1);
			EmfPageMap map = pg.GetPageMap(_pane.DpiX, _pane.DpiY);
			Rectangle lineRect = map.ElemAt(pmeFrom).Rect;
			for (int i = pmeFrom; i <= pmeTo; i++)
			{
				EmfPageMapElem pme = map.ElemAt(i);
				int appendIdxFix = sb.Length;
				// An empty last element is skipped so it adds neither text nor a separator.
				if ((i < pmeTo) || (pme.Text.Length > 0))
				{
					if (_appendTextToLine(sb, pme.Text, pme, lineRect, lastString, '\0'))
					{
						// we added an artificial space - to CharMapElem i
						// we want to do this here instead of in AppendTextTo,
						// because pme is completely accessible, and we update
						// the charmap in other loops.
						charmap.Add(new CharMapElem(i, 0));
						appendIdxFix++;
					}
				}
				for (int j = 0; j < sb.Length - appendIdxFix; j++)
				{
					charmap.Add(new CharMapElem(i, j));
				}
				if (i == pmeOrg)
				{
					// Clamped to the last string index so a position past the end still lands
					// inside the line.
					charIdxInLine = Math.Min(appendIdxFix + Math.Max(charIdxInPmeOrg, 0), sb.Length - 1);
				}

				lastString = pme.Text;
				lineRect = _appendRect(lineRect, pme.Rect);
			}
			return sb.ToString();
		}

		void _locateWord(string line, int startPos, out int pos, out int len)
		{
			pos = 0;
			// Scans left from startPos for the first non-word character; the word begins just
			// after it.
			for (int i = startPos; i >= 0; i--)
			{
				if (!Char.IsLetterOrDigit(line, i))
				{
					pos = i + 1;
					break;
				}
			}
			len = line.Length - pos;
			for (int i = pos; i < line.Length; i++)
			{
				if (!Char.IsLetterOrDigit(line, i))
				{
					len = i - pos;
					break;
				}
			}
		}

		void _findLine(EmfPageMap map, EmfPageMapElem pme, out int pmeFrom, out int pmeTo)
		{
			Rectangle lineRect = pme.Rect;
			int i = pmeFrom = pmeTo = pme.Idx;
			for (int j = i - 1; j >= 0; j--)
			{
				pme = map.ElemAt(j);
				if (!EmfPageMap.SameLine(pme.Rect, lineRect))
				{
					pmeFrom = j + 1;
					break;
				}
				else
				{
					pmeFrom = j;
					lineRect = _appendRect(pme.Rect, lineRect);
				}
			}
			for (int j = i + 1; j < map.ElemCount; j++)
			{
				pme = map.ElemAt(j);
				if (!EmfPageMap.SameLine(lineRect, pme.Rect))
				{
					pmeTo = j - 1;
					break;
				}
				else
				{
					pmeTo = j;
					lineRect = _appendRect(lineRect, pme.Rect);
				}
			}
		}

		void _selectedLines(StringCollection lines, int pageIdx)
		{
			PageSelection ps = _selByPageIdx(pageIdx);
			if (ps == null)
			{
				return;
			}
			StringBuilder sb = new StringBuilder();
			PreviewPageBase pg = _pane.Pages[pageIdx];
			EmfPageMap map = pg.GetPageMap(_pane.DpiX, _pane.DpiY);
			int first = ps.FirstFragIdx(Forward);
			int last = ps.LastFragIdx(Forward);
			string lastString = string.Empty;
			Rectangle lineRect = Rectangle.Empty;
			string s = string.Empty;
			for (int i = first; i <= last; i++)
			{
				EmfPageMapElem pme = map.ElemAt(i);
				if (EmfPageMap.IsPageEndingElem(pme))
				{
					// don't add page ending elems to the line.
					continue;
				}
				if (i == first)
				{
					// first item:
					int first_char = ps.FirstCharIdx(Forward, pme.Text.Length);
					int last_char = (i == last) ? ps.AfterLastCharIdx(Forward, pme.Text.Length) : pme.Text.Length;
					s = pme.Text.Substring(first_char, last_char - first_char);
					lineRect = pme.Rect;
					// Treating the previous text as a space stops a separator being put before the
					// first fragment.
					lastString = " "; // don't trim leading space
				}
				else if (i == last)
				{
					// last item:
					s = pme.Text.Substring(0, ps.AfterLastCharIdx(Forward, pme.Text.Length));
				}
				else
				{
					// non-first or last item
					s = pme.Text;
				}
				if (EmfPageMap.SameLine(lineRect, pme.Rect))
				{
					_appendTextToLine(sb, s, pme, lineRect, lastString, ' ');
					lineRect = _appendRect(lineRect, pme.Rect);
				}
				else
				{
					// end this line:
					lines.Add(sb.ToString());
					sb.Remove(0, sb.Length);
					sb.Append(s);
					lineRect = pme.Rect;
				}
				lastString = s;
			}
			lines.Add(sb.ToString());
		}
		bool _appendTextToLine(StringBuilder sb, string str, EmfPageMapElem pme, Rectangle lineRect, string lastString, char separator)
		{
			bool separatorAdded = false;
			// append text to the line, mind the separators: do space or tab(?) to relieve word ends.
			if (!lastString.EndsWith(" ") && !str.StartsWith(" "))
			{
				if (!EmfPageMap.SameLine(lineRect, pme.Rect) || _inlineRectsSeparated(lineRect, pme.Rect))
				{
					sb.Append(separator);
					separatorAdded = true;
				}
			}
			sb.Append(str);
			return separatorAdded;
		}

		static Rectangle _appendRect(Rectangle r1, Rectangle r2)
		{
			// when putting two rectangles to a line we can only put
			// them side by side, they don't overlay.  calling this
			// function produces the delta indicated.
			r1.Width = Math.Abs(r2.Right - r1.Left);
			// Width assumes r2 lies to the right of r1 on the same line; Abs keeps it non-negative
			// otherwise.
			r1.Height = Math.Max(r2.Bottom, r1.Bottom) - Math.Min(r2.Top, r1.Top);
			return r1;
		}

		bool _inlineRectsSeparated(Rectangle r1, Rectangle r2)
		{
			// Gaps of 2 units or less count as touching, so no separator is inserted.
			return Math.Abs(r1.Right - r2.Left) > 2;
		}

		void _pane_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "Document")
			{
				// user is fooling with the target document
				Clear();
			}
		}

		private void Pages_PagesChanging(object sender, PagesChangeEventArgs e)
		{
			Clear();
		}


		#endregion implementation

		#region aux structures
		// the page contains a list of these; each holds: the index of the first item, the index of the last,
		// and the number of chars in the final fragment.  therefore the number of chars in any other
		// element can be conrolled if needed.  
		struct CharMapElem
		{
			public int FragIdx;
			public int CharIdx;
			public CharMapElem(int fragIdx, int charIdx)
			{
				FragIdx = fragIdx; CharIdx = charIdx;
			}
		}

		class PageSelection
		{
			public int StartFragIdx, StartCharIdx, FragCount, CharCountInFinalFrag;
			public void SelectPageForward(FenleVelPane pane, PreviewPageBase pg)
			{
				EmfPageMap map = pg.GetPageMap(pane.DpiX, pane.DpiY);
				StartFragIdx = 0;
				StartCharIdx = 0;
				FragCount = map.ElemCount;
				CharCountInFinalFrag = map.ElemAt(map.ElemCount - 1).Text.Length;
			}
			public void SelectPageBackward(FenleVelPane pane, PreviewPageBase pg)
			{
				EmfPageMap map = pg.GetPageMap(pane.DpiX, pane.DpiY);
				StartFragIdx = map.ElemCount - 1;
				// Starts just past the last character of the final element, as backward ends are
				// exclusive; Max keeps 0 when its text is empty.
				StartCharIdx = Math.Max(map.ElemAt(map.ElemCount - 1).Text.Length, 0);
				FragCount = map.ElemCount;
				CharCountInFinalFrag = map.ElemAt(0).Text.Length;
			}
			#region wrap the utility calcs
			public int FirstFragIdx(bool forward)
			{
				return (forward) ? StartFragIdx : StartFragIdx - FragCount + 1;
			}
			public int LastFragIdx(bool forward)
			{
				return (forward) ? StartFragIdx + FragCount - 1 : StartFragIdx;
			}
			public int FirstCharIdx(bool forward, int charsInFirstFrag)
			{
				// Backward selections end at StartCharIdx, so their first character lies
				// CharCountInFinalFrag before the end of the earliest fragment.
				return (forward) ? StartCharIdx : (FragCount == 1) ? StartCharIdx - CharCountInFinalFrag : charsInFirstFrag - CharCountInFinalFrag;
			}
			public int AfterLastCharIdx(bool forward, int charsInLastFrag)
			{
				// Returns an exclusive end: the index just past the last selected character.
				return (forward) ? (FragCount == 1) ? StartCharIdx + CharCountInFinalFrag : CharCountInFinalFrag : StartCharIdx;
			}
			#endregion
		}
		#endregion aux structures
	}
}
