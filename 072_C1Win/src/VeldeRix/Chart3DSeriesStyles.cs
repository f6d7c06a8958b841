/*
 * Holds style settings for data point symbols and plotted lines. Most setters report through
 * NotifyChanges inherited from Notifier. Chart3DLineStyle also builds a GDI+ Pen from its settings
 * and can tell whether it still holds its default values.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Globalization;
using C1.Util.Localization;

namespace C1.Win.VeldeRix
{
	/// <summary>
	/// Style of the symbol at each data point on the Series object.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class Chart3DSymbolStyle : Notifier
	{
		private int _sizeInPixels = 5;
		private Color _color = Color.Empty;
		private SymbolShapeEnum _shape = SymbolShapeEnum.None;
		/// <summary>
		/// Set by any Shape assignment, even one repeating the current value, so it records that a
		/// shape was chosen explicitly.
		/// </summary>
		internal bool shapeSet = false;
		private Color _outlineColor = Color.Empty;
		private int _outlineWidth = 1;

		internal Chart3DSymbolStyle()
		{}

		internal Chart3DSymbolStyle(int size, Color color, SymbolShapeEnum shape)
		{
			_sizeInPixels = size;
			_color = color;
			_shape = shape;			
		}

		/// <summary>
		/// Gets or sets the size of a data point symbol.
		/// </summary>
		[XmlAttribute, RefreshProperties(RefreshProperties.Repaint), localize("Gets or sets the size of a data point symbol")]
		public int Size
		{
			get { return _sizeInPixels; }
			set 
			{ 
				_sizeInPixels = value;
				NotifyChanges();
			}
		}


		[XmlAttribute, RefreshProperties(RefreshProperties.Repaint), localize("Gets or sets the color of a data point symbol")]
		public Color Color
		{
			get { return _color; }
			set 
			{ 
				_color = value;
				NotifyChanges();
			}
		}


		/// <summary>
		/// Gets or sets the shape of a data point symbol.
		/// </summary>
		[XmlAttribute, RefreshProperties(RefreshProperties.Repaint), localize("Gets or sets the shape of a data point symbol")]
		public SymbolShapeEnum Shape
		{
			get { return _shape; }
			set 
			{ 
				shapeSet = true;

				// Unlike the other setters, this one notifies only on an actual change.
				if( _shape != value )
				{
					_shape = value;		
					NotifyChanges(); 
				}
			}
		}


		///<exclude/>
		public override string ToString()
		{
			return _shape.ToString(CultureInfo.CurrentCulture) + ", " + _color.ToString() + ", " + _sizeInPixels.ToString(CultureInfo.CurrentCulture) + " pixel(s)";
		}

		/// <summary>
		/// Gets or sets the outline color of the data point symbol.
		/// </summary>
		[XmlAttribute, RefreshProperties(RefreshProperties.Repaint), localize("Gets or sets the outline color of the data point symbol")]
		public Color OutlineColor
		{
			get { return _outlineColor; }
			set 
			{ 
				_outlineColor = value;
				NotifyChanges();
			}
		}


		/// <summary>
		/// Gets or sets the outline width of the data point symbol.
		/// </summary>
		[XmlAttribute, RefreshProperties(RefreshProperties.Repaint), DefaultValue(1), localize("Gets or sets the outline width of the data point symbol")]
		public int OutlineWidth
		{
			get { return _outlineWidth; }
			set 
			{ 
				// Negative widths are clamped to 0 instead of rejected.
				if (value < 0)
					value = 0;

				_outlineWidth = value;
				NotifyChanges();
			}
		}
	}


	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class Chart3DLineStyle : Notifier
	{
		/// <summary>
		/// Thickness 0 gives a GDI+ pen of the thinnest possible width.
		/// </summary>
		private float _fThickness = 0.0F;
		private Color _color = Color.Black;
		private LinePatternEnum _LinePattern = LinePatternEnum.Solid;

		internal Chart3DLineStyle()
		{}

		internal Chart3DLineStyle(float thickness, Color color, LinePatternEnum pattern)
		{
			_fThickness = thickness;
			_color = color;
			_LinePattern = pattern;		
		}

		[XmlAttribute, RefreshProperties(RefreshProperties.Repaint), localize("Gets or sets the thickness of a plotted line")]
		public float Thickness
		{
			get { return _fThickness; }
			set 
			{ 
				// Unchanged values and values outside 0..1000 are ignored without notification.
				if (_fThickness != value && value >=0 && value <= 1000)
				{
					_fThickness = value;
					NotifyChanges();
				}
			}
		}


		[XmlAttribute, RefreshProperties(RefreshProperties.Repaint), localize("Gets or sets the color of a plotted line")]
		public Color Color
		{
			get { return _color; }
			set 
			{ 
				_color = value;
				NotifyChanges();
			}
		}


		[XmlAttribute, RefreshProperties(RefreshProperties.Repaint), localize("Gets or sets the pattern of a plotted line")]
		public LinePatternEnum Pattern
		{
			get { return _LinePattern; }
			set 
			{ 
				_LinePattern = value;
				NotifyChanges();
			}
		}


		///<exclude/>
		public override string ToString()
		{
			return _color.ToString() + ", " + _fThickness.ToString(CultureInfo.CurrentCulture) + " pixel(s), " + _LinePattern.ToString();
		}

		/// <summary>
		/// The caller owns the returned Pen and must dispose it.
		/// </summary>
		internal Pen CreatePen()
		{
			Pen pen = new Pen(_color, _fThickness);
			// The cast relies on LinePatternEnum's numeric values lining up with DashStyle's.
			pen.DashStyle = (DashStyle)_LinePattern;
			return pen;
		}

		internal bool IsDefaultLine
		{
			get
			{
				// Matches exactly the field initializers and the values Reset restores: thickness
				// 0, black, solid.
				if(_fThickness == 0)
					if(Color.Equals(Color.Black))
						return (_LinePattern==LinePatternEnum.Solid);
				return false;
			}
		}

		/// <summary>
		/// Restores defaults without calling NotifyChanges, so listeners are not told.
		/// </summary>
		internal void Reset()
		{
			_fThickness = 0.0F;
			_color = Color.Black;
			_LinePattern = LinePatternEnum.Solid;
		}
	}

}
