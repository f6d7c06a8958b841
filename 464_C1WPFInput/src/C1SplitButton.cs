namespace C1.WPF.Input
{
    using System;
    using System.Windows;
    using C1.WPF.Core;
    using C1.CodeGeneration;

    /// <summary>
    /// Represents button with ability to open a drop-down list for additional functionality
    /// </summary>
    [TemplatePart(Name = "Button", Type = typeof(C1Button))]
    [C1Control]
    [C1TemplatePart(Name = "Button", Type = typeof(C1Button))]
    public class C1SplitButton : C1DropDown
    {
        #region ctor

        /// <summary>
        /// Gets or sets a value indicating whether UI elements inside were initialized.
        /// </summary>
        private bool IsUIInitialized
        {
            get;
            set;
        }

        static C1SplitButton()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(C1SplitButton), new FrameworkPropertyMetadata(typeof(C1SplitButton)));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="C1SplitButton"/> class.
        /// </summary>
        public C1SplitButton()
        {
            C1.Util.Licensing.LicenseHelper.Validate(typeof(C1SplitButton), this);
        }
        #endregion


        #region Methods

        private C1Button _elementButton;

        /// <inheritdoc/>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            IsUIInitialized = true;

            // A template without a "Button" part of type C1Button leaves this null, and
            // InitializeUI then fails.
            this._elementButton = this.GetTemplateChild("Button") as C1Button;
            this.InitializeUI();
        }

        /// <inheritdoc/>
        protected override void OnGotFocus(RoutedEventArgs e)
        {
            // Focus on the control goes to the inner button; base is not called.
            this._elementButton?.Focus();
        }

        /// <inheritdoc/>
        protected override void Dispose(bool disposing)
        {
            if (!this.IsDisposed)
            {
                if (disposing)
                {
                    if (IsUIInitialized)
                    {
                        IsUIInitialized = false;
                    }

                    this._elementButton?.Dispose();
                    this._elementButton = null;
                }
            }

            // Base runs even when already disposed, so repeat handling is left to it.
            base.Dispose(disposing);
        }

        /// <summary>
        /// Occurs when the button part of this control is clicked.
        /// </summary>
        public event RoutedEventHandler Click;

        private void InitializeUI()
        {
            // Keeps the inner button's focusability in step with this control's.
            this._elementButton.SetBinding(C1Button.FocusableProperty, this, nameof(Focusable));
            this._elementButton.Click += (s, e) =>
            {
                // Re-raised with the inner button as sender and its own event arguments.
                this.Click?.Invoke(s, e);
            };
        }
        #endregion
    }
}
