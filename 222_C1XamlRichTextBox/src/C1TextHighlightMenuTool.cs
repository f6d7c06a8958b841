using Windows.UI;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using C1.Silverlight.RichTextBox.Resources;
using Windows.UI.Xaml.Media;

namespace C1.Xaml.RichTextBox
{
	/// <summary>
	/// Implements a C1TextHighlightMenuTool menu tool.
	/// </summary>
	public class C1TextHighlightMenuTool : C1ApplyColorMenuTool
	{
		/// <summary>
		/// Initializes a new instance of C1TextHighlightMenuTool class.
		/// </summary>
		public C1TextHighlightMenuTool()
		{
			DefaultStyleKey = typeof(C1TextHighlightMenuTool);

			// Tag holds the brush to apply, yellow by default, and the header shows that same
			// brush.
			Tag = new SolidColorBrush(Colors.Yellow);
			Header = new C1ApplyColorMenuToolHeader()
			{
				Text = C1.Silverlight.RichTextBox.Resources.C1_Silverlight_RichTextBox_Toolbar.Tools_TextHighlight_Header,
				Color = Tag as Brush
			};
		}

		/// <summary>
		/// Sets a background to the text range.
		/// </summary>
		/// <param name="range">Text range.</param>
		/// <param name="brush">Backgound value.</param>
		protected override void SetValue(C1.Xaml.RichTextBox.Documents.C1TextRange range, Brush brush)
		{
			// The brush is set as inline background, not as a paragraph background.
			range.InlineBackground = brush;
		}
	}
}
