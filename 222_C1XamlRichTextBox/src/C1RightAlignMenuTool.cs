/*
 * Toggles the paragraph alignment of the selection between right and left. Update checks the tool
 * when every edit range is right-aligned. SetEffectiveValue turns that state into the value
 * SetValue writes: left when checked, right otherwise.
 */
using System;
using System.Linq;
using Windows.UI.Xaml;
using C1.Xaml.RichTextBox.Documents;

namespace C1.Xaml.RichTextBox
{
	/// <summary>
	/// Applies C1TextAlignment to the selected nodes.
	/// </summary>
	public class C1RightAlignMenuTool : C1ToggleMenuTool
	{
		public C1RightAlignMenuTool()
		{
			DefaultStyleKey = typeof(C1RightAlignMenuTool);
		}

		#region Logic

		protected override void SetValue(C1TextRange range)
		{
			range.TextAlignment = _effectiveValue;
		}

		protected override void SetEffectiveValue()
		{
			_effectiveValue = IsChecked ? C1TextAlignment.Left : C1TextAlignment.Right;
		}

        public override void Update()
        {
            if (RichTextBox != null) IsChecked = RichTextBox.EditRanges.All(r => ((C1TextAlignment)C1TextAlignment.Right).Equals(r.TextAlignment));
        }

		#endregion

		private C1TextAlignment? _effectiveValue;
	}
}
