/*
 * A Canvas that fills its own area with C1TreeViewLine controls stacked from top to bottom. On
 * every size change it clips itself to its bounds and discards the old lines. It then adds new
 * lines until their measured heights cover its height. Each line binds its style, stroke,
 * thickness and dash array to the panel's matching Line properties, so later changes reach
 * existing lines without a rebuild. The property callbacks only request a new measure pass when
 * the value actually changes.
 */
namespace C1.Silverlight
{
    using System;
    using System.Windows;
    using System.Windows.Media;
    using System.Windows.Controls;

    public class C1TreeViewLinePanel : Canvas
    {
        #region [Line]

        /// <summary>
        /// Specifies custom default property values.
        /// </summary>
        private void SetCustomDefaultValues()
        {
            // Lines are built only here, on resize; property changes alone never add or remove
            // lines.
            SizeChanged += LinePanel_SizeChanged;
        }

        private void LinePanel_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // The clip uses the panel's own bounds, so the last line, which may reach past the
            // bottom, is cut off.
            var clip = new RectangleGeometry()
            {
                Rect = new Rect(0, 0, ActualWidth, ActualHeight)
            };

            this.Clip = clip;

            // Each rebuild starts empty; existing lines are replaced, not reused.
            this.Children.Clear();

            double top = 0;
            // The condition only guards a panel with no height. Once inside, the loop ends through
            // the break below.
            while (this.ActualHeight > 0)
            {
                var line = new C1TreeViewLine();
                // These bindings tie each new line to the panel's Line properties. Later changes
                // to those properties therefore flow to lines that already exist.
                line.SetBinding(FrameworkElement.StyleProperty, this, x => x.LineStyle);
                line.SetBinding(C1TreeViewLine.StrokeProperty, this, x => x.LineStroke);
                line.SetBinding(C1TreeViewLine.StrokeThicknessProperty, this, x => x.LineThickness);
                line.SetBinding(C1TreeViewLine.StrokeDashArrayProperty, this, x => x.LineDashArray);

                this.Children.Add(line);

                line.SetValue(Canvas.TopProperty, top);

                // The measured height decides how far the next line is placed down the canvas.
                line.Measure(new Size(this.ActualWidth, this.ActualHeight));

                // Example: in a panel 50 high whose lines measure 20 high, lines go at tops 0, 20
                // and 40. After the third, top reaches 60 and the loop stops, with the clip hiding
                // the last 10.
                top += line.DesiredSize.Height;

                // A line of zero height would never advance top, so the loop stops after adding it
                // rather than looping forever.
                if ((top >= this.ActualHeight) || (line.DesiredSize.Height == 0))
                {
                    break;
                }
            }
        }

        #region [DependencyProperty] - LineStroke

        /// <summary>
        /// Identifies the <see cref="LineStroke"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty LineStrokeProperty =
            DependencyProperty.Register("LineStroke", typeof(Brush), typeof(C1TreeViewLinePanel), 
                new PropertyMetadata(new SolidColorBrush(Colors.Black), OnLineStrokePropertyChanged));

        /// <summary>
        /// Gets or sets a brush that describes the lines' stroke.
        /// </summary>
        /// <remarks>
        /// <para>Type <see cref="Brush"/>, default value is <b>SolidColorBrush(Colors.Black)</b>.</para>
        /// </remarks>
        /// <seealso cref="Brush"/>
        /// <seealso cref="SolidColorBrush"/>
        /// <seealso cref="Colors"/>
        public Brush LineStroke
        {
            get
            {
                return (Brush)GetValue(LineStrokeProperty);
            }
            set
            {
                SetValue(LineStrokeProperty, value);
            }
        }

        /// <summary>
        /// Occurs when dependency property DependencyProperty <see cref="LineStroke"/> is changed.
        /// </summary>
        private static void OnLineStrokePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1TreeViewLinePanel tv = d as C1TreeViewLinePanel;
            Brush oldStroke = (Brush)e.OldValue;
            Brush newStroke = (Brush)e.NewValue;

            // Compares brush references, so assigning a different brush instance counts as a
            // change even if it paints the same colour.
            if (newStroke != oldStroke)
            {
                tv.InvalidateMeasure();
            }
        }
        #endregion


        #region [DependencyProperty] - LineThickness

        /// <summary>
        /// Identifies the <see cref="LineThickness"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty LineThicknessProperty =
            DependencyProperty.Register("LineThickness", typeof(double), typeof(C1TreeViewLinePanel), 
                new PropertyMetadata((double)1, OnLineThicknessPropertyChanged));

        public double LineThickness
        {
            get
            {
                return (double)GetValue(LineThicknessProperty);
            }
            set
            {
                SetValue(LineThicknessProperty, value);
            }
        }

        /// <summary>
        /// Occurs when dependency property DependencyProperty <see cref="LineThickness"/> is changed.
        /// </summary>
        private static void OnLineThicknessPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1TreeViewLinePanel tv = d as C1TreeViewLinePanel;
            double oldLineThickness = (double)e.OldValue;
            double newLineThickness = (double)e.NewValue;

            // Only a real change asks for a new measure pass. The lines themselves are not
            // rebuilt, because their bindings already carry the new thickness.
            if (newLineThickness != oldLineThickness)
            {
                tv.InvalidateMeasure();
            }
        }
        #endregion

        #region [DependencyProperty] - LineDashArray

        /// <summary>
        /// Identifies the <see cref="LineDashArray"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty LineDashArrayProperty =
            DependencyProperty.Register("LineDashArray", typeof(DoubleCollection), typeof(C1TreeViewLinePanel), 
                new PropertyMetadata((DoubleCollection)null, OnLineDashArrayPropertyChanged));

        public DoubleCollection LineDashArray
        {
            get
            {
                return (DoubleCollection)GetValue(LineDashArrayProperty);
            }
            set
            {
                SetValue(LineDashArrayProperty, value);
            }
        }

        private static void OnLineDashArrayPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1TreeViewLinePanel tv = d as C1TreeViewLinePanel;
            DoubleCollection oldLineDashArray = (DoubleCollection)e.OldValue;
            DoubleCollection newLineDashArray = (DoubleCollection)e.NewValue;

            // Compares collection references, so editing values inside the same collection does
            // not reach this check.
            if (newLineDashArray != oldLineDashArray)
            {
                tv.InvalidateMeasure();
            }
        }
        #endregion

        #region [DependencyProperty] - LineStyle

        /// <summary>
        /// Identifies the <see cref="LineStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty LineStyleProperty =
            DependencyProperty.Register("LineStyle", typeof(Style), typeof(C1TreeViewLinePanel), 
                new PropertyMetadata(OnLineStylePropertyChanged));

        public Style LineStyle
        {
            get
            {
                return (Style)GetValue(LineStyleProperty);
            }
            set
            {
                SetValue(LineStyleProperty, value);
            }
        }

        /// <summary>
        /// Occurs when dependency property DependencyProperty <see cref="LineStyle"/> is changed.
        /// </summary>
        private static void OnLineStylePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1TreeViewLinePanel tv = d as C1TreeViewLinePanel;
            Style oldLineStyle = (Style)e.OldValue;
            Style newLineStyle = (Style)e.NewValue;

            // Replacing the style only invalidates measure. The lines pick up the new style
            // through their Style binding.
            if (newLineStyle != oldLineStyle)
            {
                tv.InvalidateMeasure();
            }
        }
        #endregion

        #endregion

        #region [Template]

        /// <summary>
        /// Initializes new instance.
        /// </summary>
        public C1TreeViewLinePanel()
        {
            // Hooks the resize handler that builds the lines; until the first size change the
            // panel has no children.
            this.SetCustomDefaultValues();
        }

        #endregion
    }
}
