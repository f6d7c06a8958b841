/*
 * Wires up the image dialog's template. OnApplyTemplate finds the URL OK button, the file OK
 * button and the URL text box by name, attaches a handler to each part it finds, and checks the
 * shared error string once at the end. The URL button raises UrlSelected, the file button raises
 * FileSelected, and the text box takes focus when it loads. Unlike the hyperlink dialog, it keeps
 * no loaded flag and has no after-template step.
 */
using C1.Xaml;
using System;
using System.Globalization;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;

namespace C1.Xaml.RichTextBox
{
    /// <summary>
    /// Represents a dialog that lets you insert an image into Rich Text Box.
    /// </summary>
    public partial class C1ImageDialog
    {
        #region ** fields

        internal Button _elementUrlOKButton;
        internal const string UrlOKButtonElementName = "UrlOKButton";
        internal Button _elementFileOKButton;
        internal const string FileOKButtonElementName = "FileOKButton";
        internal TextBox _elementUrlText;
        internal const string UrlTextElementName = "UrlText";
        #endregion

        #region ** overrides
        /// <summary>
        /// Builds visual tree for the 
        /// <see cref="C1ImageDialog"/> control
        /// when the template is applied.
        /// </summary>
        protected override void OnApplyTemplate()
        {
            string templateError = string.Empty;
            base.OnApplyTemplate();
            // Each lookup has its own null check, so the remaining parts still get their handlers
            // when one part is missing.
            _elementUrlOKButton = GetTemplateChild<Button>(UrlOKButtonElementName, true, ref templateError);
            if (_elementUrlOKButton != null)
            {
                InitializeUrlOKButtonPart();
            }
            _elementFileOKButton = GetTemplateChild<Button>(FileOKButtonElementName, true, ref templateError);
            if (_elementFileOKButton != null)
            {
                InitializeFileOKButtonPart();
            }
            _elementUrlText = GetTemplateChild<TextBox>(UrlTextElementName, true, ref templateError);
            if(_elementUrlText != null)
            {
                InitializeUrlTextPart();
            }
            // Handlers attached to parts found before this check stay attached even when the
            // method goes on to throw.
            if (!string.IsNullOrEmpty(templateError))
            {
                // Avoid breaking the designer.
                if (Template == null) return;
                // In design mode the error is swallowed, so the designer can still render a
                // template with missing parts.
                if (PlatformIndependent.IsInDesignMode(this)) return;
                throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Template cannot be applied to C1ImageDialog.\nDetails: {0}", templateError));
            }
        }
        #endregion

        #region ** elements initialization
        #region ** button parts
        private void InitializeFileOKButtonPart()
        {
            // The event carries no data (EventArgs.Empty), so a handler has to read what it needs,
            // such as Url, from the sender.
            this._elementFileOKButton.Click += (object a, RoutedEventArgs d) =>
            {
                if (this.FileSelected != null)
                {
                    this.FileSelected(this, EventArgs.Empty);
                }
            };
        }

        private void InitializeUrlOKButtonPart()
        {
            // Raised only when there are subscribers; clicking with none attached does nothing.
            this._elementUrlOKButton.Click += (object a, RoutedEventArgs d) =>
            {
                if (this.UrlSelected != null)
                {
                    this.UrlSelected(this, EventArgs.Empty);
                }
            };
        }
        private void InitializeUrlTextPart()
        {
            // Focus waits for Loaded so it runs once the box is in the live tree. Since Loaded can
            // fire more than once, the box takes focus each time it loads.
            this._elementUrlText.Loaded += (object s, RoutedEventArgs e) =>
            {
                this._elementUrlText.Focus(FocusState.Programmatic);
            };
        }
        #endregion
        #endregion

        #region ** static helpers

        /// <summary>
        /// Returns null for a missing or wrongly typed part, while ApplyTemplateHelper records the
        /// problem in errors.
        /// </summary>
        private T GetTemplateChild<T>(string childName, bool required, ref string errors) where T : class
        {
            DependencyObject obj = this.GetTemplateChild(childName);
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "template part", childName, obj, required, ref errors);
            return obj as T;
        }
        private static T GetTemplateChildResource<T>(FrameworkElement root, string resourceName, bool required, ref string errors) where T : class
        {
            object obj = root.Resources[resourceName];
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "resource", resourceName, obj, required, ref errors);
            return obj as T;
        }
        /// <summary>
        /// Typed shortcut that forwards to the generic resource lookup with Storyboard as the type.
        /// </summary>
        private static Windows.UI.Xaml.Media.Animation.Storyboard GetTemplateChildResource(FrameworkElement root, string resourceName, bool required, ref string errors)
        {
            return C1ImageDialog.GetTemplateChildResource<Windows.UI.Xaml.Media.Animation.Storyboard>(root, resourceName, required, ref errors);
        }
        #endregion
    }
}
