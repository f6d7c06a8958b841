using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using C1.UWP.Core;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Media;

namespace C1.UWP.Gauge
{
	/// <summary>
	/// Specifies the event data for gauge value change events.
	/// </summary>
	public class GaugeValueEventArgs : EventArgs
	{
		/// <summary>
		/// Specifies gauge value.
		/// </summary>
		public double Value { get; set; }

		/// <summary>
		/// Initializes a new instance of the GaugeValueEventArgs class.
		/// </summary>
		/// <param name="value">Specifies gauge value.</param>
		public GaugeValueEventArgs(double value)
		{
			Value = value;
		}
	}
	/// <summary>
	/// Specifies the range on gauge.
	/// </summary>
	public class GaugeRange : DependencyObject, INotifyPropertyChanged
	{
		#region constants

		/// <summary>Constant indicating the name of the <see cref="Color"/> property.</summary>
		public const string ColorPropertyName = "Color";
		/// <summary>Constant indicating the name of the <see cref="Min"/> property.</summary>
		public const string MinPropertyName = "Min";
		/// <summary>Constant indicating the name of the <see cref="Max"/> property.</summary>
		public const string MaxPropertyName = "Max";
		/// <summary>Constant indicating the name of the <see cref="Name"/> property.</summary>
		public const string NamePropertyName = "Name";
		/// <summary>Constant indicating the name of the <see cref="Thickness"/> property.</summary>
		public const string ThicknessPropertyName = "Thickness";
		/// <summary>Constant indicating the name of the <see cref="BorderColor"/> property.</summary>
		public const string BorderColorPropertyName = "BorderColor";
		/// <summary>Constant indicating the name of the <see cref="BorderWidth"/> property.</summary>
		public const string BorderWidthPropertyName = "BorderWidth";
		/// <summary>Constant indicating the name of the <see cref="BorderDashes"/> property.</summary>
		public const string BorderDashesPropertyName = "BorderDashes";

		/// <summary>Constant indicating default range min value.</summary>
		public const double DefaultMin = 0d;
		/// <summary>Constant indicating default range max value.</summary>
		public const double DefaultMax = 100d;

		#endregion

		#region fields

		/// <summary>
		/// Identifies the <see cref="Color"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty ColorProperty;

		/// <summary>
		/// Identifies the <see cref="Min"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty MinProperty;

		/// <summary>
		/// Identifies the <see cref="Max"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty MaxProperty;

		/// <summary>
		/// Identifies the <see cref="Name"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty NameProperty;

		/// <summary>
		/// Identifies the <see cref="Thickness"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty ThicknessProperty;

		/// <summary>
		/// Identifies the <see cref="BorderColor"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty BorderColorProperty;

		/// <summary>
		/// Identifies the <see cref="BorderWidth"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty BorderWidthProperty;

		/// <summary>
		/// Identifies the <see cref="BorderDashes"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty BorderDashesProperty;

		/// <summary>Specifies default gauge range color.</summary>
		public static readonly Brush DefaultColor = ColorEx.FromARGB(255, 240, 240, 240);
		#endregion

		#region construction

		/// <summary>
		/// Static field initializers run before this body, so DefaultColor is already set when it
		/// is passed as the default for ColorProperty. Each callback only passes the change on as
		/// PropertyChanged under the matching name constant, and GaugeRangeCollection relays that
		/// event.
		/// </summary>
		static GaugeRange()
		{
			// The default is one brush object, shared by every range whose Color has not been set.
			ColorProperty = DependencyPropertyEx.Register((GaugeRange p) => p.Color, DefaultColor, null, (r, o, n) => r.OnPropertyChanged(ColorPropertyName));

			MinProperty = DependencyPropertyEx.Register((GaugeRange p) => p.Min, DefaultMin, null, (r, o, n) => r.OnPropertyChanged(MinPropertyName));

			MaxProperty = DependencyPropertyEx.Register((GaugeRange p) => p.Max, DefaultMax, null, (r, o, n) => r.OnPropertyChanged(MaxPropertyName));

			NameProperty = DependencyPropertyEx.Register((GaugeRange p) => p.Name, null, null, (r, o, n) => r.OnPropertyChanged(NamePropertyName));

			// Thickness is relative, so the default 1 is the full relative size. C1BulletGraph,
			// for example, gives its target range 0.8.
			ThicknessProperty = DependencyPropertyEx.Register((GaugeRange p) => p.Thickness, 1d, null, (r, o, n) => r.OnPropertyChanged(ThicknessPropertyName));

			// A new range shows no border, because the border colour is transparent and the border
			// width is zero.
			BorderColorProperty = DependencyPropertyEx.Register((GaugeRange p) => p.BorderColor, ColorEx.Transparent, null, (r, o, n) => r.OnPropertyChanged(BorderColorPropertyName));

			BorderWidthProperty = DependencyPropertyEx.Register((GaugeRange p) => p.BorderWidth, 0d, null, (r, o, n) => r.OnPropertyChanged(BorderWidthPropertyName));

			BorderDashesProperty = DependencyPropertyEx.Register((GaugeRange p) => p.BorderDashes, null, null, (r, o, n) => r.OnPropertyChanged(BorderDashesPropertyName));
		}
		#endregion

		#region object model

		/// <summary>
		/// Gets or sets a <see cref="Brush"/> that specifies the color of range.
		/// </summary>
		public Brush Color
		{
			get { return (Brush)GetValue(ColorProperty); }
			set { SetValue(ColorProperty, value); }
		}

		/// <summary>
		/// Gets or sets minimum value of range.
		/// </summary>
		public double Min
		{
			// Min is stored as given, with no check against Max, so a range with Min above Max is
			// accepted.
			get { return (double)GetValue(MinProperty); }
			set { SetValue(MinProperty, value); }
		}

		/// <summary>
		/// Gets or sets maximum value of range.
		/// </summary>
		public double Max
		{
			get { return (double)GetValue(MaxProperty); }
			set { SetValue(MaxProperty, value); }
		}

		/// <summary>
		/// Gets or sets name of range.
		/// </summary>
		public string Name
		{
			get { return (string)GetValue(NameProperty); }
			set { SetValue(NameProperty, value); }
		}

		/// <summary>
		/// Gets or sets relative thickness of range.
		/// </summary>
		/// <remarks>
		/// The thickness is relative to the size of <see cref="GaugeBase.View"/> property of gauge.
		/// </remarks>
		public double Thickness
		{
			get { return (double)GetValue(ThicknessProperty); }
			set { SetValue(ThicknessProperty, value); }
		}

		/// <summary>
		/// Gets or sets a <see cref="Brush"/> that specifies the border color of range.
		/// </summary>
		public Brush BorderColor
		{
			get { return (Brush)GetValue(BorderColorProperty); }
			set { SetValue(BorderColorProperty, value); }
		}

		/// <summary>
		/// Gets or sets border width of <see cref="GaugeRange"/>.
		/// </summary>
		public double BorderWidth
		{
			get { return (double)GetValue(BorderWidthProperty); }
			set { SetValue(BorderWidthProperty, value); }
		}

		/// <summary>
		/// Gets or sets a set of pairs of double values that define the lengths of dash and space in border.
		/// </summary>
		public double[] BorderDashes
		{
			// The array is stored by reference. Changing its elements in place calls no SetValue,
			// so no PropertyChanged is raised; assign a new array to report a change.
			get { return (double[])GetValue(BorderDashesProperty); }
			set { SetValue(BorderDashesProperty, value); }
		}


		#endregion

		/// <summary>
		/// Initializes a new instance of the <see cref="GaugeRange"/> class.
		/// </summary>
		public GaugeRange()
		{
		}

		#region INotifyPropertyChanged
		/// <summary>
		/// Occurs when a property value changes.
		/// </summary>
		/// <remarks>
		/// This event is necessary to support the two-way binding between the range 
		/// properties and corresponding controls. Controls modify existing ranges when
		/// they are added, while gauge raises this event only when the whole collection changes.
		/// </remarks>
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Raises the <see cref="PropertyChanged"/> event.
		/// </summary>
		/// <param name="propertyName">
		/// The name of the property that changes.
		/// </param>
		protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
		{
			// The handler is copied to a local first, so an unsubscribe between the null check and
			// the call cannot leave a null delegate to invoke.
			PropertyChangedEventHandler changedHandler = PropertyChanged;
			if (changedHandler != null)
			{
				changedHandler(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		#endregion
	}
}
