using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using C1.CodeGeneration;
using C1.Util;
using C1.Util.Licensing;
using C1.WPF.Core;

namespace C1.WPF.RichTextBox.Ribbon
{
    /// <summary>
    /// Provides a UI for user to enter and modify a hyperlink with <see cref="Text"/>, <see cref="Url"/> and <see cref="TargetName"/> properties.
    /// </summary>
    [C1Control, C1TemplatePart(Name = "OKButton", Type = typeof(Button)), C1TemplatePart(Name = "HyperLinkText", Type = typeof(TextBox))]
    [TemplatePart(Name = "OKButton", Type = typeof(Button)), TemplatePart(Name = "HyperLinkText", Type = typeof(TextBox))]
    public class HyperlinkDialog : Control, IDisposable
    {
        /// <summary>
        /// Occurs when clicking the "OK" button.
        /// </summary>
        public event EventHandler Completed;
        /// <summary>
        /// Occurs when the Escape key is pressed.
        /// </summary>
        internal event EventHandler Canceled;

        /// <summary>
        /// Identifies the <see cref="Text"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty TextProperty = DependencyPropertyEx.Register<HyperlinkDialog, string>(nameof(Text));
        /// <summary>
        /// Identifies the <see cref="Url"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty UrlProperty = DependencyPropertyEx.Register<HyperlinkDialog, string>(nameof(Url));
        /// <summary>
        /// Identifies the <see cref="TargetName"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty TargetNameProperty = DependencyPropertyEx.Register<HyperlinkDialog, string>(nameof(TargetName));

        private void OnOkButtonClick(object sender, RoutedEventArgs e)
        {
            // Carries no data; subscribers read Text, Url and TargetName from the dialog itself.
            Completed?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Raises when a key is down.
        /// </summary>
        /// <param name="e">The event data</param>
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            // Escape raises Canceled with the key args as its EventArgs. The base handler is
            // skipped for this key, but the event is not marked handled.
            if (e.Key.Equals(Key.Escape))
            {
                Canceled?.Invoke(this, e);
            }
            else
            {
                // Every other key takes the normal preview path.
                base.OnPreviewKeyDown(e);
            }
        }

        [C1DependencyProperty]
        private string _text;

        [C1DependencyProperty]
        private string _url;

        [C1DependencyProperty]
        private string _targetName;

        private Button _elementOKButton;
        private TextBox _elementHyperLinkText;

        /// <summary>
        /// Set only by OnApplyTemplate and cleared in Dispose; nothing else in this class reads it.
        /// </summary>
        private bool IsUIInitialized { get; set; }

        static HyperlinkDialog()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(HyperlinkDialog), new FrameworkPropertyMetadata(typeof(HyperlinkDialog)));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="HyperlinkDialog"/> class.
        /// </summary>
        public HyperlinkDialog()
        {
            LicenseHelper.Validate(typeof(HyperlinkDialog), this);
        }

        /// <summary>
        /// Finalizes an instance of the <see cref="HyperlinkDialog"/> class.
        /// Use C# destructor syntax for finalization code.
        /// This destructor will run only if the Dispose method does not get called.
        /// It gives your base class the opportunity to finalize.
        /// Do not provide destructors in types derived from this class.
        /// </summary>
        ~HyperlinkDialog()
        {
            // The finalizer passes false, so only IsDisposed is set.
            Dispose(false);
        }

        /// <summary>
        /// Invoked whenever application code or internal processes (such as a rebuilding layout pass) call
        /// System.Windows.Controls.Control.ApplyTemplate(). In simplest terms, this means the method is called
        /// just before a UI element displays in an application.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            IsUIInitialized = true;

            // A missing part, or one of another type, gives null here.
            _elementOKButton = this.GetTemplateChild("OKButton") as Button;
            _elementHyperLinkText = this.GetTemplateChild("HyperLinkText") as TextBox;

            InitializeUI();
        }

        /// <summary>
        /// Gets a value indicating whether current instance has been disposed.
        /// </summary>
        public bool IsDisposed { get; private set; }

        /// <summary>
        /// Release all managed and native resources.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // Cleanup has already run, so the finalizer is not needed.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">
        /// User initialized disposing.
        /// </param>
        protected virtual void Dispose(bool disposing)
        {
            if (!IsDisposed)
            {
                if (disposing)
                {
                    if (IsUIInitialized)
                    {
                        IsUIInitialized = false;
                    }

                    // Only the references are dropped; the parts themselves are not disposed here.
                    _elementOKButton = null;
                    _elementHyperLinkText = null;
                }

                IsDisposed = true;
            }
        }

        private void InitializeUI()
        {
            _elementOKButton.Click += OnOkButtonClick;

            // Object.Equals is true only when Tag is the string "IsImage". In that case the text
            // field is disabled, and focus is moved on to the next element first, because a
            // disabled element cannot keep focus.
            if (Tag != null && Tag.Equals("IsImage"))
            {
                _elementHyperLinkText.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                _elementHyperLinkText.IsEnabled = false;
            }
            else
            {
                // Otherwise the text field gets the initial focus.
                _elementHyperLinkText.Focus();
            }
        }

        /// <summary>
        /// Gets or sets the text displayed in the hyperlink.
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
        /// Gets or sets the address where the hyperlink will direct to after being clicked.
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

        /// <summary>
        /// Gets or sets the target window where the hyperlink will direct to after being clicked.
        /// </summary>
        public string TargetName
        {
            get
            {
                return (string)GetValue(TargetNameProperty);
            }
            set
            {
                SetValue(TargetNameProperty, value);
            }
        }
    }
}
