using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using C1.Util.Licensing;
using C1.CodeGeneration;

namespace C1.WPF.Core
{
    /// <summary>
    /// Displays an icon from a vector defined as a string content in the SVG data path format.
    /// </summary>
    [C1Control]
    public partial class C1PathIcon : C1VectorIcon
    {
        /// <summary>
        /// Identifies the <see cref="Data"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DataProperty =
            DependencyPropertyEx.Register<C1PathIcon, string>(
                nameof(Data),
                "",
                null,
                (c, o, n) => { c.UpdateGeometry(); });

        private bool IsUIInitialized { get; set; }

        /// <summary>
        /// Initializes the <see cref="C1PathIcon"/> class.
        /// </summary>
        static C1PathIcon()
        {
            // Style lookup uses the default style keyed by this type rather than by the vector
            // base class.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(C1PathIcon), new FrameworkPropertyMetadata(typeof(C1PathIcon)));
        }

        [C1DependencyProperty(OnChangedCallback = nameof(UpdateGeometry))]
        private string _data = "";

        /// <summary>
        /// Initializes a new instance of the <see cref="C1PathIcon "/> class.
        /// </summary>
        public C1PathIcon()
        {
            // The licence check runs on every construction, including copies made by Clone.
            LicenseHelper.Validate(typeof(C1PathIcon), this);
        }

        /// <summary>
        /// When overridden in a derived class, is invoked whenever application code or internal processes (such as a rebuilding layout pass) call ApplyTemplate. In simplest terms, this means the method is called just before a UI element displays in an application. For more information, see Remarks.
        /// </summary>
        public override void OnApplyTemplate()
        {
            var _ = IsUIInitialized;
            // The base class fetches the path and builds the geometry from Data.
            base.OnApplyTemplate();
            IsUIInitialized = true;
        }

        /// <summary>
        /// Releases all resources used by the <see cref="C1PathIcon" />.
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to
        /// release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            if (!IsDisposed)
            {
                if (disposing && IsUIInitialized)
                {
                    IsUIInitialized = false;
                }
            }
            // The base class finalizes the path UI.
            base.Dispose(disposing);
        }

        /// <summary>
        /// A path data according the SVG standard. For more data see https://developer.mozilla.org/en-US/docs/Web/SVG/Tutorial/Paths
        /// </summary>
        public string Data
        {
            get { return (string)GetValue(DataProperty); }
            // Setting Data reparses the geometry at once through the property callback, even
            // before the template is applied.
            set { SetValue(DataProperty, value); }
        }

        protected override C1Icon CloneOverride()
        {
            // Returns the typed copy, so C1Icon.Clone on a path icon yields a path icon.
            return Clone();
        }
    }
}
