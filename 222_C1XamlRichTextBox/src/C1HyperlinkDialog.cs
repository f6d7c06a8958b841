using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using C1.Xaml;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media.Animation;

namespace C1.Xaml.RichTextBox
{
	/// <summary>
	/// Represents a dialog box for adding a hyperlink.
	/// </summary>
	[TemplatePart(Name = OKButtonElementName, Type = typeof(Button))]
    [TemplatePart(Name = HyperLinkTextElementName, Type = typeof(TextBox))]
    public class C1HyperlinkDialog : Control
    {
        #region ** fields

        #region ** template stuff

        internal const string OKButtonElementName = "OKButton";
        internal const string HyperLinkTextElementName = "HyperLinkText";

        internal bool _isLoaded;
        internal Button _elementOKButton;
        internal TextBox _elementHyperLinkText;


        /// <summary>
        /// Runs on every template application, so reapplying the same template would attach the
        /// handler more than once.
        /// </summary>
        void InitializeOKButtonPart()
        {
            this._elementOKButton.Click += OnOkButtonClick;
        }

        #endregion

        /// <summary>
        /// Identifies the <see cref="Text"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty TextProperty
            = DependencyProperty.Register("Text", typeof(string), typeof(C1HyperlinkDialog), null);

        /// <summary>
        /// Identifies the <see cref="Url"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty UrlProperty
            = DependencyProperty.Register("Url", typeof(string), typeof(C1HyperlinkDialog), null);

        #endregion

        #region ** events

        /// <summary>
        /// Occurs when Ok button is clicked.
        /// </summary>
        public event EventHandler Completed;

        /// <summary>
        /// Raises Completed for the host to read Text and Url. The dialog does not close itself.
        /// </summary>
        private void OnOkButtonClick(object sender, RoutedEventArgs e)
        {
            if (Completed != null)
            {
                Completed(this, EventArgs.Empty);
            }
        }

        #endregion

        /// <summary>
        /// An image hyperlink, marked by Tag "IsImage", has no editable text, so the text box is
        /// disabled and focus moves to the next control.
        /// </summary>
        private void OnAfterApplyTemplate()
        {
            // Equals is used instead of ==, so a Tag that is not a string never matches.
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

        #region ** object model

        /// <summary>
        /// Gets or sets the text of the hyperlink.
        /// </summary>       
		public string Text
		{
			get
			{
				return (string)GetValue(TextProperty);
			}
			set
			{
				SetValue(TextProperty, value);
			}
		}
		/// <summary>
		/// Gets or sets the Url string for hyperlink.
		/// </summary>
		public string Url
		{
			get
			{
				return (string)GetValue(UrlProperty);
			}
			set
			{
				SetValue(UrlProperty, value);
			}
		}
        #endregion

        #region ** ctor

        /// <summary>
        /// Initializes a new instance of the <see cref="C1HyperlinkDialog"/> class.
        /// </summary>
        public C1HyperlinkDialog()
        {
            this.DefaultStyleKey = typeof(C1HyperlinkDialog);
        }

        #endregion

        #region ** overrides

        /// <summary>
        /// When overridden in a derived class, is invoked whenever application code or internal processes (such as a rebuilding layout pass) call <see cref="M:System.Windows.Controls.Control.ApplyTemplate"/>.
        /// </summary>
        protected override void OnApplyTemplate()
        {
            // A flag informing us that errors were found in the template.
            string errors = string.Empty;

            base.OnApplyTemplate();

            // Set before fetching the parts and reset on error, so _isLoaded is true only after a
            // template has applied without errors.
            this._isLoaded = true;

            // Get the required template parts
            _elementOKButton = this.GetTemplateChild<Button>(OKButtonElementName, true, ref errors);
            // Wires the click only when the part exists, so a missing button is reported through
            // errors instead of a null reference.
            if (this._elementOKButton != null)
            {
                this.InitializeOKButtonPart();
            }
            // Fetched after the OK button so both parts are checked before the errors test runs.
            _elementHyperLinkText = this.GetTemplateChild<TextBox>(HyperLinkTextElementName, true, ref errors);

            // If there's a problem with one or more parts, throw an exception if the problem occurred during run-time,
            // or just return if the problem occurred during design-time.
            if (string.IsNullOrEmpty(errors) == false)
            {
                // Set the _isLoaded flag back to false, so that next time the template is applied it'll be reattempted until no errors
                // occur
                this._isLoaded = false;

                // With no template, or in the designer, the method returns before
                // OnAfterApplyTemplate, which would otherwise dereference a missing text box.
                if (this.Template == null)
                {
                    return;
                }

                if (this.IsInDesignMode())
                {
                    return;
                }

                throw new InvalidOperationException(
                    string.Format(
                        CultureInfo.InvariantCulture,
                        "Template cannot be applied to C1HyperlinkDialog.\nDetails: {0}",
                        errors));
            }

            // Runs only when every required part was found, so _elementHyperLinkText is never null
            // here.
            OnAfterApplyTemplate();
        }
        #endregion

        #region ** template handling

        /// <summary>
        /// Get a template child with the specified type and name that is marked as required.
        /// </summary>
        /// <typeparam name="T">The type of the part.</typeparam>
        /// <param name="childName">The name of the part.</param>
        /// <param name="required">Indicates whether the part is required for the element to function properly.</param>
        /// <param name="errors">The list of errors to append to if the part is invalid.</param>
        /// <returns>The template part, or null if it has not been found.</returns>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "ApplyTemplateHelper checks for null arguments.")]
        private T GetTemplateChild<T>(string childName, bool required, ref string errors)
            where T : class
        {
            DependencyObject child = this.GetTemplateChild(childName);
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "template part", childName, child, required, ref errors);

            return child as T;
        }

        /// <summary>
        /// Gets a template resource with the specified type and name that is marked as required.
        /// </summary>
        /// <typeparam name="T">The type of the resource.</typeparam>
        /// <param name="root">The root element of the generic.xaml document in which the resource resides.</param>
        /// <param name="resourceName">The name of the resource.</param>
        /// <param name="required">Indicates whether the resource is required for the element to function properly.</param>
        /// <param name="errors">The list of errors to append to if the resource is invalid.</param>
        /// <returns>The template resource, or null if it has not been found.</returns>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "We expect template initialization methods to be a little complex.")]
        private static T GetTemplateChildResource<T>(FrameworkElement root, string resourceName, bool required, ref string errors)
            where T : class
        {
            // Throws if root is null. A missing key yields null, which VerifyTemplateChild reports
            // when the resource is required.
            object resource = root.Resources[resourceName];
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "resource", resourceName, resource, required, ref errors);

            return resource as T;
        }

        /// <summary>
        /// Gets a resource of type <see cref="Storyboard"/> with the specified name that is marked as required.
        /// </summary>
        /// <param name="root">The root element of the generic.xaml document in which the resource resides.</param>
        /// <param name="resourceName">The name of the resource.</param>
        /// <param name="required">Indicates whether the resource is required for the element to function properly.</param>
        /// <param name="errors">The list of errors to append to if the resource is invalid.</param>
        /// <returns>The template resource, or null if it has not been found.</returns>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "We expect template initialization methods to be a little complex.")]
        private static Storyboard GetTemplateChildResource(FrameworkElement root, string resourceName, bool required, ref string errors)
        {
            // Typed shortcut for Storyboard resources; it has no callers in this class.
            return GetTemplateChildResource<Storyboard>(root, resourceName, required, ref errors);
        }
        #endregion
    }
}
