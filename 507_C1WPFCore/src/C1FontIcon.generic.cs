using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using C1.Util.Licensing;
using C1.CodeGeneration;

namespace C1.WPF.Core
{
    /// <summary>
    /// Displays an icon from a character using a font type.
    /// </summary>
    [C1Control]
    public partial class C1FontIcon : C1Icon
    {
        /// <summary>
        /// Identifies the <see cref="Text"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty TextProperty =
            DependencyPropertyEx.Register<C1FontIcon, string>(
                nameof(Text),
                null,
                null,
                (c, o, n) => { c.UpdateText(); });

        /// <summary>
        /// Identifies the <see cref="TextDecorations"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty TextDecorationsProperty =
            DependencyPropertyEx.Register<C1FontIcon, TextDecorationCollection>(
                nameof(TextDecorations),
                null,
                null,
                (c, o, n) => { c.UpdateText(); });

        [C1DependencyProperty(OnChangedCallback = nameof(UpdateText))]
        private string _text;

        [C1DependencyProperty(OnChangedCallback = nameof(UpdateText))]
        private TextDecorationCollection _textDecorations;

        private bool IsUIInitialized { get; set; }

        /// <summary>
        /// Initializes the <see cref="C1FontIcon"/> class.
        /// </summary>
        static C1FontIcon()
        {
            // Style lookup uses the default style keyed by this type rather than by the base
            // class.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(C1FontIcon), new FrameworkPropertyMetadata(typeof(C1FontIcon)));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="C1FontIcon "/> class.
        /// </summary>
        public C1FontIcon()
        {
            // The licence check runs on every construction, including copies made by Clone.
            LicenseHelper.Validate(typeof(C1FontIcon), this);
            InitializeModel();
        }

        /// <summary>
        /// When overridden in a derived class, is invoked whenever application code or internal processes (such as a rebuilding layout pass) call ApplyTemplate. In simplest terms, this means the method is called just before a UI element displays in an application. For more information, see Remarks.
        /// </summary>
        public override void OnApplyTemplate()
        {
            var _ = IsUIInitialized;
            base.OnApplyTemplate();
            IsUIInitialized = true;
            // Runs on every template application, so the label and its binding are taken from the
            // newest template.
            InitializeUI();
        }

        /// <summary>
        /// Releases all resources used by the <see cref="C1FontIcon" />.
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to
        /// release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            if (!IsDisposed)
            {
                if (disposing && IsUIInitialized)
                {
                    // Only the flag is reset here; the label binding is not detached.
                    IsUIInitialized = false;
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Initializes the model.
        /// </summary>
        private void InitializeModel()
        {
        }

        /// <summary>
        /// The "Label" text block of the current template. It is null until the template is
        /// applied.
        /// </summary>
        private TextBlock _label;

        /// <summary>
        /// Initializes the UI.
        /// </summary>
        private void InitializeUI()
        {
            // The template must contain a TextBlock named "Label". The lines below use it without
            // a null check.
            _label = GetTemplateChild("Label") as TextBlock;
            // The label text follows Text through this binding, so a Text change needs no manual
            // copy.
            BindingEx.SetBinding(_label, TextBlock.TextProperty, this, nameof(Text), BindingMode.Default, null, true);
            // A new transform per template gives UpdateFlowDirection a ScaleTransform to set.
            // Centring the origin at 0.5,0.5 mirrors in place. Around 0,0, a scale of -1 would map
            // x to -x and shift the glyph left by its whole width.
            _label.RenderTransform = new ScaleTransform();
            _label.RenderTransformOrigin = new Point(0.5, 0.5);

            // Flow direction is applied only after the transform exists; a change made before the
            // template is picked up here.
            UpdateFlowDirection();
            UpdateText();
        }

        /// <summary>
        /// Gets or sets a text for the current label.
        /// </summary>
        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            // The property callback runs on every change, before and after the template is
            // applied.
            set { SetValue(TextProperty, value); }
        }

        /// <summary>
        /// Gets or sets <see cref="TextDecorationCollection"/> for the current label.
        /// </summary>
        public TextDecorationCollection TextDecorations
        {
            get { return (TextDecorationCollection)GetValue(TextDecorationsProperty); }
            set { SetValue(TextDecorationsProperty, value); }
        }

        /// <summary>
        /// Returns the typed copy, so C1Icon.Clone on a font icon yields a font icon.
        /// </summary>
        protected override C1Icon CloneOverride()
        {
            return Clone();
        }
    }
}
