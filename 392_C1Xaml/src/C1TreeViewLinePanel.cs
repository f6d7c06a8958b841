/*
 * Canvas that keeps a single C1TreeViewLine as its first child and makes it as tall as the panel.
 * Refresh creates the line on the first nonzero height, resizes it on later heights and removes it
 * when the height drops to zero. The created line takes its Style, Stroke, StrokeThickness and
 * StrokeDashArray from the panel's LineStyle, LineStroke, LineThickness and LineDashArray through
 * SetBinding, so these four panel properties are the way to restyle the line. Each of them also
 * invalidates the panel's measure when its value changes.
 */
using Windows.UI;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media;

namespace C1.Xaml
{
    /// <summary>
    /// Panel to hold line elements.
    /// </summary>
    public partial class C1TreeViewLinePanel : Canvas
    {
        #region properties
        public C1TreeViewLinePanel()
        {
            SetCustomDefaultValues();
        }
        #region LineStroke dependency property

        /// <summary>
        /// Identifies the LineStroke dependency property.
        /// </summary>
        public static readonly DependencyProperty LineStrokeProperty =
            DependencyProperty.Register(
                nameof(LineStroke),
                typeof(Brush),
                typeof(C1TreeViewLinePanel),
                new PropertyMetadata(new SolidColorBrush(Colors.Black), OnLineStrokePropertyChanged));
        #endregion // LineStroke dependency property
        /// <summary>
        /// Gets or sets the brush to use to draw the line.
        /// </summary>
        public Brush LineStroke
        {
            get { return (Brush)GetValue(LineStrokeProperty); }
            set { SetValue(LineStrokeProperty, value); }
        }
        /// <summary>
        /// Brushes are compared by reference, so assigning a different brush object with the same
        /// color still invalidates measure.
        /// </summary>
        static void OnLineStrokePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var obj = d as C1TreeViewLinePanel;
            Brush oldValue = (Brush)e.OldValue;
            Brush newValue = (Brush)e.NewValue;
            if (newValue != oldValue)
            {
                obj.InvalidateMeasure();
            }
        }

        #region LineThickness dependency property

        /// <summary>
        /// Identifies the LineThickness dependency property.
        /// </summary>
        public static readonly DependencyProperty LineThicknessProperty =
            DependencyProperty.Register(
            nameof(LineThickness),
            typeof(double),
            typeof(C1TreeViewLinePanel),
                new PropertyMetadata(1d, OnLineThicknessPropertyChanged));
        #endregion // LineThickness dependency property
        /// <summary>
        /// Gets or sets the thickness of the line. 
        /// </summary>
        public double LineThickness
        {
            get { return (double)GetValue(LineThicknessProperty); }
            set { SetValue(LineThicknessProperty, value); }
        }
        /// <summary>
        /// Thickness is compared by value; a change invalidates the panel's measure so layout runs
        /// again with the new thickness.
        /// </summary>
        static void OnLineThicknessPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var obj = d as C1TreeViewLinePanel;
            double oldValue = (double)e.OldValue;
            double newValue = (double)e.NewValue;
            if (newValue != oldValue)
            {
                obj.InvalidateMeasure();
            }
        }

        #region LineDashArray dependency property

        /// <summary>
        /// Identifies the LineDashArray dependency property.
        /// </summary>
        public static readonly DependencyProperty LineDashArrayProperty =
            DependencyProperty.Register(
                nameof(LineDashArray),
                typeof(DoubleCollection),
                typeof(C1TreeViewLinePanel),
                new PropertyMetadata((DoubleCollection)null, OnLineDashArrayPropertyChanged));
        #endregion // LineDashArray dependency property

        /// <summary>
        /// Gets or sets a collection of double values that indicate 
        /// the pattern of dashes and gaps that is used to outline 
        /// shapes. 
        /// </summary>
        public DoubleCollection LineDashArray
        {
            get { return (DoubleCollection)GetValue(LineDashArrayProperty); }
            set { SetValue(LineDashArrayProperty, value); }
        }
        /// <summary>
        /// Compared by reference: changing the existing DoubleCollection in place does not reach
        /// this callback, and only assigning another collection does.
        /// </summary>
        static void OnLineDashArrayPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var obj = d as C1TreeViewLinePanel;
            DoubleCollection oldValue = (DoubleCollection)e.OldValue;
            DoubleCollection newValue = (DoubleCollection)e.NewValue;
            if (newValue != oldValue)
            {
                obj.InvalidateMeasure();
            }
        }

        #region LineStyle dependency property

        /// <summary>
        /// Identifies the LineStyle dependency property.
        /// </summary>
        public static readonly DependencyProperty LineStyleProperty =
            DependencyProperty.Register(
                nameof(LineStyle),
                typeof(Style),
                typeof(C1TreeViewLinePanel),
                new PropertyMetadata((Style)null, OnLineStylePropertyChanged));
        #endregion // LineStyle dependency property

        /// <summary>
        /// Gets or sets the Style of the line.
        /// </summary>
        public Style LineStyle
        {
            get { return (Style)GetValue(LineStyleProperty); }
            set { SetValue(LineStyleProperty, value); }
        }
        /// <summary>
        /// A new Style object invalidates measure; the line picks up the style through its binding
        /// to LineStyle.
        /// </summary>
        static void OnLineStylePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var obj = d as C1TreeViewLinePanel;
            Style oldValue = (Style)e.OldValue;
            Style newValue = (Style)e.NewValue;
            if (newValue != oldValue)
            {
                obj.InvalidateMeasure();
            }
        }
        #endregion

        /// <summary>
        /// Forwards only the new height, because Refresh sizes the line by height alone and a width
        /// change does not alter it.
        /// </summary>
        private void LinePanel_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            Refresh(e.NewSize.Height);
        }

        /// <summary>
        /// Refreshes the line when the height of row changes.
        /// Refreshes the line when collapsing or expanding.
        /// </summary>
        /// <param name="newHeight">Height of row.</param>
        private void Refresh(double newHeight)
        {
            // Zero height removes the line entirely. For example, heights 24, 0 and 30 create a
            // line, clear it, and then create a fresh one with Height 30.
            if (newHeight == 0)
            {
                this.Children.Clear();
            }
            else if (this.Children.Count == 0)
            {
                // On the first nonzero height the line is built and its four appearance properties
                // are bound to the panel, so later changes to LineStyle, LineStroke, LineThickness
                // or LineDashArray reach it without calling Refresh again.
                C1TreeViewLine line = new C1TreeViewLine();
                line.SetBinding(C1TreeViewLine.StyleProperty, this, x => x.LineStyle);
                line.SetBinding(C1TreeViewLine.StrokeProperty, this, x => x.LineStroke);
                line.SetBinding(C1TreeViewLine.StrokeThicknessProperty, this, x => x.LineThickness);
                line.SetBinding(C1TreeViewLine.StrokeDashArrayProperty, this, x => x.LineDashArray);
                // Pins the line to the top edge of the canvas; with Left unset it sits at the
                // origin, and its Height spans the panel.
                line.SetValue(C1TreeViewLinePanel.TopProperty, 0.0);
                this.Children.Add(line);
                // Only the line's Height follows the panel; its width is left to the line's own
                // style.
                line.Height = newHeight;
            }
            else
            {
                (this.Children[0] as C1TreeViewLine).Height = newHeight;
            }
        }
    }
}
