// Written for 121_C1Win from its callers (HtmlSpellEditor, HtmlSpellCheckableEditor, SpellTarget and the
// older web checking of 122_C1): the interfaces of the HTML document object model of the Windows web
// browser (MSHTML: markup pointers and services, text ranges, elements, events, highlight rendering)
// that the spell checker's HTML editing goes through, with the members it calls. A stand-in
// declaration of that host's type library: the browser control hands out such objects only on
// Windows; here no document object model exists, and the spell checker's HTML paths find none.
using System.Runtime.InteropServices;

namespace C1.Win.LandeRoChecker.Interfaces
{
	public interface IHTMLDocument
	{
		void _VtblGap1_2();
	}

	public interface IHTMLElement
	{
		string className { get; set; }
		string tagName { get; }
		IHTMLElement parentElement { get; }
		string getAttribute(string attributeName, int flags);
	}

	public interface IHTMLElement2
	{
		IHTMLCurrentStyle currentStyle { get; }
	}

	public interface IHTMLElement3
	{
		bool isContentEditable { get; }
	}

	public interface IHTMLTextAreaElement
	{
		string value { get; set; }
		IHTMLTxtRange createTextRange();
	}

	public interface IHTMLWindow2
	{
	}

	public interface IHTMLWindow3
	{
		int screenLeft { get; }
		int screenTop { get; }
	}

	public interface IHTMLEventObj
	{
		IHTMLElement srcElement { get; }
		int keyCode { get; set; }
		int button { get; }
		int offsetX { get; }
		int offsetY { get; }
		int screenX { get; }
		int screenY { get; }
	}

	public interface IHTMLSelectionObject
	{
		object createRange();
		string type { get; }
	}

	public interface IHTMLTxtRange
	{
		string htmlText { get; }
		string text { get; set; }
		IHTMLElement parentElement();
		IHTMLTxtRange duplicate();
		bool isEqual(IHTMLTxtRange range);
		void scrollIntoView(bool start);
		void collapse(bool start);
		int moveStart(string unit, int count);
		int moveEnd(string unit, int count);
		void select();
		void pasteHTML(string html);
		void moveToElementText(IHTMLElement element);
		void setEndPoint(string how, IHTMLTxtRange sourceRange);
		int compareEndPoints(string how, IHTMLTxtRange sourceRange);
	}

	public interface IMarkupContainer
	{
	}

	public interface IMarkupContainer2 : IMarkupContainer
	{
		void RegisterForDirtyRange(IHTMLChangeSink changeSink, out uint cookie);
		void GetAndClearDirtyRange(uint cookie, IMarkupPointer start, IMarkupPointer end);
	}

	public interface IMarkupPointer
	{
		void IsPositioned(out int result);
		void GetContainer(out IMarkupContainer container);
		void CurrentScope(out IHTMLElement element);
		void IsEqualTo(IMarkupPointer pointer, out int result);
		void IsLeftOf(IMarkupPointer pointer, out int result);
		void IsLeftOfOrEqualTo(IMarkupPointer pointer, out int result);
		void IsRightOf(IMarkupPointer pointer, out int result);
		void IsRightOfOrEqualTo(IMarkupPointer pointer, out int result);
		void MoveToPointer(IMarkupPointer pointer);
		void MoveUnit(_MOVEUNIT_ACTION action);
		void Unposition();
		bool findText(string text, uint flags, IMarkupPointer endMatch, IMarkupPointer endSearch);
	}

	public interface IMarkupServices
	{
		void CreateMarkupPointer(out IMarkupPointer pointer);
		void MovePointersToRange(IHTMLTxtRange range, IMarkupPointer start, IMarkupPointer end);
		void MoveRangeToPointers(IMarkupPointer start, IMarkupPointer end, IHTMLTxtRange range);
	}

	public interface IHTMLRenderStyle
	{
		string textDecoration { get; set; }
		object textDecorationColor { get; set; }
		string textUnderlineStyle { get; set; }
		object textColor { get; set; }
		object textBackgroundColor { get; set; }
		string defaultTextSelection { get; set; }
		int renderingPriority { get; set; }
	}

	public interface IHighlightSegment
	{
		void GetPointers(IMarkupPointer start, IMarkupPointer end);
	}

	public interface IHighlightRenderingServices
	{
		void AddSegment(IDisplayPointer start, IDisplayPointer end, IHTMLRenderStyle renderStyle, out IHighlightSegment segment);
		void RemoveSegment(IHighlightSegment segment);
	}

	public interface ILineInfo
	{
		int textHeight { get; }
	}
}
