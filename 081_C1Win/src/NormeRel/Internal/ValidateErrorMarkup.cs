using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using C1.Win.NormeRel.Internal.HTML;
using C1.Win.Xhtml;

namespace C1.Win.NormeRel.Internal
{
    /// <summary>
    /// Marks validation errors in the rendered document and shows each error's message as a
    /// tooltip.
    /// </summary>
    internal class ValidateErrorMarkup : Highlighter
    {
		C1WebBrowserBase _browser;
		/// <summary>
		/// The window that will contain tooltip control.
		/// </summary>
		System.Windows.Forms.IWin32Window _toolTipWindow;
		/// <summary>
		/// The tooltip control.
		/// </summary>
		System.Windows.Forms.ToolTip _toolTip;

        /// <summary>
        /// These are the characters that end a tag name, an attribute name and an attribute value
        /// when an error points inside markup.
        /// </summary>
        readonly string [] TagNameDelimiters = new string [] {" ", ">"};
	    readonly string [] AttributeNameDelimiters = new string [] {"=", " ", ">", "\n"};
	    readonly string [] AttributeValueDelimiters = new string [] {"\"", "\n"};

		public ValidateErrorMarkup(C1WebBrowserBase browser) : base(browser.Document)
		{
			this._browser = browser;
			this._toolTipWindow = browser;
			this._toolTip = new System.Windows.Forms.ToolTip();
			this._useTooltip = true;
		}

		public override void ClearAll()
		{
			base.ClearAll();
			_toolTip.Hide(this._toolTipWindow);
		}

        /// <summary>
        /// Places error markers to errors from the given errors in the browser document.
        /// </summary>
        /// <param name="errors">The validation errors for marking in the document</param>
        public void SetMarkers(List<ValidateError> errors)
        {
            ClearAll();

            // we need to sort errors by line to easily find the line we are processing now
            Hashtable linesTable = new Hashtable();
            // Errors are grouped by line number so each paragraph or line break can look up its
            // own errors directly.
            foreach (ValidateError validateError in errors)
            {
                if (!linesTable.ContainsKey(validateError.Line))
                {
                    linesTable[validateError.Line] = new List<ValidateError>();
                }
                (linesTable[validateError.Line] as List<ValidateError>).Add(validateError);
            }

            IHTMLElement2 rootElement = this._doc.body as IHTMLElement2;
            if (rootElement == null)
                return;

            // Line numbers are counted over p elements and br elements, in order, starting at one.
            // Each p counts as one line and each br inside it begins the next.
            IHTMLElementCollection elements = rootElement.getElementsByTagName("p");
            int i = 1;
            foreach (IHTMLElement element in elements)
            {
                ProcessParagraphErrors(linesTable, element, ref i);

                IHTMLElement2 element2 = element as IHTMLElement2;
                // Stops marking altogether at the first element that cannot be queried for br
                // children.
                if (element2 == null)
                    return;

                IHTMLElementCollection brs = element2.getElementsByTagName("br");
                foreach (IHTMLElement lineBreaker in brs)
                {
                    ProcessParagraphErrors(linesTable, lineBreaker, ref i);
                }
            }

            Common.ReleaseComObject(rootElement);
        }

        /// <summary>
        /// Finds the marker on the given error instance and selects it.
        /// </summary>
        /// <param name="error">The error to select.</param>
        public void SelectError(ValidateError error)
        {
            // A marker is found by the error object itself, so a different instance with the same
            // line and column will not match.
            IHighlightSegment marker = this._markers[error] as IHighlightSegment;
            if (marker != null)
            {
                this.SelectMarker(marker);
            }
        }

        // Place error markers to all errors of the given element
        void ProcessParagraphErrors(Hashtable errorsTable, IHTMLElement element, ref int i)
        {
            if (errorsTable.ContainsKey(i))
            {
                IHTMLTxtRange origRange = GetParagraphRange(element);

                if (origRange != null)
                {
                    foreach (ValidateError validateError in errorsTable[i] as List<ValidateError>)
                    {
                        IHTMLTxtRange errorRange = GetErrorRange(origRange, validateError.Column);
                        AddMarker(errorRange, validateError);
                    }
                }
            }
            // The counter goes up on every call, even when the line has no errors, so later
            // elements keep their line numbers.
            i++;
        }

        string GetErrorKey(ValidateError error)
        {
            return error.Line + "," + error.Column;
        }

        // Gets the text range related to the paragraph "p" element
        IHTMLTxtRange GetParagraphRange(IHTMLElement element)
        {
            if (element.tagName.ToLowerInvariant() == "br")
            {
                IHTMLElement containerElement = element.parentElement;
                if (containerElement == null)
                    return null;

                // For a br, the range runs from just after the break to the end of its container,
                // covering the text of that line.
                IHTMLTxtRange rangeAfrerLineBreaker = Common.GetHTMLRangeByElement(this._doc, element, ELEMENT_ADJACENCY.ELEM_ADJ_AfterEnd, ELEMENT_ADJACENCY.ELEM_ADJ_AfterEnd);

                IHTMLTxtRange rangeWithinContainer = Common.GetHTMLRangeByElement(this._doc, containerElement, ELEMENT_ADJACENCY.ELEM_ADJ_AfterBegin, ELEMENT_ADJACENCY.ELEM_ADJ_BeforeEnd);

                rangeAfrerLineBreaker.setEndPoint("EndToEnd", rangeWithinContainer);

                return rangeAfrerLineBreaker;
            }

            return Common.GetHTMLRangeByElement(this._doc, element, ELEMENT_ADJACENCY.ELEM_ADJ_AfterBegin,ELEMENT_ADJACENCY.ELEM_ADJ_BeforeEnd);
        }

        IHTMLTxtRange GetErrorRange(IHTMLTxtRange origRange, int column)
        {
            IHTMLTxtRange errorRange = origRange.duplicate();
            // Move starting point of the error range 
            errorRange.moveStart("character", column - 1);

            // check if the start of the error range lays on some HTML tag chars
            // if so - move the start of the range to that tag end
            IHTMLTxtRange singleCharRange = errorRange.duplicate();
            singleCharRange.collapse(true);
            // The character just before the error start shows the context: "<" or "</" means a tag
            // name, a space means an attribute name, and a quote means an attribute value.
            singleCharRange.moveStart("character", -1);
            string singleChar = singleCharRange.text;
            bool isTagName = singleChar == "<";
            bool isAttrName = false;
            bool isAttrValue = false;

            if (isTagName == false)
            {
                if (singleChar == "/")
                {
                    singleCharRange.moveStart("character", -1);
                    isTagName = singleCharRange.text == "</";
                }
                else if (singleChar == " ")
                {
                    isAttrName = true;
                }
                else if (singleChar == "\"")
                {
                    isAttrValue = true;
                }
            }

            // followed by performing some necessary adjustments of the error range
            if (isTagName)
            {
                this.CorrectErrorRange(errorRange, TagNameDelimiters);
            }
            else if (isAttrName)
            {
                this.CorrectErrorRange(errorRange, AttributeNameDelimiters);
            }
            else if (isAttrValue)
            {
                this.CorrectErrorRange(errorRange, AttributeValueDelimiters);
            }
            else // just plain text
            {
                this.CorrectErrorRange(errorRange, null);
            }

            return errorRange;
        }

        // Adjust the range start position so that highlighting does not overlay the html markup
        void CorrectErrorRange(IHTMLTxtRange range, string[] delimiters)
        {
            IMarkupPointer fullRangeStart;
            this._markupServices.CreateMarkupPointer(out fullRangeStart);
            this._markupServices.MovePointersToRange(range, this._markupPointer1, fullRangeStart);

            IMarkupPointer rangeStart = null;
            // calculate the start position for proper tooltip operation
			if (delimiters != null)
			{
				IMarkupPointer rangeBorder;
			    this._markupServices.CreateMarkupPointer(out rangeBorder);
				foreach (string delimiter in delimiters)
				{
					// make the search for a tag delimiter
					IHTMLTxtRange delimiterRange = range.duplicate();
					// Looks for the delimiter from the range start onward.
					if (delimiterRange.findText(delimiter, int.MaxValue, 0))
					{
						// move the markup pointers to delimiter range
						this._markupServices.MovePointersToRange(delimiterRange, rangeBorder, this._markupPointer2);

						// is the delimiter within range?
						bool isWithinRange;
						// A delimiter is used only if it lies after the start of the error range.
						fullRangeStart.IsRightOf(rangeBorder, out isWithinRange);
						if (isWithinRange)
						{
							// maybe we need to move the start position to the delimiter start
							if (rangeStart != null)
							{
								bool isLeftFromCurrent;
								// When several delimiters match, the one closest to the start is
								// kept.
								rangeBorder.IsLeftOf(rangeStart, out isLeftFromCurrent);
								if (isLeftFromCurrent)
								{
									rangeStart.MoveToPointer(rangeBorder);
								}
							}
							else
							{
                                this._markupServices.CreateMarkupPointer(out rangeStart);
								rangeStart.MoveToPointer(rangeBorder);
							}
						}
					}

                    if (rangeStart != null)
                    {
                        this._markupServices.MovePointersToRange(range, this._markupPointer1, this._markupPointer2);
                        // The range is cut down to run from its start to the chosen delimiter, so
                        // the highlight covers only the name or value.
                        this._markupServices.MoveRangeToPointers(this._markupPointer1, rangeStart, range);
                    }
                    Common.ReleaseComObject(delimiterRange);
				} /* foreach (string delimiter in delimiters) */
                Common.ReleaseComObject(fullRangeStart);
                Common.ReleaseComObject(rangeBorder);

                if (rangeStart != null)
                {
                    Common.ReleaseComObject(rangeStart);
                }

            } /* if (delimiters != null) */
        }
        
        #region IDisposable Members

        internal override void Dispose()
        {
			// The tooltip is owned by this markup and is disposed before the base highlighter.
			this._toolTip.Dispose();
            base.Dispose();
        }
        #endregion

		#region ** overrides
		protected override void ShowTooltip(int x, int y, object key)
		{
            ValidateError marker = key as ValidateError;
			if (marker != null)
            {
                // The key is the ValidateError passed to AddMarker, so its message becomes the
                // tooltip text.
                this._toolTip.Show(marker.Message, _toolTipWindow, x, y);
            }
        }

		protected override void HideTooltip()
		{
			this._toolTip.Hide(_toolTipWindow);			
		}
		#endregion
    }
}
