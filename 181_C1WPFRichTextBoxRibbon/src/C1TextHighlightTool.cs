using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using C1.WPF.RichTextBox.Documents;

namespace C1.WPF.RichTextBox.Ribbon
{
	/// <summary>
	/// Represents a ribbon tool that displays the text highlight color
	/// menu of <see cref="C1RichTextBox"/>.
	/// </summary>
	public class C1TextHighlightTool : RichTextBoxColorTool
	{
        /// <summary>
        /// Initializes a new instance of the <see cref="C1TextHighlightTool"/> class.
        /// </summary>
		public C1TextHighlightTool()
		{
			DefaultStyleKey = typeof(C1TextHighlightTool);
			UpdateLabel();
            // Starts with yellow so the first click of the main button applies a colour before any
            // palette choice is made.
            Brush = Brushes.Yellow;
		}

        /// <summary>
        /// Updates <see cref="C1TextHighlightTool.Label" /> and
        /// <see cref="C1TextHighlightTool.Description" /> of this <see cref="C1TextHighlightTool" />
        /// according to <see cref="System.Windows.FrameworkElement.Language" />.
        /// </summary>
		public override void UpdateLabel()
        {
			Label = C1.WPF.RichTextBox.Ribbon.Resources.Resources.Font_TextHighlightColor;
            Description = C1.WPF.RichTextBox.Ribbon.Resources.Resources.Font_TextHighlightColor;
		}

        /// <summary>
        /// Sets text highlight <see cref="System.Windows.Media.Brush"/>.
        /// </summary>
		protected override void SetValue(C1TextRange range, Brush brush)
		{
			range.InlineBackground = brush;
		}
	}
}
