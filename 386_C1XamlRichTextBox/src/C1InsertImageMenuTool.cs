using C1.Xaml.RichTextBox.Documents;
using Windows.UI.Popups;
using Windows.UI.Text;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Media.Imaging;

#region ## 16790 C1InfoMenuTool-Cs.cs
#endregion

namespace C1.Xaml.RichTextBox
{
    /// <summary>
    /// Represents the Insert Image menu tool.
    /// </summary>
    public class C1InsertImageMenuTool : C1MenuTool, IImageTool
    { 
        /// <summary>
        /// Define the <see cref="C1InsertImageMenuTool"/> class.
        /// </summary>
        public C1InsertImageMenuTool()
        {
            // Points style lookup at this type so its own template applies instead of the base
            // menu tool's.
            DefaultStyleKey = typeof(C1InsertImageMenuTool);
        }

        #region Override Methods

        /// <summary>
        /// Insert image
        /// </summary>
        /// <param name="sender">Event source</param>
        /// <param name="e">A C1.Xaml.SourcedEventArgs containing event data.</param>
        protected override void OnClick(object sender, C1.Xaml.SourcedEventArgs e)
        {
            C1InsertImageAction.Do(this.RichTextBox, this);
        }

        /// <summary>
        /// Inserts an image.
        /// </summary>
        protected override void Do(C1TextRange range)
        {
            // The range argument is ignored; the picture goes in at the editor's current
            // selection, exactly as on click.
            C1InsertImageAction.Do(this.RichTextBox, this);
        }

        #endregion
    }
}
