using Windows.UI.Xaml.Media;

namespace C1.Xaml.RichTextBox
{
    /// <summary>
    ///  Represents a header that shows an applied color in a menu tool.
    /// </summary>
    public class C1ApplyColorMenuToolHeader
    {
        ///<summary>
        ///Gets or sets a label for this header.
        ///</summary>
        public string Text { get; set; }

        ///<summary>
        ///Gets or sets the color that is shown in this header.
        ///</summary>
        public Brush Color { get; set; }
    }
}
