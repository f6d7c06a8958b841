/*
 * Spell-checks the text of an MSHTML document hosted in a Windows Forms control by walking it word
 * by word with markup pointers and marking rejected words with wavy-underline highlight segments.
 * Edits reported through the dirty-range change sink and explicit enumerate calls are merged by
 * the nested DirtyInterval into one pending span. A Windows Forms timer hands that span to
 * _ChangePopup in chunks, where each word goes to the check-word handler and is then filtered for
 * URLs, named characters, eastern-language text and temporary ignores. The word holding the caret
 * is not underlined at once but parked in m_cursorLeft/m_cursorRight until selection, mouse or
 * focus changes call _UpdateCursor. A static list keeps wrappers per control and document pair,
 * and Dispose unadvises the event sink and releases the COM objects held.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using C1.Win.LandeRoChecker.Interfaces;

namespace C1.Win.LandeRoChecker
{
	/// <summary>
	/// Implements the spell-checkable editor contract over one document and is also the document's
	/// event sink and change sink, so the same instance receives HTMLDocumentEvents2 calls and
	/// IHTMLChangeSink.Notify.
	/// </summary>
	internal class WebDocumentWrapper : ISpellCheckableEditorEx, IDisposable, IHTMLChangeSink,
		HTMLDocumentEvents2
	{
		#region Internal

		/// <summary>
		/// Looks up a wrapper by reference equality on both the control and the document; when none
		/// matches it creates and registers one and sets shouldDispose, telling the caller it owns
		/// the new instance, while a reused wrapper is left to whoever created it.
		/// </summary>
		internal static WebDocumentWrapper GetOrCreateWrapper(Control control, IHTMLDocument2 document, out bool shouldDispose)
		{
			shouldDispose = false;
			WebDocumentWrapper w = null;
			foreach (WebDocumentWrapper cur in Wrappers)
			{
				if (cur.Control == control && cur.Document == document)
				{
					w = cur;
					break;
				}
			}
			if (w == null)
			{
				w = new WebDocumentWrapper(control, document);
				shouldDispose = true;
				Wrappers.Add(w);
			}
			return w;
		}

		/// <summary>
		/// Registry shared by all instances; entries are added only by GetOrCreateWrapper and
		/// removed by RemoveWrappers or Dispose.
		/// </summary>
		internal static List<WebDocumentWrapper> Wrappers = new List<WebDocumentWrapper>();

		/// <summary>
		/// Removes every entry for the control without disposing it; the index advances only when
		/// nothing was removed, because RemoveAt shifts the next entry into slot i.
		/// </summary>
		internal static void RemoveWrappers(Control control)
		{
			int i = 0;
			while (i < Wrappers.Count)
			{
				if (Wrappers[i].Control == control)
					Wrappers.RemoveAt(i);
				else
					i++;
			}
		}

		#endregion

		#region Constructors and destructor
		/// <summary>
		/// Order matters: the markup container and event subscription need m_document, pointers
		/// need MarkupServices from it, and the DirtyInterval comes last because its constructor
		/// creates pointers through this wrapper and calls its positioning check.
		/// </summary>
		public WebDocumentWrapper(Control control, IHTMLDocument2 document)
		{
			m_control = control;
			m_document = document;

			m_documentIsComplete = _CanWorkWithDocument();
			m_markupContainer = m_document as IMarkupContainer2;
			// Registers for dirty-range notifications only if the document is already complete;
			// otherwise onreadystatechange retries once it becomes complete.
			_RequestDirtyRangeNotifications();
			// Advises this object as event sink; the cookie stored there is what _ReleaseDirtySink
			// later unadvises.
			_GetConnectionPoint();

			m_markupStart = _NewPointer();
			m_markupFinish = _NewPointer();
			m_cursorLeft = _NewPointer();
			m_cursorRight = _NewPointer();
			m_cursorPosition = _NewPointer();

			// If reading the current selection range throws, the selection is reset to a collapsed
			// range at the start of the body so later selection-based calls get a usable range.
			_CheckCursorRangeValid();

			if (m_control != null)
			{
				// Losing focus flushes the parked caret word so it receives its underline.
				m_control.Leave += Control_Leave;
			}
			m_dirtyInterval = new DirtyInterval(this);
		}

		/// <summary>
		/// After Dispose the wrapper holds no document, pointers or timer, so no member may be
		/// called on it again. The dirty interval is disposed before the sink is unadvised, which
		/// disposes its timer so no further tick reaches _ChangePopup.
		/// </summary>
		public void Dispose()
		{
			Wrappers.Remove(this);
			SetCheckWordHandler(null);
			m_dirtyInterval.Dispose();
			if (m_control != null)
			{
				m_control.Leave -= Control_Leave;
			}
			m_control = null;
			_ReleaseDirtySink();
			Marshal.ReleaseComObject(m_markupContainer);
			Marshal.ReleaseComObject(m_document);
			Marshal.ReleaseComObject(m_cursorLeft);
			Marshal.ReleaseComObject(m_cursorRight);
			Marshal.ReleaseComObject(m_markupStart);
			Marshal.ReleaseComObject(m_markupFinish);
			if (m_notCursor != null)
			{
				m_notCursor.Clear();
				m_notCursor = null;
			}
			m_docBodyTextRange = null;
			m_document = null;
			if (m_cursorSegments != null)
			{
				m_cursorSegments.Clear();
				m_cursorSegments = null;
			}
			if (m_documents != null)
			{
				m_documents.Clear();
				m_documents = null;
			}
			if (m_tmpIgnoreWords != null)
			{
				m_tmpIgnoreWords.Clear();
				m_tmpIgnoreWords = null;
			}
			m_cursorRange = null;
			m_markupStart = null;
			m_markupFinish = null;
			m_markupContainer = null;
			m_connectionPoint = null;

			m_renderStyle = null;
			m_dirtyInterval = null;
			m_cursorRight = null;
			m_cursorLeft = null;
		}
		#endregion

		#region Private members
		private void Control_Leave(object sender, EventArgs e)
		{
			_UpdateCursor();
		}
		/// <summary>
		/// Finds the document's connection point for the GUID below and advises this object, which
		/// implements HTMLDocumentEvents2, as the sink; the returned cookie identifies the
		/// subscription for Unadvise.
		/// </summary>
		private void _GetConnectionPoint()
		{
			Guid guid = new Guid("3050f613-98b5-11cf-bb82-00aa00bdce0b");
			(m_document as IConnectionPointContainer).FindConnectionPoint(
				ref guid, out m_connectionPoint);
			m_connectionPoint.Advise(this, out m_cookie);
		}
		/// <summary>
		/// Ends the subscription made in _GetConnectionPoint; called from Dispose.
		/// </summary>
		private void _ReleaseDirtySink()
		{
			m_connectionPoint.Unadvise(m_cookie);
		}
		#endregion

		#region ITextControl Members

		public Control Control
		{
			get { return m_control; }
		}

		/// <summary>
		/// Always reports false; assigned values are discarded.
		/// </summary>
		bool ISpellCheckableEditor.HideSelection
		{
			get
			{
				return false;
			}
			set
			{

			}
		}

		/// <summary>
		/// Surprisingly invented method. There was no way to insert raw html
		/// but pasting it through selection.
		/// </summary>
		public static void PasteText(IHTMLTxtRange range, string value)
		{
			// For a textarea the new value is built as the text before the range, then value, then
			// the text after the range, written back through the value property, and the range is
			// then moved onto the inserted text. Example: textarea "abc def" with the range on
			// "def" and value "xyz" gives start 4 and "abc xyz", and the range ends up covering
			// "xyz". Any other element gets pasteHTML, so value is inserted as markup.
			IHTMLElement parentElement = range.parentElement();
			if (parentElement!=null &&
				(parentElement is IHTMLTextAreaElement))
			{
				// whole ends at the range's start, so its text is everything before the insertion
				// point and its length is the character offset used below.
				IHTMLTxtRange whole = range.duplicate();
				whole.moveToElementText(parentElement);
				whole.setEndPoint("EndToStart", range);
				int start = whole.text.Length;
				string res = whole.text + value;
				whole.moveToElementText(parentElement);
				// Now whole starts at the range's end, giving the text that follows the replaced
				// part.
				whole.setEndPoint("StartToEnd", range);
				res += whole.text;

				if (parentElement is IHTMLTextAreaElement)
					(parentElement as IHTMLTextAreaElement).value = res;

				// Rebuilds the range over the inserted text: element start, forward start
				// characters, collapse, extend by the inserted length, then scroll it into view.
				range.moveToElementText(parentElement);
				range.moveStart("character", start);
				range.collapse(true);
				range.moveEnd("character", value.Length);
				range.scrollIntoView(true);
			}
			else
				range.pasteHTML(value);		
		}

		/// <summary>
		/// Reading is not supported; writing replaces the current selection through PasteText.
		/// </summary>
		public string SelectedText
		{
			get
			{
				throw new NotSupportedException();
			}
			set
			{
				IHTMLSelectionObject sel = m_document.selection;
				IHTMLTxtRange range = sel.createRange() as IHTMLTxtRange;
				PasteText(range, value);
				// The edit makes the word list stale, so the next Text or SelectionStart read
				// rebuilds it.
				m_hasValidCursorRange = false;
				Marshal.ReleaseComObject(range);
				Marshal.ReleaseComObject(sel);
			}
		}

		/// <summary>
		/// Reports only whether the selection is empty: 0 when the range equals its collapsed copy,
		/// 1 for any non-empty selection whatever its real length.
		/// </summary>
		public int SelectionLength
		{
			get
			{
				IHTMLSelectionObject sel = m_document.selection;
				IHTMLTxtRange range = sel.createRange() as IHTMLTxtRange;
				IHTMLTxtRange duplicate = range.duplicate();
				try
				{
					duplicate.collapse(true);
					return range.isEqual(duplicate) ? 0 : 1;
				}
				finally
				{
					Marshal.ReleaseComObject(duplicate);
					Marshal.ReleaseComObject(range);
					Marshal.ReleaseComObject(sel);
				}
			}
			// Collapses the selection to its start and extends it by value characters, so the
			// start is kept and the length replaced.
			set
			{
				IHTMLSelectionObject sel = m_document.selection;
				IHTMLTxtRange range = sel.createRange() as IHTMLTxtRange;
				try
				{
					range.collapse(true);
					range.moveEnd("character", value);
					range.select();
				}
				finally
				{
					Marshal.ReleaseComObject(range);
					Marshal.ReleaseComObject(sel);
				}
			}
		}

		/// <summary>
		/// Moves forward to the end of the next word and back to that word's beginning, so a
		/// pointer inside or just before a word ends at that word's beginning, the form in which
		/// word starts are kept in Words.
		/// </summary>
		private void _ExtendMarkupPointerToWordEnd(IMarkupPointer cur)
		{
			cur.MoveUnit(_MOVEUNIT_ACTION.MOVEUNIT_NEXTWORDEND);
			cur.MoveUnit(_MOVEUNIT_ACTION.MOVEUNIT_PREVWORDBEGIN);
		}

		/// <summary>
		/// Computes the caret offset within the text that Text returns: the word list is refreshed,
		/// the selection start is snapped to its word start, the matching Words entry is found by
		/// pointer equality, and the lengths of all earlier words plus their separators are summed.
		/// Example: words Hi, there, friend with the caret in friend gives index 2 and 2+1+5+1 = 9.
		/// If no word matches, the index stays 0 and the result is 0.
		/// </summary>
		int ISpellCheckableEditor.SelectionStart
		{
			get
			{
				_PostCleanText();
				IHTMLSelectionObject sel = m_document.selection;
				IHTMLTxtRange range;
				try
				{
					range = sel.createRange() as IHTMLTxtRange;
				}
				catch
				{
					// A selection that cannot produce a text range reports offset 0.
					Marshal.ReleaseComObject(sel);
					return 0;
				}
				IMarkupPointer left = _NewPointer();
				IMarkupPointer right = _NewPointer();
				MarkupServices.MovePointersToRange(range, left, right);
				_ExtendMarkupPointerToWordEnd(left);
				int curWord = 0;
				for (int i = 0; i < Words.Count; i++)
				{
					if (_Same(Words[i].Pointer, left))
					{
						curWord = i;
						break;
					}
				}
				int res = 0;
				for (int i = 0; i < curWord; i++)
				{
					res += Words[i].Text.Length;
					res += _GetWhitespaceAfterWord(i).Length;
				}
				return res;
			}
			set
			{
				throw new NotSupportedException();
			}
		}

		/// <summary>
		/// Tokens treated as joiners: Text emits no space before or after them.
		/// </summary>
		private bool _IsRealPunctuation(string item)
		{
			return item == "." || item == "/" || item=="&" || item == "@" || item=="?";
		}

		/// <summary>
		/// One copy moves to the next word beginning and the other to the next sentence boundary;
		/// equal positions mean the following word opens a new sentence, so the word at start ends
		/// one. Any COM failure during the moves counts as not an end.
		/// </summary>
		private bool _WordIsEndOfSentence(IMarkupPointer start)
		{
			IMarkupPointer sentenceStart = _NewPointer();
			IMarkupPointer wordStart = _NewPointer();
			try
			{
				int isPoint = 0;
				sentenceStart.MoveToPointer(start);
				wordStart.MoveToPointer(start);

				try
				{
					sentenceStart.MoveUnit(_MOVEUNIT_ACTION.MOVEUNIT_NEXTWORDBEGIN);
					wordStart.MoveUnit(_MOVEUNIT_ACTION.MOVEUNIT_NEXTSENTENCE);
					sentenceStart.IsEqualTo(wordStart, out isPoint);
					return isPoint != 0;
				}
				catch
				{
					return false;
				}
			}
			finally
			{
				Marshal.ReleaseComObject(sentenceStart);
				Marshal.ReleaseComObject(wordStart);
			}
		}

		private string _GetWhitespaceAfterWord(int wordIndex)
		{
			if (Words[wordIndex].EndOfSentence)
				return " ";
			if (wordIndex >= Words.Count-1)
				return "";
			if (_IsRealPunctuation(Words[wordIndex].Text))
				return "";
			if (_IsRealPunctuation(Words[wordIndex+1].Text))
				return "";
			return " ";
		}

		/// <summary>
		/// Builds plain text from the rebuilt word list, not from the document, so spacing follows
		/// _GetWhitespaceAfterWord and offsets agree with SelectionStart and Select. Reading it
		/// clears m_spellingAllowed, so the next Select does not auto-ignore.
		/// </summary>
		public string Text
		{
			get
			{
				m_spellingAllowed = false;
				_PostCleanText();
				StringBuilder builder = new StringBuilder();
				for (int i = 0; i < Words.Count; i++)
				{
					Word word = Words[i];
					string whitespaceAfterWord = _GetWhitespaceAfterWord(i);
					builder.Append(word.Text + whitespaceAfterWord);
				}
				return builder.ToString();
			}
			set
			{
				throw new NotSupportedException();
			}
		}

		/// <summary>
		/// Marks a spell session. m_spellingAllowed becomes true only after a Select, so the first
		/// Select of a session ignores nothing and each later one ignores the word selected before.
		/// </summary>
		public void BeginSpell()
		{
			m_spellingStarted = true;
			m_spellingAllowed = false;
		}

		public void EndSpell()
		{
			m_spellingStarted = false;
		}

		/// <summary>
		/// The whole document is one block, so there is never further text to load.
		/// </summary>
		bool ISpellCheckableEditor.HasMoreText()
		{
			return false;
		}

		/// <summary>
		/// Maps an offset in Text back to a word: word lengths plus separators are added until the
		/// running total reaches start, then that word's stored pointer up to its next word end is
		/// selected. Example: start 9 in Hi there friend gives totals 3 and 9 and selects friend.
		/// With no words the body range is collapsed to its start and selected.
		/// </summary>
		void ISpellCheckableEditor.Select(int start, int length)
		{
			// Within a session, a second Select means the user moved past the previous error, so
			// the current one is added to the temporary ignore list first.
			if ((m_spellingStarted) && (m_spellingAllowed))
				IgnoreCurrentError();

			int currentPosition = 0;
			int i = 0;
			IHTMLBodyElement body = m_document.body as IHTMLBodyElement;
			IHTMLTxtRange txtRange = body.createTextRange();
			if (Words.Count == 0)
				txtRange.collapse(true);
			else
			{
				while (currentPosition < start)
				{
					currentPosition += Words[i].Text.Length;
					currentPosition += _GetWhitespaceAfterWord(i).Length;
					i++;
				}
				IMarkupPointer left = _NewPointer();
				IMarkupPointer right = _NewPointer();
				left.MoveToPointer(Words[i].Pointer);
				right.MoveToPointer(left);
				right.MoveUnit(_MOVEUNIT_ACTION.MOVEUNIT_NEXTWORDEND);
				MarkupServices.MoveRangeToPointers(left, right, txtRange);
			}
			txtRange.select();
			Marshal.ReleaseComObject(body);
			Marshal.ReleaseComObject(txtRange);
			m_spellingAllowed = true;
		}

		/// <summary>
		/// Ignores the word that the current cursor range covers.
		/// </summary>
		public void IgnoreCurrentError()
		{
			IHTMLTxtRange range = _GetCursorRange();
			Ignore(new SpellTarget(range.text, range, MarkupServices, false));
		}

		/// <summary>
		/// Compares the cursor range text and its start pointer with the temporary ignore list,
		/// using the same rule as the highlight filter.
		/// </summary>
		public bool IsCurrentErrorIgnored()
		{
			IHTMLTxtRange range = _GetCursorRange();
			IMarkupPointer left = _NewPointer();
			IMarkupPointer right = _NewPointer();
			MarkupServices.MovePointersToRange(range, left, right);
			return _WeakIsIgnored(range.text, left);
		}

		/// <summary>
		/// The list lives only in memory; after adding, the whole body is rescanned with clearing,
		/// so the underline of that word at that position is not recreated.
		/// </summary>
		public void Ignore(SpellTarget error)
		{
			if (m_tmpIgnoreWords == null)
				m_tmpIgnoreWords = new List<SpellTarget>();
			m_tmpIgnoreWords.Add(error);
			_ChangePopup(true, _SetEdgeMarkersWholeBody, true);
		}

		/// <summary>
		/// Text must match case-sensitively and the target must report the same word start, so
		/// other occurrences of the same word are still checked.
		/// </summary>
		private bool _ErrorMatches(SpellTarget err,
			string item, IMarkupPointer start)
		{
			return (string.Compare(err.Text, item, false) == 0)
				&& (err.CompareWordStart(start));
		}

		private bool _WeakIsIgnored(string item, IMarkupPointer start)
		{
			if (m_tmpIgnoreWords != null)
			{
				foreach (SpellTarget err in m_tmpIgnoreWords)
				{
					if (_ErrorMatches(err, item, start))
						return true;
				}
			}
			return false;
		}

		#region Focus setting helpers
		
		/// <summary>
		/// Looks for a public parameterless Focus declared on the control's runtime type itself;
		/// DeclaredOnly excludes inherited ones, and when none is found nothing is called.
		/// </summary>
		private void _SetFocusImpl(Control ctrl)
		{
			MethodInfo mi = ctrl.GetType().GetMethod("Focus",
				BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
			if (mi != null && mi.GetParameters().Length == 0)
				mi.Invoke(ctrl, null);
		}

		public void RestoreCaret()
		{
			_SetFocusImpl(m_control);
		}
		#endregion

		public IHTMLDocument2 Document
		{
			get
			{
				return m_document;
			}
		}

		/// <summary>
		/// Drops the parked caret word and removes every highlight segment from the document,
		/// releasing each segment object.
		/// </summary>
		public void Clear()
		{
			_ReleaseMarkupPointers();
			if (m_cursorSegments==null)
				return;
			foreach (HighlightSegmentInfo info in m_cursorSegments)
			{
				m_dirtyInterval.ClearSegment(info.Segment);
			}
			m_cursorSegments.Clear();
		}

		/// <summary>
		/// Removes segments overlapping start..end and drops the parked caret word when it lies
		/// wholly inside that span; curStart and curFinish are scratch pointers reused for every
		/// segment.
		/// </summary>
		public void Clear(IMarkupPointer start, IMarkupPointer end)
		{
			_EnsureMarkupPointersLteqWindow(start, end);
			if (m_cursorSegments == null)
				return;
			IMarkupPointer curStart = _NewPointer();
			IMarkupPointer curFinish = _NewPointer();
			try
			{
				int i = 0;
				// The index advances only when nothing was removed, since RemoveAt shifts the next
				// segment into slot i.
				while (i < m_cursorSegments.Count)
				{
					IHighlightSegment segment = m_cursorSegments[i].Segment;
					if (_CheckSegmentInRange(segment, start, end, curStart, curFinish))
					{
						m_dirtyInterval.ClearSegment(segment);
						m_cursorSegments.RemoveAt(i);
					}
					else
						i++;
				}
			}
			finally
			{
				Marshal.ReleaseComObject(curStart);
				Marshal.ReleaseComObject(curFinish);
			}
		}


		/// <summary>
		/// A segment whose pointers are no longer positioned counts as in range and gets removed.
		/// Otherwise it overlaps when it ends strictly after start and begins strictly before end,
		/// so a segment that only touches start or end is kept.
		/// </summary>
		private bool _CheckSegmentInRange(IHighlightSegment segment,
			IMarkupPointer start, IMarkupPointer end,
			IMarkupPointer curStart, IMarkupPointer curFinish)
		{
			segment.GetPointers(curStart, curFinish);
			if (!_PointerIsPositioned(curStart) ||
				!_PointerIsPositioned(curFinish))
				return true;
			return (!_Less(curFinish, start)) &&
				(!_Greater(curStart, end));
		}

		/// <summary>
		/// Compares the four end-point pairs of the two ranges; equal ends or equal starts count as
		/// overlap, and the sign patterns below accept ranges that cross or contain one another.
		/// </summary>
		private bool _CheckRangeInSelection(IHTMLTxtRange range1, IHTMLTxtRange range2)
		{
			int r1 = range1.compareEndPoints("EndToStart", range2);
			int r2 = range1.compareEndPoints("EndToEnd", range2);
			int r3 = range1.compareEndPoints("StartToStart", range2);
			int r4 = range1.compareEndPoints("StartToEnd", range2);

			if ((r2 == 0) || (r3 == 0))
				return true;

			if ((r3 == -1) && (r1 == 1) ||
				(r4 == -1) && (r2 == 1) ||
				(r3 == 1) && (r2 == -1) ||
				(r3 == -1) && (r2 == 1))
				return true;
			return false;
		}


		/// <summary>
		/// Pointer comparisons: each COM call reports a nonzero int for true. _Greater and _Less
		/// include equality, the Strict versions do not.
		/// </summary>
		private bool _Same(IMarkupPointer m1, IMarkupPointer m2)
		{
			int res;
			m1.IsEqualTo(m2, out res);
			return res != 0;
		}
		private bool _Greater(IMarkupPointer m1, IMarkupPointer m2)
		{
			int res;
			m1.IsRightOfOrEqualTo(m2, out res);
			return res != 0;
		}

		private bool _Less(IMarkupPointer m1, IMarkupPointer m2)
		{
			int res;
			m1.IsLeftOfOrEqualTo(m2, out res);
			return res != 0;
		}

		private bool _StrictGreater(IMarkupPointer m1, IMarkupPointer m2)
		{
			int res;
			m1.IsRightOf(m2, out res);
			return res != 0;
		}

		private bool _StrictLess(IMarkupPointer m1, IMarkupPointer m2)
		{
			int res;
			m1.IsLeftOf(m2, out res);
			return res != 0;
		}

		/// <summary>
		/// Unpositioned pointers serve throughout as the empty or unset marker.
		/// </summary>
		private bool _PointerIsPositioned(IMarkupPointer pointer)
		{
			int res;
			pointer.IsPositioned(out res);
			return res != 0;
		}

		/// <summary>
		/// Queues the whole body without clearing old segments and without caret handling; the
		/// DirtyInterval timer does the work later.
		/// </summary>
		public void EnumerateAllWords()
		{
			if (!_CanWorkWithDocument())
				return;
			m_dirtyInterval.AddInterval(_SetEdgeMarkersWholeBody, false, false);
		}
		
		/// <summary>
		/// Queues only the dirty range collected since the last call, with clearing of old segments
		/// and with the caret word parked.
		/// </summary>
		public void EnumerateWordsAtCaret()
		{
			if (!_CanWorkWithDocument())
				return;
			m_dirtyInterval.AddInterval(_SetEdgeMarkersFromSelection, true, true);
		}

		public void SetCheckWordHandler(CheckWordEventHandler handler)
		{
			m_checkWordEventHandler = handler;
		}

		/// <summary>
		/// Writes the shared render style only on change; since m_currentForeColor starts as
		/// Color.Empty, the first call with a real color writes it. Existing segments were created
		/// with this same style object.
		/// </summary>
		public void SetUnderlineColor(Color color)
		{
			if (m_currentForeColor != color)
			{
				RenderStyle.textDecorationColor = ColorTranslator.ToHtml(color);
				m_currentForeColor = color;
			}
		}

		public void SetIgnoreUrls(bool value)
		{
			m_ignoreUrls = value;
		}

		public void SetIgnoreHtmlTags(bool value)
		{
			m_ignoreHtmlTags = value;
		}
		#endregion

		#region Check word related methods
		/// <summary>
		/// The document is usable once it has a body and its ready state is complete or
		/// interactive; a loading document is skipped.
		/// </summary>
		private bool _CanWorkWithDocument()
		{
			return (m_document.body != null) && 
				(m_document.readyState == "complete" || m_document.readyState == "interactive");
		}

		/// <summary>
		/// Sets both pointers to the edges of a fresh whole-body text range.
		/// </summary>
		private void _SetEdgeMarkersWholeBody(IMarkupPointer start, IMarkupPointer end)
		{
			IHTMLTxtRange range = _GetBody();
			MarkupServices.MovePointersToRange(range, start, end);
		}

		/// <summary>
		/// True when the text between the pointers contains an angle bracket, taken as a sign that
		/// tag text is included.
		/// </summary>
		private bool _IsTag(IMarkupPointer start, IMarkupPointer finish)
		{
			IHTMLTxtRange range = _GetRangeForPointer(start);
			MarkupServices.MoveRangeToPointers(start, finish, range);
			string text = range.text;
			return (text!=null) && (text.IndexOfAny(new char[] { '<', '>' })>=0);
		}

		/// <summary>
		/// Edge setter for caret checks: takes the dirty range collected since the last call and
		/// clears it in the container, trims edges toward bracket positions when that range holds
		/// tag text, then widens start back to a word beginning and finish forward to the next word
		/// beginning so no word is cut.
		/// </summary>
		private void _SetEdgeMarkersFromSelection(IMarkupPointer start, IMarkupPointer finish)
		{
			try
			{
				m_markupContainer.GetAndClearDirtyRange(m_cookieDirtyRange,
					start, finish);

				// Each edge moves only when findText locates a bracket and the opposite bracket is
				// found within the given limit, so a lone bracket leaves the edge as it is.
				if (m_ignoreHtmlTags && _IsTag(start, finish))
				{
					IMarkupPointer bracket = _NewPointer();

					if (start.findText("<", 1, bracket, null))
					{
						IMarkupPointer close = _NewPointer();
						if (bracket.findText(">", 0, close, finish))
							start.MoveToPointer(bracket);
					}
					if (finish.findText(">", 0, bracket, null))
					{
						IMarkupPointer open = _NewPointer();
						if (finish.findText("<", 0, open, bracket))
							finish.MoveToPointer(bracket);
					}
				}

				start.MoveUnit(_MOVEUNIT_ACTION.MOVEUNIT_PREVWORDBEGIN);
				finish.MoveUnit(_MOVEUNIT_ACTION.MOVEUNIT_NEXTWORDBEGIN);

			}
			catch
			{
				// Any failure falls back to checking the whole body.
				_SetEdgeMarkersWholeBody(start, finish);
			}
		}

		/// <summary>
		/// True once _DelayUpdateCursor has recorded both a start and a finish since the last key
		/// press.
		/// </summary>
		private bool _IsMarkedUp()
		{
			return m_markupState == 2;
		}

		/// <summary>
		/// Returns the text of the word that ends before p, found by going back to the previous
		/// word end and then to that word's beginning. Returns an empty string when that span is
		/// empty, an edge is unpositioned, the word sits in a TITLE element, or reading the element
		/// fails.
		/// </summary>
		private string _GetPointerTagName(IMarkupPointer p)
		{
			IMarkupPointer begin = _NewPointer();
			IMarkupPointer end = _NewPointer();
			try
			{
				end.MoveToPointer(p);
				end.MoveUnit((_MOVEUNIT_ACTION.MOVEUNIT_PREVWORDEND));
				begin.MoveToPointer(end);
				begin.MoveUnit(_MOVEUNIT_ACTION.MOVEUNIT_PREVWORDBEGIN);
				if (_StrictLess(begin, end)  && _PointerIsPositioned(begin) &&
					_PointerIsPositioned(end))
				{
					IHTMLTxtRange range = _GetRangeForPointer(begin);
					MarkupServices.MoveRangeToPointers(begin, end, range);
					IHTMLElement elem = range.parentElement();
					try
					{
						if (elem != null && (string.Compare(elem.tagName, "TITLE", true) == 0))
							return "";
					}
					catch
					{
						return "";
					}
					return range.text;
				}
				return "";
			}
			finally
			{
				Marshal.ReleaseComObject(begin);
				Marshal.ReleaseComObject(end);
			}
		}
		/// <summary>
		/// Walks the body from its start, finding a '&lt;' from the current start and a '&gt;' from
		/// the previous span end, and removes segments overlapping each span. The walk stops at an
		/// unpositioned pointer, at a '&gt;' not strictly after its '&lt;', or at a span with no
		/// text.
		/// </summary>
		private void _RemoveSegmentsBetweenTags()
		{
			if ((!_CanWorkWithDocument()) || (m_cursorSegments==null)
				|| (m_cursorSegments.Count == 0))
				return;
			IMarkupPointer curStart = _NewPointer();
			IMarkupPointer curFinish = _NewPointer();
			IHTMLTxtRange range = _GetCursorRange();
			_SetEdgeMarkersWholeBody(curStart, curFinish);
			curFinish.MoveToPointer(curStart);
			while (curStart.findText("<", 0, curStart, null) &&
				curFinish.findText(">", 0, curFinish, null))
			{
				bool start = _PointerIsPositioned(curStart);
				bool finish = _PointerIsPositioned(curFinish);
				if (!start || !finish)
					return;
				if (!_StrictGreater(curFinish, curStart))
					return;
				MarkupServices.MoveRangeToPointers(curStart, curFinish, range);
				if (string.IsNullOrEmpty(range.text))
					return;
				Clear(curStart, curFinish);
				curStart.MoveToPointer(curFinish);
			}
		}

		private bool _IsUrl(IMarkupPointer start, IMarkupPointer finish)
		{
			IHTMLTxtRange txtRange = _GetRangeForPointer(start);
			IMarkupPointer realStart = _NewPointer();
			IMarkupPointer realFinish = _NewPointer();
			realFinish.MoveToPointer(start);
			realStart.MoveToPointer(finish);
			MarkupServices.MoveRangeToPointers(realFinish, realStart, txtRange);
			string traceText = txtRange.text;
			if (traceText == null || traceText.Trim().Length == 0)
				return false;
			// The widened span lets pieces such as www, dots and com, which word moves split
			// apart, be matched together as one address.
			for (int i = 0; i < 5; i++)
				realFinish.MoveUnit(_MOVEUNIT_ACTION.MOVEUNIT_PREVWORDBEGIN);
			for (int i = 0; i < 5; i++)
				realStart.MoveUnit(_MOVEUNIT_ACTION.MOVEUNIT_NEXTWORDEND);
			MarkupServices.MoveRangeToPointers(realFinish, realStart, txtRange);
			string text = txtRange.text;
			if (!string.IsNullOrEmpty(text))
			{
				MatchCollection allMatchResults = null;
				allMatchResults = m_urlExpr.Matches(text);
				foreach (Match match2 in allMatchResults)
				{
					if (match2.Value.Contains(traceText))
						return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Widens the word by two words on each side, finds the m_expr matches in that text, and
		/// searches the span for each match; the word counts as a named character when its start
		/// lies exactly one character after a place where a match begins, as with letters after an
		/// ampersand.
		/// </summary>
		private bool _IsNamedCharacter(IMarkupPointer start, IMarkupPointer finish)
		{
			IMarkupPointer p2 = _NewPointer();
			IMarkupPointer tempStart = _NewPointer();
			IMarkupPointer tempFinish = _NewPointer();
			tempStart.MoveToPointer(start);
			tempFinish.MoveToPointer(finish);
			tempStart.MoveUnit(_MOVEUNIT_ACTION.MOVEUNIT_PREVWORDBEGIN);
			tempStart.MoveUnit(_MOVEUNIT_ACTION.MOVEUNIT_PREVWORDBEGIN);
			tempFinish.MoveUnit(_MOVEUNIT_ACTION.MOVEUNIT_NEXTWORDEND);
			tempFinish.MoveUnit(_MOVEUNIT_ACTION.MOVEUNIT_NEXTWORDEND);

			IHTMLTxtRange r = _GetRangeForPointer(start);
			MarkupServices.MoveRangeToPointers(tempStart, tempFinish, r);
			string text = r.text;
			if (!string.IsNullOrEmpty(text))
			{
				MatchCollection matches = m_expr.Matches(text);
				foreach (Match match in matches)
				{
					p2.MoveToPointer(tempStart);
					// Each hit is followed by a one-character move, which sets up the start
					// comparison and makes the next findText continue past this hit.
					while(p2.findText(match.Value, 0, null, tempFinish))
					{
						p2.MoveUnit(_MOVEUNIT_ACTION.MOVEUNIT_NEXTCHAR);
						if (_Same(p2, start))
							return true;
					}
				}
			}
			return false;
		}
		/// <summary>
		/// Core checking pass over the span setMarkers gives. Each word skips the handler if it
		/// repeats the previous word, is otherwise judged by the check-word handler, then filtered
		/// by URL, named character, eastern language and the temporary ignore list; survivors are
		/// underlined, except the caret word in caret mode, which is parked. ignoreClear first
		/// removes segments already in the span.
		/// </summary>
		private void _ChangePopup(bool forCursor, SetEdgeMarkers setMarkers, 
			bool ignoreClear)
		{
			// Advances the cursor-position state machine before the scan.
			_DelayUpdateCursor(true);
			IMarkupPointer start = _NewPointer();
			IMarkupPointer finish = _NewPointer();
			IMarkupPointer oldFinish = _NewPointer();
			IMarkupPointer cursor = null;
			setMarkers(start, finish);

			// Seeds the previous-word memory with the word just before the span, so a repeat
			// across the span edge is still found.
			m_spellingQuickCheck = _GetPointerTagName(start);

			if (m_spellingQuickCheck == null || (m_spellingQuickCheck.Length == 1 && !char.IsLetterOrDigit(m_spellingQuickCheck[0])))
				m_spellingQuickCheck = "";

			// When the scan starts after the parked caret word, that word is underlined now and
			// the parked edges reset.
			if (_PointerIsPositioned(m_cursorRight)
				&& _StrictLess(m_cursorRight, start))
				_UpdateCursor();

			if (ignoreClear)
				Clear(start, finish);

			try
			{
				
				string item;
				bool working = false;
				bool hasUnformattedText = false;
				// Only the first word found touching the caret is treated as the caret word;
				// firstTime turns false after it.
				bool firstTime = forCursor;
				_MoveCursorPositionToCaret();

				while (_IsSpellableWord(start, oldFinish, finish, ref cursor, firstTime, out item, out working))
				{
					if (working)
					{
						firstTime = false;
					}
					if (!string.IsNullOrEmpty(item))
					{
						// A word equal, ignoring case, to the previous word is a repeat: the
						// handler is not called for it and, unless a later filter drops it, it is
						// underlined with the duplicate flag. Example: in the the cat the second
						// the is flagged this way.
						bool alreadySpelled = (string.Compare(m_spellingQuickCheck, item, true) == 0);
						if (alreadySpelled)
						{
							IHTMLTxtRange range = _GetRangeForPointer(start);
							MarkupServices.MoveRangeToPointers(start, oldFinish, range);
							range.moveStart("character", -1);
							if (range.text != null && !range.text.StartsWith(" "))
								m_spellingQuickCheck = "";
						}

						// Angle brackets in a word mark the span as holding tag text, which
						// triggers segment removal between tags after the loop.
						if (item.IndexOf('<') >= 0 || item.IndexOf('>') >= 0)
						{
							hasUnformattedText = true;
						}

						CheckWordEventArgs evt = new CheckWordEventArgs(item);
						if (!alreadySpelled && m_checkWordEventHandler != null)
						{
							m_checkWordEventHandler.Invoke(this, evt);
						}

						// forceFilter true means the word gets no underline. It starts true only
						// for a non-repeated word the handler accepts; every other word goes
						// through the URL, named-character, eastern-language and ignore-list
						// checks.
						bool forceFilter = (!alreadySpelled) && evt.IsCorrect;

						if (!forceFilter)
						{
							if (m_ignoreUrls)
								forceFilter = _IsUrl(start, oldFinish);

							if (!forceFilter && m_ignoreHtmlTags)
								forceFilter = _IsNamedCharacter(start, oldFinish);

							if (!forceFilter)
								forceFilter = EasternLngUtil.IsEasternLanguage(item);
						}

						if (!forceFilter)
							forceFilter = _WeakIsIgnored(item, start);

						if (!forceFilter)
						{
							// The caret word is only remembered, so it gets no underline until
							// _UpdateCursor runs.
							if (forCursor && working)
								_SetCursorEdges(start, oldFinish, alreadySpelled);
							else
								_HighlightCurrentEdges(start, oldFinish, alreadySpelled);
						}

						// A single punctuation character is not remembered, so repeated commas or
						// periods are never reported as repeats.
						m_spellingQuickCheck = item;
						if ((m_spellingQuickCheck.Length == 1) && !char.IsLetterOrDigit(m_spellingQuickCheck[0]))
							m_spellingQuickCheck = "";

					}
				}

				if (m_ignoreHtmlTags)
				{
					if (hasUnformattedText)
						_RemoveSegmentsBetweenTags();
				}
			}
			finally
			{
				Marshal.ReleaseComObject(start);
				Marshal.ReleaseComObject(oldFinish);
				Marshal.ReleaseComObject(finish);
			}
		}

		/// <summary>
		/// Caches one body text range and on later calls stretches it back over the whole body with
		/// textedit moves, then returns a duplicate so callers can move their copy freely.
		/// onreadystatechange drops the cache when the document completes.
		/// </summary>
		private IHTMLTxtRange _GetBody()
		{
			if (m_docBodyTextRange == null)
			{
				IHTMLBodyElement body = m_document.body as IHTMLBodyElement;
				m_docBodyTextRange = body.createTextRange();
			}
			else
			{
				m_docBodyTextRange.moveStart("textedit", -1);
				m_docBodyTextRange.moveEnd("textedit", 1);
			}
			return m_docBodyTextRange.duplicate();
		}

		/// <summary>
		/// A pointer whose scope is a textarea gets that textarea's own text range, matching the
		/// textarea handling in PasteText; anything else, and any failure to read the scope, uses
		/// the body range.
		/// </summary>
		private IHTMLTxtRange _GetRangeForPointer(IMarkupPointer pointer)
		{
			try
			{
				IHTMLElement parentElement;
				pointer.CurrentScope(out parentElement);
				if (parentElement is IHTMLTextAreaElement)
				{
					return (parentElement as IHTMLTextAreaElement).createTextRange();
				}
				return _GetBody();
			}
			catch
			{
				return _GetBody();
			}
		}
		/// <summary>
		/// Returns a copy of the current text selection and caches the original in m_cursorRange. A
		/// control selection, or a failure to create a range, yields a collapsed range at the end
		/// of the body.
		/// </summary>
		private IHTMLTxtRange _GetCursorRange()
		{
			IHTMLSelectionObject sel = m_document.selection;
			if (string.Compare(sel.type, "control", true) != 0)
			{
				try
				{
					m_cursorRange = sel.createRange() as IHTMLTxtRange;
				}
				catch
				{
					IHTMLTxtRange t = _GetBody();
					t.collapse(false);
					return t;
				}
				return m_cursorRange.duplicate();
			}
			IHTMLTxtRange range = _GetBody();
			range.collapse(false);
			return range;
		}

		/// <summary>
		/// Word iterator shared by _ChangePopup and _EnumerateWords. The caller starts with cursor
		/// null: that first call creates cursor, snaps front to the beginning of the word it is in
		/// or before, and always returns true. Each later call records front in cursor, advances
		/// front to the next word beginning and lastFinish to that word's end, and returns false
		/// once front no longer moves or lastFinish passes finish.
		/// </summary>
		private bool _IsSpellableWord(IMarkupPointer front, IMarkupPointer lastFinish, IMarkupPointer finish,
			ref IMarkupPointer cursor, bool fromFront, out string targetText, out bool workOnPointer)
		{
			targetText = "";
			bool createPointer = false;
			if (cursor == null)
			{
				createPointer = true;
				MarkupServices.CreateMarkupPointer(out cursor);
			}
			cursor.MoveToPointer(front);
			if (createPointer)
				front.MoveUnit(_MOVEUNIT_ACTION.MOVEUNIT_PREVWORDEND);
			front.MoveUnit(_MOVEUNIT_ACTION.MOVEUNIT_NEXTWORDBEGIN);
			lastFinish.MoveToPointer(front);
			lastFinish.MoveUnit(_MOVEUNIT_ACTION.MOVEUNIT_NEXTWORDEND);
			IHTMLTxtRange range = _GetRangeForPointer(front);
			MarkupServices.MoveRangeToPointers(front, lastFinish, range);
			workOnPointer = false;
			int rightOf, result;
			// Text is read only when _IsMisspellableTag returns false for the parent element; that
			// method answers true for no-spellcheck, option, select and hidden elements, whose
			// words then come back empty.
			if (!_IsMisspellableTag(range.parentElement()))
			{
				targetText = range.text;
				int res;
				// Plain integers such as 42 come back empty and are not checked.
				if (int.TryParse(targetText, out res))
					targetText = "";

				// One trailing non-alphanumeric character is stripped and lastFinish stepped back
				// to match, so cat, is checked as cat and its underline ends before the comma.
				if (!string.IsNullOrEmpty(targetText) && !char.IsLetterOrDigit(targetText[targetText.Length - 1]))
				{
					targetText = targetText.Remove(targetText.Length - 1);
					lastFinish.MoveUnit(_MOVEUNIT_ACTION.MOVEUNIT_PREVCHAR);
				
				}

				// In caret mode the word is the caret word when caret and word share a markup
				// container and front <= caret <= lastFinish, ends included. Any failure leaves it
				// false.
				if (fromFront && _PointerIsPositioned(m_cursorPosition))
				{
					try
					{
						IMarkupContainer _cursorContainer;
						m_cursorPosition.GetContainer(out _cursorContainer);
						IMarkupContainer _finishContainer;
						lastFinish.GetContainer(out _finishContainer);
						IMarkupContainer _frontContainer;
						front.GetContainer(out _frontContainer);

						if (_cursorContainer == _finishContainer)
						{
							bool condition1 = _Same(lastFinish, m_cursorPosition);
							bool condition2 = _StrictLess(lastFinish, m_cursorPosition);
							bool condition3 = _StrictGreater(front, m_cursorPosition);
							workOnPointer = condition1 || !(condition2 || condition3);
						}
					}
					catch
					{
					}
				}
				
			}

			// The first call succeeds without the movement check so the snapped first word is
			// processed.
			if (createPointer)
				return true;
			lastFinish.IsRightOf(finish, out rightOf);
			front.IsEqualTo(cursor, out result);
			return result == 0 && rightOf == 0;
		}

		/// <summary>
		/// Creates a markup pointer in this document; it stays unpositioned until moved.
		/// </summary>
		private IMarkupPointer _NewPointer()
		{
			IMarkupPointer p;
			MarkupServices.CreateMarkupPointer(out p);
			return p;
		}

		private IDisplayPointer _NewDisplayPointer()
		{
			IDisplayPointer end;
			DisplayServices.CreateDisplayPointer(out end);
			return end;
		}

		/// <summary>
		/// Adds a segment with the shared render style between the two pointers and records it with
		/// its duplicate flag; the start display pointer gets right gravity. Any failure is
		/// swallowed, leaving the word without an underline.
		/// </summary>
		private void _HighlightCurrentEdges(IMarkupPointer start, IMarkupPointer finish, bool duplicate)
		{
			try
			{
				IDisplayPointer displayStart = _NewDisplayPointer();
				IDisplayPointer displayFinish = _NewDisplayPointer();
				displayStart.MoveToMarkupPointer(start, null);
				displayStart.SetPointerGravity(_POINTER_GRAVITY.POINTER_GRAVITY_Right);
				displayFinish.MoveToMarkupPointer(finish, null);
				IHighlightSegment segment;
				HighlightServices.AddSegment(displayStart, displayFinish,
					RenderStyle, out  segment);
				_AddSegment(segment, duplicate);
			}
			catch (Exception)
			{
			}
		}

		#endregion

		#region Events

		/// <summary>
		/// Raised when the document's ready state becomes complete.
		/// </summary>
		public event EventHandler DocumentReady;

		/// <summary>
		/// Raised from IHTMLChangeSink.Notify on each dirty-range notification.
		/// </summary>
		public event EventHandler TextChanged;

		/// <summary>
		/// Raised for a right mouse press or a key code 93 release on an underlined word; the
		/// arguments carry the word and a screen position.
		/// </summary>
		public event ErrorMouseDownEventHandler ErrorContextMenu;

		/// <summary>
		/// Raised for each document key press, with the key code cast to a char.
		/// </summary>
		public event KeyPressEventHandler KeyPress;

		#endregion

		#region Auto-correction helpers

		/// <summary>
		/// Returns the text from the beginning of the word before the cursor range's start up to
		/// that start.
		/// </summary>
		public string GetLastWord()
		{
			IMarkupPointer start = _NewPointer();
			IMarkupPointer finish = _NewPointer();
			IHTMLTxtRange range = _GetCursorRange();
			try
			{
				MarkupServices.MovePointersToRange(range, start, finish);
				finish.MoveToPointer(start);
				start.MoveUnit(_MOVEUNIT_ACTION.MOVEUNIT_PREVWORDBEGIN);
				MarkupServices.MoveRangeToPointers(start, finish, range);
				return range.text;
			}
			finally
			{
				Marshal.ReleaseComObject(start);
				Marshal.ReleaseComObject(finish);
				Marshal.ReleaseComObject(range);
			}
		}

		/// <summary>
		/// Collapses the cursor range to its end and extends it back by count characters; when
		/// moveStart moves nothing, count drops by one and it retries, so near the document start
		/// fewer characters may come back. The result is cut to the last count characters. Example:
		/// caret after hello with count 3 gives llo.
		/// </summary>
		public string GetLastChars(int count)
		{
			IHTMLTxtRange range = _GetCursorRange();
			try
			{
				range.collapse(false);
				int moveCount = count;
				while (range.moveStart("character", -moveCount) == 0 && moveCount > 0)
					moveCount--;
				string text = range.text != null ? range.text : "";
				if (text.Length > count)
					text = text.Remove(0, text.Length - count);
				return text;
			}
			finally
			{
				Marshal.ReleaseComObject(range);
			}
		}

		/// <summary>
		/// Moves a pointer back count characters from the cursor range's start and replaces that
		/// span through pasteHTML, so text is inserted as markup. Example: count 3 after teh with
		/// text the replaces those three characters.
		/// </summary>
		public void ReplaceLastChars(int count, string text)
		{
			IMarkupPointer start = _NewPointer();
			IMarkupPointer finish = _NewPointer();
			IHTMLTxtRange range = _GetCursorRange();
			try
			{
				MarkupServices.MovePointersToRange(range, start, finish);
				finish.MoveToPointer(start);
				for (int i = 0; i < count; i++)
					start.MoveUnit(_MOVEUNIT_ACTION.MOVEUNIT_PREVCHAR);
				MarkupServices.MoveRangeToPointers(start, finish, range);
				range.pasteHTML(text);
			}
			finally
			{
				Marshal.ReleaseComObject(start);
				Marshal.ReleaseComObject(finish);
				Marshal.ReleaseComObject(range);
			}
		}

		/// <summary>
		/// Reading the text only forces creation of the cursor range; if that throws, the selection
		/// is reset to a collapsed range at the body start.
		/// </summary>
		private void _CheckCursorRangeValid()
		{
			try
			{
				string.IsNullOrEmpty(_GetCursorRange().text);
			}
			catch
			{
				IHTMLTxtRange range = _GetBody();
				range.collapse(true);
				range.select();
			}
		}

		#endregion

		#region Document modifications detection

		/// <summary>
		/// Pending span to check, shared between edits and the timer. AddInterval widens it to the
		/// union of all queued spans and ORs the clear and caret flags; each tick runs _ChangePopup
		/// with GetNextPart as edge setter, which hands out the next chunk and empties the span
		/// once its end is reached.
		/// </summary>
		private class DirtyInterval:IDisposable
		{
			private IMarkupPointer m_markupStart;
			private IMarkupPointer m_markupFinish;
			private bool m_clear;
			private bool m_caret;
			private WebDocumentWrapper m_w;
			const int DirtyTimerInterval = 20;
			const int DirtyTimerMaxIntervalsCount = 200;
			const int DirtyTimerMaxIntervalsCountWhenCaretActive = 10;
			const int DirtyTimerIntervalWhenCaretActive = 20;
			/// <summary>
			/// Input within the last 1500 ms makes GetNextPart take small chunks.
			/// </summary>
			const int DirtyTimerCaretMaxInactiveTime = 1500;
			/// <summary>
			/// A Windows Forms timer, so ticks run on the UI thread like the document events.
			/// </summary>
			private Timer dirtyTimer;

			[DllImport("user32.dll")]
			public static extern bool GetLastInputInfo(ref LASTINPUTINFO plii);

			[DllImport("kernel32.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
			public static extern int GetTickCount();

			/// <summary>
			/// Idle time is the current tick count minus the tick count of the last input; if
			/// GetLastInputInfo fails, zero is returned, which GetNextPart treats as active input.
			/// </summary>
			public static TimeSpan GetIdleTime()
			{
				TimeSpan idleTime = TimeSpan.FromMilliseconds(0);

				LASTINPUTINFO lastInternalInfo = new LASTINPUTINFO();

				// cbSize must be set before GetLastInputInfo is called.
				lastInternalInfo.cbSize = Marshal.SizeOf(lastInternalInfo);

				lastInternalInfo.dwTime = 0;

				if(GetLastInputInfo(ref lastInternalInfo))
				{
					idleTime = TimeSpan.FromMilliseconds(GetTickCount() - (lastInternalInfo.dwTime & 0xffffffff));
				}
				return idleTime;
			}

			/// <summary>
			/// Starts with both pointers unpositioned and the timer stopped.
			/// </summary>
			public DirtyInterval(WebDocumentWrapper w)
			{
				m_w = w;
				m_markupStart = w._NewPointer();
				m_markupFinish = w._NewPointer();

				dirtyTimer = new Timer();
				dirtyTimer.Tick += DirtyTimer_Tick;
				Clear();
			}

			public void Dispose()
			{
				Marshal.ReleaseComObject(m_markupStart);
				m_markupStart = null;
				Marshal.ReleaseComObject(m_markupFinish);
				m_markupFinish = null;
				m_w = null;
				dirtyTimer.Dispose();
			}
			
			/// <summary>
			/// The span is empty whenever its start pointer is unpositioned.
			/// </summary>
			public bool IsEmpty
			{
				get
				{
					return !m_w._PointerIsPositioned(m_markupStart);
				}
			}

			/// <summary>
			/// Hands the next chunk to _ChangePopup. start begins at m_markupStart, which is then
			/// advanced word by word: with input in the last 1500 ms at most 20 moves and a 20 ms
			/// interval, otherwise at most 200 moves and a 10 ms interval. If the pending end still
			/// lies beyond, the chunk ends at the advanced start and the rest stays queued;
			/// otherwise it runs to the pending end and the span is cleared, which stops the timer.
			/// Example: 50 pending words while idle finish in one tick.
			/// </summary>
			public void GetNextPart(IMarkupPointer start, IMarkupPointer finish)
			{
				start.MoveToPointer(m_markupStart);
				bool moveResult = false;
				TimeSpan idleTimeSpan = GetIdleTime();
				int dirtyTimerMaxIntervalsCount = 0;
				if (idleTimeSpan.TotalMilliseconds < DirtyTimerCaretMaxInactiveTime)
				{
					dirtyTimerMaxIntervalsCount = DirtyTimerIntervalWhenCaretActive;
					dirtyTimer.Interval = DirtyTimerIntervalWhenCaretActive;
				}
				else
				{
					dirtyTimer.Interval = DirtyTimerMaxIntervalsCountWhenCaretActive;
					dirtyTimerMaxIntervalsCount = DirtyTimerMaxIntervalsCount;
				}
				// Stops at the move limit or at the first move that throws.
				do
				{
					try
					{
						m_markupStart.MoveUnit(_MOVEUNIT_ACTION.MOVEUNIT_NEXTWORDBEGIN);
						moveResult = true;
					}
					catch
					{
						moveResult = false;
					}
					dirtyTimerMaxIntervalsCount--;
				}
				while (dirtyTimerMaxIntervalsCount > 0 & moveResult);

				if (m_w._StrictGreater(m_markupFinish, m_markupStart))
				{
					finish.MoveToPointer(m_markupStart);
					return;
				}
				finish.MoveToPointer(m_markupFinish);
				Clear();
			}
			/// <summary>
			/// Runs setEdgeMarkers on temporary pointers and grows the pending span to cover them:
			/// the start moves only left and the finish only right, or each is set when
			/// unpositioned. Flags are ORed, so a queued caret request survives a later whole-body
			/// request.
			/// </summary>
			public void AddInterval(SetEdgeMarkers setEdgeMarkers, bool clear, bool caret)
			{
				IMarkupPointer start = m_w._NewPointer();
				IMarkupPointer finish = m_w._NewPointer();
				setEdgeMarkers(start, finish);
				if (!m_w._PointerIsPositioned(m_markupStart) ||
					m_w._StrictLess(start, m_markupStart))
					m_markupStart.MoveToPointer(start);
				if (!m_w._PointerIsPositioned(m_markupFinish) ||
					m_w._StrictGreater(finish, m_markupFinish))
					m_markupFinish.MoveToPointer(finish);
				m_clear |= clear;
				m_caret |= caret;
				Marshal.ReleaseComObject(start);
				Marshal.ReleaseComObject(finish);
				dirtyTimer.Start();
			}

			/// <summary>
			/// Empties the span, resets both flags, stops the timer and leaves the interval at 10
			/// ms.
			/// </summary>
			public void Clear()
			{
				if (m_w._PointerIsPositioned(m_markupStart))
					m_markupStart.Unposition();
				if (m_w._PointerIsPositioned(m_markupFinish))
					m_markupFinish.Unposition();
				m_clear = false;
				m_caret = false;
				dirtyTimer.Interval = DirtyTimerMaxIntervalsCountWhenCaretActive;
				dirtyTimer.Stop();
			}

			/// <summary>
			/// Removes the segment from rendering and releases it; the caller must drop its entry
			/// from m_cursorSegments.
			/// </summary>
			public void ClearSegment(IHighlightSegment segment)
			{
				m_w.HighlightServices.RemoveSegment(segment);
				Marshal.ReleaseComObject(segment);
			}
			/// <summary>
			/// Each tick checks one chunk; the timer keeps firing until GetNextPart clears the
			/// span.
			/// </summary>
			private void DirtyTimer_Tick(object sender, EventArgs e)
			{
				m_w._ChangePopup(m_caret, GetNextPart, m_clear);
			}

			/// <summary>
			/// Layout passed to GetLastInputInfo: size in bytes, then tick count of the last input.
			/// </summary>
			[StructLayout(LayoutKind.Sequential)]
			public struct LASTINPUTINFO
			{
				[MarshalAs(UnmanagedType.U4)]
				public int cbSize;
				[MarshalAs(UnmanagedType.U4)]
				public UInt32 dwTime;

				public static readonly int SizeOf = Marshal.SizeOf(typeof(LASTINPUTINFO));
			}
		}
	
		#endregion

		#region HTML handlers

		/// <summary>
		/// The cached selection range is stale after a selection change. With a body present, the
		/// cursor state machine advances and the parked caret word, if any, is underlined.
		/// </summary>
		void HTMLDocumentEvents2.onselectionchange(IHTMLEventObj e)
		{
			m_cursorRange = null;
			if (m_document.body != null)
			{
				_DelayUpdateCursor(false);
				_UpdateCursor();
			}
		}

		/// <summary>
		/// Returns false when the preceding mouse-down or key-up raised ErrorContextMenu, so the
		/// document's own menu does not also show.
		/// </summary>
		bool HTMLDocumentEvents2.oncontextmenu(IHTMLEventObj e)
		{
			return !m_ignoreNextEvent;
		}
		/// <summary>
		/// Each press first flushes the parked caret word so its segment exists for the hit test.
		/// For the right button, the segment under the click, if any, is reported through
		/// ErrorContextMenu with screen coordinates and the next context-menu event is suppressed.
		/// </summary>
		void HTMLDocumentEvents2.onmousedown(IHTMLEventObj e)
		{
			_UpdateCursor();
			
			m_ignoreNextEvent = false;
			if (e.button == 2 && ErrorContextMenu!=null)
			{
				bool isError;
				IHTMLTxtRange range = _RangeFromPoint(e.offsetX, e.offsetY, e.srcElement, out isError);
				if (range!=null)
				{
					m_ignoreNextEvent = true;
					SpellTarget wordError = new SpellTarget(range.text, range, MarkupServices, isError);
					ErrorContextMenu.Invoke(this, new ErrorContextMenuArgs(wordError, e.screenX, e.screenY));
				}
			}
		}

		/// <summary>
		/// A key press restarts the cursor state machine at state 0.
		/// </summary>
		bool HTMLDocumentEvents2.onkeypress(IHTMLEventObj e)
		{
			m_markupState = 0;
			if (KeyPress != null)
				KeyPress(this, new KeyPressEventArgs((char)e.keyCode));
			return true;
		}

		/// <summary>
		/// For key code 93 with a subscriber, the segment holding the caret is reported: the
		/// position is the caret location shifted by the window's screen offset and moved down by
		/// the caret line's text height, or 20 pixels without line info; without a window it is
		/// mapped through the control.
		/// </summary>
		void HTMLDocumentEvents2.onkeyup(IHTMLEventObj e)
		{
			if (e.keyCode == 93 && ErrorContextMenu != null)
			{
				bool isError;
				IHTMLTxtRange range = _GetCursorRange(out isError);
				if (range != null)
				{
					m_ignoreNextEvent = true;
					IHTMLCaret cur;
					DisplayServices.GetCaret(out cur);
					tagPOINT peerposition;
					cur.GetLocation(out peerposition, 1);
					IHTMLWindow3 curWindow = (IHTMLWindow3)m_document.parentWindow;
					Point p;
					if (curWindow != null)
					{
						p = Point.Add(new Point(peerposition.x, peerposition.y), 
							new Size(curWindow.screenLeft, curWindow.screenTop));
						IDisplayPointer displayPointer = _NewDisplayPointer();
						cur.MoveDisplayPointerToCaret(displayPointer);
						ILineInfo lineInfo;
						displayPointer.GetLineInfo(out lineInfo);
						if (lineInfo != null)
							p.Offset(0, lineInfo.textHeight);
						else
							p.Offset(0, 20);
					}
					else
					{
						p = m_control.PointToScreen(new Point(peerposition.x, peerposition.y));
					}
					SpellTarget wordError = new SpellTarget(range.text, range, MarkupServices, isError);
					ErrorContextMenu(this, new ErrorContextMenuArgs(wordError, p.X, p.Y));
				}
			}
		}

		/// <summary>
		/// Only completion matters: registration is retried in case the container changed, the
		/// cached body range is dropped, and DocumentReady is raised.
		/// </summary>
		void HTMLDocumentEvents2.onreadystatechange(IHTMLEventObj pEvtObj)
		{
			if (m_document.readyState != "complete")
				return;

			_RequestDirtyRangeNotifications();
			m_docBodyTextRange = null;
			if (DocumentReady != null)
				DocumentReady(this, EventArgs.Empty);
		}

		/// <summary>
		/// The remaining handlers do nothing; those returning bool return true so the default
		/// action proceeds.
		/// </summary>
		void HTMLDocumentEvents2.onactivate(IHTMLEventObj pEvtObj)
		{
		}

		void HTMLDocumentEvents2.onafterupdate(IHTMLEventObj pEvtObj)
		{
		}

		bool HTMLDocumentEvents2.onbeforeactivate(IHTMLEventObj pEvtObj)
		{
			return true;
		}
		bool HTMLDocumentEvents2.onbeforedeactivate(IHTMLEventObj pEvtObj)
		{
			return true;
		}
		void HTMLDocumentEvents2.onbeforeeditfocus(IHTMLEventObj pEvtObj)
		{
		}
		bool HTMLDocumentEvents2.onbeforeupdate(IHTMLEventObj pEvtObj)
		{
			return true;
		}
		void HTMLDocumentEvents2.oncellchange(IHTMLEventObj pEvtObj)
		{
		}
		bool HTMLDocumentEvents2.onclick(IHTMLEventObj pEvtObj)
		{
			return true;
		}
		bool HTMLDocumentEvents2.oncontrolselect(IHTMLEventObj pEvtObj)
		{
			return true;
		}
		void HTMLDocumentEvents2.ondataavailable(IHTMLEventObj pEvtObj)
		{
		}
		void HTMLDocumentEvents2.ondatasetchanged(IHTMLEventObj pEvtObj)
		{
		}
		void HTMLDocumentEvents2.ondatasetcomplete(IHTMLEventObj pEvtObj)
		{
		}
		bool HTMLDocumentEvents2.ondblclick(IHTMLEventObj pEvtObj)
		{
			return true;
		}
		void HTMLDocumentEvents2.ondeactivate(IHTMLEventObj pEvtObj)
		{
		}
		bool HTMLDocumentEvents2.ondragstart(IHTMLEventObj pEvtObj)
		{
			return true;
		}
		bool HTMLDocumentEvents2.onerrorupdate(IHTMLEventObj pEvtObj)
		{
			return true;
		}
		void HTMLDocumentEvents2.onfocusin(IHTMLEventObj pEvtObj)
		{
		}
		void HTMLDocumentEvents2.onfocusout(IHTMLEventObj pEvtObj)
		{
		}
		bool HTMLDocumentEvents2.onhelp(IHTMLEventObj pEvtObj)
		{
			return true;
		}
		void HTMLDocumentEvents2.onkeydown(IHTMLEventObj pEvtObj)
		{
		}
		void HTMLDocumentEvents2.onmousemove(IHTMLEventObj pEvtObj)
		{
		}
		void HTMLDocumentEvents2.onmouseout(IHTMLEventObj pEvtObj)
		{
		}
		void HTMLDocumentEvents2.onmouseover(IHTMLEventObj pEvtObj)
		{
		}
		void HTMLDocumentEvents2.onmouseup(IHTMLEventObj pEvtObj)
		{
		}
		bool HTMLDocumentEvents2.onmousewheel(IHTMLEventObj pEvtObj)
		{
			return true;
		}
		void HTMLDocumentEvents2.onpropertychange(IHTMLEventObj pEvtObj)
		{
		}
		void HTMLDocumentEvents2.onrowenter(IHTMLEventObj pEvtObj)
		{
		}
		bool HTMLDocumentEvents2.onrowexit(IHTMLEventObj pEvtObj)
		{
			return true;
		}
		void HTMLDocumentEvents2.onrowsdelete(IHTMLEventObj pEvtObj)
		{
		}
		void HTMLDocumentEvents2.onrowsinserted(IHTMLEventObj pEvtObj)
		{
		}
		bool HTMLDocumentEvents2.onselectstart(IHTMLEventObj pEvtObj)
		{
			return true;
		}
		bool HTMLDocumentEvents2.onstop(IHTMLEventObj pEvtObj)
		{
			return true;
		}
		#endregion

		#region IHTMLChangeSink Members

		/// <summary>
		/// Registers for dirty-range notifications only when the document is complete and the
		/// container reference differs from the one held; the cookie is what GetAndClearDirtyRange
		/// needs. A failed registration is ignored.
		/// </summary>
		private void _RequestDirtyRangeNotifications()
		{
			IMarkupContainer2 newContainer = _GetMarkupContainer();
			if ((m_document.readyState == "complete") && (newContainer!=m_markupContainer))
			{
				m_markupContainer = newContainer;
				try
				{
					m_markupContainer.RegisterForDirtyRange(this, out m_cookieDirtyRange);
				}
				catch
				{
				}
			}
		}

		/// <summary>
		/// Each change raises TextChanged and empties both element caches, since classes and styles
		/// of elements may have changed.
		/// </summary>
		void IHTMLChangeSink.Notify()
		{
			if (TextChanged != null)
				TextChanged(this, EventArgs.Empty);
			if (m_notCursor != null)
				m_notCursor.Clear();
			if (m_documents != null)
				m_documents.Clear();
		}
		#endregion

		#region Rendering helpers

		private const int ComTrue = 1;

		private IHTMLDocument2 m_document;
		/// <summary>
		/// Last selection range made by _GetCursorRange; cleared on selection change.
		/// </summary>
		private IHTMLTxtRange m_cursorRange;
		/// <summary>
		/// Whole-body range cached by _GetBody.
		/// </summary>
		private IHTMLTxtRange m_docBodyTextRange;
		/// <summary>
		/// Cookie from RegisterForDirtyRange, passed to GetAndClearDirtyRange.
		/// </summary>
		private uint m_cookieDirtyRange;
		/// <summary>
		/// Cookie from Advise on the event connection point.
		/// </summary>
		private int m_cookie;
		private IConnectionPoint m_connectionPoint;
		private IHTMLRenderStyle m_renderStyle;

		/// <summary>
		/// Interface ID that _GetMarkupContainer queries the document for.
		/// </summary>
		private static Guid m_markupServicesGuid = typeof(IMarkupContainer2).GUID;
		private IMarkupContainer2 m_markupContainer;
		
		/// <summary>
		/// Edges of the parked caret word, set by _SetCursorEdges and drawn by _UpdateCursor;
		/// unpositioned when none is parked.
		/// </summary>
		private IMarkupPointer m_cursorLeft;
		private IMarkupPointer m_cursorRight;
		/// <summary>
		/// Caret position, refreshed by _MoveCursorPositionToCaret.
		/// </summary>
		private IMarkupPointer m_cursorPosition;
		/// <summary>
		/// Word starts recorded by the _DelayUpdateCursor state machine.
		/// </summary>
		private IMarkupPointer m_markupStart;
		private IMarkupPointer m_markupFinish;
		/// <summary>
		/// When true, _PostCleanText keeps the current word list.
		/// </summary>
		private bool m_hasValidCursorRange;
		private bool m_documentIsComplete;

		/// <summary>
		/// Segments currently drawn, with their duplicate flags; created lazily by _AddSegment.
		/// </summary>
		private List<HighlightSegmentInfo> m_cursorSegments;

		private Control m_control;

		/// <summary>
		/// Word list behind Text, SelectionStart and Select.
		/// </summary>
		private List<Word> m_eternalWords;
		private bool m_ignoreNextEvent;

		/// <summary>
		/// Queries the document's IUnknown for IMarkupContainer2 and wraps the result with
		/// GetUniqueObjectForIUnknown, which makes a wrapper of its own; both raw pointers are then
		/// released because that wrapper holds its own reference.
		/// </summary>
		private IMarkupContainer2 _GetMarkupContainer()
		{
			IntPtr punk = Marshal.GetIUnknownForObject(m_document);
			IntPtr newContainerPtr = IntPtr.Zero;
			Marshal.QueryInterface(punk, ref m_markupServicesGuid, out newContainerPtr);
			object newContainer = Marshal.GetUniqueObjectForIUnknown(newContainerPtr);
			Marshal.Release(punk);
			Marshal.Release(newContainerPtr);
			return (IMarkupContainer2)newContainer;
		}

		private List<Word> Words
		{
			get
			{
				if (m_eternalWords == null)
					m_eternalWords = new List<Word>();
				return m_eternalWords;
			}
		}

		/// <summary>
		/// Entry of the plain-text word list: the text, a pointer at its start as snapped by the
		/// iterator, and whether _WordIsEndOfSentence flagged it.
		/// </summary>
		internal struct Word
		{
			internal string Text;
			internal IMarkupPointer Pointer;
			internal bool EndOfSentence;
		}

		/// <summary>
		/// Duplicate is true for repeated-word underlines and is reported as isError by the hit
		/// tests.
		/// </summary>
		private struct HighlightSegmentInfo
		{
			public IHighlightSegment Segment;
			public bool Duplicate;
		}

		/// <summary>
		/// All service interfaces are obtained by casting the document object.
		/// </summary>
		private IMarkupServices MarkupServices
		{
			get
			{
				return m_document as IMarkupServices;
			}
		}

		private IDisplayServices DisplayServices
		{
			get
			{
				return m_document as IDisplayServices;
			}
		}

		private IHighlightRenderingServices HighlightServices
		{
			get
			{
				return m_document as IHighlightRenderingServices;
			}
		}

		/// <summary>
		/// Created once: transparent text and background so only the wavy underline shows over
		/// normal rendering, red until SetUnderlineColor changes it.
		/// </summary>
		private IHTMLRenderStyle RenderStyle
		{
			get
			{
				if (m_renderStyle == null)
				{
					IHTMLDocument4 document = m_document as IHTMLDocument4;
					m_renderStyle = document.createRenderStyle(null);
					m_renderStyle.defaultTextSelection = "false";
					m_renderStyle.textBackgroundColor = "transparent";
					m_renderStyle.textColor = "transparent";
					m_renderStyle.textDecoration = "underline";
					m_renderStyle.textDecorationColor = "red";
					m_renderStyle.textUnderlineStyle = "wave";
					m_renderStyle.renderingPriority = 0;
				}
				return m_renderStyle;
			}
		}

		/// <summary>
		/// Parks the caret word instead of drawing it; ignoreDirty is the repeated-word flag
		/// applied when it is finally drawn.
		/// </summary>
		private void _SetCursorEdges(IMarkupPointer start, IMarkupPointer finish, bool ignoreDirty)
		{
			m_cursorLeft.MoveToPointer(start);
			m_cursorRight.MoveToPointer(finish);
			m_dirtyCursor = ignoreDirty;
		}

		private void _ReleaseMarkupPointers()
		{
			if (_PointerIsPositioned(m_cursorLeft))
				m_cursorLeft.Unposition();
			if (_PointerIsPositioned(m_cursorRight))
				m_cursorRight.Unposition();
		}

		/// <summary>
		/// Drops the parked caret word when start..finish covers it, so a span being cleared leaves
		/// no parked word to draw later.
		/// </summary>
		private void _EnsureMarkupPointersLteqWindow(IMarkupPointer start, IMarkupPointer finish)
		{
			if (_PointerIsPositioned(m_cursorLeft) &&
				_PointerIsPositioned(m_cursorRight) &&
				_Less(start, m_cursorLeft) &&
				_Greater(finish, m_cursorRight))
			{
				m_cursorLeft.Unposition();
				m_cursorRight.Unposition();
			}
		}

		/// <summary>
		/// Draws the parked caret word when both edges are set, then removes segments inside tag
		/// spans; the edges are reset either way.
		/// </summary>
		private void _UpdateCursor()
		{
			if (_PointerIsPositioned(m_cursorLeft) &&
				_PointerIsPositioned(m_cursorRight))
			{
				_HighlightCurrentEdges(m_cursorLeft, m_cursorRight, m_dirtyCursor);
				_RemoveSegmentsBetweenTags();
			}
			_ReleaseMarkupPointers();
		}

		/// <summary>
		/// Records the start of the word before the cursor. State 0 stores it in m_markupStart and
		/// moves to 1; state 1 stores it in m_markupFinish and moves to 2; state 2 slides the
		/// window so the old finish becomes the start. onkeypress resets the state to 0.
		/// </summary>
		private void _DelayUpdateCursor(bool clear)
		{
			IMarkupPointer pStart = _NewPointer();
			IMarkupPointer pEnd = _NewPointer();
			IHTMLTxtRange oRange = _GetCursorRange();
			// The range start moves back one word, and that start is the position recorded below.
			oRange.moveStart("word", -1);
			MarkupServices.MovePointersToRange(oRange, pStart, pEnd);
			switch (m_markupState)
			{
				case 0:
					{
						m_markupStart.MoveToPointer(pStart);
						m_markupState = 1;
						break;
					}
				case 1:
					{
						m_markupFinish.MoveToPointer(pStart);
						m_markupState = 2;
						break;
					}
				case 2:
					{
						m_markupStart.MoveToPointer(m_markupFinish);
						m_markupFinish.MoveToPointer(pStart);
						break;
					}
			}

			Marshal.ReleaseComObject(pStart);
			Marshal.ReleaseComObject(pEnd);
			Marshal.ReleaseComObject(oRange);

		}

		/// <summary>
		/// Places pStart at content coordinates x, y relative to element through a display pointer.
		/// </summary>
		private void _SetCursorToPoint(IMarkupPointer pStart, int x, int y, 
			IHTMLElement element)
		{
			IDisplayPointer displayPointer = _NewDisplayPointer();
			tagPOINT startPoint;
			startPoint.x = x;
			startPoint.y = y;
			uint pHit;
			displayPointer.moveToPoint(startPoint, _COORD_SYSTEM.COORD_SYSTEM_CONTENT, element, 0, out pHit);
			displayPointer.PositionMarkupPointer(pStart);
		}

		/// <summary>
		/// Hit test for clicks: returns a range over the first segment whose start and finish
		/// include the clicked position, ends included, with isError taken from its duplicate flag;
		/// null when none matches.
		/// </summary>
		private IHTMLTxtRange _RangeFromPoint(int x, int y, IHTMLElement element, out bool isError)
		{
			IMarkupPointer pStart = _NewPointer();
			IMarkupPointer pFinish = _NewPointer();
			IMarkupPointer offset = _NewPointer();
			isError = false;

			_SetCursorToPoint(offset, x, y, element);

			for (int i = 0; m_cursorSegments != null && i < m_cursorSegments.Count; i++)
			{
				m_cursorSegments[i].Segment.GetPointers(pStart, pFinish);
				int res;
				offset.IsRightOfOrEqualTo(pStart, out res);
				if (res!=0)
					offset.IsLeftOfOrEqualTo(pFinish, out res);
				if (res != 0)
				{
					IHTMLTxtRange range = _GetRangeForPointer(pStart);
					MarkupServices.MoveRangeToPointers(pStart, pFinish, range);
					isError = m_cursorSegments[i].Duplicate;
					return range;
				}
			}
			return null;

		}

		/// <summary>
		/// Same hit test at the caret position; any exception yields null.
		/// </summary>
		private IHTMLTxtRange _GetCursorRange(out bool isError)
		{
			isError = false;
			try
			{
				IMarkupPointer pStart = _NewPointer();
				IMarkupPointer pFinish = _NewPointer();
				IMarkupPointer cursor = _NewPointer();

				_MoveCursorPositionToCaret();
				if (m_cursorPosition != null && _PointerIsPositioned(m_cursorPosition))
				{
					cursor.MoveToPointer(m_cursorPosition);
					for (int i = 0; i < m_cursorSegments.Count; i++)
					{
						m_cursorSegments[i].Segment.GetPointers(pStart, pFinish);
						int res;
						cursor.IsRightOfOrEqualTo(pStart, out res);
						if (res != 0)
							cursor.IsLeftOfOrEqualTo(pFinish, out res);
						if (res != 0)
						{
							IHTMLTxtRange range = _GetRangeForPointer(pStart);
							MarkupServices.MoveRangeToPointers(pStart, pFinish, range);
							isError = m_cursorSegments[i].Duplicate;
							return range;
						}
					}
				}
			}
			catch
			{

			}
			return null;
		}
		#endregion

		/// <summary>
		/// Previous word seen by _ChangePopup, used to detect repeats; empty means nothing to
		/// compare.
		/// </summary>
		private string m_spellingQuickCheck = "";
		private bool m_spellingAllowed;
		private bool m_spellingStarted;
		/// <summary>
		/// State of _DelayUpdateCursor: 0 nothing recorded, 1 start recorded, 2 both recorded.
		/// </summary>
		private int m_markupState;
		/// <summary>
		/// Repeated-word flag of the parked caret word.
		/// </summary>
		private bool m_dirtyCursor;
		/// <summary>
		/// Element caches for _IsMisspellableTag: m_documents holds elements answered true,
		/// m_notCursor those answered false; both are emptied on every change notification.
		/// </summary>
		private List<object> m_documents = new List<object>();
		private List<object> m_notCursor = new List<object>();
		private DirtyInterval m_dirtyInterval;
		private CheckWordEventHandler m_checkWordEventHandler;
		private List<SpellTarget> m_tmpIgnoreWords;
		private Color m_currentForeColor = Color.Empty;
		/// <summary>
		/// Matched against the text around a word in _IsNamedCharacter; its first alternative is
		/// letters after an ampersand.
		/// </summary>
		private Regex m_expr = new Regex("&([a-z]+)|(#dd+);", RegexOptions.Compiled);
		private Regex m_urlExpr = new Regex(@"(((?:(?:[a-z]+)://|www\.|ftp\.)[-A-Z0-9+&@#/%=~_|$?!:,.]*[A-Z0-9+&@#/%=~_|$])|(((?:mailto:)?[A-Z0-9._%+-]+@[A-Z0-9._%-]+\.[A-Z]{2,4})))|([A-Z0-9._%+-]+\.(com|net|org))",
			RegexOptions.Compiled | RegexOptions.IgnoreCase);
		/// <summary>
		/// Both filters are on until SetIgnoreUrls or SetIgnoreHtmlTags changes them.
		/// </summary>
		private bool m_ignoreUrls = true;
		private bool m_ignoreHtmlTags = true;

		/// <summary>
		/// Stores the answer in the matching cache and returns it.
		/// </summary>
		bool _IsIncludeInSpell(object element, bool ret)
		{
			if (ret)
				m_documents.Add(element);
			else
				m_notCursor.Add(element);
			return ret;
		}

		/// <summary>
		/// Looks for the no-spellcheck class token among the space-separated class names, ignoring
		/// case.
		/// </summary>
		bool _IsNoSpellCheckClass(string className)
		{
			if (className != null)
			{
				foreach (string s in className.ToLower().Split(' '))
				{
					if (s == "c1-nospellcheck")
						return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Answers whether text inside element is excluded from checking: true for the
		/// no-spellcheck class, option and select tags, display none and visibility hidden; false
		/// for null and for elements without IHTMLElement2 or a current style; otherwise the
		/// parent's answer. Answers are cached, so ancestors are classified once until the next
		/// change. Example: a span inside a hidden div gets true from the div.
		/// </summary>
		bool _IsMisspellableTag(IHTMLElement element)
		{
			if (element == null)
				return false;
			if (m_documents.Contains(element))
				return true;
			if (m_notCursor.Contains(element))
				return false;
			if (_IsNoSpellCheckClass(element.className))
				return _IsIncludeInSpell(element, true);

			if (string.Compare(element.tagName, "option", true) == 0)
				return _IsIncludeInSpell(element, true);
			if (string.Compare(element.tagName, "select", true) == 0)
				return _IsIncludeInSpell(element, true);
			IHTMLElement2 element2 = element as IHTMLElement2;
			if (element2 == null)
				return _IsIncludeInSpell(element, false);
			IHTMLCurrentStyle style = element2.currentStyle;
			if (style == null)
				return _IsIncludeInSpell(element, false);
			if (style.display == "none")
				return _IsIncludeInSpell(element, true);
			if (style.visibility == "hidden")
				return _IsIncludeInSpell(element, true);
			return _IsIncludeInSpell(element, _IsMisspellableTag(element.parentElement));
		}

		/// <summary>
		/// Copies the caret location into m_cursorPosition.
		/// </summary>
		private void _MoveCursorPositionToCaret()
		{
			IHTMLCaret caret;
			DisplayServices.GetCaret(out caret);
			caret.MoveMarkupPointerToCaret(m_cursorPosition);
		}

		/// <summary>
		/// Fills Words from the span setMarkers gives: each non-empty word gets a new pointer at
		/// its start and its end-of-sentence flag; caret detection is off since fromFront is false.
		/// </summary>
		private void _EnumerateWords(SetEdgeMarkers setMarkers)
		{
			IMarkupPointer front = _NewPointer();
			IMarkupPointer finish = _NewPointer();
			IMarkupPointer lastFinish = _NewPointer();
			IMarkupPointer cursor = null;
			setMarkers(front, finish);

			try
			{
				string item;
				bool workOnPointer;
				while (_IsSpellableWord(front, lastFinish, finish, ref cursor, false, out item, out workOnPointer))
				{
					if (!string.IsNullOrEmpty(item))
					{
						Word word = new Word() { Text = item, Pointer = _NewPointer(), EndOfSentence = false};
						word.Pointer.MoveToPointer(front);
						word.EndOfSentence = _WordIsEndOfSentence(word.Pointer);
						Words.Add(word);
					}
				}
			}
			finally
			{
				Marshal.ReleaseComObject(front);
				Marshal.ReleaseComObject(lastFinish);
				Marshal.ReleaseComObject(finish);
			}
		}

		private delegate void SetEdgeMarkers(IMarkupPointer start, IMarkupPointer finish);

		/// <summary>
		/// Rebuilds Words from the whole body unless m_hasValidCursorRange is set; when the
		/// document is not ready, Words stays empty.
		/// </summary>
		private void _PostCleanText()
		{
			if (m_hasValidCursorRange)
				return;
			Words.Clear();
			if (_CanWorkWithDocument())
			{
				_EnumerateWords(_SetEdgeMarkersWholeBody);
			}
		}

		/// <summary>
		/// Records each drawn segment with its duplicate flag so Clear and the hit tests can find
		/// it.
		/// </summary>
		void _AddSegment(IHighlightSegment segment, bool duplicate)
		{
			if (m_cursorSegments == null)
				m_cursorSegments = new List<HighlightSegmentInfo>();
			HighlightSegmentInfo info;
			info.Segment = segment;
			info.Duplicate = duplicate;
			m_cursorSegments.Add(info);
		}
	}
}
