/*
 * Toggles superscript on the selection through its inline alignment. Update checks the tool when
 * every edit range is superscript. SetEffectiveValue turns that state into the value SetValue
 * writes: baseline when checked, superscript otherwise.
 */
using System;
using System.Linq;
using Windows.UI.Xaml;
using C1.Xaml.RichTextBox.Documents;

namespace C1.Xaml.RichTextBox
{
	/// <summary>
	/// Applies Superscript to the selected nodes.
	/// </summary>
	public class C1SuperscriptMenuTool : C1ToggleMenuTool
	{
		public C1SuperscriptMenuTool()
		{
			DefaultStyleKey = typeof(C1SuperscriptMenuTool);
		}

		#region Logic

		protected override void SetValue(C1TextRange range)
		{
			range.InlineAlignment = _effectiveValue;
		}

		protected override void SetEffectiveValue()
		{
			// Unchecking resets the runs to baseline.
			_effectiveValue = IsChecked ? C1VerticalAlignment.Baseline : C1VerticalAlignment.Superscript;
		}

        public override void Update()
        {
            // A mixed selection, where only some ranges are superscript, leaves the tool
            // unchecked, which maps to superscript for every range.
            if (RichTextBox != null) IsChecked = RichTextBox.EditRanges.All(r => ((C1VerticalAlignment)C1VerticalAlignment.Superscript).Equals(r.InlineAlignment));
        }

		#endregion

		private C1VerticalAlignment? _effectiveValue;
	}
}
