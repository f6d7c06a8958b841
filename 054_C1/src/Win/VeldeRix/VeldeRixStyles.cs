/*
 * Defines the two style objects that charts use for point symbols and plotted lines. Both derive
 * from Notifier, and their setters call NotifyChanges after storing a value so the owner can
 * react. Chart3DSymbolStyle holds the size, color, shape and outline, while Chart3DLineStyle holds
 * the thickness, color and dash pattern and can turn them into a GDI+ Pen.
 */
namespace C1.Win.VeldeRix
{
	[System.ComponentModel.TypeConverterAttribute(typeof(System.ComponentModel.ExpandableObjectConverter))]
	public class Chart3DSymbolStyle : C1.Win.VeldeRix.Notifier
	{
		private int _Size = 5;
		/// <summary>
		/// Color.Empty means no color has been set.
		/// </summary>
		private System.Drawing.Color _Color = System.Drawing.Color.Empty;
		private C1.Win.VeldeRix.SymbolShapeEnum _Shape;
		/// <summary>
		/// Becomes true the first time Shape is assigned, even with an unchanged value, and nothing
		/// here resets it; both constructors leave it false.
		/// </summary>
		internal bool shapeAssigned = false;
		private System.Drawing.Color _OutlineColor = System.Drawing.Color.Empty;
		private int _OutlineWidth = 1;
		internal Chart3DSymbolStyle()
		{
		}
		
		internal Chart3DSymbolStyle(int Size, System.Drawing.Color Color, C1.Win.VeldeRix.SymbolShapeEnum Shape)
		{
			this._Size = Size;
			this._Color = Color;
			this._Shape = Shape;
		}
		
		[System.Xml.Serialization.XmlAttribute(), System.ComponentModel.RefreshPropertiesAttribute(System.ComponentModel.RefreshProperties.Repaint), C1.Util.Localization.LocalizedDescription("Gets or sets the size of a data point symbol")]
		public int Size
		{
			get
			{
				return this._Size;
			}
			set
			{
				this._Size = value;
				this.NotifyChanges();
			}
		}
		
		[System.Xml.Serialization.XmlAttribute(), System.ComponentModel.RefreshPropertiesAttribute(System.ComponentModel.RefreshProperties.Repaint), C1.Util.Localization.LocalizedDescription("Gets or sets the color of a data point symbol")]
		public System.Drawing.Color Color
		{
			get
			{
				return this._Color;
			}
			set
			{
				this._Color = value;
				this.NotifyChanges();
			}
		}
		
		[System.Xml.Serialization.XmlAttribute(), System.ComponentModel.RefreshPropertiesAttribute(System.ComponentModel.RefreshProperties.Repaint), C1.Util.Localization.LocalizedDescription("Gets or sets the shape of a data point symbol")]
		public C1.Win.VeldeRix.SymbolShapeEnum Shape
		{
			get
			{
				return this._Shape;
			}
			set
			{
				this.shapeAssigned = true;
				// Notifies only when the shape actually changes, unlike the other setters, which
				// always notify.
				if (this._Shape!=value)
				{
					this._Shape = value;
					this.NotifyChanges();
				}
			}
		}
		public override string ToString()
		{
			// Joins the shape, color and size with commas; a property grid shows this as the
			// collapsed value.
			return _Shape.ToString() + ", " + _Color.ToString() + ", " + _Size.ToString() + " pixel(s)";
		}
		
		[System.Xml.Serialization.XmlAttribute(), System.ComponentModel.RefreshPropertiesAttribute(System.ComponentModel.RefreshProperties.Repaint), C1.Util.Localization.LocalizedDescription("Gets or sets the outline color of the data point symbol")]
		public System.Drawing.Color OutlineColor
		{
			get
			{
				return this._OutlineColor;
			}
			set
			{
				this._OutlineColor = value;
				this.NotifyChanges();
			}
		}
		
		[System.Xml.Serialization.XmlAttribute(), System.ComponentModel.RefreshPropertiesAttribute(System.ComponentModel.RefreshProperties.Repaint), System.ComponentModel.DefaultValue(1), C1.Util.Localization.LocalizedDescription("Gets or sets the outline width of the data point symbol")]
		public int OutlineWidth
		{
			get
			{
				return this._OutlineWidth;
			}
			set
			{
				// Negative widths are clamped to 0 instead of being rejected.
				if (value<0)
				{
					value = 0;
				}
				this._OutlineWidth = value;
				this.NotifyChanges();
			}
		}
	}
	[System.ComponentModel.TypeConverterAttribute(typeof(System.ComponentModel.ExpandableObjectConverter))]
	public class Chart3DLineStyle : C1.Win.VeldeRix.Notifier
	{
		/// <summary>
		/// Zero by default; together with black and Solid, this is what isDefault treats as the
		/// default.
		/// </summary>
		private float _Thickness;
		private System.Drawing.Color _Color = System.Drawing.Color.Black;
		private C1.Win.VeldeRix.LinePatternEnum _Pattern;
		internal Chart3DLineStyle()
		{
		}
		
		internal Chart3DLineStyle(float Thickness, System.Drawing.Color Color, C1.Win.VeldeRix.LinePatternEnum Pattern)
		{
			this._Thickness = Thickness;
			this._Color = Color;
			this._Pattern = Pattern;
		}
		
		[System.Xml.Serialization.XmlAttribute(), System.ComponentModel.RefreshPropertiesAttribute(System.ComponentModel.RefreshProperties.Repaint), C1.Util.Localization.LocalizedDescription("Gets or sets the thickness of a plotted line")]
		public float Thickness
		{
			get
			{
				return this._Thickness;
			}
			set
			{
				// Values outside 0 to 1000, or equal to the current one, are ignored silently with
				// no notification.
				if ((this._Thickness != value) && (value >= 0) && (value <= 1000))
				{
					this._Thickness = value;
					this.NotifyChanges();
				}
			}
		}
		
		[System.Xml.Serialization.XmlAttribute(), System.ComponentModel.RefreshPropertiesAttribute(System.ComponentModel.RefreshProperties.Repaint), C1.Util.Localization.LocalizedDescription("Gets or sets the color of a plotted line")]
		public System.Drawing.Color Color
		{
			get
			{
				return this._Color;
			}
			set
			{
				this._Color = value;
				this.NotifyChanges();
			}
		}
		
		[System.Xml.Serialization.XmlAttribute(), System.ComponentModel.RefreshPropertiesAttribute(System.ComponentModel.RefreshProperties.Repaint), C1.Util.Localization.LocalizedDescription("Gets or sets the pattern of a plotted line")]
		public C1.Win.VeldeRix.LinePatternEnum Pattern
		{
			get
			{
				return this._Pattern;
			}
			set
			{
				this._Pattern = value;
				this.NotifyChanges();
			}
		}
		public override string ToString()
		{
			// The thickness is formatted with the current culture, so the decimal separator
			// varies.
			return  _Color.ToString() + ", " + _Thickness.ToString(System.Globalization.CultureInfo.CurrentCulture) + " pixel(s), " + _Pattern.ToString();
		}
		/// <summary>
		/// The caller owns the returned Pen and must dispose of it.
		/// </summary>
		internal System.Drawing.Pen CreatePen()
		{
			System.Drawing.Pen innerPen = new System.Drawing.Pen(_Color, _Thickness);
			// This is a direct numeric cast, so the LinePatternEnum values must line up with
			// DashStyle.
			innerPen.DashStyle = (System.Drawing.Drawing2D.DashStyle)this._Pattern;
			return innerPen;
		}
		internal bool isDefault
		{
			get
			{
				// A style counts as default only with thickness 0, black and Solid, the same
				// values ResetToDefaults writes.
				if (_Thickness==0)
				{
					if (Color.Equals(System.Drawing.Color.Black))
					{
						return Pattern==LinePatternEnum.Solid;
					}
				}
				return false;
			}
		}
		internal void ResetToDefaults()
		{
			// The fields are written directly, so no NotifyChanges is raised.
			this._Thickness = 0;
			this._Color = System.Drawing.Color.Black;
			this._Pattern = LinePatternEnum.Solid;
		}
	}
}
