using C1.Xaml.RichTextBox.Documents;
using Windows.UI;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Media;

namespace C1.Xaml.RichTextBox
{
    /// <summary>
    /// MenuTool to change the color of the current font.
    /// </summary>
    public class C1FontColorMenuTool : C1ApplyColorMenuTool
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="C1FontColorMenuTool"/> class.
        /// </summary>
        public C1FontColorMenuTool()
        {
            this.DefaultStyleKey = typeof(C1FontColorMenuTool);

            // Tag holds the brush that gets applied. Black is the default until another color is
            // chosen.
            Tag = new SolidColorBrush(Colors.Black);
            // The header shows the same brush as Tag, so the button's swatch matches the color it
            // applies.
            Header = new C1ApplyColorMenuToolHeader()
            {
                Text = C1.Silverlight.RichTextBox.Resources.C1_Silverlight_RichTextBox_Toolbar.Font_FontColor,
                Color = Tag as Brush,
            };
        }

        /// <summary>
        /// Changes the specified <see cref="C1TextRange"/> with the specified <see cref="Brush"/>.
        /// </summary>
        /// <param name="range">The <see cref="C1TextRange"/>.</param>
        /// <param name="brush">The <see cref="Brush"/>.</param>
        protected override void SetValue(C1TextRange range, Brush brush)
        {
            range.Foreground = brush;
        }
    }
}
