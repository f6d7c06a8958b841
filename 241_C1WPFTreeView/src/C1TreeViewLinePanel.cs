using System;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using C1.WPF.Core;
using C1.CodeGeneration;

namespace C1.WPF.TreeView
{
    /// <summary>
    /// Represents the panel that contains the <see cref="C1TreeViewLine"/>
    /// </summary>
    [C1ControlAttribute(NeedsInitializeStatic = true)]
    public partial class C1TreeViewLinePanel : Canvas, System.ComponentModel.IComponent, IDisposable
    {
        /// <summary>
        /// Implemented to make the panel stretch in both directions and never take focus.
        /// </summary>
        static partial void InitializeStatic();

        /// <summary>
        /// Raises when this element was arranged in a layout.
        /// </summary>
        /// <param name="sizeInfo">Information about the arrange layout.</param>
        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            base.OnRenderSizeChanged(sizeInfo);
            // Every size change resizes the single line, so it always spans the panel's current
            // height.
            Refresh(sizeInfo.NewSize.Height);
        }

        [C1DependencyProperty]
        private DoubleCollection _lineDashArray;

        [C1DependencyProperty]
        private Style _lineStyle;

        /// <summary>
        /// Identifies the <see cref="LineStroke"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty LineStrokeProperty;

        /// <summary>
        /// Identifies the <see cref="LineThickness"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty LineThicknessProperty;

        /// <summary>
        /// Identifies the <see cref="LineDashArray"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty LineDashArrayProperty;

        /// <summary>
        /// Identifies the <see cref="LineStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty LineStyleProperty;

        /// <summary>
        /// This method use to update the line shape.
        /// </summary>
        private void Refresh(double newHeight)
        {
            // Exact zero removes the line. The next nonzero height creates a new one with fresh
            // bindings.
            if (newHeight == 0)
            {
                Children.Clear();
            }
            else
            {
                // The panel holds at most one child, created lazily on the first nonzero height.
                if (Children.Count == 0)
                {
                    C1TreeViewLine designLine = new C1TreeViewLine();
                    // These bindings are the only path from the panel's Line* properties to the
                    // line. The panel's own change callbacks do nothing.
                    BindingEx.SetBinding(designLine, FrameworkElement.StyleProperty, this, "LineStyle", BindingMode.Default, null, true);

                    BindingEx.SetBinding(designLine, C1TreeViewLine.StrokeProperty, this, "LineStroke", BindingMode.Default, null, true);

                    BindingEx.SetBinding(designLine, C1TreeViewLine.StrokeThicknessProperty, this, "LineThickness", BindingMode.Default, null, true);

                    BindingEx.SetBinding(designLine, C1TreeViewLine.StrokeDashArrayProperty, this, "LineDashArray", BindingMode.Default, null, true);

                    Children.Add(designLine);

                    // Canvas does not size its children, so the top is pinned at 0 and the height
                    // is set explicitly.
                    designLine.SetValue(Canvas.TopProperty, 0.0);

                    designLine.Height = newHeight;
                }
                else
                {
                    // Children[0] must be the line created above. Any other child at that index
                    // leaves this null and the assignment throws.
                    C1TreeViewLine designLine = Children[0] as C1TreeViewLine;
                    designLine.Height = newHeight;
                }
            }
        }

        /// <summary>
        /// Guard flag indicating that OnApplyTemplate() is called at least once.
        /// </summary>
        private bool IsUIInitialized { get; set; }

        internal C1.WPF.Core.ThemeEx Theme { get; set; }

        [C1DependencyProperty]
        private Brush _lineStroke = new SolidColorBrush(Colors.Black);

        [C1DependencyProperty]
        private double _lineThickness = 1;

        /// <summary>
        /// Initializes the <see cref="C1TreeViewLinePanel"/> class.
        /// </summary>
        static C1TreeViewLinePanel()
        {
            // The default style key and the static overrides come first. The Line* properties are
            // then registered here rather than in field initializers.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(C1TreeViewLinePanel), new FrameworkPropertyMetadata(typeof(C1TreeViewLinePanel)));
            InitializeStatic();

            // Identifies the <see cref="LineStroke"/> dependency property.
            LineStrokeProperty = DependencyPropertyEx.Register<C1TreeViewLinePanel, Brush>("LineStroke", new SolidColorBrush(Colors.Black), null, (c, o, n) =>
            {

            }, false);
            // Identifies the <see cref="LineThickness"/> dependency property.
            LineThicknessProperty = DependencyPropertyEx.Register<C1TreeViewLinePanel, double>("LineThickness", 1, null, (c, o, n) =>
            {

            }, false);
            // Identifies the <see cref="LineDashArray"/> dependency property.
            LineDashArrayProperty = DependencyPropertyEx.Register<C1TreeViewLinePanel, DoubleCollection>("LineDashArray", null, null, (c, o, n) =>
            {

            }, false);
            // Identifies the <see cref="LineStyle"/> dependency property.
            LineStyleProperty = DependencyPropertyEx.Register<C1TreeViewLinePanel, Style>("LineStyle", null, null, (c, o, n) => 
            { 
            }, false);
        }
       
        /// <summary>
        /// Initializes a new instance of the <see cref="C1TreeViewLinePanel"/> class.
        /// </summary>
        public C1TreeViewLinePanel()
        {
            // Each panel owns its own theme context, which Dispose releases.
            Theme = C1.WPF.Core.ThemeEx.ForContext(this);

            C1.Util.Licensing.LicenseHelper.Validate(typeof(C1TreeViewLinePanel), this);
        }
       
        /// <summary>
        /// When overridden in a derived class, is invoked whenever application code or internal processes (such as a rebuilding layout pass) call <see cref="M:System.Windows.Controls.Control.ApplyTemplate"/>. In simplest terms, this means the method is called just before a UI element displays in an application.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            IsUIInitialized = true;
        }
    }
}
