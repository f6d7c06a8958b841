/*
 * Toggles the vertical alignment of the selected table cells between bottom and top.
 * SetEffectiveValue turns the check state into the value that SetValue writes. Update recomputes
 * that state and enables the tool only for an enabled, writable box whose edit ranges touch a
 * cell.
 */
using System;
using System.Linq;
using Windows.UI.Xaml;
using C1.Xaml.RichTextBox.Documents;

namespace C1.Xaml.RichTextBox
{
	/// <summary>
	/// Applies VerticalAlignment to the selected nodes.
	/// </summary>
	public class C1BottomAlignMenuTool : C1ToggleMenuTool
	{
		public C1BottomAlignMenuTool()
		{
			DefaultStyleKey = typeof(C1BottomAlignMenuTool);
		}

		#region Logic

		protected override void SetValue(C1TextRange range)
		{
			range.VerticalAlignment = _effectiveValue;
		}

		protected override void SetEffectiveValue()
		{
			// Checked means every edit range is already bottom-aligned (see Update), so applying
			// while checked resets the cells to top.
			_effectiveValue = IsChecked ? C1VerticalAlignment.Top : C1VerticalAlignment.Bottom;
		}

		public override void Update()
		{
            // All over an empty set of edit ranges yields true.
            if (RichTextBox != null) IsChecked = RichTextBox.EditRanges.All(r => ((C1VerticalAlignment)C1VerticalAlignment.Bottom).Equals(r.VerticalAlignment));
            this.IsEnabled = RichTextBox != null && RichTextBox.EditRanges.Any(r => r.Cells.Any()) && RichTextBox.IsEnabled == true && RichTextBox.IsReadOnly == false;
		}

		#endregion

		private C1VerticalAlignment _effectiveValue;
	}
}
