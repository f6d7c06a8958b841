using System;
using System.Collections.Generic;
using C1.Win.NormeRel.Internal.HTML;
using System.Windows.Forms;
using System.Collections;

namespace C1.Win.NormeRel.Internal
{
	/// <summary>
	/// Marks validation errors in the document and shows their messages in tooltips.
	/// </summary>
	internal class ValidateErrorMarkup:Highlighter
	{
		private C1WebBrowserBase _browser;
		private IWin32Window _fakeOwner;
		private ToolTip tooltip;

		/// <summary>
		/// Tag names end at a space or '&gt;'.
		/// </summary>
		readonly string[] DelimiterTag = new string[]{" ", ">"};
		/// <summary>
		/// Attribute names end at '=', a space, '&gt;' or a line break.
		/// </summary>
		readonly string[] DelimiterAttribute = new string[]{"=", " ", ">", "\n"};
		/// <summary>
		/// Attribute values end at a closing quote or a line break.
		/// </summary>
		readonly string[] DelimiterString = new string[]{"\"", "\n"};

		public ValidateErrorMarkup(C1WebBrowserBase browser):base(browser.Document)
		{
			_browser = browser;
			// The browser control is the window that owns the tooltip for Show and Hide.
			_fakeOwner = browser;
			tooltip = new ToolTip();
			
			_useTooltip = true;
		}

		#region Public Methods

		/// <summary>
		/// Releases all used Interop variables
		/// </summary>
		public override void ClearAll()
		{
			base.ClearAll();
			tooltip.Hide(_fakeOwner);
		}

		/// <summary>
		/// Clears old markers, then groups errors by line so each line is looked up once.
		/// </summary>
		public void SetMarkers(List<ValidateError> errors)
		{
			ClearAll();
			// find errors for each line
			Hashtable linesErrors = new Hashtable();
			foreach (ValidateError error in errors)
			{
				if (!linesErrors.ContainsKey(error.Line))
					linesErrors[error.Line] = new List<ValidateError>();
				(linesErrors[error.Line] as List<ValidateError>).Add(error);
			}

			IHTMLElement2 bodyElement = (_doc.body as IHTMLElement2);
			if (bodyElement == null)
				return;

			IHTMLElementCollection p_tags = bodyElement.getElementsByTagName("p");
			// Source lines are counted from 1, in order: each P opens a line and each BR inside it
			// starts the next.
			int lineCurr = 1;
			foreach (IHTMLElement p_tag in p_tags)
			{
				highlightLine(linesErrors, p_tag, ref lineCurr);
				IHTMLElement2 p_tag2 = (p_tag as IHTMLElement2);
				if (p_tag2 == null)
					return;
				IHTMLElementCollection br_tags = p_tag2.getElementsByTagName("br");
				foreach (IHTMLElement br_tag in br_tags)
					highlightLine(linesErrors, br_tag, ref lineCurr);
			}
			Common.ReleaseComObject(bodyElement);
		}

		public void SelectError(ValidateError error)
        {
			IHighlightSegment highlighter = _markers[error] as IHighlightSegment;
			if (highlighter != null)
				SelectMarker(highlighter);
		}
		#endregion

		#region Private methods

		/// <summary>
		/// Highlights line with errors.
		/// </summary>
		/// <param name="linesErrors">Errors list with affected line.</param>
		/// <param name="p_tag">Block of text of current line.</param>
		/// <param name="lineCurr">Current line number.</param>
		private void highlightLine(Hashtable linesErrors, IHTMLElement p_tag, ref int lineCurr)
		{
			if (linesErrors.ContainsKey(lineCurr))
			{
				IHTMLTxtRange rngLine = getP_Range(p_tag);
				if (rngLine == null)
					return;

				foreach (ValidateError error in linesErrors[lineCurr] as List<ValidateError> )
				{
					IHTMLTxtRange rng = getErrorRange(rngLine, error.Column);
					this.AddMarker(rng,	error);
				}
			}
			// The count goes up for every visited line, whether or not it has errors, so numbering
			// stays in step.
			lineCurr++;
		}


		/// <summary>
		/// Returns unique key for current validate error.
		/// </summary>
		/// <param name="error">Error.</param>
		/// <returns>Unique key.</returns>
		private string getKey(ValidateError error)
		{
			// Example: line 3, column 7 gives "3,7".
			return error.Line.ToString() + "," + error.Column.ToString();
		}

		/// <summary>
		/// Returns range for element.
		/// </summary>
		/// <param name="element">Element.</param>
		/// <returns>Range.</returns>
		private IHTMLTxtRange getP_Range(IHTMLElement element)
		{
			string sTagName = element.tagName.ToLowerInvariant();
			if (sTagName == "br")
			{
				//when line empty, this element 
				//has zero-length, will don't has child node.
				//Actually it has such virtual structure:
				// P tag 
				//     BR tag 
				// of cause, it is very inconvenient
				//So, in this case text-range must be computed by tags parent element.
				IHTMLElement P_Tag = element.parentElement;
				if (P_Tag == null)
					return null;

				IHTMLTxtRange rngBRtag = Common.GetHTMLRangeByElement(
					_doc,
					element,
					ELEMENT_ADJACENCY.ELEM_ADJ_AfterEnd,
					ELEMENT_ADJACENCY.ELEM_ADJ_AfterEnd);
				IHTMLTxtRange rngPTag = Common.GetHTMLRangeByElement(
					_doc,
					P_Tag,
					ELEMENT_ADJACENCY.ELEM_ADJ_AfterBegin,
					ELEMENT_ADJACENCY.ELEM_ADJ_BeforeEnd);

				// Range runs from just after the BR to the end of its P, which is the text of that
				// line.
				rngBRtag.setEndPoint("EndToEnd", rngPTag);
				return rngBRtag;
			}
			else
				return Common.GetHTMLRangeByElement(
					_doc,
					element,
					ELEMENT_ADJACENCY.ELEM_ADJ_AfterBegin,
					ELEMENT_ADJACENCY.ELEM_ADJ_BeforeEnd);
		}

		private IHTMLTxtRange getErrorRange(IHTMLTxtRange rng, int offset)
		{
			IHTMLTxtRange rngResult = rng.duplicate();

			// get start position
			// move to position of error
			rngResult.moveStart("character", offset - 1);
			// check next charrecter and that is parent
			IHTMLTxtRange rngNext = rngResult.duplicate();
			rngNext.collapse(true);
			// Looks one character back; for "</" a second character back is checked below.
			rngNext.moveStart("character", -1);

			// If the error follows '<' or "</", the range is widened to the end of the tag name.
			bool tag = (rngNext.text == "<");

			bool space = false;
			bool quote = false;

			// check next charecter for space or quote
			if (!tag)
				if (rngNext.text == "/")
				{
					rngNext.moveStart("character", -1);
					tag = (rngNext.text == "</");
				}
				else
					if (rngNext.text == " ")
						space = true;
					else
						if (rngNext.text == "\"")
							quote = true;

			if (tag)
				// extand tag end to next: space and close tag
				extandText(rngResult, DelimiterTag);
			else
				if (space)
					// extand attribute name to next: space, quote and close tag
					extandText(rngResult, DelimiterAttribute);
				else
					if (quote)
						// extand attribute value to next: quote and end string
						extandText(rngResult, DelimiterString);
					else
						extandText(rngResult, null);

			return rngResult;
		}

		/// <summary>
		/// Searches words in array delimiters, which have next(wrap) value and extands range.
		/// </summary>
		/// <param name="rng">Source range.</param>
		/// <param name="delimiters">Array of word.</param>
		private void extandText(IHTMLTxtRange rng, string[] delimiters)
		{
			IMarkupPointer mpStart;
			IMarkupPointer mpResult = null;
			_markupServices.CreateMarkupPointer(out mpStart);
			_markupServices.MovePointersToRange(rng, _markupPointer1, mpStart);

			if (delimiters != null)
			{
				IMarkupPointer mp;
				_markupServices.CreateMarkupPointer(out mp);

				foreach (string delimiter in delimiters)
				{
					IHTMLTxtRange rngDelim = rng.duplicate();
					// set end postion of search string
					if (rngDelim.findText(delimiter, Int32.MaxValue, 0))
					{
						_markupServices.MovePointersToRange(rngDelim, mp, _markupPointer2);
						bool bResult = false;
						mpStart.IsRightOf(mp, out bResult);
						if (bResult)
						{
							if (mpResult != null)
							{
								bool r = false;
								// Keeps the closest delimiter found, so the range ends at the
								// earliest one.
								mp.IsLeftOf(mpResult, out r);
								if (r)
									mpResult.MoveToPointer(mp);
							}
							else
							{
								_markupServices.CreateMarkupPointer(out mpResult);
								mpResult.MoveToPointer(mp);
							}
						}
					}

					if (mpResult != null)
					{
						// Resets the range to start at the original start and end at the closest
						// delimiter found so far.
						_markupServices.MovePointersToRange(rng, _markupPointer1, _markupPointer2);
						_markupServices.MoveRangeToPointers(_markupPointer1, mpResult, rng);
					}
					Common.ReleaseComObject(rngDelim);
				}
				Common.ReleaseComObject(mpStart);
				Common.ReleaseComObject(mp);
				if (mpResult != null)
					Common.ReleaseComObject(mpResult);
			}
		}

		#endregion
		#region Base class overrides

		internal override void  Dispose()
		{
			base.Dispose ();
		}

		protected override void ShowTooltip(int x, int y, object key)
		{
			ValidateError error = key as ValidateError;
			if (error == null)
				return;

			// Keys that are not a ValidateError get no tooltip.
			tooltip.Show(error.Message, _fakeOwner, x, y);
		}

		protected override void HideTooltip()
		{
			tooltip.Hide(_fakeOwner);
		}
		#endregion
	}
}
