/*
 * Converts between the MSHTML caret and a character offset into the document text, so that a caret
 * position can be read and later restored. Reading builds a text range from the start of the body
 * to the caret and counts the characters it spans. Writing builds a range of that many characters
 * from the start of the document and moves the caret to the range's end through a display pointer.
 * The markup and display services come from the same document object, and the caret direction
 * captured at construction is reused when the caret is placed.
 */
using C1.Win.NormeRel;
using C1.Win.NormeRel.Internal.HTML;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
namespace C1.Win.NormeRel.Internal
{
	/// <summary>
	/// Caret position helper.
	/// </summary>
	internal class CaretTracker : IDisposable
	{
		// members
		private IHTMLCaret caret;
		private IHTMLDocument2 doc;
		private IDisplayServices ds;
		private IMarkupServices ms;
		/// <summary>
		/// Character offset of the caret. init fills it when the caret is measured; otherwise it is
		/// assigned before EnsureCaretVisible places the caret.
		/// </summary>
		private int currentPosition;
		/// <summary>
		/// Read in the constructor and passed back to MoveCaretToPointerEx, so the restored caret
		/// keeps its direction.
		/// </summary>
		private int caretDirection;
		private int hr;
		private const int CaretDirectionBackward = 2;
		/// <summary>
		/// A pointer whose scope is one of these table-structure tags gets no display pointer, so
		/// the caret is never placed outside a cell.
		/// </summary>
		private static List<string> ifTagsForDown = new List<string>(new string[] { "table", "tbody", "tfoot", "thead", "tr" });
		
		/// <summary>
		/// Returns the caret position in the document as a character offset.
		/// </summary>
		/// <param name="doc">IHTMLDocument2</param>
		public static int GetCharacterOffset(IHTMLDocument2 doc)
		{
			return new CaretTracker(doc, true).currentPosition;
		}
		
		/// <summary>
		/// Moves the caret to the given character offset.
		/// </summary>
		/// <param name="doc">IHTMLDocument2</param>
		/// <param name="offset">Character offset</param>
		public static void SetCharacterOffset(IHTMLDocument2 doc, int offset)
		{
			// init is skipped because the offset is supplied rather than measured.
			new CaretTracker(doc, false) { currentPosition = offset }.EnsureCaretVisible();
		}
		
		/// <summary>
		/// Returns true only if a display pointer could be made and the caret was moved onto it;
		/// otherwise the caret stays where it was.
		/// </summary>
		private bool MovePointerToSupportedScope(IMarkupPointer ptr, int direction)
		{
			IDisplayPointer dPtr = GetDisplayPointerForMarkupPointer(ptr);
			if (dPtr != null)
			{
				this.caret.MoveCaretToPointerEx(dPtr, true, true, direction);
				ComHelper.ReleaseComObject(dPtr);
				return true;
			}
			return false;
		}
		
		/// <summary>
		/// Returns null if the pointer has no scope element, if its scope is a table-structure tag,
		/// or if the display pointer cannot be moved there. The caller must release a non-null
		/// result.
		/// </summary>
		private IDisplayPointer GetDisplayPointerForMarkupPointer(IMarkupPointer ptr)
		{
			IHTMLElement scopeElem;
			ptr.CurrentScope(out scopeElem);
			if (scopeElem == null)
			{
				return null;
			}
			bool bValid = !ifTagsForDown.Contains(scopeElem.tagName.ToLowerInvariant());
			ComHelper.ReleaseComObject(scopeElem);
			if (!bValid)
			{
				return null;
			}
			IDisplayPointer result;
			this.ds.CreateDisplayPointer(out result);
			try
			{
				result.MoveToMarkupPointer(ptr, null);
				return result;
			}
			catch
			{
				ComHelper.ReleaseComObject(result);
				return null;
			}
		}
		
		/// <summary>
		/// Returns -1 if no display pointer or line info is available. Callers compare two results
		/// to tell whether two pointers lie on the same line.
		/// </summary>
		private int GetLineBaseLineForMarkupPointer(IMarkupPointer ptr)
		{
			int lineBaseLine = -1;
			IDisplayPointer dPtr = this.GetDisplayPointerForMarkupPointer(ptr);
			if (dPtr != null)
			{
				ILineInfo lineInfo;
				dPtr.GetLineInfo(out lineInfo);
				if (lineInfo != null)
				{
					lineBaseLine = lineInfo.baseLine;
					ComHelper.ReleaseComObject(lineInfo);
				}
				ComHelper.ReleaseComObject(dPtr);
			}
			return lineBaseLine;
		}
		
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="doc">IHTMLDocument2</param>
		public CaretTracker(IHTMLDocument2 doc) : this(doc, true)
		{
		}
		
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="doc">IHTMLDocument2</param>
		/// <param name="adjustCaretToPosition">Adjust caret position automatically, if true.</param>
		public CaretTracker(IHTMLDocument2 doc, bool adjustCaretToPosition)
		{
			this.doc = doc;
			// The document must implement both interfaces; otherwise the casts yield null and
			// GetCaret below throws.
			this.ds = (doc as IDisplayServices);
			this.ms = (doc as IMarkupServices);
			this.ds.GetCaret(out this.caret);
			this.caret.GetCaretDirection(out this.caretDirection);
			if (adjustCaretToPosition)
			{
				this.init();
			}
		}
		private void init()
		{
			IMarkupPointer ptrBackup;
			this.hr = this.ms.CreateMarkupPointer(out ptrBackup);
			IMarkupPointer ptrHelper;
			this.hr = this.ms.CreateMarkupPointer(out ptrHelper);
			this.caret.MoveMarkupPointerToCaret(ptrBackup);
			IHTMLTxtRange r = (this.doc.body as IHTMLBodyElement).createTextRange();
			r.moveToElementText(this.doc.body);
			// ptrHelper is placed at the start of the body, and the range is then stretched from
			// there to the caret held in ptrBackup.
			this.ms.MovePointersToRange(r, ptrHelper, null);
			this.ms.MoveRangeToPointers(ptrHelper, ptrBackup, r);
			// The range collapses to its end, which is the caret, whatever the caret direction.
			r.collapse(false);
			// Moving back by a count larger than any document drives the range to the start and
			// returns the negative number of characters crossed. For a caret after 5 characters
			// the call returns -5, which gives an offset of 5.
			this.currentPosition = -r.move("character", -2147483647);
			ComHelper.ReleaseComObject(ptrBackup);
			ComHelper.ReleaseComObject(ptrHelper);
			ComHelper.ReleaseComObject(r);
		}
		
		/// <summary>
		/// Moves caret to position
		/// </summary>
		public void EnsureCaretVisible()
		{
			// Any COM failure below is swallowed, and the caret stays wherever it ended up.
			try
			{
				IMarkupPointer ptr;
				this.hr = this.ms.CreateMarkupPointer(out ptr);
				IHTMLTxtRange r = ComHelper.CreateTextRange(this.doc);
				r.move("character", 0);
				r.moveEnd("character", this.currentPosition);
				this.ms.MovePointersToRange(r, null, ptr);
				ComHelper.ReleaseComObject(r);
				// A pointer scoped to the body sits between blocks rather than in text. The steps
				// below try to shift it by one markup item while keeping it on the same line.
				bool need_move = this.IsBody(ptr);
				if (need_move)
				{
					int base_line = this.GetLineBaseLineForMarkupPointer(ptr);
					if (base_line > 0)
					{
						IMarkupPointer test_ptr = null;
						this.hr = this.ms.CreateMarkupPointer(out test_ptr);
						this.hr = test_ptr.MoveToPointer(ptr);
						string str = null;
						int context = -1;
						MARKUP_CONTEXT_TYPE _type;
						IHTMLElement test_holder = null;
						// The pointer first steps one item to the left. If that lands on another
						// line, it is reset and steps one item to the right instead.
						test_ptr.Left(true, out _type, out test_holder, ref context, out str);
						int test2_base_line = this.GetLineBaseLineForMarkupPointer(test_ptr);
						if (test2_base_line != base_line)
						{
							this.hr = test_ptr.MoveToPointer(ptr);
							context = -1;
							test_ptr.Right(true, out _type, out test_holder, ref context, out str);
							test2_base_line = this.GetLineBaseLineForMarkupPointer(test_ptr);
						}
						// The shifted position is used only if it stays on the original line.
						// need_move is then checked again, so a pointer still in the body is never
						// used.
						if (test2_base_line == base_line)
						{
							this.hr = ptr.MoveToPointer(test_ptr);
							need_move = this.IsBody(ptr);
						}
					}
				}
				bool moved = !need_move && this.MovePointerToSupportedScope(ptr, this.caretDirection);
				ComHelper.ReleaseComObject(ptr);
				if (moved)
				{
					bool bVisible = false;
					this.caret.IsVisible(out bVisible);
					if (!bVisible)
					{
						this.caret.Show(true);
					}
				}
			}
			catch
			{
			}
		}
		
		/// <summary>
		/// Correct position
		/// </summary>
		/// <param name="correction">Value to add</param>
		public void AdjustOffset(int correction)
		{
			// The offset can rise or fall, and the change applies at the next EnsureCaretVisible.
			// For example, offset 10 with correction -3 places the caret after 7 characters.
			this.currentPosition += correction;
		}
		
		/// <summary>
		/// Adjusts caret position
		/// </summary>
		public void NormalizeCaret()
		{
			try
			{
				IMarkupPointer ptr;
				this.hr = this.ms.CreateMarkupPointer(out ptr);
				this.caret.MoveMarkupPointerToCaret(ptr);
				IHTMLElement elem;
				this.hr = ptr.CurrentScope(out elem);
				string s = null;
				int context = -1;
				MARKUP_CONTEXT_TYPE _type;
				IHTMLElement holder_out = null;
				ptr.Left(true, out _type, out holder_out, ref context, out s);
				// If the caret sits directly in the body or a table cell and stepping left enters
				// an element, the caret is moved backward to that spot.
				if ((elem is IHTMLBodyElement || elem is IHTMLTableCell) && _type == MARKUP_CONTEXT_TYPE.CONTEXT_TYPE_EnterScope)
				{
					this.MovePointerToSupportedScope(ptr, CaretDirectionBackward);
				}
				else if (_type == MARKUP_CONTEXT_TYPE.CONTEXT_TYPE_NoScope && holder_out != null && string.Compare(holder_out.tagName, "hr", true) == 0)
				{
					// For a horizontal rule on the left, the pointer steps one more item past it.
					// The caret moves only if that step enters an element.
					ComHelper.ReleaseComObject(holder_out);
					ptr.Left(true, out _type, out holder_out, ref context, out s);
					if (_type == MARKUP_CONTEXT_TYPE.CONTEXT_TYPE_EnterScope)
					{
						this.MovePointerToSupportedScope(ptr, CaretDirectionBackward);
					}
				}
				if (holder_out != null)
				{
					ComHelper.ReleaseComObject(holder_out);
				}
				ComHelper.ReleaseComObject(ptr);
				ComHelper.ReleaseComObject(elem);
			}
			catch
			{
			}
		}
		
		private bool IsBody(IMarkupPointer ptr)
		{
			IHTMLElement elem;
			this.hr = ptr.CurrentScope(out elem);
			bool result = elem != null && elem is IHTMLBodyElement;
			if (elem != null)
			{
				ComHelper.ReleaseComObject(elem);
			}
			return result;
		}
		
		public void Dispose()
		{
			// Only the caret is released. The document and both service references are the
			// caller's single object and are simply dropped.
			ComHelper.ReleaseComObject(this.caret);
			this.caret = null;
			this.doc = null;
			this.ds = null;
			this.ms = null;
		}
	}
}
