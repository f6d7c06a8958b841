using System;
using System.Windows;
using C1.CodeGeneration;
using C1.WPF.Core;
using C1.WPF.Ribbon;
using C1.Util;
using C1.Util.Licensing;

namespace C1.WPF.RichTextBox.Ribbon
{
    /// <summary>
    /// Defines a Ribbon control with all of its tools for C1RichTextBox.
    /// </summary>
    [C1Control]
    public class C1RichTextBoxRibbon : C1Ribbon
    {
        /// <summary>
        /// Raised when a message box is about to be shown.
        /// </summary>
        public event EventHandler<MessageBoxShowingEventArgs> MessageBoxShowing;
        /// <summary>
        /// Raises the MessageBoxShowing event.
        /// </summary>
        /// <param name="message">Displayed text.</param>
        /// <param name="icon"><see cref="MessageBoxImage"/> to be displayed.</param>
        /// <param name="sender">An object that represents the tool that triggered this event.</param>
        /// <returns>The created event arguments.</returns>
        internal MessageBoxShowingEventArgs OnMessageBoxShowing(string message, MessageBoxImage icon, UIElement sender)
        {
            // Handlers receive the same args instance that is returned, so the caller can read
            // whatever they set on it after the event. With no subscribers the args come back
            // exactly as constructed.
            MessageBoxShowingEventArgs e = new MessageBoxShowingEventArgs(message, icon, sender);
            MessageBoxShowing?.Invoke(this, e);
            return e;
        }

        /// <summary>
        /// Set only by OnApplyTemplate and cleared again in Dispose; nothing else in this class
        /// reads it.
        /// </summary>
        private bool IsUIInitialized { get; set; }

        [C1DependencyProperty]
        private C1RichTextBox _richTextBox;

        /// <summary>
        /// Identifies the <see cref="RichTextBox"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty RichTextBoxProperty = DependencyPropertyEx.Register<C1RichTextBoxRibbon, C1RichTextBox>(nameof(RichTextBox), null, null, (c, o, n) => c.OnRichTextBoxChanged());

        static C1RichTextBoxRibbon()
        {
            // Points the default style key at this type, so WPF applies the style defined for
            // C1RichTextBoxRibbon rather than the one for C1Ribbon.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(C1RichTextBoxRibbon), new FrameworkPropertyMetadata(typeof(C1RichTextBoxRibbon)));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="C1RichTextBoxRibbon"/> class.
        /// </summary>
        public C1RichTextBoxRibbon()
        {
            // The license check runs once per instance, before any template is applied.
            LicenseHelper.Validate(typeof(C1RichTextBoxRibbon), this);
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
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">
        /// User initialized disposing.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            if (!IsDisposed)
            {
                if (disposing)
                {
                    if (IsUIInitialized)
                    {
                        IsUIInitialized = false;
                    }
                }
            }

            // base.Dispose is called even when IsDisposed is already true, so repeated calls rely
            // on the base class's own handling.
            base.Dispose(disposing);
        }

        /// <summary>
        /// Gets or sets the base <see cref="C1RichTextBox"/> for C1RichTextBoxRibbon.
        /// </summary>
        public C1RichTextBox RichTextBox
        {
            get
            {
                return (C1RichTextBox)GetValue(RichTextBoxProperty);
            }
            set
            {
                SetValue(RichTextBoxProperty, value);
            }
        }

        private void OnRichTextBoxChanged()
        {
            // Mirrors the editor into RichTextBoxTool.RichTextBoxProperty on this element, so a
            // value set through RichTextBox also appears there. Assigning null copies null and
            // clears it there as well.
            SetValue(RichTextBoxTool.RichTextBoxProperty, RichTextBox);
        }
    }
}
