using System;
using System.Linq;
using Windows.UI;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Media;
using C1.Xaml.RichTextBox.Documents;

namespace C1.Xaml.RichTextBox
{
	/// <summary>
	/// Implements a C1TopAlignMenuTool menu tool.
	/// </summary>
	public class C1TopAlignMenuTool : C1ToggleMenuTool
	{
		private C1VerticalAlignment? _effectiveValue;

		#region public

		/// <summary>
		/// Initializes a new instance of C1TopAlignMenuTool class.
		/// </summary>
		public C1TopAlignMenuTool()
		{
			DefaultStyleKey = typeof(C1TopAlignMenuTool);
		}
		/// <summary>
		/// Updates the C1TopAlignMenuTool.
		/// </summary>
		public override void Update()
		{
			base.Update();

			if (RichTextBox != null)
			{
				// Checked only when every edit range is top-aligned; a mixed selection shows
				// unchecked.
				IsChecked = RichTextBox.EditRanges.All(r => C1VerticalAlignment.Top.Equals(r.VerticalAlignment));
			}

			// Enabled only when some edit range touches a table cell.
			IsEnabled = RichTextBox != null && RichTextBox.EditRanges.Any(r => r.Cells.Any()) && RichTextBox.IsEnabled && !RichTextBox.IsReadOnly;
		}

		#endregion

		#region protected

		/// <summary>
		/// Sets a vertical alignment to the text range.
		/// </summary>
		/// <param name="range">Text range.</param>
		protected override void SetValue(C1.Xaml.RichTextBox.Documents.C1TextRange range)
		{
			range.VerticalAlignment = _effectiveValue;
		}


		/// <summary>
		/// This member overrides <see cref="M:C1.Xaml.RichTextBox.C1FormattingMenuTool.SetEffectiveValue" />.
		/// </summary>
		protected override void SetEffectiveValue()
		{
			// Clicking a checked tool sets Center instead, so Top toggles back to the center
			// alignment rather than clearing it.
			_effectiveValue = IsChecked ? C1VerticalAlignment.Center : C1VerticalAlignment.Top;
		}
		#endregion
	}
}
