/*
 * Marks validation errors inside the browser's HTML document, treating each p element and each br
 * inside one as the start of a numbered source line. SetMarkers groups errors by line, walks
 * paragraphs and their br elements counting lines from 1, and for each line with errors builds a
 * text range for the line, narrows it to the error's column and adds a marker through the
 * Highlighter base. The narrowed range runs from the column to the nearest stop character chosen
 * by the character just before the column. ShowTooltip displays the message of the error used as a
 * marker key, and SelectError selects the marker of a given error.
 */
using System;
using System.Collections.Generic;
using C1.Win.Xhtml;
using System.Collections;
using System.Windows.Forms;
using C1.Win.NormeRel.Internal.HTML;
using C1.Win.NormeRel.Internal;

namespace C1.Win.NormeRel.Internal
{
    internal class ValidateErrorMarkup : Highlighter
    {
        /// <summary>
        /// Stop sets: a quoted value ends at a quote or newline, a tag name at a space or '&gt;',
        /// an attribute at '=', a space, '&gt;' or a newline.
        /// </summary>
        readonly string[] _stopQuotChars = new string[] { "\"", "\n" };
        readonly string[] _stopTagChars = new string[] { " ", ">" };
        readonly string[] _stopExpressionEndChars = new string[] { "=", " ", ">", "\n" };

        C1WebBrowserBase _browser;
        IWin32Window _ownerWindow;

        System.Windows.Forms.ToolTip _toolTip;


        public ValidateErrorMarkup(C1WebBrowserBase browser)
            : base(browser.Document)
        {
            _browser = browser;
            _ownerWindow = browser;
            _toolTip = new System.Windows.Forms.ToolTip();
            _useTooltip = true;
        }

        public override void ClearAll()
        {
            base.ClearAll();

            // Clearing markers also hides any tooltip still shown for them.
            _toolTip.Hide(_ownerWindow);
        }

        public void SetMarkers(List<ValidateError> errors)
        {
            ClearAll();

            // Maps each line number to the list of its errors, so several errors on one line are
            // all kept.
            Hashtable errorsLines = new Hashtable();

            foreach (ValidateError error in errors)
            {
                if (!errorsLines.ContainsKey(error.Line))
                    errorsLines[error.Line] = new List<ValidateError>();

                (errorsLines[error.Line] as List<ValidateError>).Add(error);
            }

            // Without a body the method returns after clearing, leaving no markers.
            IHTMLElement2 body = _doc.body as IHTMLElement2;

            if (body == null)
                return;

            IHTMLElementCollection paragraphs = body.getElementsByTagName("p");

            // Each p counts one line and each br inside it one more, e.g.
            // <p>a<br>b<br>c</p><p>d</p> gives p=1, the two br elements 2 and 3, and the second p
            // 4.
            int current_line_num = 1;
            foreach (IHTMLElement paragraph in paragraphs)
            {
                CheckLineErrors(errorsLines, paragraph, ref current_line_num);
                IHTMLElement2 paragraph2 = paragraph as IHTMLElement2;

                // If a paragraph does not expose IHTMLElement2 the walk stops, and no later lines
                // are marked.
                if (paragraph2 == null)
                    return;

                foreach (IHTMLElement brElement in paragraph2.getElementsByTagName("br"))
                {
                    CheckLineErrors(errorsLines, brElement, ref current_line_num);
                }
            }

            Common.ReleaseComObject(body);
        }

        void CheckLineErrors(Hashtable errorsLines, IHTMLElement element, ref int current_line_num)
        {
            if (errorsLines.ContainsKey(current_line_num))
            {
                IHTMLTxtRange elementRange = CreateLineRange(element);

                if (elementRange != null)
                {
                    foreach (ValidateError error in errorsLines[current_line_num] as List<ValidateError>)
                    {
                        IHTMLTxtRange errorRange = CalculateColumnRange(elementRange, error.Column);
                        AddMarker(errorRange, error);
                    }
                }
            }

            // The counter advances for every element, with or without errors, so line numbers
            // follow element order.
            current_line_num++;
        }

        string GetMarkerKey(ValidateError error)
        {
            return error.Line.ToString() + "," + error.Column.ToString();
        }

        IHTMLTxtRange CreateLineRange(IHTMLElement element)
        {
            // For a br the line runs from just after it to the end of its parent's content, so it
            // also holds text after any later br; only its start decides where columns are
            // counted. A br without a parent yields no range and its errors are skipped.
            if (element.tagName.ToLowerInvariant() == "br")
            {
                IHTMLElement parent = element.parentElement;
                if (parent == null)
                    return null;

                IHTMLTxtRange r1 = Common.GetHTMLRangeByElement(_doc, element,
                    ELEMENT_ADJACENCY.ELEM_ADJ_AfterEnd, ELEMENT_ADJACENCY.ELEM_ADJ_AfterEnd);
                IHTMLTxtRange r2 = Common.GetHTMLRangeByElement(_doc, parent,
                    ELEMENT_ADJACENCY.ELEM_ADJ_AfterBegin, ELEMENT_ADJACENCY.ELEM_ADJ_BeforeEnd);
                r1.setEndPoint("EndToEnd", r2);
                return r1;
            }
            else
                return Common.GetHTMLRangeByElement(_doc, element,
                    ELEMENT_ADJACENCY.ELEM_ADJ_AfterBegin, ELEMENT_ADJACENCY.ELEM_ADJ_BeforeEnd);
        }

        IHTMLTxtRange CalculateColumnRange(IHTMLTxtRange LineRange, int column)
        {
            // Columns are 1-based: column 5 moves the start 4 characters right, and column 1
            // leaves it unchanged.
            IHTMLTxtRange lineDublicate = LineRange.duplicate();
            lineDublicate.moveStart("character", column - 1);
            IHTMLTxtRange charDublicate = lineDublicate.duplicate();
            // A collapsed copy stretched one character left reads the character just before the
            // column.
            charDublicate.collapse(true);
            charDublicate.moveStart("character", -1);

            string siblingChar = charDublicate.text;
            bool tag = siblingChar == "<";
            bool attribute = false;
            bool quot_value = false;

            if (!tag)
            {
                if (siblingChar == "/")
                {
                    // After a '/', one more character is taken to detect a closing tag "</".
                    charDublicate.moveStart("character", -1);
                    tag = charDublicate.text == "</";
                }
                else if (siblingChar == " ")
                    attribute = true;
                else if (siblingChar == "\"")
                    quot_value = true;
            }

            // With no stop set the range is left running from the column to the end of the line.
            if (tag)
                CalculateSingleCharacterRange(lineDublicate, _stopTagChars);
            else if (attribute)
                CalculateSingleCharacterRange(lineDublicate, _stopExpressionEndChars);
            else if (quot_value)
                CalculateSingleCharacterRange(lineDublicate, _stopQuotChars);
            else
                CalculateSingleCharacterRange(lineDublicate, null);

            return lineDublicate;
        }

        void CalculateSingleCharacterRange(IHTMLTxtRange lineRange, string[] chars)
        {
            IMarkupPointer lineBeginPointer;
            _markupServices.CreateMarkupPointer(out lineBeginPointer);
            // The range's end goes into lineBeginPointer (the second pointer argument of
            // MovePointersToRange receives the end), so it marks the line end.
            _markupServices.MovePointersToRange(lineRange, _markupPointer1, lineBeginPointer);

            IMarkupPointer resultEndPointer = null;
            if (chars != null)
            {
                IMarkupPointer rangeEndPointer;
                _markupServices.CreateMarkupPointer(out rangeEndPointer);

                foreach (string stopExpressionChar in chars)
                {
                    IHTMLTxtRange tempRange = lineRange.duplicate();

                    // Each stop string is searched forward from the range start; rangeEndPointer
                    // then receives the start of the found text.
                    if (tempRange.findText(stopExpressionChar, int.MaxValue, 0))
                    {
                        _markupServices.MovePointersToRange(tempRange, rangeEndPointer, _markupPointer2);

                        bool isEndPointerPositionRight = false;
                        lineBeginPointer.IsRightOf(rangeEndPointer, out isEndPointerPositionRight);
                        // A match counts only if it starts before the line end; of all matches the
                        // leftmost is kept. E.g. for "width=10 height" the '=' at offset 5 wins,
                        // giving "width".
                        if (isEndPointerPositionRight)
                        {
                            if (resultEndPointer != null)
                            {
                                bool isResultEndPointerChanged = false;
                                rangeEndPointer.IsLeftOf(resultEndPointer, out isResultEndPointerChanged);
                                if (isResultEndPointerChanged)
                                    resultEndPointer.MoveToPointer(rangeEndPointer);
                            }
                            else
                            {
                                _markupServices.CreateMarkupPointer(out resultEndPointer);
                                resultEndPointer.MoveToPointer(rangeEndPointer);
                            }
                        }
                    }

                    //  Set new lineRange
                    if (resultEndPointer != null)
                    {
                        // The range keeps its current start and is cut at the chosen stop, which
                        // is excluded; later stop strings search this shorter range.
                        _markupServices.MovePointersToRange(lineRange, _markupPointer1, _markupPointer2);
                        _markupServices.MoveRangeToPointers(_markupPointer1, resultEndPointer, lineRange);
                    }

                    Common.ReleaseComObject(tempRange);
                }

                Common.ReleaseComObject(lineBeginPointer);
                Common.ReleaseComObject(rangeEndPointer);

                if (resultEndPointer != null)
                    Common.ReleaseComObject(resultEndPointer);
            }
        }

        public void SelectError(ValidateError error)
        {
            // If no segment is stored for the error, for instance because its line was never
            // reached, nothing is selected.
            IHighlightSegment marker = _markers[error] as IHighlightSegment;
            if (marker != null)
                SelectMarker(marker);
        }

        internal override void Dispose()
        {
            // The tooltip is disposed before the base class releases its own resources.
            _toolTip.Dispose();
            base.Dispose();
        }

        protected override void ShowTooltip(int x, int y, object key)
        {
            // Only ValidateError keys show a tooltip; the message is placed at x, y relative to
            // the browser window.
            ValidateError error = key as ValidateError;

            if (error == null)
                return;

            _toolTip.Show(error.Message, _ownerWindow, x, y);
        }

        protected override void HideTooltip()
        {
            _toolTip.Hide(_ownerWindow);
        }
    }
}
