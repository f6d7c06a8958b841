using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;


#if SILVERLIGHT
using C1.Silverlight.FlexGrid;
using C1.Silverlight.RichTextBox;
using C1.Silverlight.RichTextBox.Commands;
using C1.Silverlight.RichTextBox.Documents;
using C1.Silverlight; 
using C1.Silverlight.Toolbar;
using C1.Silverlight.Toolbar.Extended;
namespace C1.Silverlight.RichTextBox
#else
namespace C1.WPF.RichTextBox
#endif
{
	/// <summary>
    /// Represents a C1ToggleButtonTool for changing the text wrapping.
	/// </summary>
	public class C1TextWrappingTool : C1ToggleButtonTool<TextWrapping>
	{
		/// <summary>
        /// Initializes a new instance of the C1TextWrappingTool
		/// </summary>
		public C1TextWrappingTool()
		{
			// set default style
			DefaultStyleKey = typeof(C1TextWrappingTool);

			// set tooltip
			this.SetToolTip(Silverlight.RichTextBox.Resources.C1_Silverlight_RichTextBox_Toolbar.Paragraph_TextWrapping);
		}

        /// <summary>
        /// Sets the value of TextWrapping.
        /// </summary>
        /// <param name="range">The text range.</param>
        /// <param name="value">The value.</param>
        protected override void SetValue(C1TextRange range, TextWrapping value)
        {
            RichTextBox.TextWrapping = value;
        }

        /// <summary>
        /// Gets the value of TextWrapping for the specified range.
        /// </summary>
        /// <param name="range">The text range.</param>
        /// <returns>Returns TextWrapping.</returns>
        protected override TextWrapping GetValue(C1TextRange range)
        {
            return RichTextBox.TextWrapping;
        }

        /// <summary>
        /// Gets the checked value.
        /// </summary>
        protected override TextWrapping CheckedValue
        {
            get { return TextWrapping.Wrap; }
        }

        /// <summary>
        /// Gets the un checked value.
        /// </summary>
        protected override TextWrapping UnCheckedValue
        {
            get { return TextWrapping.NoWrap; }
        }
	}
}
