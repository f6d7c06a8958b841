/*
 * Renders a set of solid-color rectangles, arranged by a C1RadialPanel between StartAngle and
 * EndAngle, into a WriteableBitmap and publishes it as an ImageBrush through Output, so the
 * brush's color runs around a circle from Color1 to Color2. Changing a color rebuilds the
 * rectangles, changing Angle rotates the panel, and a size change squares it; each path ends in
 * OnOutputChanged, which takes the snapshot and raises OutputChanged. Until one snapshot succeeds,
 * every LayoutUpdated tries again.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;

namespace C1.Silverlight
{
	internal class C1CircularGradientBrushBuilder : UserControl
	{
		#region Fields

		/// <summary>
		/// Holds one rectangle per color step; it is both the control's content and the visual that
		/// OnOutputChanged snapshots.
		/// </summary>
		private C1RadialPanel _radialPanel;
		/// <summary>
		/// Set true once a snapshot pass finishes without an exception; while false, each
		/// LayoutUpdated retries.
		/// </summary>
		private bool _isLoadedOk;

		#endregion

		#region C'tor

		public C1CircularGradientBrushBuilder()
		{
			// The control itself is drawn fully transparent; its visible result is the bitmap
			// published through Output.
			Opacity = 0;
			CreateElements();
			SizeChanged += OnSizeChanged;
			LayoutUpdated += C1CircularGradientBrushBuilder_LayoutUpdated;
			// Does nothing yet, since ActualWidth and ActualHeight are still zero; later calls
			// come from the handlers.
			OnOutputChanged();
		}

		void C1CircularGradientBrushBuilder_LayoutUpdated(object sender, object e)
		{
			if (!_isLoadedOk)
			{
				OnOutputChanged();
			}
		}

		private void CreateElements()
		{
			_radialPanel = new C1RadialPanel();

			Content = _radialPanel;
		}
		#endregion

		#region Dependency Properties

		/// <summary>
		/// Output Dependency Property
		/// </summary>
		public static readonly DependencyProperty OutputProperty =
			DependencyProperty.Register(
				"Output",
				typeof(Brush),
				typeof(C1CircularGradientBrushBuilder),
				new PropertyMetadata(null, null));

		/// <summary>
		/// Gets or sets the output.
		/// </summary>
		/// <value>The output.</value>
		public Brush Output
		{
			get { return (Brush)GetValue(OutputProperty); }
			private set { SetValue(OutputProperty, value); }
		}



		/// <summary>
		/// Color1 Dependency Property
		/// </summary>
		public static readonly DependencyProperty Color1Property =
			DependencyProperty.Register(
				"Color1",
				typeof(Color),
				typeof(C1CircularGradientBrushBuilder),
				new PropertyMetadata(Colors.Transparent, OnColorChanged));

		/// <summary>
		/// Gets or sets the color.
		/// </summary>
		/// <value>The color.</value>
		public Color Color1
		{
			get { return (Color)GetValue(Color1Property); }
			set { SetValue(Color1Property, value); }
		}

		/// <summary>
		/// Color2 Dependency Property
		/// </summary>
		public static readonly DependencyProperty Color2Property =
			DependencyProperty.Register(
				"Color2",
				typeof(Color),
				typeof(C1CircularGradientBrushBuilder),
				new PropertyMetadata(Colors.Transparent, OnColorChanged));

		/// <summary>
		/// Gets or sets the color.
		/// </summary>
		/// <value>The color.</value>
		public Color Color2
		{
			get { return (Color)GetValue(Color2Property); }
			set { SetValue(Color2Property, value); }
		}

		private static void OnColorChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
		{
			(obj as C1CircularGradientBrushBuilder).OnColorChanged();
		}

		private void OnColorChanged()
		{
			// Only two stops are kept, Color1 at offset 0 and Color2 at offset 1, so every
			// rectangle's color is a straight blend of the two.
			_gradientStops.Clear();
			_gradientStops.Add(new GradientStop() { Offset = 0, Color = Color1 });
			_gradientStops.Add(new GradientStop() { Offset = 1, Color = Color2 });

			_radialPanel.Children.Clear();


			// Steps from 0 by 1/count while the sum stays at or below 1, adding one rectangle per
			// step; with count 100 that is about 101 rectangles, the last step depending on
			// floating-point rounding of the running sum.
			double itemCount = 0;
			while (itemCount <= 1)
			{
				Color currentColor = GetColorFromGradientStops(itemCount);
				_radialPanel.Children.Add(new Rectangle() {Fill = new SolidColorBrush(currentColor) });
				itemCount += (1.0 / count);
			}

			OnOutputChanged();
		}

		/// <summary>
		/// Angle Dependency Property
		/// </summary>
		public static readonly DependencyProperty AngleProperty =
			DependencyProperty.Register(
				"Angle",
				typeof(double),
				typeof(C1CircularGradientBrushBuilder),
				new PropertyMetadata(0.0, OnAngleChanged));

		/// <summary>
		/// Gets or sets the angle.
		/// </summary>
		/// <value>The angle.</value>
		public double Angle
		{
			get { return (double)GetValue(AngleProperty); }
			set { SetValue(AngleProperty, value); }
		}
		private static void OnAngleChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
		{
			(obj as C1CircularGradientBrushBuilder).OnAngleChanged();
		}

		private void OnAngleChanged()
		{
			// The panel always spans a full 360 degrees, shifted by Angle plus adjustableAngle;
			// for Angle 90 it runs from 91.3 to 451.3.
			_radialPanel.StartAngle = Angle + adjustableAngle;
			_radialPanel.EndAngle =  360+Angle + adjustableAngle;
			OnOutputChanged();
		}
		#endregion

		#region  SizeChanged

		void OnSizeChanged(object sender, SizeChangedEventArgs args)
		{
			if (ActualHeight > 0 && ActualWidth > 0)
			{
				// The panel is kept square at the smaller side, so a 200 by 150 control gives a
				// 150 by 150 panel.
				var height = Math.Min(ActualHeight, ActualWidth);
				_radialPanel.Width = _radialPanel.Height = height;

				// The snapshot is queued on the dispatcher instead of being taken inside the
				// size-change handler.
				Dispatcher.BeginInvoke(() => OnOutputChanged());
			}
		}
		#endregion

		#region OnOutputChanged
		public EventHandler OutputChanged;


		public void OnOutputChanged()
		{
			// Before the first layout pass both sizes are zero, so nothing is rendered and
			// _isLoadedOk keeps its value.
			if (ActualHeight > 0 && ActualWidth > 0)
			{
				// Captures the panel as it is now; later changes to the panel reach Output only
				// through another call.
				WriteableBitmap wb = new WriteableBitmap(_radialPanel, null);
				try
				{
					_isLoadedOk = false;
					// In design mode no brush is set and no event is raised, yet _isLoadedOk still
					// becomes true, which stops the LayoutUpdated retries.
					if (!PlatformIndependent.IsInDesignMode(this))
					{
					   Brush brush = new ImageBrush()
						{
							 
							Stretch = Stretch.None,
							ImageSource = wb
						};
						Output = brush;
					   
						if (OutputChanged != null)
						{
							OutputChanged(this, null);
						}
						
					}
					_isLoadedOk = true;
				}
				catch
				{
					_isLoadedOk = false;
				}
			}
		}
		#endregion

		#region GetColorFromGradientStops

		/// <summary>
		/// Interpolates linearly between the nearest stop at or below offset and the nearest at or
		/// above it. No stops give transparent black; a single stop, an offset outside all stops,
		/// or an exact match returns that stop's color unchanged.
		/// </summary>
		private Color GetColorFromGradientStops(double offset)
		{
			if (_gradientStops == null || _gradientStops.Count == 0)
			{
				return Color.FromArgb(0, 0, 0, 0);
			}
			if (_gradientStops.Count == 1)
			{
				return _gradientStops[0].Color;
			}

			double leftMostOffset = double.MinValue;
			double rightMostOffset = double.MaxValue;
			int leftIndex = -1;
			int rightIndex = -1;

			for (int i = 0; i < _gradientStops.Count; i++)
			{
				var stop = _gradientStops[i];
				if (leftMostOffset < stop.Offset && stop.Offset <= offset)
				{
					leftMostOffset = stop.Offset;
					leftIndex = i;
				}
				if (rightMostOffset > stop.Offset && stop.Offset >= offset)
				{
					rightMostOffset = stop.Offset;
					rightIndex = i;
				}
			}

			if (leftIndex == -1)
			{
				return _gradientStops[rightIndex].Color;
			}
			if (rightIndex == -1)
			{
				return _gradientStops[leftIndex].Color;
			}
			if (leftIndex == rightIndex)
			{
				return _gradientStops[leftIndex].Color;
			}

			var leftMostStopColor = _gradientStops[leftIndex].Color;
			var rightMostStopColor = _gradientStops[rightIndex].Color;
			var xLen = rightMostOffset - leftMostOffset;
			// Each weight is the other stop's share of the distance: with stops at 0 and 1 and
			// offset 0.25, leftWeight is 0.75 and rightWeight 0.25, so pure red to pure blue gives
			// R 191 and B 63 once the byte cast truncates.
			var leftWeight = (float)((rightMostOffset - offset) / xLen);
			var rightWeight = (float)((offset - leftMostOffset) / xLen);
			Color c = new Color();
			c = new Color
			{
				A = (byte)(leftWeight * leftMostStopColor.A + rightWeight * rightMostStopColor.A),
				R = (byte)(leftWeight * leftMostStopColor.R + rightWeight * rightMostStopColor.R),
				B = (byte)(leftWeight * leftMostStopColor.B + rightWeight * rightMostStopColor.B),
				G = (byte)(leftWeight * leftMostStopColor.G + rightWeight * rightMostStopColor.G),
			};


			return c;
		}

		#endregion

		#region GradientStopList
		private GradientStopCollection _gradientStops = new GradientStopCollection();


		#endregion

		/// <summary>
		/// Number of color steps; consecutive rectangles are sampled 1/count apart.
		/// </summary>
		private int count = 100;

		private double adjustableAngle = 1.3;
	}

}
