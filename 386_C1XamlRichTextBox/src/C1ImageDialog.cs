using C1.Xaml;
using System;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;

namespace C1.Xaml.RichTextBox
{
    /// <summary>
    /// Represents a dialog that lets you insert an image into Rich Text Box.
    /// </summary>
    [TemplatePart(Name = "UrlOKButton", Type = typeof(Button))]
    [TemplatePart(Name = "FileOKButton", Type = typeof(Button))]
    [TemplatePart(Name = "UrlText", Type = typeof(TextBox))]
    public partial class C1ImageDialog : Control
    {
        // Image event
        /// <summary>
        /// Occurs when select a image file.
        /// </summary>
        public event EventHandler FileSelected;

        // Url event
        /// <summary>
        /// Occurs when insert by url.
        /// </summary>
        public event EventHandler UrlSelected;

        // Url Property

        /// <summary>
        /// Identifies the <see cref="C1ImageDialog.Url"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty UrlProperty = DependencyProperty.Register("Url", typeof(string), typeof(C1ImageDialog), null);

        /// <summary>
        /// Gets or sets the image URL.
        /// </summary>
        public string Url
        {
            get { return (string)GetValue(UrlProperty); }
            set { SetValue(UrlProperty, value); }
        }

        /// <summary>
        /// The template comes from the default style keyed on this type.
        /// </summary>
        public C1ImageDialog()
        {
            this.DefaultStyleKey = typeof(C1ImageDialog);
        }
    }
}
