using System;
using System.Text;
using System.Drawing;
using System.Drawing.Design;
using System.Runtime.Serialization;
using System.Security.Permissions;
using System.Reflection;
using SmartAssembly.Attributes;


namespace C1.MisaVia
{
	/// <summary>
	/// Defines an object that is used to fill the interiors of graphical elements, such as rectangles, ellipses, pies, polygons, and paths.
	/// Current implementation does not support images or gradient brushes.
	/// </summary>
	[Serializable]

	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	[DoNotObfuscate]
	public class C1Brush : ISerializable
	{
		#region ** fields
		/// <summary>
		/// Style of the brush.
		/// </summary>
		C1BrushStyleEnum _style;
		/// <summary>
		/// Color of the background.
		/// </summary>
		Color _backColor = PlatformIndependenceHelper.GetColor(0);
		/// <summary>
		/// Color of the foreground.
		/// </summary>
		Color _foreColor = PlatformIndependenceHelper.GetColor(0);
		/// <summary>
		/// The <see cref="Brush"/> object that is constructed internally.
		/// </summary>
		Brush _brush;

		#endregion

		#region ** Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="C1Brush"/> class.
		/// </summary>
		public C1Brush()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="C1Brush"/> class with specified native <see cref="Brush"/>.
		/// </summary>
		/// <param name="brush">Specifies the brush.</param>
		internal C1Brush(Brush brush)
		{
			// brush must not be null, because InitFromBrush calls Equals on it.
			InitFromBrush(brush);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="C1Brush"/> class using specified colors and <see cref="C1BrushStyleEnum"/>.
		/// </summary>
		/// <param name="foreColor">Specifies the foreground color.</param>
		/// <param name="backColor">Specifies the background color.</param>
		/// <param name="style">Specifies the style of the brush.</param>
		public C1Brush(Color foreColor, Color backColor, C1BrushStyleEnum style)
		{
			_foreColor = foreColor;
			_backColor = backColor;
			_style = style;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="C1Brush"/> class using specified background <see cref="Color"/> and Style = <see cref="C1BrushStyleEnum.Solid"/>.
		/// </summary>
		/// <param name="backColor">Specifies the background color.</param>
		public C1Brush(Color backColor)
		{
			// Solid brushes use only the background color. The foreground color stays at its field
			// default.
			_backColor = backColor;
			_style = C1BrushStyleEnum.Solid;
		}
		
		#endregion

		#region ** Properties

		/// <summary>
		/// Gets or sets a <see cref="Color"/> structure that represents the foreground color of the brush.
		/// </summary>
		public Color ForeColor
		{
			get
			{
				return _foreColor;
			}
			set
			{
				_foreColor = value;
				// Each setter discards the cached brush so the next read rebuilds it from the new
				// values. A Brush obtained earlier is disposed, so callers must not keep it across
				// changes.
				OnPropertyChanged();
			}
		}
		/// <summary>
		/// Gets or sets a <see cref="Color"/> structure that represents the background color of the brush.
		/// </summary>
		public Color BackColor
		{
			get
			{
				return _backColor;
			}
			set
			{
				_backColor = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Gets or sets <see cref="C1BrushStyleEnum"/> that represents the style of the brush.
		/// </summary>
		public C1BrushStyleEnum Style
		{
			get
			{
				return _style;
			}
			set
			{
				_style = value;
				OnPropertyChanged();
			}
		}
		/// <summary>
		/// Gets <see cref="Brush"/> object that represents the brush.
		/// </summary>
		public Brush Brush
		{
			get
			{
				return BrushInternal;
			}
		}
		/// <summary>
		/// Gets or sets <see cref="Brush"/> object that represents the brush.
		/// </summary>
		internal Brush BrushInternal
		{
			get
			{
				// The brush is built lazily and cached until a property change or InitFromBrush
				// replaces it.
				if (_brush == null)
				{
					switch (_style)
					{
						case C1BrushStyleEnum.Transparent:
							_brush = Brushes.Transparent;
							break;
						case C1BrushStyleEnum.BackwardDiagonal:
							_brush = new System.Drawing.Drawing2D.HatchBrush(System.Drawing.Drawing2D.HatchStyle.BackwardDiagonal, _foreColor, _backColor);
							break;
						case C1BrushStyleEnum.Cross:
							_brush = new System.Drawing.Drawing2D.HatchBrush(System.Drawing.Drawing2D.HatchStyle.Cross, _foreColor, _backColor);
							break;
						case C1BrushStyleEnum.DiagonalCross:
							_brush = new System.Drawing.Drawing2D.HatchBrush(System.Drawing.Drawing2D.HatchStyle.DiagonalCross, _foreColor, _backColor);
							break;
						case C1BrushStyleEnum.ForwardDiagonal:
							_brush = new System.Drawing.Drawing2D.HatchBrush(System.Drawing.Drawing2D.HatchStyle.ForwardDiagonal, _foreColor, _backColor);
							break;
						case C1BrushStyleEnum.Horizontal:
							_brush = new System.Drawing.Drawing2D.HatchBrush(System.Drawing.Drawing2D.HatchStyle.Horizontal, _foreColor, _backColor);
							break;
						case C1BrushStyleEnum.Vertical:
							_brush = new System.Drawing.Drawing2D.HatchBrush(System.Drawing.Drawing2D.HatchStyle.Vertical, _foreColor, _backColor);
							break;
						case C1BrushStyleEnum.Wave:
							_brush = new System.Drawing.Drawing2D.HatchBrush(System.Drawing.Drawing2D.HatchStyle.Wave, _foreColor, _backColor);
							break;
						case C1BrushStyleEnum.ZigZag:
							_brush = new System.Drawing.Drawing2D.HatchBrush(System.Drawing.Drawing2D.HatchStyle.ZigZag, _foreColor, _backColor);
							break;
						case C1BrushStyleEnum.Percent20:
							_brush = new System.Drawing.Drawing2D.HatchBrush(System.Drawing.Drawing2D.HatchStyle.Percent20, _foreColor, _backColor);
							break;
						// Solid and any style not listed above produce a SolidBrush of the
						// background color.
						default:
							_brush = new SolidBrush(_backColor);
							break;
					}
				}
				return _brush;
			}
			set
			{
				InitFromBrush(value);
			}
		}
		private void InitFromBrush(Brush brush)
		{
			// The previously cached brush is disposed before the new one is stored.
			OnPropertyChanged();
			_brush = brush;
			// Brush types other than transparent, solid and hatch keep style Solid with both
			// colors reset. The given brush stays cached until a property changes.
			_style = C1BrushStyleEnum.Solid;
			_foreColor = PlatformIndependenceHelper.GetColor(0);
			_backColor = PlatformIndependenceHelper.GetColor(0);
			if (brush.Equals(Brushes.Transparent))
			{
				_style = C1BrushStyleEnum.Transparent;
			}
			else if (brush is SolidBrush)
			{
				_backColor = ((SolidBrush)brush).Color;
			}
			else if (brush is System.Drawing.Drawing2D.HatchBrush)
			{
				_foreColor = ((System.Drawing.Drawing2D.HatchBrush)brush).ForegroundColor;
				_backColor = ((System.Drawing.Drawing2D.HatchBrush)brush).BackgroundColor;
				switch (((System.Drawing.Drawing2D.HatchBrush)brush).HatchStyle)
				{
					case System.Drawing.Drawing2D.HatchStyle.BackwardDiagonal:
						_style = C1BrushStyleEnum.BackwardDiagonal;
						break;
					case System.Drawing.Drawing2D.HatchStyle.Cross:
						_style = C1BrushStyleEnum.Cross;
						break;
					case System.Drawing.Drawing2D.HatchStyle.DiagonalCross:
						_style = C1BrushStyleEnum.DiagonalCross;
						break;
					case System.Drawing.Drawing2D.HatchStyle.ForwardDiagonal:
						_style = C1BrushStyleEnum.ForwardDiagonal;
						break;
					case System.Drawing.Drawing2D.HatchStyle.Horizontal:
						_style = C1BrushStyleEnum.Horizontal;
						break;
					case System.Drawing.Drawing2D.HatchStyle.Vertical:
						_style = C1BrushStyleEnum.Vertical;
						break;
					case System.Drawing.Drawing2D.HatchStyle.Wave:
						_style = C1BrushStyleEnum.Wave;
						break;
					case System.Drawing.Drawing2D.HatchStyle.ZigZag:
						_style = C1BrushStyleEnum.ZigZag;
						break;
					case System.Drawing.Drawing2D.HatchStyle.Percent20:
						_style = C1BrushStyleEnum.Percent20;
						break;
					// Hatch styles with no matching C1BrushStyleEnum value fall back to
					// ForwardDiagonal. Their colors are kept.
					default:
						_style = C1BrushStyleEnum.ForwardDiagonal;
						break;
				}
			}
		}
		#endregion

		#region ** helpers
		void OnPropertyChanged()
		{
			if (_brush != null && !_brush.Equals(Brushes.Transparent))
			{
				_brush.Dispose();
			}
			_brush = null;
		}		
		#endregion

		#region ** Serialization

		[SecurityPermissionAttribute(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.SerializationFormatter)]
		void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
		{
			// Only the values the style uses are written. Transparent writes the style alone,
			// Solid adds backColor, and hatch styles add foreColor as well. The constructor below
			// must read keys under the same conditions, or GetString throws for a missing key.
			info.AddValue("style", _style, typeof(C1BrushStyleEnum));
			if (_style != C1BrushStyleEnum.Transparent)
			{
				info.AddValue("backColor", GetARGBstring(_backColor));
				if (_style != C1BrushStyleEnum.Solid)
				{
					info.AddValue("foreColor", GetARGBstring(_foreColor));
				}
			}
		}

		[SecurityPermissionAttribute(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.SerializationFormatter)]
		protected C1Brush(SerializationInfo info, StreamingContext context)
		{
			_style = (C1BrushStyleEnum)info.GetValue("style", typeof(C1BrushStyleEnum));
			if (_style != C1BrushStyleEnum.Transparent)
			{
				string strColor = info.GetString("backColor");
				_backColor = PlatformIndependenceHelper.ParseARGBString(strColor);
				if (_style != C1BrushStyleEnum.Solid)
				{
					strColor = info.GetString("foreColor");
					_foreColor = PlatformIndependenceHelper.ParseARGBString(strColor);
				}
			}
			// The native brush is not serialized and is rebuilt on first access.
			OnPropertyChanged();
		}

		#endregion

		/// <summary>
		/// Compares the brush with specified object.
		/// </summary>
		/// <param name="obj">Specified <see cref="Object"/>.</param>
		/// <returns>True if is the same.</returns>
		public override bool Equals(object obj)
		{
			C1Brush other = obj as C1Brush;
			if (other != null)
			{
				return _style == other._style && _foreColor.ToArgb() == other._foreColor.ToArgb() && _backColor.ToArgb() == other._backColor.ToArgb();
			}
			return Brush.Equals(obj);
		}

		/// <summary>
		/// Returns object hash code.
		/// </summary>
		/// <returns>Hash code.</returns>
		public override int GetHashCode()
		{
			// The hash is built from the same settings that Equals compares.
			return ((int)_style) ^ _foreColor.ToArgb() ^ (_backColor.ToArgb() * 31);
		}

		/// <summary>
		/// Creates string representation of the color.
		/// </summary>
		/// <param name="color">Specified <see cref="Color"/>.</param>
		/// <returns>The text version of the color.</returns>
		public static string GetARGBstring(Color color)
		{
			// The output is four decimal components in A, R, G, B order separated by ", ". For
			// example, opaque red gives "255, 255, 0, 0".
			return color.A.ToString() + ", " + color.R.ToString() + ", " + color.G.ToString() + ", " + color.B.ToString();
		}
	}
}
