using System.Windows;
using C1.WPF.RichTextBox.Documents;

namespace C1.WPF.RichTextBox.Ribbon
{
	/// <summary>
	/// Represents a tool that provides a toggle button that applies italic style to the selected text.
	/// </summary>
	public class C1ItalicTool : RichTextBoxToggleButtonTool<FontStyle?>
	{
		#region Ctors

		/// <summary>
		/// Creates a new instance of the <see cref="C1ItalicTool"/> class.
		/// </summary>
		public C1ItalicTool()
		{
			// Style lookup uses this exact type rather than the base tool's style.
			DefaultStyleKey = typeof(C1ItalicTool);
			this.UpdateLabel();
		}

		#endregion
		#region implemented abstract members of ToggleButtonTool
		/// <summary>
		/// Update the label of C1ItalicTool when RichTextBox language changed 
		/// </summary>
		public override void UpdateLabel()
		{
			Label = Ribbon.Resources.Resources.Font_Italic;
			Description = Ribbon.Resources.Resources.Font_Italic;
		}
		#endregion

		/// <summary>
		/// Sets the italic font style of the text in a given <see cref="C1TextRange"/>.
		/// </summary>
		/// <param name="range">An <see cref="C1TextRange"/> to apply the specified value to.</param>
		/// <param name="value">Specifies the style to apply to the selected text if the tool option is checked.</param>
		protected override void SetValue(C1TextRange range, FontStyle? value)
		{
			// Null is passed through unchanged.
			range.FontStyle = value;
		}

		/// <summary>
		/// Returns the font style of the selected text.
		/// </summary>
		/// <param name="range">An <see cref="C1TextRange"/>.</param>
		/// <returns>The font style of the selected text.</returns>
		protected override FontStyle? GetValue(C1TextRange range)
		{
			return range.FontStyle;
		}

		/// <summary>
		/// Returns the value when the tool option is checked.
		/// </summary>
		protected override FontStyle? CheckedValue
		{
			get
			{
				// Checking applies Italic only, never Oblique.
				return FontStyles.Italic;
			}
		}

		/// <summary>
		/// Returns the value when the tool option is not checked.
		/// </summary>
		protected override FontStyle? UnCheckedValue
		{
			get
			{
				// Unchecking writes Normal explicitly rather than clearing the style.
				return FontStyles.Normal;
			}
		}
	}
}
