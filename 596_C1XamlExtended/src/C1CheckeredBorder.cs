/*
 * Draws a checkerboard inside the Canvas template part named Background by filling it with
 * Rectangle children in two alternating brushes. OnApplyTemplate finds the canvas and subscribes
 * to its SizeChanged event. Redraws then come from resizes of the canvas and from changes to
 * SquareBrush, AlternatingSquareBrush or SquareWidth, and each of these paths ends in
 * UpdateSquares, which rebuilds every rectangle from scratch. Until a template with that canvas is
 * applied, property changes still update values and raise events but draw nothing.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using C1.Xaml;
using Windows.UI;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Animation;
using Windows.UI.Xaml.Shapes;

namespace C1.Xaml.Extended
{
    /// <summary>
    /// The C1CheckeredBorder control.
    /// </summary>
  [TemplatePart(Name = BackgroundElementName, Type = typeof(Canvas))]
  public class C1CheckeredBorder : Control
  {
    #region Fields
    /// <summary>
    /// Each static property callback raises its public change event only while the matching flag is
    /// true, and only after the redraw has run.
    /// </summary>
    bool _throwSquareBrushChanged = true;
    bool _throwAlternatingSquareBrushChanged = true;
    bool _throwSquareWidthChanged = true;
    #endregion
    #region Initializing
    /// <summary>
    /// Initializes a new instance of the <see cref="C1CheckeredBorder"/> class.
    /// </summary>
    /// 
    public C1CheckeredBorder()
    {
            // Makes the framework resolve this control's default style and template by this type,
            // which is where the Background canvas must come from.
            this.DefaultStyleKey = typeof(C1CheckeredBorder);
    }


    // Called when the template's tree has been generated.
    void OnAfterApplyTemplate()
    {
    }

    #endregion
    #region Properties

    #region SquareBrush

        /// <summary>
        /// Gets or sets the square brush for the <see cref="C1CheckeredBorder" />.
        /// </summary>
        /// 
        public Brush SquareBrush
        {
            get { return (Brush)GetValue(SquareBrushProperty); }
            set { SetValue(SquareBrushProperty, value); }
        }

        /// <summary>
        /// Occurs when the <see cref="SquareBrush" /> property value changes.
        /// </summary>
        /// 
        public event EventHandler<PropertyChangedEventArgs<Brush>> SquareBrushChanged;

        /// <summary>
        /// Static callback shared by all instances. The redraw runs through OnSquareBrushChanged
        /// first, and only then is SquareBrushChanged raised with the old and new brushes, so
        /// handlers see the canvas already repainted.
        /// </summary>
        private static void OnSquareBrushPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var c1CheckeredBorder = d as C1CheckeredBorder;

            Brush oldValue = (Brush)e.OldValue;

            c1CheckeredBorder.OnSquareBrushChanged(oldValue);

            if (c1CheckeredBorder.SquareBrushChanged != null && c1CheckeredBorder._throwSquareBrushChanged)
            {
                c1CheckeredBorder.SquareBrushChanged(c1CheckeredBorder, new PropertyChangedEventArgs<Brush> { OldValue = (Brush)e.OldValue, NewValue = (Brush)e.NewValue });
            }
        }

        /// <summary>
        /// Called before the <see cref="SquareBrushChanged" /> event occurs.
        /// </summary>
        /// 
        private void OnSquareBrushChanged(Brush oldValue)
        {
            UpdateSquares();
        }

        /// <summary>
        /// Identifies the <see cref="SquareBrush" /> dependency property.
        /// </summary>
        public static readonly DependencyProperty SquareBrushProperty =
            DependencyProperty.Register("SquareBrush", typeof(Brush), typeof(C1CheckeredBorder),
                new PropertyMetadata(new SolidColorBrush(Color.FromArgb(255, 215, 215, 215)), OnSquareBrushPropertyChanged));

    #endregion SquareBrush
    #region AlternatingSquareBrush
        /// <summary>
        /// Gets or sets the alternating square brush for the <see cref="C1CheckeredBorder" />.
        /// </summary>
        /// 
        public Brush AlternatingSquareBrush
        {
            get { return (Brush)GetValue(AlternatingSquareBrushProperty); }
            set { SetValue(AlternatingSquareBrushProperty, value); }
        }

        /// <summary>
        /// Occurs when the <see cref="AlternatingSquareBrush" /> property value changes.
        /// </summary>
        /// 
        public event EventHandler<PropertyChangedEventArgs<Brush>> AlternatingSquareBrushChanged;

        /// <summary>
        /// Follows the same order as the SquareBrush callback: redraw first, then raise
        /// AlternatingSquareBrushChanged if a handler is attached and the flag allows it.
        /// </summary>
        private static void OnAlternatingSquareBrushPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var c1CheckeredBorder = d as C1CheckeredBorder;

            Brush oldValue = (Brush)e.OldValue;

            c1CheckeredBorder.OnAlternatingSquareBrushChanged(oldValue);

            if (c1CheckeredBorder.AlternatingSquareBrushChanged != null && c1CheckeredBorder._throwAlternatingSquareBrushChanged)
            {
                c1CheckeredBorder.AlternatingSquareBrushChanged(c1CheckeredBorder, new PropertyChangedEventArgs<Brush> { OldValue = (Brush)e.OldValue, NewValue = (Brush)e.NewValue });
            }
        }

        /// <summary>
        /// Called before the <see cref="AlternatingSquareBrushChanged" /> event occurs.
        /// </summary>
        /// 
        private void OnAlternatingSquareBrushChanged(Brush oldValue)
        {
            UpdateSquares();
        }

        /// <summary>
        /// Identifies the <see cref="AlternatingSquareBrush" /> dependency property.
        /// </summary>
        public static readonly DependencyProperty AlternatingSquareBrushProperty =
            DependencyProperty.Register("AlternatingSquareBrush", typeof(Brush), typeof(C1CheckeredBorder),
                new PropertyMetadata(new SolidColorBrush(Colors.White), OnAlternatingSquareBrushPropertyChanged));
        #endregion AlternatingSquareBrush
        #region SquareWidth
        /// <summary>
        /// Gets or sets the width of a single square in pixels.
        /// </summary>
        public double SquareWidth
        {
            get { return (double)GetValue(SquareWidthProperty); }
            set { SetValue(SquareWidthProperty, value); }
        }

        /// <summary>
        /// Occurs when the <see cref="SquareWidth" /> property value changes.
        /// </summary>
        /// 
        public event EventHandler<PropertyChangedEventArgs<double>> SquareWidthChanged;

        private static void OnSquareWidthPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var c1CheckeredBorder = d as C1CheckeredBorder;

            double oldValue = (double)e.OldValue;

            c1CheckeredBorder.OnSquareWidthChanged(oldValue);

            if (c1CheckeredBorder.SquareWidthChanged != null && c1CheckeredBorder._throwSquareWidthChanged)
            {
                c1CheckeredBorder.SquareWidthChanged(c1CheckeredBorder, new PropertyChangedEventArgs<double> { OldValue = (double)e.OldValue, NewValue = (double)e.NewValue });
            }
        }

        /// <summary>
        /// Called before the <see cref="SquareWidthChanged" /> event occurs.
        /// </summary>
        /// 
        private void OnSquareWidthChanged(double oldValue)
        {
            // Zero, negative and NaN widths fail this test, and the old value is written back.
            // That write re-enters the callback. For example, going from 4 to 0, the nested call
            // sees old 0 and new 4, redraws, and raises SquareWidthChanged with 0→4; the outer
            // call then raises its own event with 4→0. A positive width keeps the loops in
            // UpdateSquares finite.
            if (SquareWidth > 0)
            {
                UpdateSquares();
            }
            else
            {
                SquareWidth = oldValue;
            }
        }

        /// <summary>
        /// Identifies the <see cref="SquareWidth" /> dependency property.
        /// </summary>
        public static readonly DependencyProperty SquareWidthProperty =
            DependencyProperty.Register("SquareWidth", typeof(double), typeof(C1CheckeredBorder),
                new PropertyMetadata(4.0, OnSquareWidthPropertyChanged));

        #endregion SquareWidth

        /// <summary>
        /// Gets or sets the radius of circle used to draw control corners.
        /// </summary>
        public CornerRadius CornerRadius
        {
            // No change callback is registered for this property, so setting it does not rebuild
            // the squares.
            get { return (CornerRadius)GetValue(CornerRadiusProperty); }
            set { SetValue(CornerRadiusProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="CornerRadius" /> dependency property.
        /// </summary>
        public static readonly DependencyProperty CornerRadiusProperty =
            DependencyProperty.Register("CornerRadius", typeof(CornerRadius), typeof(C1CheckeredBorder), null);
    #endregion //Properties
        #region Methods

    #region Initializing
        /// <summary>
        /// Must match both the TemplatePart attribute on the class and the name of the Canvas in
        /// the control template.
        /// </summary>
        internal const string BackgroundElementName = "Background";
        internal Canvas _elementBackground;

        /// <summary>Builds the visual tree and sets visual states for the control when a
        ///             new template is applied.</summary>
        protected override void OnApplyTemplate()
        {
            var errors = string.Empty;

            base.OnApplyTemplate();

            // The lookup result passes through the verification helper with errors by reference. A
            // child that is missing or not a Canvas comes back null because of the as-cast.
            _elementBackground = GetTemplateChild<Canvas>(BackgroundElementName, required: true, errors: ref errors);

            if (_elementBackground != null)
            {
                // Only subscribes to SizeChanged and draws nothing here; the first paint comes
                // from the canvas's first size change.
                this.InitializeBackgroundPart();
            }

            // A non-empty error text rejects the template. Outside design mode this throws an
            // InvalidOperationException that names the control and carries the details.
            if (!string.IsNullOrEmpty(errors))
            {
                if (this.Template == null)
                {
                    return; // It's probably Blend
                }

                if (!PlatformIndependent.IsInDesignMode(this))
                {
                    throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Template cannot be applied to {0}.\nDetails: {1}", "C1CheckeredBorder", errors));
                }
            }
            else
            {
                // Reached only when the error text stayed empty.
                OnAfterApplyTemplate();
            }
        }

        /// <summary>
        /// Looks the named part up in the applied template and lets ApplyTemplateHelper check it
        /// against T and required. It returns the part as T, or null.
        /// </summary>
        T GetTemplateChild<T>(string childName, bool required, ref string errors) where T : class
        {
            var child = GetTemplateChild(childName);
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "template part", childName, child, required, ref errors);
            return child as T;
        }

        /// <summary>
        /// Reads a keyed entry from the root element's Resources and checks it the same way as a
        /// template part.
        /// </summary>
        static T GetTemplateChildResource<T>(FrameworkElement root, string resourceName, bool required, ref string errors) where T : class
        {
            var res = root.Resources[resourceName];
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "resource", resourceName, res, required, ref errors);
            return res as T;
        }

        /// <summary>
        /// Storyboard-typed shortcut for the generic resource lookup.
        /// </summary>
        static Storyboard GetTemplateChildResource(FrameworkElement root, string resourceName, bool required, ref string errors)
        {
            return GetTemplateChildResource<Storyboard>(root, resourceName, required, ref errors);
        }


        private void InitializeBackgroundPart()
        {
            // Handle part's events.
            this._elementBackground.SizeChanged += this.OnElementCanvasSizeChanged;
        }


        #endregion // Initializing
        #region UI Update & OnTemplateChanged
        /// <summary>
        /// Discards all existing rectangles and rebuilds the grid from the canvas's current
        /// ActualWidth and ActualHeight. Before a canvas is found it does nothing, and a canvas of
        /// zero size ends up empty.
        /// </summary>
        void UpdateSquares()
        {
            // This method will update the squares each time the depedency properties change
            if (this._elementBackground != null)
            {
                ((Panel)this._elementBackground).Children.Clear();
                // Columns continue while i × SquareWidth is below the width, giving ceiling(width
                // / SquareWidth) columns; rows work the same way. Example: a 10×6 canvas with
                // SquareWidth 4 gets columns 0–2 and rows 0–1, six rectangles in all.
                for (int i = 0; i < this._elementBackground.ActualWidth / this.SquareWidth; i++)
                {
                    for (int j = 0; j < this._elementBackground.ActualHeight / this.SquareWidth; j++)
                    {
                        Rectangle rectangle = new Rectangle();
                        // When column and row share parity (i + j even), SquareBrush is used, so
                        // the top-left square gets SquareBrush and each neighbour alternates.
                        rectangle.Fill = ((((i % 2 == 0) && (j % 2 == 0)) || ((i % 2 == 1) && (j % 2 == 1)))
                            ? this.SquareBrush
                            : this.AlternatingSquareBrush);
                        // Min trims edge squares to the space left, so the board ends exactly at
                        // the canvas edge. In the 10×6 example the last column is 2 wide and the
                        // last row is 2 tall.
                        rectangle.Width = Math.Max(0,Math.Min(this.SquareWidth, this._elementBackground.ActualWidth - (i * this.SquareWidth)));
                        rectangle.Height = Math.Max(0,Math.Min(this.SquareWidth, this._elementBackground.ActualHeight - (j * this.SquareWidth)));
                        // Places each square at its grid origin, column i at i × SquareWidth and
                        // row j at j × SquareWidth.
                        Canvas.SetLeft(rectangle, i * this.SquareWidth);
                        Canvas.SetTop(rectangle, j * this.SquareWidth);
                        ((Panel)this._elementBackground).Children.Add(rectangle);
                    }
                }
            }
        }


        #endregion//UI Update & OnTemplateChanged
        #region Events

        /// <summary>
        /// Runs on every canvas resize. The clip is reset each time to the canvas's own bounds, so
        /// nothing paints outside it.
        /// </summary>
        void OnElementCanvasSizeChanged(object sender, SizeChangedEventArgs e)
        {
            // This method handles the redrawing of the squares whenever the background canvas changes size
            this._elementBackground.Clip = new RectangleGeometry()
            {
                Rect = new Windows.Foundation.Rect(0, 0, (this._elementBackground).ActualWidth,
                    (this._elementBackground).ActualHeight)
            };
            // Rebuilding is skipped when the reported size is unchanged, because every rectangle
            // would be discarded and recreated.
            if (e.NewSize != e.PreviousSize)
            {
                UpdateSquares();
            }
        }
        #endregion//Events

        #endregion //Methods
    }
}
