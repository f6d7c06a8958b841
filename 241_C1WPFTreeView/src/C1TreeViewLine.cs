using System;
using C1.CodeGeneration;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using C1.WPF.Core;
using Point = System.Windows.Point;

namespace C1.WPF.TreeView
{
    /// <summary>
    /// Represent a simple line that is used in <see cref="C1TreeView"/> to indicate a relationship between data items
    /// </summary>
    [C1ControlAttribute(NeedsInitializeStatic = true)]
    [C1TemplatePart(Name = "Line", Type = typeof(Shape))]
    [TemplatePart(Name = "Line", Type = typeof(Shape))]
    public partial class C1TreeViewLine : Control, System.ComponentModel.IComponent, IDisposable
    {
        /// <summary>
        /// Implemented to turn off tab stop, hit testing and focus for every line.
        /// </summary>
        static partial void InitializeStatic();
        public static readonly DependencyProperty DataProperty = DependencyProperty.Register("Data", typeof(Geometry), typeof (C1TreeViewLine), new PropertyMetadata(null));
        private Shape _elementLine;
        partial void InitializeModel();

        /// <summary>
        /// Gets or sets the geometry of the C1TreeViewLine element. 
        /// </summary>
        public Geometry Data
        {
            get { return (Geometry)GetValue(DataProperty); }
            set { SetValue(DataProperty, value); }
        }

        /// <summary>
        /// Subscribed in InitializeModel, so every StrokeDashArray change is pushed to the
        /// template's line shape.
        /// </summary>
        private void C1TreeViewLine_StrokeDashArrayChanged(object sender, C1.WPF.Core.PropertyChangedEventArgs<DoubleCollection> e)
        {
            ((C1TreeViewLine)sender).UpdateLinePart();
        }

        /// <summary>
        /// This method use to update the line shape.
        /// </summary>
        private void UpdateLinePart()
        {
            // Null until a template with a Shape named "Line" is applied. A dash array set earlier
            // is copied later from InitializeUI.
            if (_elementLine != null)
            {
                _elementLine.StrokeDashArray = this.StrokeDashArray;
            }
        }

        /// <summary>
        /// Gets the <see cref="System.Windows.Shapes.Shape"/> of the C1TreeViewLine.
        /// </summary>
        internal Shape Path
        {
            get
            {
                return _elementLine;
            }
        }

        /// <summary>
        /// Guard flag indicating that OnApplyTemplate() is called at least once.
        /// </summary>
        private bool IsUIInitialized { get; set; }

        internal C1.WPF.Core.ThemeEx Theme { get; set; }

        /// <summary>
        /// Initializes the <see cref="C1TreeViewLine"/> class.
        /// </summary>
        static C1TreeViewLine()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(C1TreeViewLine), new FrameworkPropertyMetadata(typeof(C1TreeViewLine)));
            // Runs after the default style key override, so the input-related overrides apply to
            // every instance.
            InitializeStatic();
        }

        [C1DependencyProperty(OnChangedEvent = true)]
        private DoubleCollection _strokeDashArray;

        /// <summary>
        /// Identifies the <see cref="Stroke"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty StrokeProperty = DependencyPropertyEx.Register<C1TreeViewLine, Brush>("Stroke", new SolidColorBrush(Colors.Black), null, (c, o, n) =>
        {
            
        }, false);

        /// <summary>
        /// Identifies the <see cref="StrokeThickness"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty StrokeThicknessProperty = DependencyPropertyEx.Register<C1TreeViewLine, double>("StrokeThickness", 1, null, (c, o, n) =>
        {
            
        }, false);


        /// <summary>
        /// Identifies the <see cref="StrokeDashArray"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty StrokeDashArrayProperty = DependencyPropertyEx.Register<C1TreeViewLine, DoubleCollection>("StrokeDashArray", null, null, (c, o, n) =>
        {
            // Only the dash array raises an event. Stroke and StrokeThickness changes are not
            // copied to the line shape here.
            if (c.StrokeDashArrayChanged != null)
            {
                c.StrokeDashArrayChanged(c, new C1.WPF.Core.PropertyChangedEventArgs<DoubleCollection>() { OldValue = o, NewValue = n });
            }
        }, false);


        [C1DependencyProperty]
        private Brush _stroke = new SolidColorBrush(Colors.Black);

        [C1DependencyProperty]
        private double _strokeThickness = 1;
        /// <summary>
        /// Initializes a new instance of the <see cref="C1TreeViewLine"/> class.
        /// </summary>
        public C1TreeViewLine()
        {
            // Each line owns its own theme context, which Dispose releases.
            Theme = C1.WPF.Core.ThemeEx.ForContext(this);

            C1.Util.Licensing.LicenseHelper.Validate(typeof(C1TreeViewLine), this);
            // Must run in the constructor so dash-array changes made before the template is
            // applied still reach UpdateLinePart.
            InitializeModel();
        }

        /// <summary>
        /// When overridden in a derived class, is invoked whenever application code or internal processes (such as a rebuilding layout pass) call <see cref="M:System.Windows.Controls.Control.ApplyTemplate"/>. In simplest terms, this means the method is called just before a UI element displays in an application.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            IsUIInitialized = true;
            // Stays null if the template has no Shape named "Line". UpdateLinePart tolerates that.
            _elementLine = GetTemplateChild("Line") as Shape;
            // Copies the current dash array, because changes made before the template existed had
            // no shape to reach.
            InitializeUI();
        }
        /// <summary>
        /// Initializes the UI.
        /// </summary>
        private void InitializeUI()
        {
            UpdateLinePart();
        }
    }
}
