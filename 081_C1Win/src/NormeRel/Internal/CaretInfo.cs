/*
 * Saves and restores the caret of an MSHTML document as a count of characters from the start of
 * the body. To read the position, the constructor asks for the offset: markup pointers at the body
 * start and at the caret bound a text range, and the number of characters that range can move back
 * gives the count. To restore it, a range of that many characters is built from the document start
 * and a markup pointer is placed at its end. That pointer is nudged off the bare body when
 * possible, turned into a display pointer, and the caret is moved there using the direction
 * captured at construction. CorrectCaret separately pulls the caret back when it sits just after
 * an element's end in the body or a table cell, or after a horizontal rule.
 */
using System;
using System.Collections.Generic;
using C1.Win.NormeRel.Internal.HTML;

namespace C1.Win.NormeRel.Internal
{
    internal class CaretInfo : IDisposable
    {
        #region Fields

        /// <summary>
        /// Lower-case tag names of table structure elements; a markup pointer scoped directly to
        /// one of these never gets a display pointer, so the caret is not placed there.
        /// </summary>
        private static List<string> NotAllowedElements = new List<string> { "table", "tbody", "tfoot", "thead", "tr" };
        private IHTMLCaret _caret;
        private IHTMLDocument2 _htmlDocument2;
        private IDisplayServices _displayServices;
        private IMarkupServices _markupServices;
        /// <summary>
        /// Caret position as a character count from the start of the body; set by CalcOffset or by
        /// callers, and consumed by RestoreCaret.
        /// </summary>
        private int _offset;
        /// <summary>
        /// Direction read from the caret at construction and reused when RestoreCaret moves the
        /// caret.
        /// </summary>
        private int _caretDirection;
        private int _hResult;

        #endregion // Fields

        #region Public and internal methods

        /// <summary>
        /// The constructor called with true computes the offset immediately, so the new instance
        /// already holds the answer.
        /// </summary>
        public static int GetPosition(IHTMLDocument2 document)
        {
            var caretInfo = new CaretInfo(document, true);
            return caretInfo._offset;
        }

        /// <summary>
        /// The instance is built with false so no offset is computed from the current caret; the
        /// given offset replaces it before the caret is moved.
        /// </summary>
        public static void SetPosition(IHTMLDocument2 document, int offset)
        {
            var caretInfo = new CaretInfo(document, false);
            caretInfo._offset = offset;
            caretInfo.RestoreCaret();
        }

        #endregion // Public and internal methods

        #region Class implementation

        /// <summary>
        /// The offset is found by measuring text rather than walking markup: a range from the body
        /// start to the caret is collapsed onto the caret and moved back as far as it can go.
        /// </summary>
        private void CalcOffset()
        {
            IMarkupPointer markupPointerCaret;
            _hResult = _markupServices.CreateMarkupPointer(out markupPointerCaret);

            IMarkupPointer markupPointerCurrentPosition;
            _hResult = _markupServices.CreateMarkupPointer(out markupPointerCurrentPosition);

            // Offset = markupPointerCurrentPosition - body.begin
            _caret.MoveMarkupPointerToCaret(markupPointerCaret);
            IHTMLBodyElement bodyElement = _htmlDocument2.body as IHTMLBodyElement;

            IHTMLTxtRange tmpRange = bodyElement.createTextRange();
            tmpRange.moveToElementText(_htmlDocument2.body);

            // Only the start pointer is filled, so markupPointerCurrentPosition lands at the start
            // of the body's text range.
            _markupServices.MovePointersToRange(tmpRange, markupPointerCurrentPosition, null);
            _markupServices.MoveRangeToPointers(
                markupPointerCurrentPosition,
                markupPointerCaret,
                tmpRange);

            // The range collapses to its end, which is the caret, whatever the caret direction.
            tmpRange.collapse(false);
            // Moving back by -Int32.MaxValue stops at the document start and returns the negative
            // count actually moved. For example, with the caret after 5 characters, move returns
            // -5 and the offset becomes 5.
            _offset = -tmpRange.move("character", -Int32.MaxValue);

            Common.ReleaseComObject(markupPointerCaret);
            Common.ReleaseComObject(markupPointerCurrentPosition);
            Common.ReleaseComObject(tmpRange);
        }

        /// <summary>
        /// Returns null when the pointer has no scope, when its scope is a table structure element,
        /// or when the display pointer cannot be moved to it; a non-null result belongs to the
        /// caller, who must release it.
        /// </summary>
        private IDisplayPointer GetDisplayPointer(IMarkupPointer pointer)
        {
            IHTMLElement scope;
            pointer.CurrentScope(out scope);
            if (scope == null)
            { 
                return null;
            }
            // Tag names are lower-cased first, so the check against NotAllowedElements ignores
            // case.
            bool nodeAsllowed = !NotAllowedElements.Contains(scope.tagName.ToLowerInvariant());
            Common.ReleaseComObject(scope);
            if (!nodeAsllowed)
            {
                return null;
            }

            IDisplayPointer displayPointer;
            _displayServices.CreateDisplayPointer(out displayPointer);
            try
            {
                displayPointer.MoveToMarkupPointer(pointer, null);
                return displayPointer;
            }
            catch 
            {
                Common.ReleaseComObject(displayPointer);
                return null;
            }
        }

        /// <summary>
        /// Returns true only when a display pointer could be made; the two true arguments make the
        /// caret visible and scroll it into view.
        /// </summary>
        private bool MoveCaretToMarkupPointer(
            IMarkupPointer markupPointer, 
            int caretDirection)
        {
            var displayPointer = GetDisplayPointer(markupPointer);
            if (displayPointer != null)
            {
                _caret.MoveCaretToPointerEx(
                    displayPointer, true, true, caretDirection);
                Common.ReleaseComObject(displayPointer);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Defaults to computing the offset from the current caret.
        /// </summary>
        public CaretInfo(IHTMLDocument2 document)
            : this(document, true)
        {
        }

        public CaretInfo(IHTMLDocument2 document, bool forRestore)
        {
            _htmlDocument2 = document;
            // Both service interfaces are obtained by casting the same document object.
            _displayServices = _htmlDocument2 as IDisplayServices;
            _markupServices = _htmlDocument2 as IMarkupServices;

            _displayServices.GetCaret(out _caret);
            _caret.GetCaretDirection(out _caretDirection);

            if (forRestore)
            {
                // Get caret position
                CalcOffset();
            }
        }

        /// <summary>
        /// Any exception is swallowed, so a failed restore leaves the caret where it was.
        /// </summary>
        public void RestoreCaret()
        {
            try
            {
                IMarkupPointer markupPointer;
                _hResult = _markupServices.CreateMarkupPointer(out markupPointer);

                // Select Up to position
                IHTMLTxtRange rangeUpTo = Common.CreateHTMLRange(
                    _htmlDocument2);
                // Moving by zero characters collapses the range, and moveEnd then stretches it
                // over _offset characters; for example, offset 5 gives a range whose end follows
                // the fifth character.
                rangeUpTo.move("character", 0);
                rangeUpTo.moveEnd("character", _offset);

                // Only the end pointer is filled, so markupPointer lands just after the counted
                // characters.
                _markupServices.MovePointersToRange(rangeUpTo, null, markupPointer);
                Common.ReleaseComObject(rangeUpTo);

                bool result = IsMarkupPointerOnBody(markupPointer);
                if (result)
                {
                    // If the markup pointer is pointing on Body then it's bad.
                    // We should try to correct the markup pointer.
                    int line = GetMarkupPointerLine(markupPointer);
                    if (line > 0)
                    {
                        // try go left to find the right position
                        IMarkupPointer newPointer = null;
                        _hResult = _markupServices.CreateMarkupPointer(out newPointer);

                        _hResult = newPointer.MoveToPointer(markupPointer);
                        string text; 
                        int cch = -1; 
                        MARKUP_CONTEXT_TYPE context_type;
                        IHTMLElement element = null;
                        // The copy takes one step left; the step is kept only if it stays on the
                        // same baseline as the original position.
                        newPointer.Left(true, out context_type, out element, ref cch, out text);
                        int newLine = GetMarkupPointerLine(newPointer);

                        // try right
                        if (newLine != line)
                        {
                            // The copy is reset to the original position before the step right is
                            // tried, so the two attempts are independent.
                            _hResult = newPointer.MoveToPointer(markupPointer);
                            cch = -1;
                            newPointer.Right(true, out context_type, out element, ref cch, out text);
                            newLine = GetMarkupPointerLine(newPointer);
                        }

                        if (newLine == line)
                        {
                            _hResult = markupPointer.MoveToPointer(newPointer);
                            // The check is repeated because the adjusted position can still be
                            // scoped to the body, in which case the caret is not moved.
                            result = IsMarkupPointerOnBody(markupPointer);
                        }
                    }
                }
                // The caret is moved only when the final pointer is not directly on the body.
                bool moveCaretResult = result 
                    ? false
                    : MoveCaretToMarkupPointer(
                        markupPointer,
                        _caretDirection);

                Common.ReleaseComObject(markupPointer);

                if (moveCaretResult)
                {
                    bool isVisible = false;
                    _caret.IsVisible(out isVisible);
                    if (!isVisible)
                    {
                        _caret.Show(true);
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Only shifts the stored count; the caret itself moves on the next RestoreCaret. For
        /// example, offset 10 plus MoveOffset(3) places the caret after 13 characters.
        /// </summary>
        public void MoveOffset(int count)
        {
            _offset += count;
        }

        /// <summary>
        /// Exceptions are swallowed, so the caret is left unchanged whenever any step fails.
        /// </summary>
        public void CorrectCaret()
        {
            try
            {
                IMarkupPointer markupPointer;
                _hResult = _markupServices.CreateMarkupPointer(out markupPointer);
                _caret.MoveMarkupPointerToCaret(markupPointer);

                IHTMLElement currentElement;
                _hResult = markupPointer.CurrentScope(out currentElement);

                string text;
                IHTMLElement prevElement = null; 
                int prevCch = -1;
                MARKUP_CONTEXT_TYPE prevContext_type;
                // With true, the pointer actually moves one step left; the returned context tells
                // what was crossed.
                markupPointer.Left(
                    true, out prevContext_type, out prevElement, ref prevCch, out text);

                // Crossing into a scope while stepping left means the caret sat just after an
                // element's end inside the body or a table cell; the caret is moved to the new
                // position inside that element with the backward direction.
                if ((currentElement is IHTMLBodyElement
                    || currentElement is IHTMLTableCell)
                    && prevContext_type == MARKUP_CONTEXT_TYPE.CONTEXT_TYPE_EnterScope)
                {
                    // Direction 2 is the backward caret direction.
                    MoveCaretToMarkupPointer(markupPointer, 2);
                }
                else if (prevContext_type == MARKUP_CONTEXT_TYPE.CONTEXT_TYPE_NoScope
                    && prevElement != null
                    && string.Compare(prevElement.tagName, "hr", true) == 0)
                {
                    // When inserted HR very first in the document then
                    // caret displayed after this tag. Need to correct the caret position.
                    Common.ReleaseComObject(prevElement);
                    // After the rule, one more step left is taken, and the caret moves only if
                    // that step enters a scope.
                    markupPointer.Left(
                        true, out prevContext_type, out prevElement, ref prevCch, out text);
                    if (prevContext_type == MARKUP_CONTEXT_TYPE.CONTEXT_TYPE_EnterScope)
                    {
                        MoveCaretToMarkupPointer(markupPointer, 2);
                    }
                }

                if (prevElement != null)
                {
                    Common.ReleaseComObject(prevElement);
                }
                Common.ReleaseComObject(markupPointer);
                Common.ReleaseComObject(currentElement);
            }
            catch
            {
            }
        }

        /// <summary>
        /// True only when the pointer's immediate scope is the body element itself.
        /// </summary>
        private bool IsMarkupPointerOnBody(IMarkupPointer pointer)
        {
            IHTMLElement scope;
            _hResult = pointer.CurrentScope(out scope);

            bool result = scope != null && scope is IHTMLBodyElement;
            if (scope != null)
            {
                Common.ReleaseComObject(scope);
            }

            return result;
        }

        /// <summary>
        /// The returned baseline is used only to tell whether two positions lie on the same
        /// rendered line; -1 means no display pointer or no line info.
        /// </summary>
        private int GetMarkupPointerLine(IMarkupPointer pointer)
        {
            int line = -1;
            IDisplayPointer displayPointer = GetDisplayPointer(pointer);
            if (displayPointer != null)
            {
                ILineInfo lineInfo;
                displayPointer.GetLineInfo(out lineInfo);
                if (lineInfo != null)
                {
                    line = lineInfo.baseLine;
                    Common.ReleaseComObject(lineInfo);
                }

                Common.ReleaseComObject(displayPointer);
            }

            return line;
        }

        #region IDisposable Members

        /// <summary>
        /// Only the caret COM object is released here; the document and service references are just
        /// cleared.
        /// </summary>
        public void Dispose()
        {
            Common.ReleaseComObject(_caret);
            _caret = null;

            _htmlDocument2 = null;
            _displayServices = null;
            _markupServices = null;
        }

        #endregion // IDisposable Members

        #endregion // Class implementation
    }
}
