/*
 * A stretching canvas that draws a single tree line sized to its own height. Each render-size
 * change calls Refresh with the new height. A zero height clears the children. The first nonzero
 * height creates a C1TreeViewLine bound to this panel's LineStyle, LineStroke, LineThickness and
 * LineDashArray and places it at the top. Later sizes only resize that first child. The four Line*
 * properties request a new measure pass when they change, while the child takes their values
 * through its bindings.
 */
using System.Diagnostics;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace C1.WPF
{
    public class C1TreeViewLinePanel : Canvas
    {
        public static readonly DependencyProperty LineStrokeProperty = DependencyProperty.Register("LineStroke", typeof(Brush), typeof(C1TreeViewLinePanel), new PropertyMetadata(new SolidColorBrush(Colors.Black), OnLineStrokePropertyChanged));

        public static readonly DependencyProperty LineThicknessProperty = DependencyProperty.Register("LineThickness", typeof(double), typeof(C1TreeViewLinePanel), new PropertyMetadata((double)1, OnLineThicknessPropertyChanged));

        public static readonly DependencyProperty LineDashArrayProperty = DependencyProperty.Register("LineDashArray", typeof(DoubleCollection), typeof(C1TreeViewLinePanel), new PropertyMetadata(null, OnLineDashArrayPropertyChanged));

        /// <summary>
        /// This is registered with only a change callback, so LineStyle defaults to null.
        /// </summary>
        public static readonly DependencyProperty LineStyleProperty = DependencyProperty.Register("LineStyle", typeof(Style), typeof(C1TreeViewLinePanel), new PropertyMetadata(OnLineStylePropertyChanged));

        static C1TreeViewLinePanel()
        {
            // Stretching in both directions lets the panel take the full height its container
            // gives it, and Refresh passes that height on to the line.
            HorizontalAlignmentProperty.OverrideMetadata(typeof(C1TreeViewLinePanel), new FrameworkPropertyMetadata(HorizontalAlignment.Stretch));
            VerticalAlignmentProperty.OverrideMetadata(typeof(C1TreeViewLinePanel), new FrameworkPropertyMetadata(VerticalAlignment.Stretch));
            FocusableProperty.OverrideMetadata(typeof(C1TreeViewLinePanel), new FrameworkPropertyMetadata(false));
        }

        public C1TreeViewLinePanel()
        {
            SetCustomDefaultValues();
        }

        /// <summary>
        /// Sets custom default values
        /// </summary>
        private void SetCustomDefaultValues()
        {
        }

        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            base.OnRenderSizeChanged(sizeInfo);

            // Width is not passed on; only the height reaches the line.
            Refresh(sizeInfo.NewSize.Height);
        }

        private void Refresh(double newHeight)
        {
            // Example: when the panel shrinks to 0 the line is removed. A later size of 40 goes
            // through the creation branch again and builds a new line with fresh bindings and
            // Height 40.
            if (newHeight == 0)
            {
                Children.Clear();
                return;
            }

            // A line is created only on an empty canvas, so repeated resizes reuse one line
            // instead of stacking new ones.
            if (Children.Count == 0)
            {
                C1TreeViewLine line = new C1TreeViewLine();
                // Each call passes the panel and a selector for one of its Line* properties for
                // the matching line property. The line's style, stroke, thickness and dash pattern
                // therefore come from the panel rather than being set here.
                line.SetBinding(FrameworkElement.StyleProperty, this, x => x.LineStyle);
                line.SetBinding(C1TreeViewLine.StrokeProperty, this, x => x.LineStroke);
                line.SetBinding(C1TreeViewLine.StrokeThicknessProperty, this, x => x.LineThickness);
                line.SetBinding(C1TreeViewLine.StrokeDashArrayProperty, this, x => x.LineDashArray);

                Children.Add(line);

                // Top 0 plus a height equal to the panel's makes the line run from the canvas's
                // top edge to its bottom.
                line.SetValue(Canvas.TopProperty, (double)0);
                line.Height = newHeight;
            }
            else
            {
                // Only the first child is resized, taken to be the line built in the branch above.
                C1TreeViewLine line = Children[0] as C1TreeViewLine;
                line.Height = newHeight;
            }
        }

        public Brush LineStroke
        {
            get { return (Brush)GetValue(LineStrokeProperty); }
            set { SetValue(LineStrokeProperty, value); }
        }

        private static void OnLineStrokePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var c = d as C1TreeViewLinePanel;
            Debug.Assert(c != null);
            var oldValue = (Brush)e.OldValue;
            var newValue = (Brush)e.NewValue;
            // Brushes are compared by reference, so assigning a new brush instance with the same
            // color still invalidates measure.
            if (oldValue != newValue)
            {
                c.InvalidateMeasure();
            }
        }

        public double LineThickness
        {
            get { return (double)GetValue(LineThicknessProperty); }
            set { SetValue(LineThicknessProperty, value); }
        }

        private static void OnLineThicknessPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var c = d as C1TreeViewLinePanel;
            Debug.Assert(c != null);
            var oldValue = (double)e.OldValue;
            var newValue = (double)e.NewValue;
            // Thickness is compared by value: setting 1 again on a thickness of 1 does nothing
            // here.
            if (oldValue != newValue)
            {
                c.InvalidateMeasure();
            }
        }

        public DoubleCollection LineDashArray
        {
            get { return (DoubleCollection)GetValue(LineDashArrayProperty); }
            set { SetValue(LineDashArrayProperty, value); }
        }

        private static void OnLineDashArrayPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var c = d as C1TreeViewLinePanel;
            Debug.Assert(c != null);
            var oldValue = (DoubleCollection)e.OldValue;
            var newValue = (DoubleCollection)e.NewValue;
            if (oldValue != newValue)
            {
                c.InvalidateMeasure();
            }
        }

        public Style LineStyle
        {
            get { return (Style)GetValue(LineStyleProperty); }
            set { SetValue(LineStyleProperty, value); }
        }

        private static void OnLineStylePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var c = d as C1TreeViewLinePanel;
            Debug.Assert(c != null);
            var oldValue = (Style)e.OldValue;
            var newValue = (Style)e.NewValue;
            if (oldValue != newValue)
            {
                c.InvalidateMeasure();
            }
        }

    }
}
