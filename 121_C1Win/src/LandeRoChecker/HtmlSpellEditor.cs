/*
 * Finds spelling problems in an MSHTML document hosted by a WinForms control and marks them with
 * wavy-underline highlight segments. Markup changes reach the editor through the dirty-range sink
 * and the document event sink, and rechecks are queued on IdleMonitor. Its timer walks the queued
 * range a chunk of words per tick and calls CheckWords. CheckWords asks the spell callback about
 * each word, filters out URLs, entity names, excluded and queued words, and highlights the rest,
 * holding back the word under the caret until the caret moves on. For the ISpellCheckableEditor
 * dialog interface, the body is flattened into a word list whose character offsets are mapped back
 * to markup pointers.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using C1.Win.LandeRoChecker.Interfaces;

namespace C1.Win.LandeRoChecker
{
	internal partial class HtmlSpellEditor : ISpellCheckableEditorEx, IDisposable, IHTMLChangeSink, HTMLDocumentEvents2
	{
		#region ** fields
		/// <summary>
		/// Registry of live editors shared by every instance; FindOrCreate adds to it and
		/// RemoveForControl drops entries without disposing them.
		/// </summary>
		internal static List<HtmlSpellEditor> ActiveEditors = new List<HtmlSpellEditor>();
		/// <summary>
		/// Interface id handed to QueryInterface in GetMarkupContainer.
		/// </summary>
		static Guid IID_IMarkupContainer2 = typeof(IMarkupContainer2).GUID;
		const int MaxSegmentCountForFastHighlight = 1;

		/// <summary>
		/// Last selection range obtained by CurrentSelection; onselectionchange resets it to null.
		/// </summary>
		IHTMLTxtRange txtRange;
		/// <summary>
		/// Whole-body text range created lazily by UnchangedBodyRange and dropped when the document
		/// reaches the complete state so that it is rebuilt.
		/// </summary>
		IHTMLTxtRange bodyRange;
		/// <summary>
		/// Bounds of the word that contained the caret during the last typing check; its highlight
		/// is deferred until FlushPendingWord, and both pointers are unpositioned when there is no
		/// such word.
		/// </summary>
		IMarkupPointer pendingWordStart;
		IMarkupPointer pendingWordEnd;
		/// <summary>
		/// Repeated-word flag for the pending word, passed on to SegmentWord when the word is
		/// flushed.
		/// </summary>
		bool pendingSameWord;
		/// <summary>
		/// Backing field for RenderStyle, shared by every highlight segment this editor adds.
		/// </summary>
		IHTMLRenderStyle defaultRenderStyle;
		/// <summary>
		/// Highlights currently drawn; null until the first AddSegment, and entries are removed
		/// through IdleMonitor.RemoveSegment, which also releases the segment.
		/// </summary>
		List<HighlightEntry> highlightSegments;
		/// <summary>
		/// While true, UpdateWords keeps the existing word list; the SelectedText setter clears it
		/// so the next read of Text or SelectionStart rebuilds the list.
		/// </summary>
		bool keepWords;
		Control ctl;
		IHTMLDocument2 document;
		/// <summary>
		/// Backing list for Words; each entry owns its own Start pointer.
		/// </summary>
		List<WordEntry> wordInfos;
		/// <summary>
		/// Markup container registered for dirty-range notifications; dirtyRangeCookie identifies
		/// that registration when GetDirtyRange reads and clears the range.
		/// </summary>
		IMarkupContainer2 container;
		uint dirtyRangeCookie;
		/// <summary>
		/// Cookie from Advise, needed by Unadvise in UnhookHTMLDocumentEvents.
		/// </summary>
		int connectionCookie;
		System.Runtime.InteropServices.ComTypes.IConnectionPoint htmlDocCP;
		/// <summary>
		/// previousSelectionPointer and currentSelectionPointer form a two-step history of
		/// selection starts filled by TrackSelection, with selectionState counting 0, 1, 2 as the
		/// history fills; a key press resets the count to 0.
		/// </summary>
		IMarkupPointer previousSelectionPointer;
		IMarkupPointer currentSelectionPointer;
		IMarkupPointer caretPointer;
		int selectionState;
		bool bodyLoaded;
		/// <summary>
		/// Set when this editor raised ContextMenuRequested for the current mouse press or key, so
		/// oncontextmenu returns false and cancels the browser menu; cleared on the next mouse
		/// down.
		/// </summary>
		bool contextMenuShown;
		IdleMonitor idleMonitor;
		ContextMenuHandler spellCallback;
		/// <summary>
		/// Words the user chose to ignore, matched by text and start position; created on first
		/// QueueCorrection.
		/// </summary>
		List<SpellTarget> queuedCorrections;
		/// <summary>
		/// inSpell marks a dialog spell session; skipSelectionTextCalculation becomes true after
		/// each Select, so a further Select in the same session first queues the previously
		/// selected word.
		/// </summary>
		bool inSpell;
		bool skipSelectionTextCalculation;
		/// <summary>
		/// Last colour applied to the render style; starting at Color.Empty means the first
		/// non-empty colour passed to SetHighlightColor is applied.
		/// </summary>
		Color color = Color.Empty;
		/// <summary>
		/// Previous word seen by CheckWords, compared case-insensitively to spot a word typed twice
		/// in a row; single non-alphanumeric characters never become the previous word.
		/// </summary>
		string _lastWord = "";
		bool ignoreUrls = true;
		bool ignoreMarkup = true;
		/// <summary>
		/// Used by HasSpecialCharacters on the text around a word; the text of each match is
		/// searched for in the document to see whether the word starts one character after it.
		/// </summary>
		Regex reSpec = new Regex(@"&([a-z]+)|(#dd+);", RegexOptions.Compiled);
		/// <summary>
		/// Matched case-insensitively by HasTextToCheck against the text around a word, to skip
		/// words that fall inside an address-like match.
		/// </summary>
		Regex urlRe = new Regex(@"(((?:(?:[a-z]+)://|www\.|ftp\.)[-A-Z0-9+&@#/%=~_|$?!:,.]*[A-Z0-9+&@#/%=~_|$])|(((?:mailto:)?[A-Z0-9._%+-]+@[A-Z0-9._%-]+\.[A-Z]{2,4})))|([A-Z0-9._%+-]+\.(com|net|org))", RegexOptions.IgnoreCase | RegexOptions.Compiled);
		/// <summary>
		/// Elements known to be excluded from spell checking.
		/// </summary>
		private List<object> ignoredElements = new List<object>();
		/// <summary>
		/// Elements known to be spell checked.
		/// </summary>
		private List<object> checkedElements = new List<object>();
		#endregion

		#region ** events
		/// <summary>
		/// These events are private and are reachable only through the Add/Remove methods in the
		/// events registration region.
		/// </summary>
		private event EventHandler DocumentReady;
		private event EventHandler ContentChanged;
		private event ContextMenuHandler2 ContextMenuRequested;
		private event KeyPressEventHandler KeyPressed;
		#endregion

		/// <summary>
		/// Linear search by reference equality on both the control and the document; isNew is true
		/// only when a new editor was built, which also hooks the document events, and added to
		/// ActiveEditors.
		/// </summary>
		internal static HtmlSpellEditor FindOrCreate(Control cont, IHTMLDocument2 htmlDocument, out bool isNew)
		{
			isNew = false;
			HtmlSpellEditor doc = null;
			foreach (HtmlSpellEditor doc2 in ActiveEditors)
			{
				if (doc2.GetControl() == cont && doc2.GetDocument() == htmlDocument)
				{
					doc = doc2;
					break;
				}
			}
			if (doc == null)
			{
				doc = new HtmlSpellEditor(cont, htmlDocument);
				isNew = true;
				ActiveEditors.Add(doc);
			}
			return doc;
		}

		/// <summary>
		/// Removes every entry for the control whatever its document; the index only advances when
		/// nothing was removed because RemoveAt shifts the next entry into slot i.
		/// </summary>
		internal static void RemoveForControl(Control cont)
		{
			int i = 0;
			while (i < ActiveEditors.Count)
			{
				if (ActiveEditors[i].GetControl() == cont)
				{
					ActiveEditors.RemoveAt(i);
				}
				else
				{
					i++;
				}
			}
		}

		/// <summary>
		/// Order matters: container is set before RegisterDirtyRange, which registers only when the
		/// document is complete and the container it obtains differs from this field. Pointers come
		/// from the document's markup services, ValidateSelection makes sure there is a usable
		/// selection, and IdleMonitor is built last because its constructor creates pointers
		/// through this editor.
		/// </summary>
		public HtmlSpellEditor(Control cont, IHTMLDocument2 htmlDocument)
		{
			ctl = cont;
			document = htmlDocument;
			bodyLoaded = IsBodyLoaded();
			container = document as IMarkupContainer2;
			RegisterDirtyRange();
			ConnectToEvents();
			previousSelectionPointer = CreateMarkupPointer();
			currentSelectionPointer = CreateMarkupPointer();
			pendingWordStart = CreateMarkupPointer();
			pendingWordEnd = CreateMarkupPointer();
			caretPointer = CreateMarkupPointer();
			ValidateSelection();
			if (ctl != null)
			{
				ctl.Leave += new EventHandler(Control_Leave);
			}
			idleMonitor = new IdleMonitor(this);
		}

		/// <summary>
		/// The idle monitor is disposed first so its timer cannot tick against pointers released
		/// below; the document event sink is unadvised before the document itself is released.
		/// </summary>
		public void Dispose()
		{
			idleMonitor.Dispose();
			if (ctl != null)
			{
				ctl.Leave -= new EventHandler(Control_Leave);
			}
			ctl = null;
			UnhookHTMLDocumentEvents();
			Marshal.ReleaseComObject(container);
			Marshal.ReleaseComObject(document);
			Marshal.ReleaseComObject(pendingWordStart);
			Marshal.ReleaseComObject(pendingWordEnd);
			Marshal.ReleaseComObject(previousSelectionPointer);
			Marshal.ReleaseComObject(currentSelectionPointer);
			if (checkedElements != null)
			{
				checkedElements.Clear();
				checkedElements = null;
			}
			bodyRange = null;
			document = null;
			if (highlightSegments != null)
			{
				highlightSegments.Clear();
				highlightSegments = null;
			}
			if (ignoredElements != null)
			{
				ignoredElements.Clear();
				ignoredElements = null;
			}
			if (queuedCorrections != null)
			{
				queuedCorrections.Clear();
				queuedCorrections = null;
			}
			txtRange = null;
			previousSelectionPointer = null;
			currentSelectionPointer = null;
			container = null;
			htmlDocCP = null;
			defaultRenderStyle = null;
			idleMonitor = null;
			pendingWordEnd = null;
			pendingWordStart = null;
		}

		/// <summary>
		/// Highlights the word under the caret when focus leaves the control, since no further
		/// selection change will flush it.
		/// </summary>
		void Control_Leave(object sender, EventArgs e)
		{
			FlushPendingWord();
		}

		void ConnectToEvents()
		{
			// Looks up the connection point for the interface identified by this GUID and advises
			// this object as its sink; the cookie is kept for Unadvise.
			Guid GUID_HTMLDocumentEvents2 = new Guid("3050f613-98b5-11cf-bb82-00aa00bdce0b");
			System.Runtime.InteropServices.ComTypes.IConnectionPointContainer htmlDocCPC = (document as System.Runtime.InteropServices.ComTypes.IConnectionPointContainer);
			htmlDocCPC.FindConnectionPoint(ref GUID_HTMLDocumentEvents2, out htmlDocCP);
			htmlDocCP.Advise(this, out connectionCookie);
		}

		void UnhookHTMLDocumentEvents()
		{
			htmlDocCP.Unadvise(connectionCookie);
		}

		#region ** ISpellCheckableEditor implementation

		Control ISpellCheckableEditor.Control
		{
			get { return ctl; }
		}

		internal Control GetControl()
		{
			return ctl;
		}

		/// <summary>
		/// The getter returns false and the setter ignores its value.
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
		/// Inside a textarea the text is not pasted as HTML: the value is rebuilt as text before
		/// the range + new text + text after it, and the range is then moved onto the inserted
		/// text. Example: value "helo world" with the range over "helo" and text "hello" gives
		/// before "" (pos 0) and after " world", so the value becomes "hello world" and the range
		/// ends up selecting characters 0 to 5. Anywhere else the text goes through pasteHTML, so
		/// it is parsed as markup.
		/// </summary>
		public static void InsertTextAtRange(IHTMLTxtRange range, string text)
		{
			IHTMLElement parent = range.parentElement();
			if (parent != null && parent is IHTMLTextAreaElement)
			{
				string html;
				int pos;
				IHTMLTxtRange currntTextAreaPortion = range.duplicate();
				currntTextAreaPortion.moveToElementText(parent);
				// Ends this copy where the replaced range starts, so its text is everything in the
				// textarea before the range.
				currntTextAreaPortion.setEndPoint("EndToStart", range);
				pos = currntTextAreaPortion.text.Length;
				html = currntTextAreaPortion.text;
				html += text;

				currntTextAreaPortion.moveToElementText(parent);
				// Reuses the copy to span from the end of the replaced range to the end of the
				// textarea.
				currntTextAreaPortion.setEndPoint("StartToEnd", range);

				html += currntTextAreaPortion.text;

				if (parent is IHTMLTextAreaElement)
				{
					(parent as IHTMLTextAreaElement).value = html;
				}

				// Collapsing at the start offset and extending by the inserted length selects
				// exactly the inserted text.
				range.moveToElementText(parent);
				range.moveStart("character", pos);
				range.collapse(true);
				range.moveEnd("character", text.Length);
				range.scrollIntoView(true);
			}
			else
			{
				range.pasteHTML(text);
			}
		}

		/// <summary>
		/// Only the setter is supported; it replaces the current selection and forces the word list
		/// to be rebuilt on its next use.
		/// </summary>
		string ISpellCheckableEditor.SelectedText
		{
			get
			{
				throw new NotSupportedException();
			}
			set
			{
				IHTMLSelectionObject selObj = (IHTMLSelectionObject)document.selection;
				IHTMLTxtRange txtRange = selObj.createRange() as IHTMLTxtRange;

				InsertTextAtRange(txtRange, value);
				keepWords = false;
				Marshal.ReleaseComObject(txtRange);
				Marshal.ReleaseComObject(selObj);
			}
		}

		/// <summary>
		/// The getter reports 0 for a collapsed selection and 1 for any non-empty one, not the real
		/// length. The setter collapses the selection to its start and extends it by value
		/// characters.
		/// </summary>
		int ISpellCheckableEditor.SelectionLength
		{
			get
			{
				IHTMLSelectionObject selObj = (IHTMLSelectionObject)document.selection;
				IHTMLTxtRange txtRange = selObj.createRange() as IHTMLTxtRange;
				IHTMLTxtRange tmpTxtRange = txtRange.duplicate();
				try
				{
					tmpTxtRange.collapse(true);
					return txtRange.isEqual(tmpTxtRange) ? 0 : 1;
				}
				finally
				{
					Marshal.ReleaseComObject(tmpTxtRange);
					Marshal.ReleaseComObject(txtRange);
					Marshal.ReleaseComObject(selObj);
				}
			}
			set
			{
				IHTMLSelectionObject sel = (IHTMLSelectionObject)document.selection;
				IHTMLTxtRange txtRange = sel.createRange() as IHTMLTxtRange;

				try
				{
					txtRange.collapse(true);
					txtRange.moveEnd("character", value);
					txtRange.select();
				}
				finally
				{
					Marshal.ReleaseComObject(txtRange);
					Marshal.ReleaseComObject(sel);
				}
			}
		}

		/// <summary>
		/// Moving to the next word end and back to the previous word begin leaves the pointer at
		/// the start of the word it lies in, or of the following word when it lies between words.
		/// </summary>
		private void MoveToLastWordInMarkupPointer(IMarkupPointer pointer)
		{
			pointer.MoveUnit(_MOVEUNIT_ACTION.MOVEUNIT_NEXTWORDEND);
			pointer.MoveUnit(_MOVEUNIT_ACTION.MOVEUNIT_PREVWORDBEGIN);
		}

		/// <summary>
		/// Rebuilds the word list, snaps the selection start to a word start, finds the first Words
		/// entry whose Start equals it and sums text plus GetAfterText for the words before it, the
		/// same way the Text getter builds its string. Example: words "Helo" and "world" give
		/// offsets 0 and 5. If no entry matches, or the selection cannot give a range, the result
		/// is 0.
		/// </summary>
		int ISpellCheckableEditor.SelectionStart
		{
			get
			{
				UpdateWords();
				IHTMLSelectionObject selObj = (IHTMLSelectionObject)document.selection;

				IHTMLTxtRange txtRange;
				try
				{
					txtRange = selObj.createRange() as IHTMLTxtRange;
				}
				catch
				{
					Marshal.ReleaseComObject(selObj);
					return 0;
				}

				IMarkupPointer start = CreateMarkupPointer();
				IMarkupPointer end = CreateMarkupPointer();
				MarkupService.MovePointersToRange(txtRange, start, end);

				MoveToLastWordInMarkupPointer(start);

				int i;
				int selectionWordIndex = 0;
				for (i = 0; i < Words.Count; i++)
				{
					if (!PointersEqual(Words[i].Start, start))
						continue;

					selectionWordIndex = i;
					break;
				}

				int selectionStartIndex = 0;
				for (i = 0; i < selectionWordIndex; i++)
				{
					selectionStartIndex += Words[i].Text.Length;
					selectionStartIndex += GetAfterText(i).Length;
				}

				return selectionStartIndex;
			}
			set
			{
				throw new NotSupportedException();
			}
		}

		/// <summary>
		/// Words made of these characters are joined to their neighbours without a space in the
		/// flattened text, so that "a", ".", "b" reads "a.b".
		/// </summary>
		private bool IsSeparatorWord(string s)
		{
			return s == "." || s == "/" || s == "&" || s == "@" || s == "?";
		}

		/// <summary>
		/// Determines whether specified markup pointer is at the end of the sentence.
		/// </summary>
		/// <param name="pointer">IMarkupPointer to check.</param>
		/// <returns></returns>
		private bool IsEndOfSentence(IMarkupPointer pointer)
		{
			// Reports whether the start of the next word coincides with the next sentence
			// boundary; CollectWords stores the result in WordEntry.IsMisspelled. Any exception
			// from the moves gives false.
			IMarkupPointer wordEnd = CreateMarkupPointer();
			IMarkupPointer endOfSentence = CreateMarkupPointer();
			try
			{
				int isEqualTo = 0;

				wordEnd.MoveToPointer(pointer);
				endOfSentence.MoveToPointer(pointer);

				// MOVEUNIT_NEXTSENTENCE throws an exception if there is no end of sentence.
				try
				{
					wordEnd.MoveUnit(_MOVEUNIT_ACTION.MOVEUNIT_NEXTWORDBEGIN);
					endOfSentence.MoveUnit(_MOVEUNIT_ACTION.MOVEUNIT_NEXTSENTENCE);
					wordEnd.IsEqualTo(endOfSentence, out isEqualTo);
					return (isEqualTo != 0);
				}
				catch
				{
					return false;
				}
			}
			finally
			{
				Marshal.ReleaseComObject(wordEnd);
				Marshal.ReleaseComObject(endOfSentence);
			}
		}

		/// <summary>
		/// Returns the separator written after word i in the flattened text. The IsMisspelled check
		/// comes first, so such a word is followed by a space even when it is last or a separator.
		/// Otherwise the last word gets nothing, a separator word or a word before a separator gets
		/// nothing, and any other word gets one space.
		/// </summary>
		private string GetAfterText(int i)
		{
			if (Words[i].IsMisspelled)
				return " ";

			if (i >= Words.Count - 1)
				return "";

			if (IsSeparatorWord(Words[i].Text))
				return "";

			if (IsSeparatorWord(Words[i + 1].Text))
				return "";
			return " ";
		}

		/// <summary>
		/// Clearing skipSelectionTextCalculation means the first Select after reading Text does not
		/// queue anything.
		/// </summary>
		string ISpellCheckableEditor.Text
		{
			get
			{
				skipSelectionTextCalculation = false;
				UpdateWords();
				StringBuilder sb = new StringBuilder();
				for (int i = 0; i < Words.Count; i++)
				{
					WordEntry info = Words[i];
					string after = GetAfterText(i);
					sb.Append(info.Text + after);
				}
				return sb.ToString();
			}
			set
			{
				throw new NotSupportedException();
			}
		}

		public void BeginSpell()
		{
			inSpell = true;
			skipSelectionTextCalculation = false;
		}

		public void EndSpell()
		{
			inSpell = false;
		}

		/// <summary>
		/// The whole document is served as one block, so there is never more text to fetch.
		/// </summary>
		bool ISpellCheckableEditor.HasMoreText()
		{
			return false;
		}

		/// <summary>
		/// Maps the character offset back to a word by summing each word's length plus its
		/// separator until the sum reaches pos, then selects from that word's start to its end;
		/// length is not used. Example: words "Helo" (0) and "world" (5): pos 5 adds 4+1 and lands
		/// on index 1, "world"; pos 2 also lands on index 1, because any offset inside a word moves
		/// on to the next one. With no words the selection collapses at the body start.
		/// </summary>
		void ISpellCheckableEditor.Select(int pos, int length)
		{
			// In a spell session, a second Select first records the word selected by the previous
			// one as ignored.
			if (inSpell && skipSelectionTextCalculation)
				QueueSelectionForSpelling();

			int currentWordPos = 0;
			int currentWordIndex = 0;
			IHTMLBodyElement body = document.body as IHTMLBodyElement;
			IHTMLTxtRange range = body.createTextRange();
			if (Words.Count == 0)
			{
				range.collapse(true);
			}
			else
			{
				while (currentWordPos < pos)
				{
					currentWordPos += Words[currentWordIndex].Text.Length;
					currentWordPos += GetAfterText(currentWordIndex).Length;
					currentWordIndex++;
				}

				IMarkupPointer tmpPointer = CreateMarkupPointer();
				IMarkupPointer tmpPointer2 = CreateMarkupPointer();

				tmpPointer.MoveToPointer(Words[currentWordIndex].Start);
				tmpPointer2.MoveToPointer(tmpPointer);
				tmpPointer2.MoveUnit(_MOVEUNIT_ACTION.MOVEUNIT_NEXTWORDEND);
				MarkupService.MoveRangeToPointers(tmpPointer, tmpPointer2, range);
			}
			range.select();
			Marshal.ReleaseComObject(body);
			Marshal.ReleaseComObject(range);

			// Marks that a word is now selected, so the next Select in the session queues it.
			skipSelectionTextCalculation = true;
		}

		/// <summary>
		/// The target is built with isPrimary false from the current selection's text and range.
		/// </summary>
		public void QueueSelectionForSpelling()
		{
			IHTMLTxtRange range = CurrentSelection();

			QueueCorrection(new SpellTarget(range.text, range, MarkupService, false));
		}

		void ISpellCheckableEditorEx.IgnoreCurrentError()
		{
			QueueSelectionForSpelling();
		}

		/// <summary>
		/// True when the selection's text and start match an entry in queuedCorrections, which is
		/// what IsCurrentErrorIgnored reports.
		/// </summary>
		public bool IsSelectionMisspelled()
		{
			IHTMLTxtRange range = CurrentSelection();
			IMarkupPointer start = CreateMarkupPointer();
			IMarkupPointer end = CreateMarkupPointer();
			MarkupService.MovePointersToRange(range, start, end);
			return MatchesQueued(range.text, start);
		}

		bool ISpellCheckableEditorEx.IsCurrentErrorIgnored()
		{
			return IsSelectionMisspelled();
		}

		/// <summary>
		/// After adding the entry, the whole body is rechecked at once with highlights cleared
		/// first, so the queued word loses its underline straight away; the word holding the caret
		/// becomes pending instead of being highlighted.
		/// </summary>
		public void QueueCorrection(SpellTarget e)
		{
			if (queuedCorrections == null)
			{
				queuedCorrections = new List<SpellTarget>();
			}
			queuedCorrections.Add(e);
			CheckWords(true, new PointerRangeAction(FillBodyRange), true);
		}

		/// <summary>
		/// The text comparison is case-sensitive, and the position check is left to the target's
		/// CompareWordStart.
		/// </summary>
		private bool MatchesRange(SpellTarget target, string text, IMarkupPointer pos)
		{
			return string.Compare(target.Text, text, false) == 0 && target.CompareWordStart(pos);
		}

		private bool MatchesQueued(string text, IMarkupPointer pos)
		{
			if (queuedCorrections != null)
			{
				foreach (SpellTarget item in queuedCorrections)
				{
					if (MatchesRange(item, text, pos))
						return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Invokes the parameterless public Focus method declared by the control's own type.
		/// </summary>
		/// <param name="control"></param>
		private void FocusControl(Control control)
		{
			// Because of DeclaredOnly, the Focus inherited from Control is not found, so nothing
			// happens unless the control's own type declares a public Focus method with no
			// parameters.
			Type myType = control.GetType();
			MethodInfo focusMethodInfo = myType.GetMethod("Focus", BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public);
			if ((focusMethodInfo != null) &&
				(focusMethodInfo.GetParameters().Length == 0))
			{
				focusMethodInfo.Invoke(control, null);
			}
		}

		public void FocusEditor()
		{
			FocusControl(ctl);
		}

		public IHTMLDocument2 GetDocument()
		{
			return document;
		}

		#endregion

		#region ** highlight management

		/// <summary>
		/// Also forgets the pending word; the list is left empty rather than null.
		/// </summary>
		public void ClearHighlights()
		{
			UnpositionPendingWord();
			if (highlightSegments == null)
				return;
			foreach (HighlightEntry entry in highlightSegments)
			{
				idleMonitor.RemoveSegment(entry.Segment);
			}
			highlightSegments.Clear();
		}

		/// <summary>
		/// The pending word is dropped only when it lies wholly inside the range, and the index
		/// advances only when the current entry was kept, because RemoveAt shifts the next entry
		/// into slot i.
		/// </summary>
		public void RemoveHighlightsInRange(IMarkupPointer rangeStart, IMarkupPointer rangeEnd)
		{
			ClearPendingWordInRange(rangeStart, rangeEnd);
			if (highlightSegments == null)
				return;
			IMarkupPointer segmentStart = CreateMarkupPointer();
			IMarkupPointer segmentEnd = CreateMarkupPointer();
			try
			{
				for (int i = 0; i < highlightSegments.Count; )
				{
					IHighlightSegment segment = highlightSegments[i].Segment;
					if (SegmentOverlaps(segment, rangeStart, rangeEnd, segmentStart, segmentEnd))
					{
						idleMonitor.RemoveSegment(segment);
						highlightSegments.RemoveAt(i);
					}
					else
						i++;
				}
			}
			finally
			{
				Marshal.ReleaseComObject(segmentStart);
				Marshal.ReleaseComObject(segmentEnd);
			}
		}

		/// <summary>
		/// A segment whose pointers cannot be positioned counts as overlapping, so it gets removed.
		/// Touching ends do not overlap: a segment ending exactly at rangeStart, or starting
		/// exactly at rangeEnd, is kept.
		/// </summary>
		private bool SegmentOverlaps(IHighlightSegment highlightSegment, IMarkupPointer rangeStart, IMarkupPointer rangeEnd, IMarkupPointer segmentStart, IMarkupPointer segmentEnd)
		{
			highlightSegment.GetPointers(segmentStart, segmentEnd);
			if (!PointerIsPositioned(segmentStart) || !PointerIsPositioned(segmentEnd))
				return true;
			return !PointerIsLeftOfOrEqualTo(segmentEnd, rangeStart) && !PointerIsRightOfOrEqualTo(segmentStart, rangeEnd);
		}

		#endregion

		#region ** markup pointer helper methods

		/// <summary>
		/// compareEndPoints yields -1, 0 or 1. The ranges overlap when they share a start or an
		/// end, when one straddles the other's start or end, or when one lies inside the other.
		/// </summary>
		private bool PointersOverlap(IHTMLTxtRange first, IHTMLTxtRange second)
		{
			int et = first.compareEndPoints("EndToStart", second);
			int ee = first.compareEndPoints("EndToEnd", second);
			int ss = first.compareEndPoints("StartToStart", second);
			int se = first.compareEndPoints("StartToEnd", second);

			if (ee == 0 || ss == 0)
				return true;
			if (ss == -1 && et == 1)
				return true;
			if (se == -1 && ee == 1)
				return true;
			if (ss == 1 && ee == -1)
				return true;
			if (ss == -1 && ee == 1)
				return true;

			return false;
		}

		/// <summary>
		/// These helpers turn the integer out-parameters of the IMarkupPointer comparisons into
		/// bool, with any non-zero value meaning true.
		/// </summary>
		private bool PointersEqual(IMarkupPointer one, IMarkupPointer two)
		{
			int res;
			one.IsEqualTo(two, out res);
			return (res != 0);
		}

		private bool PointerIsRightOfOrEqualTo(IMarkupPointer one, IMarkupPointer two)
		{
			int res;
			one.IsRightOfOrEqualTo(two, out res);
			return (res != 0);
		}

		private bool PointerIsLeftOfOrEqualTo(IMarkupPointer one, IMarkupPointer two)
		{
			int res;
			one.IsLeftOfOrEqualTo(two, out res);
			return (res != 0);
		}

		private bool PointerIsRightOf(IMarkupPointer one, IMarkupPointer two)
		{
			int res;
			one.IsRightOf(two, out res);
			return (res != 0);
		}

		private bool PointerIsLeftOf(IMarkupPointer one, IMarkupPointer two)
		{
			int res;
			one.IsLeftOf(two, out res);
			return (res != 0);
		}

		private bool PointerIsPositioned(IMarkupPointer pointer)
		{
			int res;
			pointer.IsPositioned(out res);
			return (res != 0);
		}
		#endregion

		#region ** settings and rechecking

		/// <summary>
		/// Queues the whole body for a gradual recheck without clearing highlights or tracking the
		/// caret; nothing is queued before the body is loaded.
		/// </summary>
		public void RecheckDocument()
		{
			if (!IsBodyLoaded())
				return;
			idleMonitor.QueueRecheck(new PointerRangeAction(FillBodyRange), false, false);
		}

		/// <summary>
		/// Queues the dirty range with highlight clearing and caret tracking, so the word being
		/// typed is held back as pending.
		/// </summary>
		public void RecheckFromSelection()
		{
			if (!IsBodyLoaded())
				return;
			idleMonitor.QueueRecheck(new PointerRangeAction(GetDirtyRange), true, true);
		}

		public void SetSpellCallback(ContextMenuHandler callback)
		{
			spellCallback = callback;
		}

		/// <summary>
		/// Changing the shared render style recolours every existing segment as well as later ones;
		/// ColorTranslator.ToHtml gives the CSS form of the colour.
		/// </summary>
		public void SetHighlightColor(Color value)
		{
			if (color != value)
			{
				RenderStyle.textDecorationColor = ColorTranslator.ToHtml(value);
				color = value;
			}
		}

		public void SetIgnoreUrls(bool value)
		{
			ignoreUrls = value;
		}

		public void SetIgnoreMarkup(bool value)
		{
			ignoreMarkup = value;
		}

		private bool IsBodyLoaded()
		{
			// Both "interactive" and "complete" count as loaded, provided the body exists.
			return document.body != null && (document.readyState == "complete" || document.readyState == "interactive");
		}

		/// <summary>
		/// PointerRangeAction that spans all of the body text.
		/// </summary>
		private void FillBodyRange(IMarkupPointer start, IMarkupPointer end)
		{
			IHTMLTxtRange range = UnchangedBodyRange();
			MarkupService.MovePointersToRange(range, start, end);
		}

		/// <summary>
		/// Looks for literal angle brackets in the rendered text, which means tag-like text typed
		/// as content rather than real elements.
		/// </summary>
		private bool RangeContainsMarkup(IMarkupPointer start, IMarkupPointer end)
		{
			IHTMLTxtRange range = Range(start);
			MarkupService.MoveRangeToPointers(start, end, range);
			string text = range.text;
			if (text != null)
			{
				return text.IndexOfAny(new char[] { '<', '>' }) >= 0;
			}
			return false;
		}

		/// <summary>
		/// Reads and resets the region changed since the last call. When markup is ignored and that
		/// text holds angle brackets, the bounds are adjusted around the nearest '&lt;' and '&gt;'
		/// that findText reports. Both ends are then snapped outward to word boundaries so partly
		/// edited words are checked whole, and any failure falls back to the whole body.
		/// </summary>
		private void GetDirtyRange(IMarkupPointer start, IMarkupPointer end)
		{
			try
			{
				container.GetAndClearDirtyRange(dirtyRangeCookie, start, end);
				if (ignoreMarkup && RangeContainsMarkup(start, end))
				{
					IMarkupPointer tagPointer = CreateMarkupPointer();
					if (start.findText("<", 1u, tagPointer, null))
					{
						IMarkupPointer tagEnd = CreateMarkupPointer();
						if (tagPointer.findText(">", 0u, tagEnd, end))
						{
							start.MoveToPointer(tagPointer);
						}
					}
					if (end.findText(">", 0u, tagPointer, null))
					{
						IMarkupPointer tagStart = CreateMarkupPointer();
						if (end.findText("<", 0u, tagStart, tagPointer))
						{
							end.MoveToPointer(tagPointer);
						}
					}
				}
				// Without this widening, a word edited in its middle would be checked only from
				// the edit point.
				start.MoveUnit(_MOVEUNIT_ACTION.MOVEUNIT_PREVWORDBEGIN);
				end.MoveUnit(_MOVEUNIT_ACTION.MOVEUNIT_NEXTWORDBEGIN);
			}
			catch
			{
				FillBodyRange(start, end);
			}
		}

		/// <summary>
		/// True once TrackSelection has recorded two positions since selectionState was last reset.
		/// </summary>
		private bool IsSelectionTracked()
		{
			return selectionState == 2;
		}

		#endregion

		/// <summary>
		/// Gets the word at a certain position
		/// </summary>
		/// <param name="pos">The pos.</param>
		/// <returns></returns>
		private string GetWordAtPosition(IMarkupPointer pos)
		{
			// Returns the word that ends before pos, or "" when the pointers cannot be positioned
			// or ordered, when the word is inside a TITLE element, or when reading the element
			// fails. CheckWords uses it to seed _lastWord so repeated words are noticed across
			// chunk boundaries.
			IMarkupPointer p = CreateMarkupPointer();
			IMarkupPointer pointer = CreateMarkupPointer();

			try
			{
				pointer.MoveToPointer(pos);
				pointer.MoveUnit(_MOVEUNIT_ACTION.MOVEUNIT_PREVWORDEND);
				p.MoveToPointer(pointer);
				p.MoveUnit(_MOVEUNIT_ACTION.MOVEUNIT_PREVWORDBEGIN);

				if (!PointerIsLeftOf(p, pointer) ||
					!PointerIsPositioned(p) || !PointerIsPositioned(pointer))
					return "";

				IHTMLTxtRange range = Range(p);
				MarkupService.MoveRangeToPointers(p, pointer, range);
				IHTMLElement currElem = range.parentElement();
				try
				{
					if (currElem != null && string.Compare(currElem.tagName, "TITLE", true) == 0)
						return "";
				}
				catch
				{
					return "";
				}

				return range.text;
			}
			finally
			{
				Marshal.ReleaseComObject(p);
				Marshal.ReleaseComObject(pointer);
			}
		}

		/// <summary>
		/// Removes highlights from text that lies between markup brackets.
		/// </summary>
		private void ProcessAfterChange()
		{
			// Scans from the body start, finding each '<' and the '>' after it and removing
			// highlights between them. The scan stops on an unpositioned or misordered pair or
			// empty text, and it is skipped when there are no highlights.
			if (!IsBodyLoaded() || highlightSegments == null || highlightSegments.Count == 0)
				return;

			IMarkupPointer start = CreateMarkupPointer();
			IMarkupPointer end = CreateMarkupPointer();
			IHTMLTxtRange r2 = CurrentSelection();
			FillBodyRange(start, end);

			// end starts where start is, so the first '>' found is the one after the first '<'.
			end.MoveToPointer(start);
			while (start.findText("<", 0u, start, null) && end.findText(">", 0u, end, null))
			{
				bool s_ps = PointerIsPositioned(start);
				bool e_ps = PointerIsPositioned(end);
				if (!s_ps || !e_ps)
					return;
				if (!PointerIsRightOf(end, start))
					return;

				MarkupService.MoveRangeToPointers(start, end, r2);
				if (string.IsNullOrEmpty(r2.text))
					return;
				RemoveHighlightsInRange(start, end);
				start.MoveToPointer(end);
			}
		}

		private bool HasTextToCheck(IMarkupPointer pointer1, IMarkupPointer pointer2)
		{
			IHTMLTxtRange range = Range(pointer1);

			IMarkupPointer p1 = CreateMarkupPointer(), p2 = CreateMarkupPointer();
			p2.MoveToPointer(pointer1);
			p1.MoveToPointer(pointer2);
			MarkupService.MoveRangeToPointers(p2, p1, range);
			string text = range.text;
			if (text == null || text.Trim().Length == 0)
				return false;

			int i;
			for (i = 0; i < 5; i++)
			{
				p2.MoveUnit(_MOVEUNIT_ACTION.MOVEUNIT_PREVWORDBEGIN);
			}
			for (i = 0; i < 5; i++)
			{
				p1.MoveUnit(_MOVEUNIT_ACTION.MOVEUNIT_NEXTWORDEND);
			}
			MarkupService.MoveRangeToPointers(p2, p1, range);
			string surroundingText = range.text;

			// the word is skipped when it is part of a url or an e-mail address
			if (!string.IsNullOrEmpty(surroundingText))
			{
				MatchCollection matches = urlRe.Matches(surroundingText);
				foreach (Match m in matches)
				{
					if (m.Value.Contains(text))
						return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Reads the text from two words before p1 to two words after p2, then, for every reSpec
		/// match in it, finds each occurrence in the document and steps one character past the
		/// start of that occurrence; the word is treated as an entity name when that point equals
		/// p1.
		/// </summary>
		private bool HasSpecialCharacters(IMarkupPointer p1, IMarkupPointer p2)
		{
			IMarkupPointer left = CreateMarkupPointer();
			IMarkupPointer tmpRight = CreateMarkupPointer();
			IMarkupPointer tmpleft = CreateMarkupPointer();
			tmpleft.MoveToPointer(p1);
			tmpRight.MoveToPointer(p2);
			tmpleft.MoveUnit(_MOVEUNIT_ACTION.MOVEUNIT_PREVWORDBEGIN);
			tmpleft.MoveUnit(_MOVEUNIT_ACTION.MOVEUNIT_PREVWORDBEGIN);

			tmpRight.MoveUnit(_MOVEUNIT_ACTION.MOVEUNIT_NEXTWORDEND);
			tmpRight.MoveUnit(_MOVEUNIT_ACTION.MOVEUNIT_NEXTWORDEND);

			// the word is skipped when it directly follows an html entity
			IHTMLTxtRange range = Range(p1);
			MarkupService.MoveRangeToPointers(tmpleft, tmpRight, range);
			string text = range.text;
			if (!string.IsNullOrEmpty(text))
			{
				MatchCollection col = reSpec.Matches(text);
				foreach (Match m in col)
				{
					left.MoveToPointer(tmpleft);
					// Passing null for the match end leaves left at the start of the occurrence;
					// stepping one character keeps the next search from finding the same
					// occurrence again.
					while (left.findText(m.Value, 0u, null, tmpRight))
					{
						left.MoveUnit(_MOVEUNIT_ACTION.MOVEUNIT_NEXTCHAR);
						if (PointersEqual(left, p1))
							return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Core check loop over the range filled by selector. The order matters: record the
		/// selection, seed _lastWord from the word before the range, flush a pending word lying
		/// entirely before the range, clear old highlights, then read the caret once before walking
		/// the words.
		/// </summary>
		private void CheckWords(bool checkText, PointerRangeAction selector, bool removeHighlights)
		{
			TrackSelection(true);
			IMarkupPointer pos1 = CreateMarkupPointer();
			IMarkupPointer limit = CreateMarkupPointer();
			IMarkupPointer pos2 = CreateMarkupPointer();
			IMarkupPointer tmpPointer = null;
			selector(pos1, limit);

			_lastWord = GetWordAtPosition(pos1);
			if (_lastWord == null || _lastWord.Length == 1 && !char.IsLetterOrDigit(_lastWord[0]))
				_lastWord = "";
			// A pending word left behind a range that starts after it will not be visited again,
			// so it is highlighted now.
			if (PointerIsPositioned(pendingWordEnd) && PointerIsLeftOf(pendingWordEnd, pos1))
			{
				FlushPendingWord();
			}

			if (removeHighlights)
			{
				RemoveHighlightsInRange(pos1, limit);
			}

			try
			{
				string s;
				bool containsCaret;
				bool modify = false;
				bool trackCaret = checkText;
				GetCaretPosition();
				while (GetSelectionWord(pos1, pos2, limit, ref tmpPointer, trackCaret, out s, out containsCaret))
				{
					// Only one word can hold the caret, so caret tests stop after the first hit.
					if (containsCaret)
						trackCaret = false;

					if (string.IsNullOrEmpty(s))
						continue;

					// A word equal, ignoring case, to the previous one is a repeat: the callback
					// is not asked about it and, unless another filter skips it, it is highlighted
					// with IsPrimary set. Example: in "the the" the second "the" matches _lastWord
					// "the" and is underlined as a repeat.
					bool sameWord = string.Compare(_lastWord, s, true) == 0;

					if (sameWord)
					{
						IHTMLTxtRange prevWordRange = Range(pos1);
						MarkupService.MoveRangeToPointers(pos1, pos2, prevWordRange);
						prevWordRange.moveStart("character", -1);
						if (prevWordRange.text != null && !prevWordRange.text.StartsWith(" "))
							_lastWord = "";
					}

					if (s.IndexOf('<') >= 0 || s.IndexOf('>') >= 0)
						modify = true;
					WordCheckEventArgs wsa = new WordCheckEventArgs(s);
					if (!sameWord && spellCallback != null)
						spellCallback(this, wsa);

					// Filters run in order: accepted by the callback (not for repeats), inside an
					// address when ignoreUrls is set, an entity name when ignoreMarkup is set,
					// WordExclusionRules, then the queued ignore list.
					bool hasToSkip = !sameWord && wsa.IsAccepted();
					if (!hasToSkip)
					{
						if (ignoreUrls)
							hasToSkip = HasTextToCheck(pos1, pos2);
						if (!hasToSkip && ignoreMarkup)
							hasToSkip = HasSpecialCharacters(pos1, pos2);
						if (!hasToSkip)
							hasToSkip = WordExclusionRules.IsExcluded(s);
					}
					if (!hasToSkip)
						hasToSkip = MatchesQueued(s, pos1);
					if (!hasToSkip)
					{
						// While typing, the word holding the caret is parked as pending so it is
						// not underlined before it is finished.
						if (checkText && containsCaret)
							SetPendingWord(pos1, pos2, sameWord);
						else
							SegmentWord(pos1, pos2, sameWord);
					}
					_lastWord = s;
					if (_lastWord.Length == 1 && !char.IsLetterOrDigit(_lastWord[0]))
						_lastWord = "";
				}
				// Words containing angle brackets mean tag-like text was checked, so highlights
				// inside bracket pairs are stripped afterwards.
				if (ignoreMarkup)
				{
					if (modify)
					{
						ProcessAfterChange();
					}
				}
			}
			finally
			{
				Marshal.ReleaseComObject(pos1);
				Marshal.ReleaseComObject(pos2);
				Marshal.ReleaseComObject(limit);
			}
		}

		#region ** Support for IHTMLTxtRange-based manipulation

		/// <summary>
		/// Caches one body range and re-extends it to the whole editable text on each call,
		/// returning a duplicate so that callers can move or collapse their copy without touching
		/// the cache.
		/// </summary>
		private IHTMLTxtRange UnchangedBodyRange()
		{
			if (bodyRange == null)
			{
				IHTMLBodyElement bodyElement = document.body as IHTMLBodyElement;
				bodyRange = bodyElement.createTextRange();
			}
			else
			{
				bodyRange.moveStart("textedit", -1);
				bodyRange.moveEnd("textedit", 1);
			}

			return bodyRange.duplicate();
		}

		/// <summary>
		/// Pointers inside a textarea are paired with the textarea's own text range rather than the
		/// body's; if the scope cannot be read, the body range is used.
		/// </summary>
		private IHTMLTxtRange Range(IMarkupPointer ptr)
		{
			try
			{
				IHTMLElement currElem;
				ptr.CurrentScope(out currElem);
				if (currElem is IHTMLTextAreaElement)
				{
					return (currElem as IHTMLTextAreaElement).createTextRange();
				}
				return UnchangedBodyRange();
			}
			catch
			{
				return UnchangedBodyRange();
			}
		}

		/// <summary>
		/// A control selection, or a failed createRange, yields a collapsed range at the end of the
		/// body. Otherwise the range is cached in txtRange and a duplicate is returned.
		/// </summary>
		private IHTMLTxtRange CurrentSelection()
		{
			IHTMLSelectionObject selection = (IHTMLSelectionObject)document.selection;
			IHTMLTxtRange range = null;
			if (string.Compare(selection.type, "control", true) != 0)
			{
				try
				{
					txtRange = selection.createRange() as IHTMLTxtRange;
				}
				catch
				{
					range = UnchangedBodyRange();
					range.collapse(false);
					return range;
				}
				return txtRange.duplicate();
			}
			range = UnchangedBodyRange();
			range.collapse(false);

			return range;
		}

		/// <summary>
		/// Gets the word at specified position and moves start and end to the bounds of the word
		/// </summary>
		/// <param name="start">The start.</param>
		/// <param name="end">The end.</param>
		/// <returns></returns>
		private bool GetSelectionWord(IMarkupPointer start, IMarkupPointer end, IMarkupPointer limit, ref IMarkupPointer tmpStart, bool trackCaret, out string s, out bool containsCaret)
		{
			// On the first call (tmpStart null) the pointer is created, start is backed up to the
			// previous word end so the next-word move lands on the word the range begins in, and
			// the call returns true whatever it read. On later calls it returns true only while
			// start moved past its previous spot and end has not passed limit.
			s = "";
			bool tmpPointerCreated = false;
			if (tmpStart == null)
			{
				tmpPointerCreated = true;
				MarkupService.CreateMarkupPointer(out tmpStart);
			}
			tmpStart.MoveToPointer(start);
			if (tmpPointerCreated)
			{
				start.MoveUnit(_MOVEUNIT_ACTION.MOVEUNIT_PREVWORDEND);
			}
			start.MoveUnit(_MOVEUNIT_ACTION.MOVEUNIT_NEXTWORDBEGIN);
			end.MoveToPointer(start);
			end.MoveUnit(_MOVEUNIT_ACTION.MOVEUNIT_NEXTWORDEND);

			IHTMLTxtRange range = Range(start);
			MarkupService.MoveRangeToPointers(start, end, range);
			containsCaret = false;
			// Words in skipped elements come back as "", which callers pass over without ending
			// the loop.
			if (!IsSkippedElement(range.parentElement()))
			{
				s = range.text;
				int number;
				// Plain integers such as "42" are not checked.
				if (int.TryParse(s, out number))
				{
					s = "";
				}

				// Drops one trailing non-alphanumeric character and pulls end back with it.
				// Example: "world," becomes "world" and the highlight stops before the comma.
				if (!string.IsNullOrEmpty(s) && !char.IsLetterOrDigit(s[s.Length - 1]))
				{
					s = s.Remove(s.Length - 1);
					end.MoveUnit(_MOVEUNIT_ACTION.MOVEUNIT_PREVCHAR);
				}

				if (trackCaret)
				{
					bool caretPositioned = PointerIsPositioned(caretPointer);
					if (caretPositioned)
					{
						IMarkupContainer containerOfCaret;
						IMarkupContainer containerOfEnd;
						IMarkupContainer containerOfStart;
						try
						{
							caretPointer.GetContainer(out containerOfCaret);
							end.GetContainer(out containerOfEnd);
							start.GetContainer(out containerOfStart);
							// The caret counts as inside when it is in the same container and lies
							// between start and end, the end itself included.
							if (containerOfEnd == containerOfCaret)
							{
								bool isEqual = PointersEqual(end, caretPointer);
								bool isLeftOf = PointerIsLeftOf(end, caretPointer);
								bool isRightOf = PointerIsRightOf(start, caretPointer);
								containsCaret = isEqual || !isLeftOf && !isRightOf;
							}
						}
						catch
						{
						}
					}
				}
			}

			if (tmpPointerCreated)
			{
				return true;
			}
			int isRightOfLimit;
			end.IsRightOf(limit, out isRightOfLimit);

			int isEqualTo;
			start.IsEqualTo(tmpStart, out isEqualTo);
			return (isEqualTo == 0) && (isRightOfLimit == 0);
		}

		/// <summary>
		/// Returns a new unpositioned pointer from the document's markup services; the caller owns
		/// it.
		/// </summary>
		private IMarkupPointer CreateMarkupPointer()
		{
			IMarkupPointer pointer;
			MarkupService.CreateMarkupPointer(out pointer);
			return pointer;
		}

		private IDisplayPointer GetDisplayPointer()
		{
			IDisplayPointer pointer;
			DisplayService.CreateDisplayPointer(out pointer);
			return pointer;
		}
		#endregion

		#region ** highlight creation

		/// <summary>
		/// Right gravity on the start pointer keeps text inserted exactly at the word start outside
		/// the segment. Any failure is swallowed, leaving the word without a highlight.
		/// </summary>
		private void SegmentWord(IMarkupPointer start, IMarkupPointer end, bool sameWord)
		{
			try
			{
				IDisplayPointer dpStart = GetDisplayPointer();
				IDisplayPointer dpEnd = GetDisplayPointer();

				dpStart.MoveToMarkupPointer(start, null);
				dpStart.SetPointerGravity(_POINTER_GRAVITY.POINTER_GRAVITY_Right);
				dpEnd.MoveToMarkupPointer(end, null);

				IHighlightSegment seg;
				HighlightRenderingServices.AddSegment(dpStart, dpEnd, RenderStyle, out seg);
				AddSegment(seg, sameWord);
			}
			catch (Exception)
			{
			}
		}

		#endregion

		#region ** events registration

		/// <summary>
		/// Subscription wrappers for the private events declared above.
		/// </summary>
		public void AddDocumentReady(EventHandler handler)
		{
			DocumentReady += handler;
		}

		public void RemoveDocumentReady(EventHandler handler)
		{
			DocumentReady -= handler;
		}

		public void AddContentChanged(EventHandler handler)
		{
			ContentChanged += handler;
		}

		public void RemoveContentChanged(EventHandler handler)
		{
			ContentChanged -= handler;
		}

		public void AddContextMenuRequested(ContextMenuHandler2 handler)
		{
			ContextMenuRequested += handler;
		}

		public void RemoveContextMenuRequested(ContextMenuHandler2 handler)
		{
			ContextMenuRequested -= handler;
		}

		public void AddKeyPressed(KeyPressEventHandler handler)
		{
			KeyPressed += handler;
		}

		public void RemoveKeyPressed(KeyPressEventHandler handler)
		{
			KeyPressed -= handler;
		}

		#endregion

		#region ** caret text access

		/// <summary>
		/// Returns the text from the start of the word before the selection start up to that start,
		/// that is the part of the current word left of the caret.
		/// </summary>
		public string GetSelectedWord()
		{
			IMarkupPointer start = CreateMarkupPointer();
			IMarkupPointer end = CreateMarkupPointer();
			IHTMLTxtRange range = CurrentSelection();
			try
			{
				MarkupService.MovePointersToRange(range, start, end);
				end.MoveToPointer(start);
				start.MoveUnit(_MOVEUNIT_ACTION.MOVEUNIT_PREVWORDBEGIN);
				MarkupService.MoveRangeToPointers(start, end, range);
				return range.text;
			}
			finally
			{
				Marshal.ReleaseComObject(start);
				Marshal.ReleaseComObject(end);
				Marshal.ReleaseComObject(range);
			}
		}

		/// <summary>
		/// Asks to move the start back by length characters and retries with one fewer each time
		/// nothing moved. The result is cut to its last length characters if the range text comes
		/// out longer.
		/// </summary>
		public string GetTextBeforeCaret(int length)
		{
			IHTMLTxtRange range = CurrentSelection();
			try
			{
				range.collapse(false);
				for (int count = length; range.moveStart("character", -count) == 0 && count > 0; count--)
				{
				}
				string text = range.text != null ? range.text : "";
				if (text.Length > length)
				{
					text = text.Remove(0, text.Length - length);
				}
				return text;
			}
			finally
			{
				Marshal.ReleaseComObject(range);
			}
		}

		/// <summary>
		/// Replaces the length characters before the selection start with text, which pasteHTML
		/// parses as markup.
		/// </summary>
		public void ReplaceTextBeforeCaret(int length, string text)
		{
			IMarkupPointer start = CreateMarkupPointer();
			IMarkupPointer end = CreateMarkupPointer();
			IHTMLTxtRange range = CurrentSelection();
			try
			{
				MarkupService.MovePointersToRange(range, start, end);
				end.MoveToPointer(start);
				for (int i = 0; i < length; i++)
				{
					start.MoveUnit(_MOVEUNIT_ACTION.MOVEUNIT_PREVCHAR);
				}
				MarkupService.MoveRangeToPointers(start, end, range);
				range.pasteHTML(text);
			}
			finally
			{
				Marshal.ReleaseComObject(start);
				Marshal.ReleaseComObject(end);
				Marshal.ReleaseComObject(range);
			}
		}

		/// <summary>
		/// Reading the selection text is done only to see whether it throws; if it does, the caret
		/// is placed at the start of the body.
		/// </summary>
		private void ValidateSelection()
		{
			try
			{
				IHTMLTxtRange range = CurrentSelection();
				string.IsNullOrEmpty(range.text);
			}
			catch
			{
				IHTMLTxtRange body = UnchangedBodyRange();
				body.collapse(true);
				body.select();
			}
		}

		#endregion

		#region ** skipped elements

		/// <summary>
		/// Records the answer for the element and returns it, so callers can return it directly;
		/// both caches are cleared when the markup changes.
		/// </summary>
		private bool CacheSkipResult(object element, bool skip)
		{
			if (skip)
			{
				ignoredElements.Add(element);
			}
			else
			{
				checkedElements.Add(element);
			}
			return skip;
		}

		/// <summary>
		/// Class names are compared case-insensitively after splitting on single spaces.
		/// </summary>
		private bool HasNoSpellCheckClass(string className)
		{
			if (className != null)
			{
				string[] classes = className.ToLower().Split(new char[] { ' ' });
				foreach (string item in classes)
				{
					if (item == "c1-nospellcheck")
						return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Checks in order: the caches, the no-spellcheck class, option and select tags, display
		/// none, visibility hidden, and finally the parent's answer, recursively. Every element
		/// visited gets cached. Example: a span inside a div that has the class reaches the div,
		/// gets true and caches the span as skipped. A null element, above the root, is not
		/// skipped.
		/// </summary>
		private bool IsSkippedElement(IHTMLElement element)
		{
			if (element == null)
				return false;
			if (ignoredElements.Contains(element))
				return true;
			if (checkedElements.Contains(element))
				return false;
			if (HasNoSpellCheckClass(element.className))
				return CacheSkipResult(element, true);
			if (string.Compare(element.tagName, "option", true) == 0)
				return CacheSkipResult(element, true);
			if (string.Compare(element.tagName, "select", true) == 0)
				return CacheSkipResult(element, true);
			IHTMLElement2 element2 = element as IHTMLElement2;
			if (element2 == null)
				return CacheSkipResult(element, false);
			IHTMLCurrentStyle style = element2.currentStyle as IHTMLCurrentStyle;
			if (style == null)
				return CacheSkipResult(element, false);
			if (style.display == "none")
				return CacheSkipResult(element, true);
			if (style.visibility == "hidden")
				return CacheSkipResult(element, true);
			return CacheSkipResult(element, IsSkippedElement(element.parentElement));
		}

		#endregion

		/// <summary>
		/// Moves the shared caretPointer to the caret; CheckWords and FindHighlightAtCaret read it
		/// right after this call.
		/// </summary>
		private void GetCaretPosition()
		{
			IHTMLCaret caret;
			DisplayService.GetCaret(out caret);
			caret.MoveMarkupPointerToCaret(caretPointer);
		}

		/// <summary>
		/// Builds Words from the range filled by selector without caret tracking; each entry gets
		/// its own pointer copied from start, because start moves on with the loop.
		/// </summary>
		private void CollectWords(PointerRangeAction selector)
		{
			IMarkupPointer start = CreateMarkupPointer();
			IMarkupPointer limit = CreateMarkupPointer();
			IMarkupPointer end = CreateMarkupPointer();
			IMarkupPointer tmpPointer = null;
			selector(start, limit);
			try
			{
				string s;
				bool containsCaret;
				while (GetSelectionWord(start, end, limit, ref tmpPointer, false, out s, out containsCaret))
				{
					if (!string.IsNullOrEmpty(s))
					{
						WordEntry entry = new WordEntry { Text = s, Start = CreateMarkupPointer(), IsMisspelled = false };
						entry.Start.MoveToPointer(start);
						entry.IsMisspelled = IsEndOfSentence(entry.Start);
						Words.Add(entry);
					}
				}
			}
			finally
			{
				Marshal.ReleaseComObject(start);
				Marshal.ReleaseComObject(end);
				Marshal.ReleaseComObject(limit);
			}
		}

		/// <summary>
		/// Rebuilds the list from the whole body unless keepWords is set; before the body loads,
		/// the list is left empty, so Text reads as "".
		/// </summary>
		private void UpdateWords()
		{
			if (keepWords)
				return;
			Words.Clear();
			if (!IsBodyLoaded())
				return;
			CollectWords(new PointerRangeAction(FillBodyRange));
		}

		private void AddSegment(IHighlightSegment segment, bool isPrimary)
		{
			if (highlightSegments == null)
			{
				highlightSegments = new List<HighlightEntry>();
			}
			HighlightEntry entry;
			entry.Segment = segment;
			entry.IsPrimary = isPrimary;
			highlightSegments.Add(entry);
		}

		/// <summary>
		/// Works like a two-slot shift register of selection starts, each widened one word to the
		/// left: state 0 fills previous, state 1 fills current, and state 2 moves current into
		/// previous before storing the new start.
		/// </summary>
		private void TrackSelection(bool unused)
		{
			IMarkupPointer start = CreateMarkupPointer();
			IMarkupPointer end = CreateMarkupPointer();
			IHTMLTxtRange range = CurrentSelection();
			range.moveStart("word", -1);
			MarkupService.MovePointersToRange(range, start, end);
			switch (selectionState)
			{
				case 0:
					previousSelectionPointer.MoveToPointer(start);
					selectionState = 1;
					break;
				case 1:
					currentSelectionPointer.MoveToPointer(start);
					selectionState = 2;
					break;
				case 2:
					previousSelectionPointer.MoveToPointer(currentSelectionPointer);
					currentSelectionPointer.MoveToPointer(start);
					break;
			}
			Marshal.ReleaseComObject(start);
			Marshal.ReleaseComObject(end);
			Marshal.ReleaseComObject(range);
		}

		/// <summary>
		/// The coordinates are content coordinates relative to element; the hit result is not used.
		/// </summary>
		private void MovePointerToPoint(IMarkupPointer pointer, int x, int y, IHTMLElement element)
		{
			IDisplayPointer displayPointer = GetDisplayPointer();
			tagPOINT point;
			point.x = x;
			point.y = y;
			uint hitResult;
			displayPointer.moveToPoint(point, _COORD_SYSTEM.COORD_SYSTEM_CONTENT, element, 0u, out hitResult);
			displayPointer.PositionMarkupPointer(pointer);
		}

		/// <summary>
		/// Returns a range over the first segment whose bounds include the point, both ends
		/// included, with that segment's IsPrimary flag; null when there is no list or no hit.
		/// </summary>
		private IHTMLTxtRange FindHighlightAtPoint(int x, int y, IHTMLElement element, out bool isPrimary)
		{
			IMarkupPointer segmentStart = CreateMarkupPointer();
			IMarkupPointer segmentEnd = CreateMarkupPointer();
			IMarkupPointer point = CreateMarkupPointer();
			isPrimary = false;
			if (highlightSegments == null)
				return null;
			MovePointerToPoint(point, x, y, element);
			for (int i = 0; i < highlightSegments.Count; i++)
			{
				IHighlightSegment segment = highlightSegments[i].Segment;
				segment.GetPointers(segmentStart, segmentEnd);
				int res;
				point.IsRightOfOrEqualTo(segmentStart, out res);
				if (res != 0)
				{
					point.IsLeftOfOrEqualTo(segmentEnd, out res);
				}
				if (res != 0)
				{
					IHTMLTxtRange range = Range(segmentStart);
					MarkupService.MoveRangeToPointers(segmentStart, segmentEnd, range);
					isPrimary = highlightSegments[i].IsPrimary;
					return range;
				}
			}
			return null;
		}

		/// <summary>
		/// Same hit test as FindHighlightAtPoint but against the caret; any exception yields null.
		/// </summary>
		private IHTMLTxtRange FindHighlightAtCaret(out bool isPrimary)
		{
			isPrimary = false;
			try
			{
				IMarkupPointer segmentStart = CreateMarkupPointer();
				IMarkupPointer segmentEnd = CreateMarkupPointer();
				IMarkupPointer caret = CreateMarkupPointer();
				GetCaretPosition();
				if (caretPointer != null && PointerIsPositioned(caretPointer))
				{
					caret.MoveToPointer(caretPointer);
					for (int i = 0; i < highlightSegments.Count; i++)
					{
						IHighlightSegment segment = highlightSegments[i].Segment;
						segment.GetPointers(segmentStart, segmentEnd);
						int res;
						caret.IsRightOfOrEqualTo(segmentStart, out res);
						if (res != 0)
						{
							caret.IsLeftOfOrEqualTo(segmentEnd, out res);
						}
						if (res != 0)
						{
							IHTMLTxtRange range = Range(segmentStart);
							MarkupService.MoveRangeToPointers(segmentStart, segmentEnd, range);
							isPrimary = highlightSegments[i].IsPrimary;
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

		/// <summary>
		/// Queries the document's IUnknown for IMarkupContainer2 and wraps the result in a unique
		/// RCW. The raw references from GetIUnknownForObject and QueryInterface are released
		/// because the RCW holds its own.
		/// </summary>
		private IMarkupContainer2 GetMarkupContainer()
		{
			object doc = document;
			IntPtr unknown = Marshal.GetIUnknownForObject(doc);
			IntPtr containerPtr = IntPtr.Zero;
			Marshal.QueryInterface(unknown, ref IID_IMarkupContainer2, out containerPtr);
			object result = Marshal.GetUniqueObjectForIUnknown(containerPtr);
			Marshal.Release(unknown);
			Marshal.Release(containerPtr);
			return (IMarkupContainer2)result;
		}

		private List<WordEntry> Words
		{
			get
			{
				if (wordInfos == null)
				{
					wordInfos = new List<WordEntry>();
				}
				return wordInfos;
			}
		}

		/// <summary>
		/// These services are casts of the document itself and are null if it lacks the interface.
		/// </summary>
		private IMarkupServices MarkupService
		{
			get { return document as IMarkupServices; }
		}

		private IDisplayServices DisplayService
		{
			get { return document as IDisplayServices; }
		}

		private IHighlightRenderingServices HighlightRenderingServices
		{
			get { return document as IHighlightRenderingServices; }
		}

		/// <summary>
		/// Built once: transparent text and background leave only the wavy underline visible, and
		/// the style is not treated as text selection. SetHighlightColor later changes the
		/// underline colour.
		/// </summary>
		private IHTMLRenderStyle RenderStyle
		{
			get
			{
				if (defaultRenderStyle == null)
				{
					IHTMLDocument4 doc4 = document as IHTMLDocument4;
					defaultRenderStyle = doc4.createRenderStyle(null);
					defaultRenderStyle.defaultTextSelection = "false";
					defaultRenderStyle.textBackgroundColor = "transparent";
					defaultRenderStyle.textColor = "transparent";
					defaultRenderStyle.textDecoration = "underline";
					defaultRenderStyle.textDecorationColor = "red";
					defaultRenderStyle.textUnderlineStyle = "wave";
					defaultRenderStyle.renderingPriority = 0;
				}
				return defaultRenderStyle;
			}
		}

		#region ** pending word (the word containing the caret)

		/// <summary>
		/// Copies the positions because CheckWords moves the caller's pointers on to the next word.
		/// </summary>
		private void SetPendingWord(IMarkupPointer start, IMarkupPointer end, bool sameWord)
		{
			pendingWordStart.MoveToPointer(start);
			pendingWordEnd.MoveToPointer(end);
			pendingSameWord = sameWord;
		}

		/// <summary>
		/// Forgets the pending word only if it lies wholly inside the range being rechecked, since
		/// that recheck will decide about it again.
		/// </summary>
		private void ClearPendingWordInRange(IMarkupPointer rangeStart, IMarkupPointer rangeEnd)
		{
			if (PointerIsPositioned(pendingWordStart) && PointerIsPositioned(pendingWordEnd) &&
				PointerIsLeftOfOrEqualTo(rangeStart, pendingWordStart) && PointerIsRightOfOrEqualTo(rangeEnd, pendingWordEnd))
			{
				pendingWordStart.Unposition();
				pendingWordEnd.Unposition();
			}
		}

		private void UnpositionPendingWord()
		{
			if (PointerIsPositioned(pendingWordStart))
			{
				pendingWordStart.Unposition();
			}
			if (PointerIsPositioned(pendingWordEnd))
			{
				pendingWordEnd.Unposition();
			}
		}

		/// <summary>
		/// Draws the deferred highlight and strips highlights inside bracket pairs; the pending
		/// pointers are unpositioned whether or not anything was drawn.
		/// </summary>
		private void FlushPendingWord()
		{
			if (PointerIsPositioned(pendingWordStart) && PointerIsPositioned(pendingWordEnd))
			{
				SegmentWord(pendingWordStart, pendingWordEnd, pendingSameWord);
				ProcessAfterChange();
			}
			UnpositionPendingWord();
		}

		#endregion

		#region ** HTMLDocumentEvents2

		/// <summary>
		/// Drops the cached selection range, records the new selection start and flushes the
		/// pending word, since the caret may have left it.
		/// </summary>
		void HTMLDocumentEvents2.onselectionchange(IHTMLEventObj e)
		{
			txtRange = null;
			if (document.body != null)
			{
				TrackSelection(false);
				FlushPendingWord();
			}
		}

		/// <summary>
		/// Returning false cancels the browser's own menu after this editor raised
		/// ContextMenuRequested.
		/// </summary>
		bool HTMLDocumentEvents2.oncontextmenu(IHTMLEventObj e)
		{
			return !contextMenuShown;
		}

		/// <summary>
		/// For a right click (button 2), the offsets relative to the source element locate a
		/// highlight, and the event passes screen coordinates for placing the menu.
		/// </summary>
		void HTMLDocumentEvents2.onmousedown(IHTMLEventObj e)
		{
			FlushPendingWord();
			contextMenuShown = false;
			if (e.button == 2 && ContextMenuRequested != null)
			{
				bool isPrimary;
				IHTMLTxtRange range = FindHighlightAtPoint(e.offsetX, e.offsetY, e.srcElement, out isPrimary);
				if (range != null)
				{
					contextMenuShown = true;
					SpellTarget target = new SpellTarget(range.text, range, MarkupService, isPrimary);
					ContextMenuRequested(this, new ContextMenuRequestEventArgs(target, e.screenX, e.screenY));
				}
			}
		}

		/// <summary>
		/// Restarts the selection history and forwards the key code as a char; returning true lets
		/// the key through.
		/// </summary>
		bool HTMLDocumentEvents2.onkeypress(IHTMLEventObj e)
		{
			selectionState = 0;
			if (KeyPressed != null)
			{
				KeyPressed(this, new KeyPressEventArgs((char)e.keyCode));
			}
			return true;
		}

		void HTMLDocumentEvents2.onkeyup(IHTMLEventObj e)
		{
			// context menu key
			if (e.keyCode == 93 && ContextMenuRequested != null)
			{
				// The menu goes at the caret: its location plus the window's screen offset, moved
				// down by the line's text height, or 20 pixels without line info, so it opens
				// below the text; without a window the control maps the point to the screen.
				bool isPrimary;
				IHTMLTxtRange range = FindHighlightAtCaret(out isPrimary);
				if (range != null)
				{
					contextMenuShown = true;
					IHTMLCaret caret;
					DisplayService.GetCaret(out caret);
					tagPOINT location;
					caret.GetLocation(out location, 1);
					IHTMLWindow3 window = (IHTMLWindow3)document.parentWindow;
					Point screenPoint;
					if (window != null)
					{
						screenPoint = Point.Add(new Point(location.x, location.y), new Size(window.screenLeft, window.screenTop));
						IDisplayPointer displayPointer = GetDisplayPointer();
						caret.MoveDisplayPointerToCaret(displayPointer);
						ILineInfo lineInfo;
						displayPointer.GetLineInfo(out lineInfo);
						if (lineInfo != null)
						{
							screenPoint.Offset(0, lineInfo.textHeight);
						}
						else
						{
							screenPoint.Offset(0, 20);
						}
					}
					else
					{
						screenPoint = ctl.PointToScreen(new Point(location.x, location.y));
					}
					SpellTarget target = new SpellTarget(range.text, range, MarkupService, isPrimary);
					ContextMenuRequested(this, new ContextMenuRequestEventArgs(target, screenPoint.X, screenPoint.Y));
				}
			}
		}

		/// <summary>
		/// On completion, dirty-range registration is attempted again and the cached body range is
		/// dropped so both follow the loaded content, then DocumentReady is raised.
		/// </summary>
		void HTMLDocumentEvents2.onreadystatechange(IHTMLEventObj e)
		{
			if (document.readyState == "complete")
			{
				RegisterDirtyRange();
				bodyRange = null;
				if (DocumentReady != null)
				{
					DocumentReady(this, EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// The remaining handlers take no action; those returning bool return true so the event is
		/// not cancelled.
		/// </summary>
		void HTMLDocumentEvents2.onactivate(IHTMLEventObj e)
		{
		}

		void HTMLDocumentEvents2.onafterupdate(IHTMLEventObj e)
		{
		}

		bool HTMLDocumentEvents2.onbeforeactivate(IHTMLEventObj e)
		{
			return true;
		}

		bool HTMLDocumentEvents2.onbeforedeactivate(IHTMLEventObj e)
		{
			return true;
		}

		void HTMLDocumentEvents2.onbeforeeditfocus(IHTMLEventObj e)
		{
		}

		bool HTMLDocumentEvents2.onbeforeupdate(IHTMLEventObj e)
		{
			return true;
		}

		void HTMLDocumentEvents2.oncellchange(IHTMLEventObj e)
		{
		}

		bool HTMLDocumentEvents2.onclick(IHTMLEventObj e)
		{
			return true;
		}

		bool HTMLDocumentEvents2.oncontrolselect(IHTMLEventObj e)
		{
			return true;
		}

		void HTMLDocumentEvents2.ondataavailable(IHTMLEventObj e)
		{
		}

		void HTMLDocumentEvents2.ondatasetchanged(IHTMLEventObj e)
		{
		}

		void HTMLDocumentEvents2.ondatasetcomplete(IHTMLEventObj e)
		{
		}

		bool HTMLDocumentEvents2.ondblclick(IHTMLEventObj e)
		{
			return true;
		}

		void HTMLDocumentEvents2.ondeactivate(IHTMLEventObj e)
		{
		}

		bool HTMLDocumentEvents2.ondragstart(IHTMLEventObj e)
		{
			return true;
		}

		bool HTMLDocumentEvents2.onerrorupdate(IHTMLEventObj e)
		{
			return true;
		}

		void HTMLDocumentEvents2.onfocusin(IHTMLEventObj e)
		{
		}

		void HTMLDocumentEvents2.onfocusout(IHTMLEventObj e)
		{
		}

		bool HTMLDocumentEvents2.onhelp(IHTMLEventObj e)
		{
			return true;
		}

		void HTMLDocumentEvents2.onkeydown(IHTMLEventObj e)
		{
		}

		void HTMLDocumentEvents2.onmousemove(IHTMLEventObj e)
		{
		}

		void HTMLDocumentEvents2.onmouseout(IHTMLEventObj e)
		{
		}

		void HTMLDocumentEvents2.onmouseover(IHTMLEventObj e)
		{
		}

		void HTMLDocumentEvents2.onmouseup(IHTMLEventObj e)
		{
		}

		bool HTMLDocumentEvents2.onmousewheel(IHTMLEventObj e)
		{
			return true;
		}

		void HTMLDocumentEvents2.onpropertychange(IHTMLEventObj e)
		{
		}

		void HTMLDocumentEvents2.onrowenter(IHTMLEventObj e)
		{
		}

		bool HTMLDocumentEvents2.onrowexit(IHTMLEventObj e)
		{
			return true;
		}

		void HTMLDocumentEvents2.onrowsdelete(IHTMLEventObj e)
		{
		}

		void HTMLDocumentEvents2.onrowsinserted(IHTMLEventObj e)
		{
		}

		bool HTMLDocumentEvents2.onselectstart(IHTMLEventObj e)
		{
			return true;
		}

		bool HTMLDocumentEvents2.onstop(IHTMLEventObj e)
		{
			return true;
		}

		#endregion

		/// <summary>
		/// Registers only when the document is complete and the container obtained differs from the
		/// stored one; a failed registration is ignored and the old cookie stays.
		/// </summary>
		private void RegisterDirtyRange()
		{
			IMarkupContainer2 markupContainer = GetMarkupContainer();
			if (document.readyState == "complete" && markupContainer != container)
			{
				container = markupContainer;
				try
				{
					container.RegisterForDirtyRange(this, out dirtyRangeCookie);
				}
				catch
				{
				}
			}
		}

		/// <summary>
		/// Raises ContentChanged, then clears both element caches, because classes and styles may
		/// have changed along with the markup.
		/// </summary>
		void IHTMLChangeSink.Notify()
		{
			if (ContentChanged != null)
			{
				ContentChanged(this, EventArgs.Empty);
			}
			if (checkedElements != null)
			{
				checkedElements.Clear();
			}
			if (ignoredElements != null)
			{
				ignoredElements.Clear();
			}
		}

		/// <summary>
		/// Rechecks queued ranges in chunks, taking bigger chunks while the user is idle.
		/// </summary>
		private class IdleMonitor : IDisposable
		{
			/// <summary>
			/// Under IdleThreshold ms since the last input, each tick checks BusyWordCount (20)
			/// words every BusyInterval (20) ms; otherwise IdleWordCount (200) words every
			/// IdleInterval (10) ms.
			/// </summary>
			const int BusyInterval = 20;
			const int IdleWordCount = 200;
			const int IdleInterval = 10;
			const int BusyWordCount = 20;
			const int IdleThreshold = 1500;

			/// <summary>
			/// The queued range still to be checked; both pointers are unpositioned when nothing is
			/// queued.
			/// </summary>
			private IMarkupPointer rangeStart;
			private IMarkupPointer rangeEnd;
			private bool clearHighlights;
			private bool trackCaret;
			private HtmlSpellEditor editor;
			private System.Windows.Forms.Timer timer;

			[DllImport("user32.dll", EntryPoint = "GetLastInputInfo")]
			public static extern bool GetLastInputInfo(ref LastInputInfo plii);

			[DllImport("kernel32.dll", EntryPoint = "GetTickCount", ExactSpelling = true, CharSet = CharSet.Auto)]
			public static extern int GetTickCount();

			/// <summary>
			/// Milliseconds since the last user input, from the tick count minus the input time; if
			/// GetLastInputInfo fails, the result is zero, which counts as busy.
			/// </summary>
			public static TimeSpan GetIdleTime()
			{
				TimeSpan idleTime = TimeSpan.FromMilliseconds(0d);
				LastInputInfo lastInputInfo = default(LastInputInfo);
				lastInputInfo.CbSize = Marshal.SizeOf(lastInputInfo);
				lastInputInfo.DwTime = 0u;
				if (GetLastInputInfo(ref lastInputInfo))
				{
					idleTime = TimeSpan.FromMilliseconds((double)(GetTickCount() - (long)lastInputInfo.DwTime));
				}
				return idleTime;
			}

			/// <summary>
			/// ResetIdleTimer leaves the timer stopped with nothing queued until QueueRecheck.
			/// </summary>
			public IdleMonitor(HtmlSpellEditor editor)
			{
				this.editor = editor;
				rangeStart = editor.CreateMarkupPointer();
				rangeEnd = editor.CreateMarkupPointer();
				timer = new System.Windows.Forms.Timer();
				timer.Tick += new EventHandler(Timer_Tick);
				ResetIdleTimer();
			}

			public void Dispose()
			{
				Marshal.ReleaseComObject(rangeStart);
				rangeStart = null;
				Marshal.ReleaseComObject(rangeEnd);
				rangeEnd = null;
				editor = null;
				timer.Dispose();
			}

			public bool IsStartUnset()
			{
				return !editor.PointerIsPositioned(rangeStart);
			}

			/// <summary>
			/// PointerRangeAction for one tick: start is the current queue start, and the queue
			/// start then advances by up to the chunk size in words, stopping early if a move
			/// throws. While the queue end is still further right, the chunk ends at the new queue
			/// start and the timer keeps going; otherwise the chunk ends at the queue end and the
			/// queue is reset. Example: busy with 50 words queued, ticks cover 20, 20, then the
			/// last 10 and stop.
			/// </summary>
			public void GetNextWordBounds(IMarkupPointer start, IMarkupPointer end)
			{
				start.MoveToPointer(rangeStart);
				bool moved = false;
				TimeSpan idleTime = GetIdleTime();
				int count = 0;
				if (idleTime.TotalMilliseconds < IdleThreshold)
				{
					count = BusyWordCount;
					timer.Interval = BusyInterval;
				}
				else
				{
					timer.Interval = IdleInterval;
					count = IdleWordCount;
				}
				do
				{
					try
					{
						rangeStart.MoveUnit(_MOVEUNIT_ACTION.MOVEUNIT_NEXTWORDBEGIN);
						moved = true;
					}
					catch
					{
						moved = false;
					}
					count--;
				}
				while (count > 0 && moved);

				if (editor.PointerIsRightOf(rangeEnd, rangeStart))
				{
					end.MoveToPointer(rangeStart);
					return;
				}

				end.MoveToPointer(rangeEnd);
				ResetIdleTimer();
			}

			/// <summary>
			/// Merges the new range into the queue by taking the leftmost start and rightmost end;
			/// the flags are OR'd, so a merged request keeps clearing and caret tracking until the
			/// queue is reset. Starting the timer begins the chunked walk.
			/// </summary>
			public void QueueRecheck(PointerRangeAction selector, bool clearHighlights, bool trackCaret)
			{
				IMarkupPointer start = editor.CreateMarkupPointer();
				IMarkupPointer end = editor.CreateMarkupPointer();
				selector(start, end);
				if (!editor.PointerIsPositioned(rangeStart) || editor.PointerIsLeftOf(start, rangeStart))
				{
					rangeStart.MoveToPointer(start);
				}
				if (!editor.PointerIsPositioned(rangeEnd) || editor.PointerIsRightOf(end, rangeEnd))
				{
					rangeEnd.MoveToPointer(end);
				}
				this.clearHighlights = this.clearHighlights || clearHighlights;
				this.trackCaret = this.trackCaret || trackCaret;
				Marshal.ReleaseComObject(start);
				Marshal.ReleaseComObject(end);
				timer.Start();
			}

			/// <summary>
			/// Empties the queue, clears both flags and stops the timer.
			/// </summary>
			public void ResetIdleTimer()
			{
				if (editor.PointerIsPositioned(rangeStart))
				{
					rangeStart.Unposition();
				}
				if (editor.PointerIsPositioned(rangeEnd))
				{
					rangeEnd.Unposition();
				}
				clearHighlights = false;
				trackCaret = false;
				timer.Interval = IdleInterval;
				timer.Stop();
			}

			/// <summary>
			/// Removes the segment from rendering and releases its RCW, so callers must drop their
			/// own reference to it.
			/// </summary>
			public void RemoveSegment(IHighlightSegment segment)
			{
				editor.HighlightRenderingServices.RemoveSegment(segment);
				Marshal.ReleaseComObject(segment);
			}

			/// <summary>
			/// Each tick checks the next chunk with the queued flags.
			/// </summary>
			private void Timer_Tick(object sender, EventArgs e)
			{
				editor.CheckWords(trackCaret, new PointerRangeAction(GetNextWordBounds), clearHighlights);
			}

			/// <summary>
			/// CbSize must hold the struct size before the GetLastInputInfo call, as GetIdleTime
			/// sets it.
			/// </summary>
			public struct LastInputInfo
			{
				[MarshalAs(UnmanagedType.U4)]
				public int CbSize;
				[MarshalAs(UnmanagedType.U4)]
				public uint DwTime;
				public static readonly int StructSize = Marshal.SizeOf(typeof(LastInputInfo));
			}
		}

		/// <summary>
		/// IsPrimary is the repeated-word flag from CheckWords, handed to ContextMenuRequested
		/// through SpellTarget.
		/// </summary>
		private struct HighlightEntry
		{
			public IHighlightSegment Segment;
			public bool IsPrimary;
		}

		/// <summary>
		/// IsMisspelled holds the IsEndOfSentence result from CollectWords, which GetAfterText
		/// reads.
		/// </summary>
		internal struct WordEntry
		{
			internal string Text;
			internal IMarkupPointer Start;
			internal bool IsMisspelled;
		}

		/// <summary>
		/// Fills start and end with the range to process; the implementations here are
		/// FillBodyRange, GetDirtyRange and IdleMonitor.GetNextWordBounds.
		/// </summary>
		private delegate void PointerRangeAction(IMarkupPointer start, IMarkupPointer end);
	}
}
