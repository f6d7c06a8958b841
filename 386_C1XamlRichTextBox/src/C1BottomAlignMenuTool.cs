using C1.Xaml.RichTextBox.Documents;
using System;
using System.Linq;
using Windows.Storage;
using Windows.UI.Xaml.Media.Imaging;
using C1.Silverlight.RichTextBox.Resources;

namespace C1.Xaml.RichTextBox
{
	/// <summary>
	/// A toolbar tool that allows user to align selected cells to the bottom.
	/// </summary>
	public class C1BottomAlignMenuTool : C1ToggleMenuTool
	{
		C1VerticalAlignment _effectiveValue;
		/// <summary>
		/// Creates a new instance of C1BottomAlignMenuTool.
		/// </summary>
		public C1BottomAlignMenuTool() : base()
		{
			this.DefaultStyleKey = typeof(C1BottomAlignMenuTool);
		}
		/// <summary>
		/// Performs the tool's action.
		/// </summary>
		/// <param name="range">The range to apply the tool's action.</param>
		protected override void SetValue(C1TextRange range)
		{
			range.VerticalAlignment = _effectiveValue;
		}
		/// <summary>
		/// Determines tool's effective value.
		/// </summary>
		protected override void SetEffectiveValue()
		{
			_effectiveValue = (this.IsChecked)
				? C1VerticalAlignment.Top
				: C1VerticalAlignment.Bottom;
		}
		/// <summary>
		/// Updates the status of the tool.
		/// </summary>
		public override void Update()
		{
			if (this.RichTextBox != null)
			{
				this.IsChecked = this.RichTextBox.EditRanges.All(r => C1VerticalAlignment.Bottom.Equals(r.VerticalAlignment));
			}
			this.IsEnabled = (this.RichTextBox != null && this.RichTextBox.EditRanges.Any(r => r.Cells.Any()) && this.RichTextBox.IsEnabled)
				? !this.RichTextBox.IsReadOnly
				: false;
		}
	}
}
