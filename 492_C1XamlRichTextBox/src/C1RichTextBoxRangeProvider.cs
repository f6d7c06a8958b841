/*
 * Serves as a UI Automation text range over a fixed string that always spans the whole text. It
 * has no endpoints or position state, so Compare reports equality, endpoint comparisons and moves
 * report 0, and selection, scrolling and expansion do nothing. Only FindText and GetText look at
 * the string. The peer is kept solely so the range can name its enclosing element.
 */
using System;
using Windows.Foundation;
using Windows.UI.Xaml.Automation;
using Windows.UI.Xaml.Automation.Provider;
using Windows.UI.Xaml.Automation.Text;


namespace C1.Xaml.RichTextBox
{
	internal sealed class C1RichTextBoxRangeProvider : ITextRangeProvider
	{
		private string _text;
		private C1RichTextBoxAutomationPeer _peer;

		public C1RichTextBoxRangeProvider(string text, C1RichTextBoxAutomationPeer peer)
		{
			_text = text;
			_peer = peer;
		}

		public void AddToSelection()
		{

		}

		public ITextRangeProvider Clone()
		{
			return new C1RichTextBoxRangeProvider(_text, _peer);
		}

		public bool Compare(ITextRangeProvider other)
		{
			// Every range covers the same whole text, so any two are reported equal.
			return true;
		}

		public int CompareEndpoints(TextPatternRangeEndpoint endpoint, ITextRangeProvider targetRange, TextPatternRangeEndpoint targetEndpoint)
		{
			return 0;
		}

		public void ExpandToEnclosingUnit(TextUnit unit)
		{

		}

		public ITextRangeProvider FindAttribute(int attribute, object value, bool backward)
		{
			return this;
		}

		public ITextRangeProvider FindText(string text, bool backward, bool ignoreCase)
		{
			// On a match this returns the whole range, not a sub-range around the hit; the search
			// is ordinal, with OrdinalIgnoreCase only when ignoreCase is set, and backward is
			// ignored.
			if (_text.IndexOf(text, ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal) < 0) return null;
			return this;
		}

		public object GetAttributeValue(int attribute)
		{
			return this;
		}

		public void GetBoundingRectangles(out double[] rectangles)
		{
			rectangles = new double[0];
		}

		public IRawElementProviderSimple[] GetChildren()
		{
			return new IRawElementProviderSimple[0];
		}

		public IRawElementProviderSimple GetEnclosingElement()
		{
			return _peer.GetRawElementProviderSimple();
		}

		public string GetText(int maxLength)
		{
			// A negative maxLength, as UI Automation passes -1, means no limit.
			if (maxLength < 0) return _text;
			// Clamps to the text length: for "Hello", maxLength 3 gives "Hel" and maxLength 10
			// gives "Hello".
			return _text.Substring(0, Math.Min(_text.Length, maxLength));
		}

		public int Move(TextUnit unit, int count)
		{
			// Returning 0 tells the client the range moved by no units.
			return 0;
		}

		public void MoveEndpointByRange(TextPatternRangeEndpoint endpoint, ITextRangeProvider targetRange, TextPatternRangeEndpoint targetEndpoint)
		{

		}

		public int MoveEndpointByUnit(TextPatternRangeEndpoint endpoint, TextUnit unit, int count)
		{
			return 0;
		}

		public void RemoveFromSelection()
		{

		}

		public void ScrollIntoView(bool alignToTop)
		{

		}

		public void Select()
		{

		}
	}
}
