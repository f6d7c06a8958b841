// Written from its caller (ValidateErrorMarkup, the validation error markers of the design and source views; no part
// holds it): the base that marks text ranges of an MSHTML document with highlight segments (a red wavy underline
// drawn by the document's highlight rendering services), keeps each segment under the key it was added with, selects
// a marker's text and clears them all. Deriving classes show and hide the tooltip of a key.
using System;
using System.Collections;
using C1.Win.NormeRel.Internal.HTML;

namespace C1.Win.NormeRel.Internal
{
	internal abstract class Highlighter
	{
		protected IHTMLDocument2 _doc;
		protected IMarkupServices _markupServices;
		protected IMarkupPointer _markupPointer1;
		protected IMarkupPointer _markupPointer2;
		protected Hashtable _markers = new Hashtable();
		protected bool _useTooltip;
		private IHighlightRenderingServices _renderingServices;
		private IDisplayServices _displayServices;
		private IHTMLRenderStyle _renderStyle;

		protected Highlighter(IHTMLDocument2 document)
		{
			_doc = document;
			_markupServices = document as IMarkupServices;
			_renderingServices = document as IHighlightRenderingServices;
			_displayServices = document as IDisplayServices;
			if (_markupServices != null)
			{
				_markupServices.CreateMarkupPointer(out _markupPointer1);
				_markupServices.CreateMarkupPointer(out _markupPointer2);
			}
			IHTMLDocument4 document4 = document as IHTMLDocument4;
			if (document4 != null)
			{
				_renderStyle = document4.createRenderStyle(IntPtr.Zero);
				_renderStyle.textDecoration = "underline";
				_renderStyle.textUnderlineStyle = "wave";
				_renderStyle.textDecorationColor = "red";
				_renderStyle.defaultTextSelection = "false";
			}
		}

		/// <summary>Marks the range's text and keeps the marker under the key.</summary>
		protected void AddMarker(IHTMLTxtRange range, object key)
		{
			if (range == null || key == null || _markupServices == null || _renderingServices == null || _displayServices == null)
				return;
			_markupServices.MovePointersToRange(range, _markupPointer1, _markupPointer2);
			IDisplayPointer start, end;
			_displayServices.CreateDisplayPointer(out start);
			_displayServices.CreateDisplayPointer(out end);
			try
			{
				start.MoveToMarkupPointer(_markupPointer1, null);
				end.MoveToMarkupPointer(_markupPointer2, null);
				IHighlightSegment segment;
				_renderingServices.AddSegment(start, end, _renderStyle, out segment);
				if (segment != null)
					_markers[key] = segment;
			}
			finally
			{
				Common.ReleaseComObject(start);
				Common.ReleaseComObject(end);
			}
		}

		/// <summary>Selects the marked text and scrolls it into view.</summary>
		protected void SelectMarker(IHighlightSegment marker)
		{
			if (marker == null || _markupServices == null)
				return;
			marker.GetPointers(_markupPointer1, _markupPointer2);
			IHTMLTxtRange range = Common.CreateHTMLRange(_doc);
			if (range == null)
				return;
			_markupServices.MoveRangeToPointers(_markupPointer1, _markupPointer2, range);
			range.select();
			range.scrollIntoView(true);
		}

		/// <summary>Removes every marker.</summary>
		public virtual void ClearAll()
		{
			if (_renderingServices != null)
			{
				foreach (IHighlightSegment segment in _markers.Values)
				{
					_renderingServices.RemoveSegment(segment);
					Common.ReleaseComObject(segment);
				}
			}
			_markers.Clear();
			if (_useTooltip)
				HideTooltip();
		}

		internal virtual void Dispose()
		{
			ClearAll();
			Common.ReleaseComObject(_markupPointer1);
			Common.ReleaseComObject(_markupPointer2);
			Common.ReleaseComObject(_renderStyle);
			_markupPointer1 = _markupPointer2 = null;
			_renderStyle = null;
		}

		/// <summary>Shows the tooltip of the marker's key at the point.</summary>
		protected abstract void ShowTooltip(int x, int y, object key);

		protected abstract void HideTooltip();
	}
}
