using System;
using C1.Xaml.RichTextBox.Documents;

namespace C1.Xaml.RichTextBox
{
	/// <summary>
	/// MenuTool to change the font size of selected text.
	/// </summary>
	public class C1FontSizeMenuTool : C1SizeMenuTool
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="C1FontSizeMenuTool"/> class.
		/// </summary>
		public C1FontSizeMenuTool()
		{
			this.DefaultStyleKey = typeof(C1FontSizeMenuTool);
		}

		/// <summary>
		/// Sets the specified <see cref="Nullable{System.Double}"/>  with the specified <see cref="C1TextRange"/>
		/// </summary>
		/// <param name="range">The <see cref="C1TextRange"/></param>
		/// <param name="value">The <see cref="Nullable{System.Double}"/></param>
		protected override void SetValue(C1TextRange range, double? value)
		{
			// Rejects null, NaN, infinite, zero and negative sizes. For example, 0 or -3 leaves
			// the range unchanged.
			if ((value == null) || double.IsNaN(value.Value) || double.IsInfinity(value.Value) || (value <= 0 ))
			{
				return;
			}

			range.FontSize = value;
		}
	}
}
