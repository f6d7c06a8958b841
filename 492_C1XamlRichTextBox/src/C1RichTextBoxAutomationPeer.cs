/*
 * Exposes a C1RichTextBox to UI Automation as both a text provider and a value provider.
 * GetPatternCore returns the peer itself for Text and Value requests, so clients reach the
 * explicit interface members below. Each range it hands out is a new C1RichTextBoxRangeProvider
 * built from the box's current Text string plus this peer. Because strings are immutable, that
 * range does not follow later edits. Value reads and writes go straight to the box's Text.
 */
using System;
using Windows.Foundation;
using Windows.UI.Xaml.Automation;
using Windows.UI.Xaml.Automation.Peers;
using Windows.UI.Xaml.Automation.Provider;
using Windows.UI.Xaml.Automation.Text;

namespace C1.Xaml.RichTextBox
{
	internal class C1RichTextBoxAutomationPeer : FrameworkElementAutomationPeer, ITextProvider, IValueProvider
	{
		/// <summary>
		/// Owner control passed to the constructor; every range and value member reads or writes
		/// its Text.
		/// </summary>
		private C1RichTextBox customInputBox;
		private string accClass = "C1RichTextBox";

		public C1RichTextBoxAutomationPeer(C1RichTextBox owner)
			:base(owner)
		{
			this.customInputBox = owner;
		}

		protected override object GetPatternCore(PatternInterface patternInterface)
		{
			if (patternInterface == PatternInterface.Text)
				return this;
			if (patternInterface == PatternInterface.Value)
				return this;
			return base.GetPatternCore(patternInterface);

		}
		protected override string GetClassNameCore()
		{
			return accClass;
		}

		#region ITextProvider
		ITextRangeProvider ITextProvider.DocumentRange
		{
			get { return new C1RichTextBoxRangeProvider(customInputBox.Text, this); }
		}

		ITextRangeProvider[] ITextProvider.GetSelection()
		{
			// An empty array means no selection is reported, even though SupportedTextSelection
			// claims Single.
			return new ITextRangeProvider[0];
		}

		ITextRangeProvider[] ITextProvider.GetVisibleRanges()
		{
			return new ITextRangeProvider[] { new C1RichTextBoxRangeProvider(customInputBox.Text, this) };
		}

		/// <summary>
		/// The child element is ignored; the range always covers the whole text.
		/// </summary>
		ITextRangeProvider ITextProvider.RangeFromChild(IRawElementProviderSimple childElement)
		{
			return new C1RichTextBoxRangeProvider(customInputBox.Text, this);
		}

		ITextRangeProvider ITextProvider.RangeFromPoint(Point screenLocation)
		{
			// The screen point is ignored, so any point yields the full-text range.
			return new C1RichTextBoxRangeProvider(customInputBox.Text, this);
		}

		SupportedTextSelection ITextProvider.SupportedTextSelection
		{
			get { return SupportedTextSelection.Single; }
		}
		#endregion
		#region IValueProvider
		bool IValueProvider.IsReadOnly
		{
			get { return false; }
		}

		void IValueProvider.SetValue(string value)
		{
			customInputBox.Text = value;
		}

		string IValueProvider.Value
		{
			get { return customInputBox.Text; }
		}
		#endregion
		/// <summary>
		/// Wraps this peer as a raw provider so a range can report it from GetEnclosingElement.
		/// </summary>
		public IRawElementProviderSimple GetRawElementProviderSimple()
		{
			return ProviderFromPeer(this);
		}
	}
}
