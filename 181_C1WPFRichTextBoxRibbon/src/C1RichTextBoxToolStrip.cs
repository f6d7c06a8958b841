using System.Windows;
using C1.CodeGeneration;
using C1.WPF.Core;
using C1.WPF.Ribbon;
using C1.Util;
using C1.Util.Licensing;

namespace C1.WPF.RichTextBox.Ribbon
{
    /// <summary>
    /// Defines a tool strip control with all of its tools for C1RichTextBox.
    /// </summary>
    [C1Control]
    public class C1RichTextBoxToolStrip : C1ToolStrip
    {
        /// <summary>
        /// Set only by OnApplyTemplate and cleared in Dispose; nothing else in this class reads it.
        /// </summary>
        private bool IsUIInitialized { get; set; }

        [C1DependencyProperty]
        private C1RichTextBox _richTextBox;

        /// <summary>
        /// Identifies the <see cref="RichTextBox"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty RichTextBoxProperty = DependencyPropertyEx.Register<C1RichTextBoxToolStrip, C1RichTextBox>(nameof(RichTextBox), null, null, (c, o, n) => c.OnRichTextBoxChanged());

        static C1RichTextBoxToolStrip()
        {
            // Uses this type as the default style key, so WPF applies the C1RichTextBoxToolStrip
            // style instead of the C1ToolStrip one.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(C1RichTextBoxToolStrip), new FrameworkPropertyMetadata(typeof(C1RichTextBoxToolStrip)));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="C1RichTextBoxToolStrip"/> class.
        /// </summary>
        public C1RichTextBoxToolStrip()
        {
            // The license check runs once per instance, at construction.
            LicenseHelper.Validate(typeof(C1RichTextBoxToolStrip), this);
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

            // Reached on every call, including after disposal, so repeat calls depend on the base
            // class's guard.
            base.Dispose(disposing);
        }

        /// <summary>
        /// Gets or sets the base <see cref="C1RichTextBox"/> for C1RichTextBoxToolStrip.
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
            // Keeps RichTextBoxTool.RichTextBoxProperty on this strip equal to RichTextBox, null
            // included.
            SetValue(RichTextBoxTool.RichTextBoxProperty, RichTextBox);
        }
    }
}
