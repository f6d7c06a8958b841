/*
 * Draws a checkerboard of two brushes inside the Canvas template part named by
 * BackgroundElementName. The squares are rebuilt whenever the canvas size, either brush or the
 * square width changes. OnApplyTemplate finds the canvas and hooks its SizeChanged handler. After
 * that, every redraw goes through UpdateSquares, which removes all child rectangles and lays out a
 * fresh grid. Each dependency property callback redraws first and then raises the matching typed
 * event, gated by a private flag that starts true. SquareWidth must stay positive, so a
 * non-positive value is put back to the previous one.
 */
using System;
using System.Globalization;
using System.Linq;
using Windows.Foundation;
using Windows.UI;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Automation.Peers;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Documents;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Animation;
using Windows.UI.Xaml.Media.Imaging;
using Windows.UI.Xaml.Shapes;

namespace C1.Xaml.Extended
{
	/// <summary>
	/// Represents a border that draws a checkered pattern.
	/// </summary>
	[TemplatePart(Name = BackgroundElementName, Type = typeof(Canvas))]
	public class C1CheckeredBorder : Control
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="C1CheckeredBorder"/> class.
		/// </summary>
		public C1CheckeredBorder()
		{
			DefaultStyleKey = typeof(C1CheckeredBorder);
		}

		/// <summary>
		/// When overridden in a derived class, is invoked whenever application code or internal processes (such as a rebuilding layout pass) call <see cref="M:System.Windows.Controls.Control.ApplyTemplate" />. In simplest terms, this means the method is called just before a UI element displays in an application. For more information, see Remarks.
		/// </summary>
		protected override void OnApplyTemplate()
		{
			// Collects messages from template-part verification, and stays empty when the required
			// part was found with the right type.
			string errors = string.Empty;
			base.OnApplyTemplate();
			// The part is required: if it is missing or not a Canvas, errors gets text and the
			// field is null, so no size handler is installed and UpdateSquares does nothing.
			this._elementBackground = this.GetTemplateChild<Canvas>(BackgroundElementName, true, ref errors);
			if (this._elementBackground != null)
			{
				this.InitializeBackgroundPart();
			}
			if (!string.IsNullOrEmpty(errors))
			{
				// if the template has already been applied to the control via the class constructor (because this class is subclassed),
				// Template will be null, so no point in validating it
				if (Template != null && !PlatformIndependent.IsInDesignMode(this))
				{
					throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Template cannot be applied to C1CheckeredBorder.\nDetails: {0}", errors));
				}
            }
            else
            {
                // Reached only when verification recorded no errors.
                OnAfterApplyTemplate();
            }
		}

		/// <summary>
		/// Looks up a named template child and lets ApplyTemplateHelper record a problem in errors.
		/// It returns the child cast to T, or null when the child is absent or of another type.
		/// </summary>
		private T GetTemplateChild<T>(string childName, bool required, ref string errors) where T : class
		{
			var child = GetTemplateChild(childName);
			ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "template part", childName, child, required, ref errors);
			return child as T;
		}

		/// <summary>
		/// Follows the same verify-and-cast pattern, but for an entry in the root element's
		/// resource dictionary rather than a template child.
		/// </summary>
		private static T GetTemplateChildResource<T>(FrameworkElement root, string resourceName, bool required, ref string errors) where T : class
		{
			var child = root.Resources[resourceName];
			ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "resource", resourceName, child, required, ref errors);
			return child as T;
		}
		private static Storyboard GetTemplateChildResource(FrameworkElement root, string resourceName, bool required, ref string errors)
		{
			return GetTemplateChildResource<Storyboard>(root, resourceName, required, ref errors);
		}

		private void OnAfterApplyTemplate()
		{
		}

		internal const string BackgroundElementName = "Background";
		internal Canvas _elementBackground;

		private void InitializeBackgroundPart()
		{
			// Redraws follow the canvas's own size, so the grid matches the area it actually
			// covers.
			this._elementBackground.SizeChanged += (object s, SizeChangedEventArgs e) =>
			{
				// The clip is reset to the current bounds on every size event, so nothing drawn in
				// the canvas renders outside it.
				this._elementBackground.Clip = new RectangleGeometry() { Rect = new Rect(0, 0, this._elementBackground.ActualWidth, this._elementBackground.ActualHeight) };
				// The clip refresh runs on every event, but the costlier rebuild of all rectangles
				// runs only when the size really differs.
				if (e.NewSize != e.PreviousSize)
				{
					UpdateSquares();
				}
			};
		}

		private void OnSquareBrushChanged(Brush oldValue)
		{
			UpdateSquares();
		}

		private void OnAlternatingSquareBrushChanged(Brush oldValue)
		{
			UpdateSquares();
		}

		/// <summary>
		/// Rejects zero, negative and NaN widths, since NaN &gt; 0 is false. Assigning oldValue
		/// re-enters this method through OnSquareWidthPropertyChanged with a positive width, so
		/// that nested call does the redraw.
		/// </summary>
		private void OnSquareWidthChanged(double oldValue)
		{
			if (this.SquareWidth > 0)
			{
				UpdateSquares();
			}
			else
			{
				SquareWidth = oldValue;
			}
		}
		private void UpdateSquares()
		{
			if (_elementBackground != null)
			{
				// All rectangles are recreated each time, so none keep a stale brush or size.
				_elementBackground.Children.Clear();

				// The bound is fractional, so a partial last column is included: width 10 and
				// SquareWidth 4 give 2.5, so i runs 0, 1, 2.
				for (int i = 0; i < (_elementBackground.ActualWidth / SquareWidth); i++)
				{
					for (int j = 0; j < _elementBackground.ActualHeight / SquareWidth; j++)
					{
						Rectangle rect = new Rectangle();
						// Squares whose column and row have the same parity use SquareBrush and
						// the others use AlternatingSquareBrush. For example, (0,0) and (1,1) get
						// SquareBrush, while (1,0) and (0,1) get the alternate.
						rect.Fill = ((i % 2 == 0 && j % 2 == 0) || (i % 2 == 1 && j % 2 == 1)) ? SquareBrush : AlternatingSquareBrush;
						// Clamps the last column to the remaining width: with width 10 and
						// SquareWidth 4, column 2 at left 8 gets width min(4, 2) = 2.
						rect.Width = Math.Max(0, Math.Min(SquareWidth, _elementBackground.ActualWidth - (i * SquareWidth)));
						rect.Height = Math.Max(0, Math.Min(SquareWidth, _elementBackground.ActualHeight - (j * SquareWidth)));
						Canvas.SetLeft(rect, i * SquareWidth);
						Canvas.SetTop(rect, j * SquareWidth);
						_elementBackground.Children.Add(rect);
					}
				}
			}
		}
		        public Brush SquareBrush
        {
            get { return (Brush)GetValue(SquareBrushProperty); }
            set { SetValue(SquareBrushProperty, value); }
        }

        public event EventHandler<PropertyChangedEventArgs<Brush>> SquareBrushChanged;
			
			
		/// <summary>
		/// While false, brush changes still redraw but SquareBrushChanged is not raised. Only
		/// OnSquareBrushPropertyChanged reads it.
		/// </summary>
		private bool _throwSquareBrushChanged = true;

		/// <summary>
		/// The default is an opaque light gray SolidColorBrush. As a metadata default, that one
		/// brush instance is shared by every control that does not set its own.
		/// </summary>
		public static readonly DependencyProperty SquareBrushProperty = DependencyProperty.Register("SquareBrush", typeof(Brush), typeof(C1CheckeredBorder), new PropertyMetadata((object)new SolidColorBrush(Color.FromArgb((byte)255, (byte)215, (byte)215, (byte)215)), new PropertyChangedCallback(OnSquareBrushPropertyChanged)));




        /// <summary>
        /// Redraws before raising SquareBrushChanged, so handlers see the canvas already updated.
        /// The event carries both the old and the new brush.
        /// </summary>
        private static void OnSquareBrushPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var owner = d as C1CheckeredBorder;
            var oldValue = (Brush)e.OldValue;
            owner.OnSquareBrushChanged(oldValue);
            if (owner.SquareBrushChanged != null && owner._throwSquareBrushChanged)
            {
                owner.SquareBrushChanged(owner, new PropertyChangedEventArgs<Brush>()
                     { 
                        OldValue = (Brush)e.OldValue, NewValue = (Brush)e.NewValue 
                    });
            }
        }
        public Brush AlternatingSquareBrush
        {
            get { return (Brush)GetValue(AlternatingSquareBrushProperty); }
            set { SetValue(AlternatingSquareBrushProperty, value); }
        }

        public event EventHandler<PropertyChangedEventArgs<Brush>> AlternatingSquareBrushChanged;
			
			
		private bool _throwAlternatingSquareBrushChanged = true;

		/// <summary>
		/// The default alternate is a white SolidColorBrush, so the default board is light gray and
		/// white.
		/// </summary>
		public static readonly DependencyProperty AlternatingSquareBrushProperty = DependencyProperty.Register("AlternatingSquareBrush", typeof(Brush), typeof(C1CheckeredBorder), new PropertyMetadata((object)new SolidColorBrush((Windows.UI.Color)Colors.White), new PropertyChangedCallback(OnAlternatingSquareBrushPropertyChanged)));




        /// <summary>
        /// Uses the same order as SquareBrush: redraw first, then AlternatingSquareBrushChanged if
        /// it has subscribers and its flag is true.
        /// </summary>
        private static void OnAlternatingSquareBrushPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var owner = d as C1CheckeredBorder;
            var oldValue = (Brush)e.OldValue;
            owner.OnAlternatingSquareBrushChanged(oldValue);
            if (owner.AlternatingSquareBrushChanged != null && owner._throwAlternatingSquareBrushChanged)
            {
                owner.AlternatingSquareBrushChanged(owner, new PropertyChangedEventArgs<Brush>()
                     { 
                        OldValue = (Brush)e.OldValue, NewValue = (Brush)e.NewValue 
                    });
            }
        }
        public double SquareWidth
        {
            get { return (double)GetValue(SquareWidthProperty); }
            set { SetValue(SquareWidthProperty, value); }
        }

        public event EventHandler<PropertyChangedEventArgs<double>> SquareWidthChanged;
			
			
		private bool _throwSquareWidthChanged = true;

		public static readonly DependencyProperty SquareWidthProperty = DependencyProperty.Register("SquareWidth", typeof(double), typeof(C1CheckeredBorder), new PropertyMetadata((object)4d, new PropertyChangedCallback(OnSquareWidthPropertyChanged)));




        /// <summary>
        /// When OnSquareWidthChanged reverts a non-positive value, this callback runs again nested
        /// inside itself. SquareWidthChanged therefore fires for the revert before it fires for the
        /// rejected value.
        /// </summary>
        private static void OnSquareWidthPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var owner = d as C1CheckeredBorder;
            var oldValue = (double)e.OldValue;
            owner.OnSquareWidthChanged(oldValue);
            if (owner.SquareWidthChanged != null && owner._throwSquareWidthChanged)
            {
                owner.SquareWidthChanged(owner, new PropertyChangedEventArgs<double>()
                     { 
                        OldValue = (double)e.OldValue, NewValue = (double)e.NewValue 
                    });
            }
        }
        public CornerRadius CornerRadius
        {
            get { return (CornerRadius)GetValue(CornerRadiusProperty); }
            set { SetValue(CornerRadiusProperty, value); }
        }


        /// <summary>
        /// Registered without metadata, so it has no callback, and changing it does not trigger
        /// UpdateSquares.
        /// </summary>
        public static readonly DependencyProperty CornerRadiusProperty = DependencyProperty.Register("CornerRadius", typeof(CornerRadius), typeof(C1CheckeredBorder), null);
    }
	}
