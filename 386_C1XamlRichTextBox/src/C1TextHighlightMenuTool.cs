using C1.Xaml.RichTextBox.Documents;
using Windows.UI;
using Windows.UI.Xaml.Media;

namespace C1.Xaml.RichTextBox
{
    /// <summary>
    /// Specifies the Text Highlight tool inside the Font Items tool.
    /// </summary>
    public class C1TextHighlightMenuTool : C1ApplyColorMenuTool
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="C1TextHighlightMenuTool"/> class.
        /// </summary>
        public C1TextHighlightMenuTool()
        {
            this.DefaultStyleKey = typeof(C1TextHighlightMenuTool);
            // Tag holds the default yellow brush, and the header swatch shows that same brush.
            this.Tag = new SolidColorBrush(Colors.Yellow);

            this.Header = new C1ApplyColorMenuToolHeader()
            {
                Text = C1.Silverlight.RichTextBox.Resources.C1_Silverlight_RichTextBox_Toolbar.Tools_TextHighlight_Header,
                Color = this.Tag as Windows.UI.Xaml.Media.Brush
            };        
        }

        /// <summary>
        /// Sets the value of <see cref="C1TextRange" /> object.
        /// </summary>
        /// <param name="range">The range.</param>
        /// <param name="brush">The brush.</param>
        protected override void SetValue(C1TextRange range, Brush brush)
        {
            // The brush is written to the inline background, which is what highlights the text.
            range.InlineBackground = brush;
        }
    }
}
