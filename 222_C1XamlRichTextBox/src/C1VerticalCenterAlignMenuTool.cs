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
	/// Implements a C1VerticalCenterAlignMenuTool menu tool.
	/// </summary>
	public class C1VerticalCenterAlignMenuTool : C1ToggleMenuTool
	{ 
		private C1VerticalAlignment? _effectiveValue;

		#region public

		/// <summary>
		/// Initializes a new instance of C1VerticalCenterAlignMenuTool class.
		/// </summary>
		public C1VerticalCenterAlignMenuTool()
		{
			DefaultStyleKey = typeof(C1VerticalCenterAlignMenuTool);
		}
		/// <summary>
		/// Updates the C1VerticalCenterAlignMenuTool.
		/// </summary>
		public override void Update()
		{
			base.Update();

			if (RichTextBox != null)
			{
				// Checked only when every edit range is center-aligned; a mixed selection shows
				// unchecked.
				IsChecked = RichTextBox.EditRanges.All(r => C1VerticalAlignment.Center.Equals(r.VerticalAlignment));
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
			// Clicking a checked tool sets Top instead, so Center toggles back to Top rather than
			// clearing the alignment.
			_effectiveValue = IsChecked ? C1VerticalAlignment.Top : C1VerticalAlignment.Center;
		}
		#endregion
	}
}
