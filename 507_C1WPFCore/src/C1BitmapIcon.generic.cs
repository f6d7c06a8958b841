using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows.Shapes;
using C1.Util.Licensing;
using C1.CodeGeneration;

namespace C1.WPF.Core
{
    /// <summary>
    /// Displays an icon from a bitmap image.
    /// </summary>
    [C1Control]
    public partial class C1BitmapIcon : C1Icon
    {
        /// <summary>
        /// Identifies the Source dependency property.
        /// </summary>
        public static readonly DependencyProperty SourceProperty =
            DependencyPropertyEx.Register<C1BitmapIcon, ImageSource>(
                nameof(Source),
                null,
                null,
                (c, o, n) => { c.UpdateBitmap(); });

        /// <summary>
        /// Identifies the ShowAsMonochrome dependency property.
        /// </summary>
        public static readonly DependencyProperty ShowAsMonochromeProperty =
            DependencyPropertyEx.Register<C1BitmapIcon, bool>(
                nameof(ShowAsMonochrome),
                false,
                null,
                (c, o, n) => { c.UpdateBitmap(); });

        /// <summary>
        /// Initializes the C1BitmapIcon class.
        /// </summary>
        static C1BitmapIcon()
        {
            // Style lookup uses the default style keyed by this type rather than by the base
            // class.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(C1BitmapIcon), new FrameworkPropertyMetadata(typeof(C1BitmapIcon)));
        }

        /// <summary>
        /// The "Frame" rectangle of the current template. It is null before the template is
        /// applied, and UpdateBitmap skips it while null.
        /// </summary>
        private Rectangle _frame;

        private bool IsUIInitialized { get; set; }

        [C1DependencyProperty(OnChangedCallback = nameof(UpdateBitmap))]
        private ImageSource _source;

        [C1DependencyProperty(OnChangedCallback = nameof(UpdateBitmap))]
        private bool _showAsMonochrome;

        /// <summary>
        /// Initializes a new instance of the <see cref="C1BitmapIcon"/>class.
        /// </summary>
        public C1BitmapIcon()
        {
            // The licence check runs on every construction, including copies made by Clone.
            LicenseHelper.Validate(typeof(C1BitmapIcon), this);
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
            // Runs on every template application, so the frame always comes from the newest
            // template.
            InitializeUI();
        }

        /// <summary>
        /// Releases all resources used by the <see cref="C1BitmapIcon" />.
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to
        /// release only unmanaged resources.</param>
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

                    // Runs whenever disposing is true, whether or not the UI was initialized.
                    FinalizeModel();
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
        /// Finalizes the model.
        /// </summary>
        private void FinalizeModel()
        {
        }

        /// <summary>
        /// Initializes the UI.
        /// </summary>
        private void InitializeUI()
        {
            // The template must contain a Rectangle named "Frame". Otherwise the bitmap is never
            // shown.
            _frame = GetTemplateChild("Frame") as Rectangle;
            // Applies a Source and mode set before the template existed.
            UpdateBitmap();
        }

        /// <summary>
        /// Gets or sets the bitmap source image for this icon.
        /// </summary>
        public ImageSource Source
        {
            get { return (ImageSource)GetValue(SourceProperty); }
            // Every change builds a new image brush; Uniform stretch keeps the bitmap's aspect
            // ratio inside the frame.
            set { SetValue(SourceProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this icon should be displayed as monochrome icon.
        /// </summary>
        public bool ShowAsMonochrome
        {
            get { return (bool)GetValue(ShowAsMonochromeProperty); }
            // Switching the mode rebuilds both the mask and the fill.
            set { SetValue(ShowAsMonochromeProperty, value); }
        }

        protected override C1Icon CloneOverride()
        {
            // Returns the typed copy, so C1Icon.Clone on a bitmap icon yields a bitmap icon.
            return Clone();
        }
    }
}
