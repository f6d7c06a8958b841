using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Collections.Generic;
using System.ComponentModel;

namespace C1.Silverlight.Maps
{
	/// <summary>
	/// Provides longitude latitude measurements to elements of a <see cref="C1Maps"/> control.
	/// </summary>
	/// <remarks>
	/// <para>
	/// The C1MapCanvas is a custom panel that takes the longitude and latitude of child 
	/// elements position into account when measured and arranged.
	/// </para>
	/// <para>
	/// C1MapCanvas works just like a regular Canvas with the addition that the elements 
	/// of the panel are placed according to their longitude and latitude rather than left 
	/// and top properties.
	/// </para>
	/// <para>
	/// There is also the possibility to set Pinpoint. This offsets the element so that the 
	/// pinpoint lies on the element's location. This is useful for visualizing objects in the 
	/// map.
	/// </para>
	/// </remarks>
	public class C1MapCanvas : Panel
	{
		#region ** fields
		/// <summary>
		/// Map whose projection, zoom and center drive arrangement; while null, children are never
		/// arranged.
		/// </summary>
		C1Maps _map;
		#endregion

		#region ** obsolete

		/// <summary>
		/// Gets the longitude and latitude of the point that represents the center of an 
		/// element.
		/// </summary>
		/// <param name="element">The element from which to read the attached property.</param>
		/// <returns>Anchor point of the element (in degrees).</returns>
		[Obsolete("Please use the GetLongLat method instead.")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static Point GetLatLong(DependencyObject element)
		{
			// Reads LongLat, not LatLong, so a value set only through LatLongProperty reaches
			// layout via the change callback.
			return GetLongLat(element);
		}

		/// <summary>
		/// Sets the longitude and latitude value of the element.
		/// </summary>
		/// <param name="element">The element to which to write the attached property.</param>
		/// <param name="value">The anchor point on the element (in degrees).</param>
		[Obsolete("Please use the SetLongLat method instead.")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static void SetLatLong(DependencyObject element, Point value)
		{
			SetLongLat(element, value);
		}

		/// <summary>
		/// Handles the change of the <see cref="LatLongProperty"/> value.
		/// </summary>
		/// <param name="d">
		/// The <see cref="DependencyObject"/> on which the property changes.
		/// </param>
		/// <param name="e">
		/// The <see cref="DependencyPropertyChangedEventArgs"/> containing old and new values.
		/// </param>
		private static void OnLatLongPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			// Copies the point unchanged into LongLat; X and Y are not swapped despite the name
			// order.
			SetLongLat(d, (Point)e.NewValue);
		}

		#endregion

		#region ** field dependency properties

		/// <summary>
		/// Identifies the LatLong dependency property.
		/// </summary>
		/// <remarks>
		/// The attached property to describe the location of the element in latitude and longitude.
		/// The value of the property describes the point on which the element will be anchored.
		/// </remarks>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Obsolete("Please use the LongLat property instead.")]
		public static readonly DependencyProperty LatLongProperty =
			DependencyProperty.RegisterAttached(
				"LatLong", typeof(Point), typeof(C1MapCanvas),
				new PropertyMetadata(new PropertyChangedCallback(OnLatLongPropertyChanged)));

		/// <summary>
		/// Identifies the LongLat dependency property.
		/// </summary>
		/// <remarks>
		/// The attached property to describe the location of the element in latitude and longitude.
		/// The value of the property describes the longitude and latitude on which the element will be anchored.
		/// </remarks>
		public static readonly DependencyProperty LongLatProperty =
			DependencyProperty.RegisterAttached(
				"LongLat", typeof(Point), typeof(C1MapCanvas),
				new PropertyMetadata(new PropertyChangedCallback(OnLongLatPropertyChanged)));

		/// <summary>
		/// Identifies the Pinpoint dependency property.
		/// </summary>
		public static readonly DependencyProperty PinpointProperty =
			DependencyProperty.RegisterAttached(
				"Pinpoint", typeof(Point), typeof(C1MapCanvas),
				new PropertyMetadata(new PropertyChangedCallback(OnPinpointPropertyChanged)));

		#endregion

		#region ** object model
		internal C1Maps ParentMaps
		{
			get { return _map; }
			// Detaching from the previous map first keeps its events from rearranging this panel;
			// setting null only detaches.
			set
			{
				if (_map != null)
				{
					_map.ZoomChanged -= OnZoomChanged;
					_map.CenterChanged -= OnCenterChanged;
					_map.Loaded -= OnLoaded;
					_map.SizeChanged -= OnSizeChanged;
				}
				_map = value;
				if (_map != null)
				{
					_map.ZoomChanged += OnZoomChanged;
					_map.CenterChanged += OnCenterChanged;
					_map.Loaded += OnLoaded;
					_map.SizeChanged += OnSizeChanged;

					InvalidateArrange();
				}
			}
		}

		/// <summary>
		/// Every map change that moves the viewport only needs a new arrange, because positions are
		/// recomputed there from the map.
		/// </summary>
		void OnSizeChanged(object sender, SizeChangedEventArgs e)
		{
			InvalidateArrange();
		}

		void OnLoaded(object sender, RoutedEventArgs e)
		{
			InvalidateArrange();
		}

		void OnCenterChanged(object sender, PropertyChangedEventArgs<Point> e)
		{
			InvalidateArrange();
		}

		void OnZoomChanged(object sender, PropertyChangedEventArgs<double> e)
		{
			InvalidateArrange();
		}

		private static void OnLongLatPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var frameworkElement = d as FrameworkElement;
			if (frameworkElement != null)
			{
				// Cause refreshed measure
				var parent = VisualTreeHelper.GetParent(frameworkElement) as C1MapCanvas;
				// Only direct children reach this; equal values skip the remeasure.
				if (parent != null && !e.OldValue.Equals(e.NewValue))
				{
					parent.InvalidateMeasure();
				}
			}
			// Runs for every element, so templated items inside a ContentPresenter also get
			// rearranged.
			OnLongLatChanged(d, (Point)e.OldValue);
		}

		private static void OnLongLatChanged(DependencyObject element, Point oldValue)
		{
			Invalidate(element);
		}

		private static void OnPinpointChanged(DependencyObject element, Point oldValue)
		{
			Invalidate(element);
		}

		/// <summary>
		/// Covers elements hosted in a ContentPresenter under the canvas; direct children are not
		/// reached here.
		/// </summary>
		private static void Invalidate(DependencyObject element)
		{
			// Find the parent
			var parent = VisualTreeHelper.GetParent(element) as ContentPresenter;
			if (parent != null)
			{
				var common = VisualTreeHelper.GetParent(parent) as C1MapCanvas;
				if (common != null)
				{
					common.InvalidateArrange();
				}
			}
		}
		#endregion

		#region ** overrides

		/// <summary>
		/// Measures the child elements of the panel.
		/// </summary>
		/// <param name="availableSize">
		/// The available size that this element can give to child elements.
		/// </param>
		/// <returns>
		/// A Size value that represents the size that the panel determines it needs
		/// in order to size its children.
		/// </returns>
		/// <remarks>
		/// MeasureOverride is used to inspect all children.
		/// </remarks>
		protected override Size MeasureOverride(Size availableSize)
		{
			foreach (UIElement element in Children)
			{
				if (element != null)
				{
					// Infinite size lets each child report its natural DesiredSize, which
					// arrangement uses unchanged.
					element.Measure(new Size(Double.PositiveInfinity, Double.PositiveInfinity));
				}
			}
			// The panel asks for no space; children are placed freely by map coordinates.
			return new Size(0, 0);
		}

		/// <summary>
		/// Called to arrange and size the content of a C1MapCanvas object.
		/// </summary>
		/// <param name="finalSize">
		/// The size that the parent element computes for the child element, and 
		/// based on which the child element has to arrange itself.
		/// </param>
		/// <returns>
		/// The size that is used after the canvas has arranged its child elements.
		/// </returns>
		/// <remarks>
		/// The C1MapCanvas determines the position of each child element 
		/// relative to the C1Maps map elements zoom, projection and center.
		/// </remarks>
		protected override Size ArrangeOverride(Size finalSize)
		{
			// Guards the division below against a zero viewport width.
			if (_map == null || _map.ViewportWidth == 0)
			{
				return finalSize;
			}

			// Pixels per projected unit, used for both axes. With ActualWidth 800 and
			// ViewportWidth 0.5, factorX is 1600.
			var factorX = _map.ActualWidth / _map.ViewportWidth;
			var center = _map.Projection.Project(_map.Center);
			// Shifts so the projected center lands mid-map. With center.X 0.5, dX = 400 - 800 =
			// -400, and a point at the center maps to 0.5 * 1600 - 400 = 400.
			var dX = _map.ActualWidth / 2 - center.X * factorX;
			var dY = _map.ActualHeight / 2 - center.Y * factorX;

			foreach (UIElement element in Children)
			{
				if (element != null)
				{
					// Get the longitude and latitude of the child element
					Point longLat = GetPoint(element, LongLatProperty);
					// Get the pinpoint of the child element
					Point pinpoint = GetPoint(element, PinpointProperty);

					// Get the element position in viewport size coordinates
					var point = _map.Projection.Project(longLat);

					// A NaN projection is parked far off-screen; whether the element stays still
					// depends only on the bounds test below.
					if (double.IsNaN(point.X) || double.IsNaN(point.Y))
					{
						// element is out of bounds
						point.X = point.Y = -32000;
					}

					// Hide the element if it lies outside the map bounds
					if (longLat.X >= _map.MinLong && longLat.X <= _map.MaxLong &&
						longLat.Y >= _map.MinLat && longLat.Y <= _map.MaxLat)
					{
						// Pinpoint is a pixel offset within the element; a pinpoint of (10, 20)
						// moves the element 10 left and 20 up so that point sits on the location.
						element.Arrange(new Rect(
							point.X * factorX + dX - pinpoint.X,
							point.Y * factorX + dY - pinpoint.Y,
							element.DesiredSize.Width,
							element.DesiredSize.Height));
					}
					else
					{
						// Parked far off-screen so it can return once bounds or location change.
						element.Arrange(new Rect(-32000, -32000, element.DesiredSize.Width, element.DesiredSize.Height));
					}
				}
			}
			return finalSize;
		}

		private static Point GetPoint(UIElement element, DependencyProperty property)
		{
			// Only a local value on the element itself counts here; otherwise the first visual
			// child of a ContentPresenter is read.
			if (element.ReadLocalValue(property) != DependencyProperty.UnsetValue)
			{
				return (Point)element.GetValue(property);
			}

			var presenter = element as ContentPresenter;
			if (presenter != null && VisualTreeHelper.GetChildrenCount(presenter) > 0)
			{
				DependencyObject el = VisualTreeHelper.GetChild(presenter, 0);
				return (Point)el.GetValue(property);
			}
			// Elements without the property fall back to (0, 0), which is then treated as a real
			// location.
			return new Point();
		}
		#endregion

		#region ** object model (dependency properties)

		/// <summary>
		/// Gets the point representing the center of the element
		/// ( a latitude of 0° and longitude 0° is the location on Earth where the 
		/// Equator and the Greenwich meridian cross off of West Africa, 
		/// approximately 585 kilometers (365 miles) south-southwest of Accra, Ghana)
		/// </summary>
		/// <param name="element">The element from which to read the attached property.</param>
		/// <returns>Anchor point of the element (in degrees).</returns>
		public static Point GetLongLat(DependencyObject element)
		{
			if (element == null)
			{
				throw new ArgumentNullException("element");
			}
			return (Point)element.GetValue(LongLatProperty);
		}

		/// <summary>
		/// Sets the point value representing the center of the element.
		/// ( a latitude of 0° and longitude 0° is the location on Earth where the 
		/// Equator and the Greenwich meridian cross off of West Africa, 
		/// approximately 585 kilometers (365 miles) south-southwest of Accra, Ghana)
		/// </summary>
		/// <param name="element">The element to which to write the attached property.</param>
		/// <param name="value">The anchor point on the element (in degrees).</param>
		public static void SetLongLat(DependencyObject element, Point value)
		{
			if (element == null)
			{
				throw new ArgumentNullException("element");
			}
			element.SetValue(LongLatProperty, value);
		}

		/// <summary>
		/// Gets the pinpoint of the element (relative position from the LongLat point).
		/// </summary>
		/// <param name="element">
		/// The object from which the property values are read.
		/// </param>
		/// <returns>
		/// A Point containing the value of the Pinpoint property of the specified object, 
		/// if the property has been set. If the property has not been set, this method 
		/// returns a Point with the Point.X and Point.Y properties equal to 0.0.
		/// </returns>
		public static Point GetPinpoint(DependencyObject element)
		{
			if (element == null)
			{
				throw new ArgumentNullException("element");
			}
			return (Point)element.GetValue(PinpointProperty);
		}

		/// <summary>
		/// Sets the value in the Pinpoint property of a specified object to the value. 
		/// </summary>
		/// <param name="element">
		/// The object on which to set the attached Pinpoint property.
		/// </param>
		/// <param name="value">
		/// A Point that contains the value to set on the Pinpoint attached property.
		/// </param>
		public static void SetPinpoint(DependencyObject element, Point value)
		{
			if (element == null)
			{
				throw new ArgumentNullException("element");
			}
			element.SetValue(PinpointProperty, value);
		}

		/// <summary>
		/// Same pattern as LongLat: direct children remeasure when the value changes, and
		/// presenter-hosted items are rearranged.
		/// </summary>
		private static void OnPinpointPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var frameworkElement = d as FrameworkElement;
			if (frameworkElement != null)
			{
				// Cause refreshed measure
				var parent = VisualTreeHelper.GetParent(frameworkElement) as C1MapCanvas;
				if (parent != null && !e.OldValue.Equals(e.NewValue))
				{
					parent.InvalidateMeasure();
				}
			}
			OnPinpointChanged(d, (Point)e.OldValue);
		}
		#endregion
	}
}
