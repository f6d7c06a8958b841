using C1.Xaml;
using System;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Input;

namespace C1.Xaml.RichTextBox
{
    /// <summary>
    /// Represents a dialog that lets you insert a hyperlink into Rich Text Box.
    /// </summary>
    [TemplatePart(Name = "OKButton", Type = typeof(Button))]
    [TemplatePart(Name = "HyperLinkText", Type = typeof(TextBox))]
    public partial class C1HyperlinkDialog : Control
    {
        /// <summary>
        /// The template comes from the default style keyed on this type.
        /// </summary>
        public C1HyperlinkDialog()
        {
            this.DefaultStyleKey = typeof(C1HyperlinkDialog);
        }
        // Text Property

        /// <summary>
        /// Identifies the <see cref="C1HyperlinkDialog.Text"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty TextProperty =  DependencyProperty.Register("Text", typeof(string), typeof(C1HyperlinkDialog), null);

        /// <summary>
        /// Gets or sets the display text of the hyperlink.
        /// </summary>
        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }
        // Url Property

        /// <summary>
        /// Identifies the <see cref="C1HyperlinkDialog.Url"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty UrlProperty = DependencyProperty.Register("Url", typeof(string), typeof(C1HyperlinkDialog), null);

        /// <summary>
        /// Gets or sets the hyperlink URL.
        /// </summary>
        public string Url
        {
            get { return (string)GetValue(UrlProperty); }
            set { SetValue(UrlProperty, value); }
        }

        /// <summary>
        /// Raised when the OK button is clicked.
        /// </summary>
        public event EventHandler Completed;

        /// <summary>
        /// Raised with empty arguments; handlers read Text and Url from the dialog.
        /// </summary>
        private void OnOkButtonClick(object sender, RoutedEventArgs e)
        {
            if (this.Completed != null)
            {
                this.Completed(this, EventArgs.Empty);
            }
        }
        /// <summary>
        /// A Tag of "IsImage" reuses the dialog for images: the link text box is disabled and focus
        /// moves on, otherwise the text box gets focus. This needs _elementHyperLinkText to be
        /// non-null, which holds when no template error occurred.
        /// </summary>
        private void OnAfterApplyTemplate()
        {
            if (this.Tag != null && this.Tag.Equals("IsImage"))
            {
                FocusManager.TryMoveFocus(FocusNavigationDirection.Next);
                this._elementHyperLinkText.IsEnabled = false;
            }
            else
            {
                this._elementHyperLinkText.Focus();
            }
        }
    }
}
