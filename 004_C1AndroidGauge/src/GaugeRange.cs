/*
 * Describes one band on a gauge: its colour, start and end values, name, thickness and border
 * styling, each held as a dependency property. Every registration carries a callback that raises
 * PropertyChanged with that property's name. As a result, a change made through any setter reaches
 * subscribers, such as a range collection, without extra code in the setters. The protected
 * GetValue and SetValue helpers route the CLR properties to the dependency property store for this
 * instance.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using C1.Android.Core;
using Android.Graphics;

namespace C1.Android.Gauge
{
	/// <summary>
	/// Range on the gauge.
	/// </summary>
	public class GaugeRange : IDependencyObject, INotifyPropertyChanged
	{
		/// <summary>
		/// Light grey used when no colour is set. C1BulletGraph gives its own ranges different
		/// colours in their initializers.
		/// </summary>
		public static readonly Color? DefaultColor = ColorEx.FromARGB(255, 240, 240, 240);

		/// <summary>
		/// The registered defaults are Min 0, Max 100, Thickness 1, a transparent border of width
		/// 0, no name and no dashes. They apply until a setter is called, and DefaultMin and
		/// DefaultMax below restate the Min and Max values.
		/// </summary>
		public static readonly DependencyProperty ColorProperty =
			DependencyPropertyEx.Register<GaugeRange, Color?>(nameof(Color), DefaultColor, null, (r, o, n) => { r.OnPropertyChanged(ColorPropertyName); });

		public const string ColorPropertyName = nameof(Color);

		public static readonly DependencyProperty MinProperty =
			DependencyPropertyEx.Register<GaugeRange, double>(nameof(Min), 0, null, (r, o, n) => { r.OnPropertyChanged(MinPropertyName); });

		public const string MinPropertyName = nameof(Min);

		public static readonly DependencyProperty MaxProperty =
			DependencyPropertyEx.Register<GaugeRange, double>(nameof(Max), 100, null, (r, o, n) => { r.OnPropertyChanged(MaxPropertyName); });

		public const string MaxPropertyName = nameof(Max);

		public static readonly DependencyProperty NameProperty =
			DependencyPropertyEx.Register<GaugeRange, string>(nameof(Name), null, null, (r, o, n) => { r.OnPropertyChanged(NamePropertyName); });

		public const string NamePropertyName = nameof(Name);

		public static readonly DependencyProperty ThicknessProperty =
			DependencyPropertyEx.Register<GaugeRange, double>(nameof(Thickness), 1, null, (r, o, n) => { r.OnPropertyChanged(ThicknessPropertyName); });

		public const string ThicknessPropertyName = nameof(Thickness);

		public static readonly DependencyProperty BorderColorProperty =
		DependencyPropertyEx.Register<GaugeRange, Color?>(nameof(BorderColor), ColorEx.Transparent, null, (r, o, n) => { r.OnPropertyChanged(BorderColorPropertyName); });

		public const string BorderColorPropertyName = nameof(BorderColor);

		public static readonly DependencyProperty BorderWidthProperty =
			DependencyPropertyEx.Register<GaugeRange, double>(nameof(BorderWidth), 0, null, (r, o, n) => { r.OnPropertyChanged(BorderWidthPropertyName); });

		public const string BorderWidthPropertyName = nameof(BorderWidth);

		public static readonly DependencyProperty BorderDashesProperty =
			DependencyPropertyEx.Register<GaugeRange, double[]>(nameof(BorderDashes), null, null, (r, o, n) => { r.OnPropertyChanged(BorderDashesPropertyName); });

		public const string BorderDashesPropertyName = nameof(BorderDashes);

		protected void SetValue(DependencyProperty dp, object value)
		{
			// Stores the value for this instance. PropertyChanged is raised by the registered
			// change callbacks, not by this method.
			dp.SetValue(this, value, true);
		}

		protected object GetValue(DependencyProperty dp)
		{
			return dp.GetValue(this);
		}

		public event PropertyChangedEventHandler PropertyChanged; 

		/// <summary>
		/// Copies the handler to a local before the null test, so a subscriber removed between the
		/// test and the call cannot leave a null delegate to invoke.
		/// </summary>
		protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
		{
			var h = PropertyChanged;
			if (h != null)
			{
				h(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		public const double DefaultMin = 0;

		public const double DefaultMax = 100;

		public GaugeRange()
		{ }

		public Color? Color
		{
			get { return (Color?)GetValue(ColorProperty); }
			set { SetValue(ColorProperty, value); }
		}

		public double Min
		{
			get { return (double)GetValue(MinProperty); }
			set { SetValue(MinProperty, value); }
		}

		public double Max
		{
			get { return (double)GetValue(MaxProperty); }
			set { SetValue(MaxProperty, value); }
		}

		public string Name
		{
			get { return (string)GetValue(NameProperty); }
			set { SetValue(NameProperty, value); }
		}

		public double Thickness
		{
			get { return (double)GetValue(ThicknessProperty); }
			set { SetValue(ThicknessProperty, value); }
		}

		public Color? BorderColor
		{
			get { return (Color?)GetValue(BorderColorProperty); }
			set { SetValue(BorderColorProperty, value); }
		}

		public double BorderWidth
		{
			get { return (double)GetValue(BorderWidthProperty); }
			set { SetValue(BorderWidthProperty, value); }
		}

		/// <summary>
		/// Dash lengths for the border. null is the registered default.
		/// </summary>
		public double[] BorderDashes
		{
			get { return (double[])GetValue(BorderDashesProperty); }
			set { SetValue(BorderDashesProperty, value); }
		}
	}
}
