/*
 * Italic toggle: Update checks the tool when every edit range is italic, and SetValue applies the
 * opposite of that state to a range.
 */
using System;
using System.Linq;
using C1.Xaml.RichTextBox.Documents;
using Windows.Foundation;
using Windows.UI.Text;
using Windows.UI.Xaml.Input;

namespace C1.Xaml.RichTextBox
{
	public class C1ItalicMenuTool : C1ToggleMenuTool
	{
		private FontStyle? _effectiveValue;

		public C1ItalicMenuTool()
		{
			DefaultStyleKey = typeof(C1ItalicMenuTool);
		}

		protected override void SetEffectiveValue()
		{
			// This inverts the current state: a checked tool resets the range to Normal, and an
			// unchecked one applies Italic.
			_effectiveValue = IsChecked ? FontStyle.Normal : FontStyle.Italic;
		}

		protected override void SetValue(C1TextRange range)
		{
			SetEffectiveValue();

			range.FontStyle = _effectiveValue;
		}

		public override void Update()
		{
			if (RichTextBox != null)
			{
				IsChecked = RichTextBox.EditRanges.All((r) => FontStyle.Italic.Equals(r.FontStyle));
			}
		}

	}
}
