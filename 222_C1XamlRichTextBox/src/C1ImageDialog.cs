using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using C1.Xaml;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media.Animation;

namespace C1.Xaml.RichTextBox
{
	/// <summary>
    /// Represents a dialog box for inserting an image.
    /// </summary>
    [TemplatePart(Name = UrlOKButtonElementName, Type = typeof(Button))]
    [TemplatePart(Name = FileOKButtonElementName, Type = typeof(Button))]
    [TemplatePart(Name = UrlTextElementName, Type = typeof(TextBox))]
    public class C1ImageDialog : Control
    {
        #region ** fields

        #region ** template stuff

        internal const string UrlOKButtonElementName = "UrlOKButton";
        internal const string FileOKButtonElementName = "FileOKButton";
        internal const string UrlTextElementName = "UrlText";
      
        internal Button _elementUrlOKButton;
        internal Button _elementFileOKButton;
        internal TextBox _elementUrlText;

        /// <summary>
        /// Raises FileSelected only. Picking the file is left to the subscriber.
        /// </summary>
        void InitializeFileOKButtonPart()
        {
            // The handler is a lambda, so it cannot be detached, and each template application
            // adds another one.
            this._elementFileOKButton.Click += (_, __) =>
            {
                if (FileSelected != null)
                {
                    FileSelected(this, EventArgs.Empty);
                }
            };
        }

        /// <summary>
        /// Raises UrlSelected; the subscriber reads the Url property.
        /// </summary>
        void InitializeUrlOKButtonPart()
        {
            this._elementUrlOKButton.Click += (_, __) =>
                {
                    if (UrlSelected != null)
                    {
                        UrlSelected(this, EventArgs.Empty);
                    }
                };
        }

        void InitializeUrlTextPart()
        {
            // Focus is set on Loaded because before that the text box is not yet in the visual
            // tree and cannot take focus.
            this._elementUrlText.Loaded += (s, e) =>
                {
                    this._elementUrlText.Focus(FocusState.Programmatic);
                };
        }

        #endregion

        /// <summary>
        /// Identifies the <see cref="Url"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty UrlProperty
            = DependencyProperty.Register("Url", typeof(string), typeof(C1ImageDialog), null);

        #endregion

        #region ** events

        /// <summary>
        /// Occurs when a file is selected using file picker.
        /// </summary>
        public event EventHandler FileSelected;

        /// <summary>
        /// Occurs when Ok button is clicked.
        /// </summary>
        public event EventHandler UrlSelected;
        #endregion

        #region ** object model

        /// <summary>
        /// Gets and sets the Url of an image.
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
        /// Initializes a new instance of the <see cref="C1ImageDialog"/> class.
        /// </summary>
        public C1ImageDialog()
        {
            this.DefaultStyleKey = typeof(C1ImageDialog);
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

            // Get the required template parts
            this._elementUrlOKButton = this.GetTemplateChild<Button>(UrlOKButtonElementName, true, ref errors);
            // Each part is wired only when found, so a broken template still reaches the errors
            // check instead of failing on null.
            if (this._elementUrlOKButton != null)
            {
                this.InitializeUrlOKButtonPart();
            }
            this._elementFileOKButton = this.GetTemplateChild<Button>(FileOKButtonElementName, true, ref errors);
            if (this._elementFileOKButton != null)
            {
                this.InitializeFileOKButtonPart();
            }
            this._elementUrlText = this.GetTemplateChild<TextBox>(UrlTextElementName, true, ref errors);
            if (this._elementUrlText != null)
            {
                this.InitializeUrlTextPart();
            }            

            // If there's a problem with one or more parts, throw an exception if the problem occurred during run-time,
            // or just return if the problem occurred during design-time.
            if (string.IsNullOrEmpty(errors) == false)
            {
                // Unlike the hyperlink dialog, parts are wired before the error check, so a
                // partially valid template still has working handlers in the designer.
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
                        "Template cannot be applied to C1ImageDialog.\nDetails: {0}",
                        errors));
            }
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
            // Same lookup as the hyperlink dialog: missing keys give null and are reported only
            // when required.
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
            // Typed shortcut for Storyboard resources; nothing in this class calls it.
            return GetTemplateChildResource<Storyboard>(root, resourceName, required, ref errors);
        }

        #endregion
    }
}
