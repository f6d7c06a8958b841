/*
 * Highlights validation errors in a browser-hosted document. HighlightSegments groups the errors
 * by ErrorCode and numbers each p element, and then each br inside it, in document order starting
 * at 1. For each number that matches a group, it builds a text range for that line. HighlightRange
 * moves to each error's column and, from the character just before it, picks a delimiter set that
 * HighlightInternal uses to shorten the range. The base class then records the range with its
 * error. A single ToolTip shows an error's message and is hidden on Reset.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

using Presentation.Win.Xhtml;
using ElementBoundary = C1.Win.NormeRel.Internal.HTML.ElementBoundary;
using IHighlightSegment = C1.Win.NormeRel.Internal.HTML.IHighlightSegment;
using IHTMLElement = C1.Win.NormeRel.Internal.HTML.IHTMLElement;
using IHTMLElement2 = C1.Win.NormeRel.Internal.HTML.IHTMLElement2;
using IHTMLElementCollection = C1.Win.NormeRel.Internal.HTML.IHTMLElementCollection;
using IHTMLTxtRange = C1.Win.NormeRel.Internal.HTML.IHTMLTxtRange;
using IMarkupPointer = C1.Win.NormeRel.Internal.HTML.IMarkupPointer;

namespace C1.Win.NormeRel.Internal
{
	internal class WebBrowserHighlighter : TextHighlighterBase
	{
		
		C1WebBrowserBase owner;
		
		IWin32Window hostControl;
		
		ToolTip _toolTip = null;

		/// <summary>
		/// Tag names end at the first space or closing bracket.
		/// </summary>
		private readonly string[] _xtagMatch = new string[] 
		{
			" ", ">"
		};

		/// <summary>
		/// An attribute ends at its equals sign, a space, the closing bracket or a line break.
		/// </summary>
		private readonly string[] _xparamMatch = new string[] 
		{
			"=", " ", ">", "\n"
		};

		/// <summary>
		/// Quoted text ends at the closing quote or a line break.
		/// </summary>
		private readonly string[] _xtextMatch = new string[] 
		{
			"\"", "\n"
		};

		public WebBrowserHighlighter(C1WebBrowserBase owner) : base(owner.Document)
		{
			this.owner = owner;
			this.hostControl = owner;

			_toolTip = new ToolTip();

			this.canDraw = true;
		}

		public override void Reset()
		{
			base.Reset();

			_toolTip.Hide(this.hostControl);
		}

		public void HighlightSegments(List<ValidationError> prefixMarkers)
		{
			Reset();

			// ErrorCode keys are compared with the line counter in AddPrefix, so each group holds
			// the errors for one numbered line.
			Hashtable pHash = new Hashtable();
			foreach(ValidationError pMarker in prefixMarkers)
			{
				if (!pHash.ContainsKey(pMarker.ErrorCode))
				{
					pHash[pMarker.ErrorCode] = new List<ValidationError>();
				}
				(pHash[pMarker.ErrorCode] as List<ValidationError>).Add(pMarker);
			}

			IHTMLElement2 body = this.Document.body as IHTMLElement2;
			if (body == null)
				return;

			IHTMLElementCollection pCol = body.getElementsByTagName("p");

			// Example: a p holding one br gets 1, the text after its br gets 2, and the next p
			// gets 3.
			int cntr = 1;
			foreach (IHTMLElement elem in pCol)
			{
				AddPrefix(pHash, elem, ref cntr);

				IHTMLElement2 elem2 = elem as IHTMLElement2;
				// Returning here ends the whole walk, so later paragraphs get no highlights.
				if (elem2 == null)
					return;

				foreach (IHTMLElement elB in elem2.getElementsByTagName("br"))
				{
					AddPrefix(pHash, elB, ref cntr);
				}
			}
			
			ComHelper.ReleaseCOMObject(body);
		}

		public void ClearSegment(ValidationError prefix)
		{
			// Segments are the ones the base class stored for each error; an entry that is not a
			// segment is ignored.
			IHighlightSegment seg = this.prefixPointerMap[prefix] as IHighlightSegment;
			if (seg != null)
			{
				base.SelectHighlight(seg);
			}
		}

		private void AddPrefix(Hashtable pHash, IHTMLElement elem, ref int cntr)
		{
			if (pHash.ContainsKey(cntr))
			{
				IHTMLTxtRange pElemRange = LineRange(elem);
				if (pElemRange != null)
				{
					foreach (ValidationError pMarker in pHash[cntr] as List<ValidationError>)
					{
						IHTMLTxtRange pMarkerRange = this.HighlightRange(pElemRange, pMarker.Column);

						base.AddPrefix(pMarkerRange, pMarker);
					}
				}
			}

			// The counter advances for every line, with or without errors, so the numbers of later
			// lines stay in step.
			cntr++;
		}

		private string PrefixKey(ValidationError v)
		{
			return v.ErrorCode.ToString() + "," + v.Column.ToString();
		}

		private IHTMLTxtRange LineRange(IHTMLElement elem)
		{
			// After a br, the line runs from just past the br to the end of its parent's content,
			// including any text after later br elements.
			if (elem.tagName.ToLowerInvariant() == "br")
			{
				IHTMLElement pPar = elem.parentElement;
				if (pPar == null)
					return null;

				IHTMLTxtRange oReturn;
				IHTMLTxtRange oPar;

				oReturn = ComHelper.MoveToElementEx(this.Document, elem, ElementBoundary.AfterEnd, ElementBoundary.AfterEnd);
				
				oPar = ComHelper.MoveToElementEx(this.Document, pPar, ElementBoundary.AfterBegin, ElementBoundary.BeforeEnd);

				oReturn.setEndPoint("EndToEnd", oPar);
				return oReturn;
			}

			return ComHelper.MoveToElementEx(this.Document, elem, ElementBoundary.AfterBegin, ElementBoundary.BeforeEnd);
		}

		private IHTMLTxtRange HighlightRange(IHTMLTxtRange _oHTMLRange, int iOffset)
		{
			IHTMLTxtRange oTagRange = _oHTMLRange.duplicate();
			// Column is 1-based: column 5 moves the start 4 characters into the line.
			oTagRange.moveStart("character", iOffset - 1);

			IHTMLTxtRange oTagRangeDup = oTagRange.duplicate();
			oTagRangeDup.collapse(true);
			// A collapsed copy widened one character to the left reads the character just before
			// the error position.
			oTagRangeDup.moveStart("character", -1);

			string firstChar = oTagRangeDup.text;

			bool tagMatch = firstChar == "<";

			bool paramMatch = false;
			bool textMatch = false;

			if (!tagMatch)
			{
				if (firstChar == "/")
				{
					oTagRangeDup.moveStart("character", -1);

					// A slash counts as a tag only when it follows '<', as in a closing tag.
					tagMatch = oTagRangeDup.text == "</";
				}
				else if (firstChar == " ")
				{
					paramMatch = true;
				}
				else if (firstChar == "\"")
				{
					textMatch = true;
				}
			}

			if (tagMatch)
			{
				HighlightInternal(oTagRange, this._xtagMatch);
			}
			else if (paramMatch)
			{
				HighlightInternal(oTagRange, this._xparamMatch);
			}
			else if (textMatch)
			{
				HighlightInternal(oTagRange, this._xtextMatch);
			}
			else
			{
				// With no delimiters, the range still runs from the error position to the end of
				// the line.
				HighlightInternal(oTagRange, null);
			}

			return oTagRange;
		}

		private void HighlightInternal(IHTMLTxtRange oTagRange, string[] delimiters)
		{
			IMarkupPointer pElemStart;
			this.MarkupServices.CreateMarkupPointer(out pElemStart);

			this.MarkupServices.MovePointersToRange(oTagRange, this.generalPointer, pElemStart);

			IMarkupPointer pLimit = null;

			if (delimiters != null)
			{
				// We just find the limit position for the highlight span
				IMarkupPointer pMatchLimit;
				this.MarkupServices.CreateMarkupPointer(out pMatchLimit);
				foreach (string delim in delimiters)
				{
					IHTMLTxtRange pMatchRange = oTagRange.duplicate();
					if (pMatchRange.findText(delim, int.MaxValue, 0))
					{
						this.MarkupServices.MovePointersToRange(pMatchRange, pMatchLimit, this.startPointer);

						bool isInside = false;
						// True when the range end lies after the delimiter's start, so the
						// delimiter falls inside the range.
						pElemStart.IsRightOf(pMatchLimit, out isInside);

						if (isInside)
						{
							if (pLimit != null)
							{
								bool isInsideSame = false;
								// Only a nearer delimiter replaces the limit, so the highlight
								// stops at the first one. For '<p class', the space wins over '>'
								// and only 'p' is highlighted.
								pMatchLimit.IsLeftOf(pLimit, out isInsideSame);
								if (isInsideSame)
								{
									pLimit.MoveToPointer(pMatchLimit);
								}
							}
							else
							{
								this.MarkupServices.CreateMarkupPointer(out pLimit);
								pLimit.MoveToPointer(pMatchLimit);
							}
						}
					}

					if (pLimit != null)
					{
						this.MarkupServices.MovePointersToRange(oTagRange, this.generalPointer, this.startPointer);
						// The range is cut inside the loop, so later delimiters search the
						// shortened range.
						this.MarkupServices.MoveRangeToPointers(this.generalPointer, pLimit, oTagRange);
					}

					ComHelper.ReleaseCOMObject(pMatchRange);
					
				}

				ComHelper.ReleaseCOMObject(pElemStart);
				ComHelper.ReleaseCOMObject(pMatchLimit);
				if (pLimit != null)
				{
					ComHelper.ReleaseCOMObject(pLimit);
				}
			}
		}

		internal override void RefreshHighlights()
		{
			base.RefreshHighlights();
		}

		protected override void ShowTooltip(int x, int y, object tag)
		{
			ValidationError el = tag as ValidationError;

			// Tags that are not ValidationError show no tooltip.
			if (el == null)
			{
				return;
			}

			_toolTip.Show(el.Message, this.hostControl, x, y);
		}

		protected override void HideTooltip()
		{
			_toolTip.Hide(this.hostControl);
		}
	}
}
