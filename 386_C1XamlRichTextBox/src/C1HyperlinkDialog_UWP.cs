/*
 * Wires up the hyperlink dialog's template. OnApplyTemplate looks up the OK button and the link
 * text box by name and hooks the button's Click to OnOkButtonClick, which raises Completed. Both
 * lookups report into one error string that is checked once. On success, OnAfterApplyTemplate sets
 * the initial focus. On error, _isLoaded drops back to false and the method either returns quietly
 * (no template, or design mode) or throws.
 */
using C1.Xaml;
using System;
using System.Globalization;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;

namespace C1.Xaml.RichTextBox
{
    /// <summary>
    /// Represents a dialog that lets you insert a hyperlink into Rich Text Box.
    /// </summary>
    public partial class C1HyperlinkDialog
    {
        #region ** fields

        /// <summary>
        /// True only once a template has been applied with no part errors.
        /// </summary>
        internal bool _isLoaded;
        internal Button _elementOKButton;
        internal const string OKButtonElementName = "OKButton";
        internal TextBox _elementHyperLinkText;
        internal const string HyperLinkTextElementName = "HyperLinkText";
        #endregion

        #region ** overrides


        /// <summary>
        /// Builds visual tree for the 
        /// <see cref="C1HyperlinkDialog"/> control
        /// when the template is applied.
        /// </summary>
        protected override void OnApplyTemplate()
        {
            string templateError = string.Empty;
            base.OnApplyTemplate();
            _isLoaded = true;
            // templateError is passed by ref to each lookup and examined only after both have run.
            _elementOKButton = GetTemplateChild<Button>(OKButtonElementName, true, ref templateError);
            if (_elementOKButton != null)
            {
                // The click handler is attached only when the button part was found.
                InitializeOKButtonPart();
            }
            _elementHyperLinkText = GetTemplateChild<TextBox>(HyperLinkTextElementName, true, ref templateError);
            if (!string.IsNullOrEmpty(templateError))
            {
                // Cleared before deciding whether to return or throw, so _isLoaded stays false in
                // the designer too.
                _isLoaded = false;
                // Avoid breaking the designer.
                if (Template == null) return;
                if (PlatformIndependent.IsInDesignMode(this)) return;
                throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Template cannot be applied to C1HyperlinkDialog.\nDetails: {0}", templateError));
            }
            else
            {
                // Runs only on success, because OnAfterApplyTemplate uses _elementHyperLinkText
                // without a null check.
                OnAfterApplyTemplate();
            }
        }
        #endregion

        #region ** elements initialization
        #region ** button parts
        private void InitializeOKButtonPart()
        {
            this._elementOKButton.Click += OnOkButtonClick;
        }

        #endregion
        #endregion

        #region ** static helpers

        /// <summary>
        /// Fetches a named part and lets ApplyTemplateHelper record any problem in errors. Because
        /// of the as cast, it returns null when the part is missing or of another type.
        /// </summary>
        private T GetTemplateChild<T>(string childName, bool required, ref string errors) where T : class
        {
            DependencyObject obj = this.GetTemplateChild(childName);
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "template part", childName, obj, required, ref errors);
            return obj as T;
        }
        private static T GetTemplateChildResource<T>(FrameworkElement root, string resourceName, bool required, ref string errors) where T : class
        {
            // Reads from the given element's Resources rather than the template parts, so only
            // resources declared on that element are found.
            object obj = root.Resources[resourceName];
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "resource", resourceName, obj, required, ref errors);
            return obj as T;
        }
        private static Windows.UI.Xaml.Media.Animation.Storyboard GetTemplateChildResource(FrameworkElement root, string resourceName, bool required, ref string errors)
        {
            return C1HyperlinkDialog.GetTemplateChildResource<Windows.UI.Xaml.Media.Animation.Storyboard>(root, resourceName, required, ref errors);
        }
        #endregion
    }
}
