/*
 * Holds the stroke color, stroke width, fill color and font of a chart element. Its owner is an
 * IStyleOwner that supplies the chart field. The font lives in a FontHolder chained to a parent
 * holder, and the holder's PropertyChanged is routed into OnPropertyChanged, so font edits notify
 * the field just as the other setters do. A props table saves and loads the four values.
 * ShouldSerialize and Reset treat null colors and a width of 15 as defaults, and CopyTo pushes the
 * values onto a runtime chart style.
 */
using System;
using System.Drawing;
using C1.Win.BeldaTor.Serialization;
using C1.Win.BeldaTor;
using C1.Win.FlexReport.Serialization;
using System.ComponentModel;
using SmartAssembly = SmartAssembly.Attributes;
using System.Reflection;

namespace C1.Win.FlexReport.FlexChart
{
	public class ChartStyle : ChartObject
	{
		#region Constants & static

		/// <summary>
		/// The float literal 15.0f widens to exactly 15.0 as a double.
		/// </summary>
		private const double
			c_DefStrokeWidth = 15.0f;
		#endregion
		#region Fields

		/// <summary>
		/// Null means no color has been set. It is the default, and ShouldSerialize treats it as
		/// unchanged.
		/// </summary>
		private Color? _strokeColor = null;
		private double _strokeWidth = c_DefStrokeWidth;
		private Color? _fillColor = null;
		private FontHolder _font;
		#endregion

		#region Ctor
		internal ChartStyle(IStyleOwner owner, FontHolder parentFontHolder)
		{
			Owner = owner;
			// The holder is created and subscribed once here. SetParentFontHolder later swaps only
			// its parent, so this subscription stays valid for the life of the style.
			_font = new FontHolder(parentFontHolder);
			_font.PropertyChanged += FontChanged;
		}
		#endregion

		#region Internal
		#region Serialization

		internal bool ShouldSerialize()
		{
			return _strokeColor != null
			|| _strokeWidth != c_DefStrokeWidth
			|| _fillColor != null
			|| _font.ShouldSerialize();
		}

		/// <summary>
		/// Fields are set directly, so Reset raises no change itself, apart from any the font
		/// holder sends through FontChanged.
		/// </summary>
		internal void Reset()
		{
			_strokeColor = null;
			_strokeWidth = c_DefStrokeWidth;
			_fillColor = null;
			_font.Reset();
		}

		[Obfuscation(Exclude = true)]
		[SmartAssembly.DoNotObfuscate]
		private bool ShouldSerializeFont()
		{
			return _font.ShouldSerialize();
		}

		[Obfuscation(Exclude = true)]
		[SmartAssembly.DoNotObfuscate]
		private void ResetFont()
		{
			_font.Reset();
		}
		#endregion

		internal override IC1PropsTable GetPropsTable()
		{
			return s_PropsTable;
		}

		internal virtual void FontChanged(object sender, PropertyChangedEventArgs e)
		{
			OnPropertyChanged();
		}

		internal void SetParentFontHolder(FontHolder value)
		{
			_font.Parent = value;
		}
		/// <summary>
		/// Hides the base Owner with the IStyleOwner type. The getter casts, so a base owner of
		/// another type would throw.
		/// </summary>
		internal IStyleOwner Owner
		{
			get { return (IStyleOwner)base.Owner; }
			set { base.Owner = value; }
		}
		#endregion

		#region Public
		public override FlexChartFieldBase Field
		{
			get
			{
				if (Owner != null)
					return Owner.Field;
				return null;
			}
		}

		[DefaultValue(null)]
		public Color? StrokeColor
		{
			get { return _strokeColor; }
			set
			{
				if (_strokeColor == value)
					return;

				_strokeColor = value;
				OnPropertyChanged();
			}
		}

		[DefaultValue(c_DefStrokeWidth)]
		public double StrokeWidth
		{
			get { return _strokeWidth; }
			set
			{
				if (_strokeWidth == value)
					return;
				_strokeWidth = value;
				OnPropertyChanged();
			}
		}

		[DefaultValue(null)]
		public Color? FillColor
		{
			get { return _fillColor; }
			set
			{
				if (_fillColor == value)
					return;

				_fillColor = value;
				OnPropertyChanged();
			}
		}

		public FontHolder Font
		{
			get { return _font; }
			set
			{
				// The value is copied into the existing holder, which is never replaced. When
				// AssignFrom returns false, no notification is raised.
				if (!_font.AssignFrom(value))
					return;

				OnPropertyChanged();
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void CopyTo(C1.Win.BeldaTor.FlexChart.ChartStyle dst)
		{
			dst.FillColor = FillColor;
			dst.StrokeColor = StrokeColor;
			// dst receives the holder's Font value, not the holder itself.
			dst.Font = Font.Font;
			dst.StrokeWidth = StrokeWidth;
		}
		#endregion

		#region ICloneable
		public override object CreateSame()
		{
			// The copy shares this style's owner and font parent, whereas ChartOptions.CreateSame
			// leaves the owner null.
			return new ChartStyle(Owner, _font.Parent);
		}

		public override void AssignFrom(object source)
		{
			// A source that is not a ChartStyle is ignored. The copy itself calls no
			// OnPropertyChanged, though the font holder may raise its own event.
			ChartStyle src = source as ChartStyle;
			if (src == null)
				return;

			_fillColor = src._fillColor;
			_font.AssignFrom(src._font);
			_strokeColor = src._strokeColor;
			_strokeWidth = src._strokeWidth;
		}
		#endregion

		#region PropsTable
		private static readonly PropsTable s_PropsTable = new PropsTable();

		private class PropsTable : C1PropsTable<ChartStyle>
		{
			public PropsTable()
			{
				RegisterProp(
					c_StrokeColor,
					delegate(C1WriterBase w, ChartStyle o)
					{
						// No default is passed for colors; null stands for the unset value.
						w.WriteNullableColor(c_StrokeColor, o._strokeColor);
					},
					delegate(C1ReaderBase r, ChartStyle o)
					{
						o._strokeColor = r.ReadNullableColor();
					});
				RegisterProp(
					c_StrokeWidth,
					delegate(C1WriterBase w, ChartStyle o)
					{
						w.WriteDouble(c_StrokeWidth, o._strokeWidth, c_DefStrokeWidth);
					},
					delegate(C1ReaderBase r, ChartStyle o)
					{
						o._strokeWidth = r.ReadDouble();
					});
				RegisterProp(
					c_FillColor,
					delegate(C1WriterBase w, ChartStyle o)
					{
						w.WriteNullableColor(c_FillColor, o._fillColor);
					},
					delegate(C1ReaderBase r, ChartStyle o)
					{
						o._fillColor = r.ReadNullableColor();
					});
				RegisterProp(
					c_Font,
					delegate(C1WriterBase w, ChartStyle o)
					{
						// The font is written from, and read back into, the existing holder, so
						// the holder and its event subscription survive loading.
						w.WriteFont(c_Font, o._font);
					},
					delegate(C1ReaderBase r, ChartStyle o)
					{
						r.ReadFont(o._font);
					});
			}

			private const string
				c_StrokeColor = "StrokeColor",
				c_StrokeWidth = "StrokeWidth",
				c_FillColor = "FillColor",
				c_Font = "Font";
		}
		#endregion
	}
}
