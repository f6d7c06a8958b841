/*
 * Produces an Output brush by recolouring a design brush so that it follows an input colour. Each
 * colour in DesignBrush is taken relative to DesignColor, and the same offset in saturation,
 * luminance and alpha is applied to the Input brush's colour. The element is collapsed and not
 * hit-testable, so it never draws or takes input. Any change to DesignColor, DesignBrush or Input
 * rebuilds Output in OnOutputChanged and raises PropertyChanged for "Output". That event is how
 * bindings on the read-only Output see the new brush.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Text;
using Windows.Foundation;
using Windows.UI;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media;

namespace C1.Xaml
{
	/// <summary>
	/// Builds brush instance from the specified brush input based upon the design brush.
	/// </summary>
	public class C1BrushBuilder : FrameworkElement, INotifyPropertyChanged
	{
		#region DesignColor dependency property

		/// <summary>
		/// Gets or sets color from which brush is based.
		/// </summary>
		public Color DesignColor
		{
			get
			{
				return (Color)(GetValue(DesignColorProperty) ?? Colors.Transparent);
			}
			set
			{
				SetValue(DesignColorProperty, value);
			}
		}

		/// <summary>
		/// The <see cref="DesignColor"/> property.
		/// </summary>
		public static readonly DependencyProperty DesignColorProperty =
			DependencyProperty.Register("DesignColor", typeof(Color), typeof(C1BrushBuilder), new PropertyMetadata(default(Color), OnDesignColorPropertyChanged));

		private static void OnDesignColorPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			(d as C1BrushBuilder).OnOutputChanged();
		}

		#endregion

		#region DesignBrush dependency property

		/// <summary>
		/// Gets or sets the design brush.
		/// </summary>
		public Brush DesignBrush
		{
			get
			{
				return (Brush)GetValue(DesignBrushProperty);
			}
			set
			{
				SetValue(DesignBrushProperty, value);
			}
		}

		/// <summary>
		/// The <see cref="DesignBrush"/> property.
		/// </summary>
		public static readonly DependencyProperty DesignBrushProperty =
			DependencyProperty.Register("DesignBrush", typeof(Brush), typeof(C1BrushBuilder), new PropertyMetadata(null, OnDesignBrushPropertyChanged));

		private static void OnDesignBrushPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			(d as C1BrushBuilder).OnOutputChanged();
		}

		#endregion

		#region Input dependency property

		/// <summary>
		/// Gets or sets the brush containing color to be replaced instead of color in <see cref="DesignBrush"/>.
		/// </summary>
		public Brush Input
		{
			get
			{
				return (Brush)GetValue(InputProperty);
			}
			set
			{
				SetValue(InputProperty, value);
			}
		}

		/// <summary>
		/// The <see cref="Input"/> property.
		/// </summary>
		public static readonly DependencyProperty InputProperty =
			DependencyProperty.Register("Input", typeof(Brush), typeof(C1BrushBuilder), new PropertyMetadata(null, OnInputPropertyChanged));

		private static void OnInputPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			(d as C1BrushBuilder).OnOutputChanged();
		}

		#endregion

		public event PropertyChangedEventHandler PropertyChanged;

		public C1BrushBuilder()
		{
			Visibility = Visibility.Collapsed;
			IsHitTestVisible = false;
			ExtrapolationMethod = BrushBuilderExtrapolationMethod.Absolute;
			// Set last, so OnOutputChanged does nothing until construction has finished.
			IsInitialized = true;
		}

		/// <summary>
		/// Gets or sets extrapolation method to use.
		/// </summary>
		public BrushBuilderExtrapolationMethod ExtrapolationMethod { get; set; }

		/// <summary>
		/// Gets the output brush.
		/// </summary>
		public Brush Output
		{
			get
			{
				return _brush;
			}
		}

		private bool IsInitialized { get; set; }

		private void OnOutputChanged()
		{
			if (!IsInitialized)
			{
				return;
			}

			var source = Input;
			var target = DesignBrush;
			var destination = DesignColor;

			// No Input yields DesignBrush unchanged, and a non-solid Input is used as is. A solid
			// Input recolours a solid or linear-gradient DesignBrush. Any other DesignBrush,
			// including null, is passed through.
			if (source != null)
			{
				if (source is SolidColorBrush)
				{
					if (target is SolidColorBrush)
					{
						var baseBrush = target as SolidColorBrush;
						// The new colour keeps the input's hue and shifts its saturation,
						// luminance and alpha by how DesignBrush's colour differs from
						// DesignColor; the input's Opacity is carried over.
						_brush = new SolidColorBrush(GetRelativeColor(destination, baseBrush.Color, GetColor(source)))
						{
							Opacity = source.Opacity
						};
					}
					else if (target is GradientBrush)
					{
						var baseBrush = target as GradientBrush;
						GradientBrush returnBrush;

						if (target is LinearGradientBrush)
						{
							var linear = target as LinearGradientBrush;
							returnBrush = new LinearGradientBrush()
							{
								StartPoint = linear.StartPoint,
								EndPoint = linear.EndPoint
							};
						}
						else
						{
							// Gradients other than LinearGradientBrush throw from this change
							// callback when the Input is solid.
							throw new NotSupportedException("RadialGradientBrush");
						}

						// Everything but the stops comes from the design brush, except Opacity,
						// which comes from the input.
						returnBrush.ColorInterpolationMode = baseBrush.ColorInterpolationMode;
						returnBrush.MappingMode = baseBrush.MappingMode;
						returnBrush.RelativeTransform = baseBrush.RelativeTransform;
						returnBrush.SpreadMethod = baseBrush.SpreadMethod;
						returnBrush.Transform = baseBrush.Transform;
						returnBrush.Opacity = source.Opacity;

						var baseColor = GetColor(source);

						// Each stop keeps its offset and is recoloured against the same input
						// colour, so the gradient's layout is preserved while its colours follow
						// the input.
						foreach (var gradientStop in baseBrush.GradientStops)
						{
							returnBrush.GradientStops.Add(new GradientStop()
							{
								Offset = gradientStop.Offset,
								Color = GetRelativeColor(destination, gradientStop.Color, baseColor)
							});
						}

						_brush = returnBrush;
					}
					else
					{
						_brush = target;
					}
				}
				else
				{

					_brush = source;
				}
			}
			else
			{
				_brush = target;
			}

			// Raised after every rebuild, even when Output ends up as the same brush instance.
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Output"));
		}

		private static Color GetColor(Brush brush)
		{
			return (Color)ColorConverter.Convert(brush, typeof(Color));
		}
		
		/// <summary>
		/// Hue comes from relativeColor alone; only saturation, luminance and alpha move by
		/// baseColor2 minus baseColor1. Only alpha is clamped here. For example, relative alpha
		/// 100, baseColor2 alpha 0 and baseColor1 alpha 255 give 100 - 255 = -155, which is clamped
		/// to 0.
		/// </summary>
		internal static Color GetRelativeColor(Color baseColor1, Color baseColor2, Color relativeColor)
		{
			var hcColor1 = new C1HslColor(baseColor1);
			var hcColor2 = new C1HslColor(baseColor2);
			var hcColor3 = new C1HslColor(relativeColor);

			hcColor3.Saturation += hcColor2.Saturation - hcColor1.Saturation;
			hcColor3.Luminance += hcColor2.Luminance - hcColor1.Luminance;
			hcColor3.Alpha = (byte) Math.Max(0, Math.Min(255, (int) hcColor3.Alpha + (hcColor2.Alpha - hcColor1.Alpha)));

			return hcColor3.ToColor();
		}
		
		/// <summary>
		/// Last brush built by OnOutputChanged; null until one of the three properties changes.
		/// </summary>
		private Brush _brush;
	}
}
