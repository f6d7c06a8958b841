/*
 * A ribbon toggle that switches the editor between wrapped and unwrapped text, with Wrap as the
 * checked state and NoWrap as the unchecked one.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using C1.WPF.Ribbon;
using C1.WPF.RichTextBox.Documents;

namespace C1.WPF.RichTextBox.Ribbon
{
    /// <summary>
    /// Represents a ribbon tool that toggles the TextWrapping format of C1RichTextBox.
	///  It can be either TextWrapping.NoWrap or TextWrapping.Wrap.
    /// </summary>
	public class C1TextWrappingTool : RichTextBoxToggleButtonTool<TextWrapping>
	{
		public C1TextWrappingTool()
		{
			DefaultStyleKey = typeof(C1TextWrappingTool);
			UpdateLabel();
        }

		public override void UpdateLabel()
		{
            Label = C1.WPF.RichTextBox.Ribbon.Resources.Resources.Paragraph_TextWrapping;
			Description = C1.WPF.RichTextBox.Ribbon.Resources.Resources.Paragraph_TextWrapping;
		}

        /// <summary>
        /// The range is ignored, and the value goes to the whole editor's TextWrapping, so toggling
        /// with any selection changes wrapping everywhere.
        /// </summary>
        protected override void SetValue(C1TextRange range, TextWrapping value)
		{
			RichTextBox.TextWrapping = value;
		}

		/// <summary>
		/// Reads the editor-wide setting rather than the range, so the checked state does not
		/// depend on the selection.
		/// </summary>
		protected override TextWrapping GetValue(C1TextRange range)
		{
			return RichTextBox.TextWrapping;
		}

		protected override TextWrapping CheckedValue
		{
			get { return TextWrapping.Wrap; }
		}

		protected override TextWrapping UnCheckedValue
		{
			get { return TextWrapping.NoWrap; }
		}
	}
}
