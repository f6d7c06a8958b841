using C1.Xaml.RichTextBox.Documents;
using System;
using System.Linq;
using Windows.Storage;
using Windows.UI.Xaml.Media.Imaging;
using C1.Silverlight.RichTextBox.Resources;

namespace C1.Xaml.RichTextBox
{
	/// <summary>
	/// A toolbar tool that lets the user to set superscript on selected text.
	/// </summary>
	public class C1SuperscriptMenuTool : C1ToggleMenuTool
	{
		C1VerticalAlignment? _effectiveValue;
		/// <summary>
		/// Creates a new instance of C1SuperscriptMenuTool.
		/// </summary>
		public C1SuperscriptMenuTool()
			: base()
		{
			this.DefaultStyleKey = typeof(C1SuperscriptMenuTool);
		}
		/// <summary>
		/// Performs the tool's action.
		/// </summary>
		/// <param name="range">The range to apply the tool's action.</param>
		protected override void SetValue(C1TextRange range)
		{
			this.SetEffectiveValue();
			range.InlineAlignment = _effectiveValue;
		}
		/// <summary>
		/// Determines tool's effective value.
		/// </summary>
		protected override void SetEffectiveValue()
		{
			// Unchecking resets the runs to baseline.
			_effectiveValue = (this.IsChecked)
				? C1VerticalAlignment.Baseline
				: C1VerticalAlignment.Super;
		}
		/// <summary>
		/// Updates the status of the tool.
		/// </summary>
		public override void Update()
		{
			if (this.RichTextBox != null)
			{
				this.IsChecked = this.RichTextBox.EditRanges.All(r => C1VerticalAlignment.Super.Equals(r.InlineAlignment));
			}
		}
	}
}
