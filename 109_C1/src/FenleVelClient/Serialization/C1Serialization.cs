/*
 * Captures the settings of a GDI+ brush into a serializable snapshot and rebuilds an equivalent
 * brush from it. The Brush constructor copies whatever the supported brush kinds carry; BrushType
 * records the kind, and the ShouldSerialize methods limit output to the values that kind uses.
 * Arrays, points and rectangles travel as string attributes through Util helpers, while a texture
 * image is nested as a C1DImageData element stored compressed and base64-encoded. ToBrush reverses
 * the capture; C1DIconData encodes icons the same way.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using C1.FenleVelClient.Serialization;
using C1.C1Zip;

namespace C1.FenleVelClient.Serialization
{
	[ C1ClassSerialization(true) ]
	internal class C1DBrush
	{
		#region fields

		/// <summary>
		/// Concrete brush class; it decides which fields matter, which ShouldSerialize methods
		/// return true and which branch ToBrush takes. It is null until the Brush constructor or
		/// the BrushType setter runs.
		/// </summary>
		Type _type = null;

		// properties
		[ XmlAttribute("Color") ]
		Color _color;
		[ XmlAttribute("HatchStyle") ]
		HatchStyle _hatchStyle;
		[ XmlAttribute( "ForegroundColor" ) ]
		Color _foreColor;
		[ XmlAttribute( "BackgroundColor" ) ]
		Color _backColor;
		/// <summary>
		/// Copied as a pair with _blendPositions and rebuilt index by index in CreateBlend, so
		/// positions need at least as many entries as factors.
		/// </summary>
		float[] _blendFactors;
		float[] _blendPositions;
		[ XmlAttribute( "GammaCorrection" ) ]
		bool _gammaCorrection;
		/// <summary>
		/// Interpolation colors of a linear or path gradient, paired by index with _positions in
		/// CreateColorBlend.
		/// </summary>
		Color[] _colors1;
		float[] _positions;
		/// <summary>
		/// The two LinearColors of a linear gradient; ToBrush reads element 0 as the start color
		/// and element 1 as the end color.
		/// </summary>
		Color[] _colors2;
		/// <summary>
		/// Gradient rectangle; for a path gradient ToBrush rebuilds the path from only this
		/// rectangle's four corners.
		/// </summary>
		RectangleF _rect;
		/// <summary>
		/// The six Matrix.Elements values of the brush transform, in the order CreateMatrix passes
		/// them to the Matrix constructor.
		/// </summary>
		float[] _elements;
		[ XmlAttribute( "WrapMode" ) ]
		WrapMode _wrapMode;
		[ XmlAttribute( "CenterColor" ) ]
		Color _centerColor;
		PointF _centerPoint;
		PointF _focusScales;
		Color[] _surroundColors;
		Image _image;

		#endregion
		
		public C1DBrush()
		{
		}

		/// <summary>
		/// Tries each supported kind in turn with as-casts and fills only the first match's fields,
		/// leaving the rest at defaults. For any other brush class only _type is set, so BrushType
		/// later throws and ToBrush returns null.
		/// </summary>
		public C1DBrush( Brush brush )
		{
			this._type = brush.GetType();

			SolidBrush solidBrush = brush as SolidBrush;
			if (solidBrush != null)
			{
				this._color = solidBrush.Color;
			}
			else
			{
				HatchBrush hatchBrush = brush as HatchBrush;
				if ( hatchBrush != null )
				{
					// store properties
					this._hatchStyle = hatchBrush.HatchStyle;
					this._foreColor = hatchBrush.ForegroundColor;
					this._backColor = hatchBrush.BackgroundColor;
				}
				else
				{
					LinearGradientBrush linearBrush = brush as LinearGradientBrush;
					if ( linearBrush != null )
					{
						#region properties
						// A null Blend leaves both blend arrays null, which makes CreateBlend
						// return null.
						if ( linearBrush.Blend != null )
						{
							this._blendFactors = linearBrush.Blend.Factors;
							this._blendPositions = linearBrush.Blend.Positions;
						}
						this._gammaCorrection = linearBrush.GammaCorrection;
						// Interpolation colors are read only when the helper reports them present;
						// otherwise both fields are cleared so ToBrush keeps the constructor's
						// two-color gradient.
						if ( GraphicsUtil.HasInterpolationColors( linearBrush ) )
						{
							if ( linearBrush.InterpolationColors != null )
							{
								this._colors1 = linearBrush.InterpolationColors.Colors;
								this._positions = linearBrush.InterpolationColors.Positions;
							}
						}
						else
						{
							this._colors1 = null;
							this._positions = null;
						}
						this._colors2 = linearBrush.LinearColors;
						this._rect = linearBrush.Rectangle;
						if ( linearBrush.Transform != null )
						{
							this._elements = linearBrush.Transform.Elements;
						}
						this._wrapMode = linearBrush.WrapMode;
						#endregion
					}
					else
					{
						PathGradientBrush pathBrush = brush as PathGradientBrush;
						if ( pathBrush != null )
						{
							#region properties
							if ( pathBrush.Blend != null )
							{
								this._blendFactors = pathBrush.Blend.Factors;
								this._blendPositions = pathBrush.Blend.Positions;
							}
							this._centerColor = pathBrush.CenterColor;
							this._centerPoint = pathBrush.CenterPoint;
							this._focusScales = pathBrush.FocusScales;
							// Any exception while reading InterpolationColors is swallowed and
							// both fields are cleared, so capture continues with the remaining
							// path properties.
							try
							{
								if ( pathBrush.InterpolationColors != null )
								{
									this._colors1 = pathBrush.InterpolationColors.Colors;
									this._positions = pathBrush.InterpolationColors.Positions;
								}
							}
							catch
							{
								this._colors1 = null;
								this._positions = null;
							}
							this._rect = pathBrush.Rectangle;
							this._surroundColors = pathBrush.SurroundColors;
							if ( pathBrush.Transform != null )
							{
								this._elements = pathBrush.Transform.Elements;
							}
							this._wrapMode = pathBrush.WrapMode;
							#endregion
						}
						else
						{
							TextureBrush imageBrush = brush as TextureBrush;
							if ( imageBrush != null )
							{
								#region properties
								this._image = imageBrush.Image;
								if ( imageBrush.Transform != null )
								{
									this._elements = imageBrush.Transform.Elements;
								}
								this._wrapMode = imageBrush.WrapMode;
								#endregion
							}
						}
					}
				}
			}
		}
		/// <summary>
		/// Maps _type to one of five fixed names and back; an unknown type on write or an unknown
		/// name on read throws, so an unrecognised BrushType aborts loading that brush.
		/// </summary>
		[XmlAttribute( "BrushType" )]
		string BrushType
		{
			get
			{
				if ( this._type == typeof( SolidBrush ) )
					return "SolidBrush";
				else if ( this._type == typeof( HatchBrush ) )
					return "HatchBrush";
				else if ( this._type == typeof( LinearGradientBrush ) )
					return "LinearGradientBrush";
				else if ( this._type == typeof( PathGradientBrush ) )
					return "PathGradientBrush";
				else if ( this._type == typeof( TextureBrush ) )
					return "TextureBrush";
				else
					throw new Exception( string.Format( "Unknown type of brush: [{0}].", this._type.FullName ) );
			}
			set
			{
				switch ( value )
				{
					case "SolidBrush":
						this._type = typeof( SolidBrush );
						break;
					case "HatchBrush":
						this._type = typeof( HatchBrush );
						break;
					case "LinearGradientBrush":
						this._type = typeof( LinearGradientBrush );
						break;
					case "PathGradientBrush":
						this._type = typeof( PathGradientBrush );
						break;
					case "TextureBrush":
						this._type = typeof( TextureBrush );
						break;
					default:
						throw new Exception( string.Format( "Unknown type of brush: [{0}].", value ) );
				}
			}
		}

		#region ShouldSerialize
		/// <summary>
		/// Each method pairs with an XML attribute by name and returns true only for the kinds that
		/// use it; a SolidBrush passes just the Color check. Attributes without such a method, like
		/// BlendFactors or Transform, rely on DefaultValue(null) instead.
		/// </summary>
		protected bool ShouldSerializeColor()
		{
			return this._type == typeof( SolidBrush );
		}
		protected bool ShouldSerializeHatchStyle()
		{
			return this._type == typeof( HatchBrush );
		}
		protected bool ShouldSerializeForegroundColor()
		{
			return this._type == typeof( HatchBrush );
		}
		protected bool ShouldSerializeBackgroundColor()
		{
			return this._type == typeof( HatchBrush );
		}
		protected bool ShouldSerializeGammaCorrection()
		{
			return this._type == typeof( LinearGradientBrush );
		}
		protected bool ShouldSerializeWrapMode()
		{
			return this._type == typeof( LinearGradientBrush ) || this._type == typeof( PathGradientBrush ) || this._type == typeof( TextureBrush );
		}
		protected bool ShouldSerializeCenterColor()
		{
			return this._type == typeof( PathGradientBrush );
		}
		protected bool ShouldSerializeImage()
		{
			return this._image != null && this._type == typeof( TextureBrush );
		}
		protected bool ShouldSerializeCenterPoint()
		{
			return this._type == typeof( PathGradientBrush );
		}
		protected bool ShouldSerializeRectangle()
		{
			// TextureBrush is excluded because the constructor never fills _rect for it.
			return this._type == typeof( LinearGradientBrush ) || this._type == typeof( PathGradientBrush );
		}
		protected bool ShouldSerializeFocusScales()
		{
			return this._type == typeof( PathGradientBrush );
		}
		#endregion

		#region complex property converters
		/// <summary>
		/// Private string wrappers expose array, point and rectangle fields as single XML
		/// attributes, leaving the text format to Util in both directions; each setter replaces the
		/// whole field.
		/// </summary>
		[XmlAttribute( "BlendFactors" )]
		[System.ComponentModel.DefaultValue(null)]
		string BlendFactors
		{
			get
			{
				return Util.FloatsToString( _blendFactors );
			}
			set
			{
				_blendFactors = Util.StringToFloats( value );
			}
		}
		[XmlAttribute( "BlendPositions" )]
		[ System.ComponentModel.DefaultValue(null) ]
		string BlendPositions
		{
			get
			{
				return Util.FloatsToString( _blendPositions );
			}
			set
			{
				_blendPositions = Util.StringToFloats( value );
			}
		}
		[ System.ComponentModel.DefaultValue(null) ]
		[XmlAttribute( "InterpolationColorsColors" )]
		string InterpolationColorsColors
		{
			get
			{
				return Util.ColorsToString( _colors1 );
			}
			set
			{
				_colors1 = Util.StringToColors( value );
			}
		}
		[System.ComponentModel.DefaultValue(null)]
		[XmlAttribute( "InterpolationColorsPositions" )]
		string InterpolationColorsPositions
		{
			get
			{
				return Util.FloatsToString( _positions );
			}
			set
			{
				_positions = Util.StringToFloats( value );
			}
		}
		[XmlAttribute( "LinearColors" )]
		[ System.ComponentModel.DefaultValue(null) ]
		string LinearColors
		{
			get
			{
				return Util.ColorsToString( _colors2 );
			}
			set
			{
				_colors2 = Util.StringToColors( value );
			}
		}
		[XmlAttribute( "Rectangle" )]
		string Rectangle
		{
			get
			{
				return Util.RectToString( _rect );
			}
			set
			{
				_rect = Util.StringToRect( value );
			}
		}
		[XmlAttribute("Transform")]
		[System.ComponentModel.DefaultValue(null)]
		string Transform
		{
			get
			{
				return Util.FloatsToString( _elements );
			}
			set
			{
				_elements = Util.StringToFloats( value );
			}
		}
		[XmlAttribute( "CenterPoint" )]
		string CenterPoint
		{
			get
			{
				return Util.PointFToString( _centerPoint );
			}
			set
			{
				_centerPoint = Util.StringToPointF( value );
			}
		}
		[XmlAttribute( "FocusScales" )]
		string FocusScales
		{
			get
			{
				return Util.PointFToString( _focusScales );
			}
			set
			{
				_focusScales = Util.StringToPointF( value );
			}
		}
		[System.ComponentModel.DefaultValue(null)]
		[XmlAttribute( "SurroundColors" )]
		string SurroundColors
		{
			get
			{
				return Util.ColorsToString( _surroundColors );
			}
			set
			{
				_surroundColors = Util.StringToColors( value );
			}
		}
		/// <summary>
		/// The getter wraps the current image in a new C1DImageData each time; the setter unwraps
		/// the decoded image and expects a non-null wrapper.
		/// </summary>
		[XmlElement( "Image" )]
		C1DImageData Image
		{
			get
			{
				return new C1DImageData( this._image );
			}
			set
			{
				this._image = value.Image;
			}
		}
		#endregion

		/// <summary>
		/// Null unless both arrays were captured; otherwise sized by the factor count and copied by
		/// index. Factors {0, 1, 0} with positions {0, 0.5, 1} give a three-point Blend peaking
		/// mid-way.
		/// </summary>
		private Blend CreateBlend()
		{
			if ( _blendFactors == null || _blendPositions == null )
				return null;

			Blend blend = new Blend( _blendFactors.Length );
			for ( int i = 0; i < _blendFactors.Length; i++ )
			{
				blend.Factors[i] = _blendFactors[i];
				blend.Positions[i] = _blendPositions[i];
			}
			return blend;
		}

		/// <summary>
		/// Same pairing as CreateBlend for interpolation colors, sized by the color count.
		/// </summary>
		private ColorBlend CreateColorBlend()
		{
			if ( _colors1 == null || _positions == null )
				return null;

			ColorBlend colorBlend = new ColorBlend( _colors1.Length );
			for ( int i = 0; i < _colors1.Length; i++ )
			{
				colorBlend.Colors[i] = (Color)_colors1[i];
				colorBlend.Positions[i] = _positions[i];
			}
			return colorBlend;
		}

		/// <summary>
		/// Returns null when no transform was captured; otherwise it needs at least six elements,
		/// read as m11, m12, m21, m22, dx, dy.
		/// </summary>
		private Matrix CreateMatrix()
		{
			if ( _elements == null )
				return null;

			Matrix matrix = new Matrix( _elements[0], _elements[1], _elements[2],
				_elements[3], _elements[4], _elements[5] );
			return matrix;
		}

		/// <summary>
		/// Builds a new brush of the recorded kind from the captured fields; each call returns a
		/// fresh GDI+ object.
		/// </summary>
		public Brush ToBrush()
		{
			if ( this._type == typeof( SolidBrush ) )
			{
				return new SolidBrush( this._color );
			}
			else if ( this._type == typeof( HatchBrush ) )
			{
				return new HatchBrush( this._hatchStyle, this._foreColor, this._backColor );
			}
			else if ( this._type == typeof( LinearGradientBrush ) )
			{
				LinearGradientBrush brush = new LinearGradientBrush( _rect,
					_colors2[0], _colors2[1], (float)0, false );
				brush.Blend = CreateBlend();
				brush.GammaCorrection = _gammaCorrection;
				ColorBlend cb = CreateColorBlend();
				// Set only when captured, so a gradient without them keeps its plain start-to-end
				// colors.
				if ( cb != null )
					brush.InterpolationColors = cb;
				brush.Transform = CreateMatrix();
				brush.WrapMode = _wrapMode;
				return brush;
			}
			else if ( this._type == typeof( PathGradientBrush ) )
			{
				// Corners go clockwise from top-left: a rectangle at (0, 0) sized 10 by 5 gives
				// (0,0), (10,0), (10,5), (0,5).
				PathGradientBrush brush = new PathGradientBrush( new PointF[] {
					new PointF( _rect.Left, _rect.Top ), new PointF( _rect.Right, _rect.Top ),
					new PointF( _rect.Right, _rect.Bottom ), new PointF( _rect.Left, _rect.Bottom ) } );
				brush.Blend = CreateBlend();
				brush.CenterColor = _centerColor;
				brush.CenterPoint = _centerPoint;
				brush.FocusScales = _focusScales;
				ColorBlend cb = CreateColorBlend();
				if ( cb != null )
					brush.InterpolationColors = cb;
				brush.SurroundColors = _surroundColors;
				brush.Transform = CreateMatrix();
				brush.WrapMode = _wrapMode;
				return brush;
			}
			else if ( this._type == typeof( TextureBrush ) )
			{
				TextureBrush brush = new TextureBrush( _image );
				brush.Transform = CreateMatrix();
				brush.WrapMode = _wrapMode;
				return brush;
			}

			// Reached when _type is null or none of the five kinds, for example after constructing
			// from an unrecognised brush.
			return null;
		}
	}

	/// <summary>
	/// Class for storing image data in XML, taking into account the additional data
	/// that .Net can store in the image stream, e.g. Icon, Cursor or resource directory.
	/// </summary>
	[TypeConverter(typeof(C1DImageData.TypeConverter))]
	internal sealed class C1DImageData
	{
		private Image _image;

		public C1DImageData(Image image)
		{
			_image = image;
		}

		public Image Image
		{
			get
			{
				return _image;
			}
		}

		#region Type converter

		public class TypeConverter :
			TypeConverterBase
		{
			/// <summary>
			/// Saves in the image's raw format, falls back to PNG when that yields no stream, and
			/// returns null when neither works; the bytes are then compressed at maximum level and
			/// base64-encoded.
			/// </summary>
			private static string Encode(Image image)
			{
				if (image == null)
				{
					return null;
				}

				MemoryStream imageStream = GraphicsUtil.ToMemoryStream( image, image.RawFormat );
				if ( imageStream == null )
					imageStream = GraphicsUtil.ToMemoryStream( image, ImageFormat.Png );
				if ( imageStream == null )
					return null;

				return Convert.ToBase64String(Util.Compress(imageStream, Compression.Maximum).ToArray());
			}

			/// <summary>
			/// Reverses Encode. Only the compressed stream is disposed; the decompressed one stays
			/// open because Image.FromStream needs its stream for the image's lifetime.
			/// </summary>
			private static Image Decode(string str)
			{
				using ( MemoryStream compressedStream = new MemoryStream( Convert.FromBase64String(str) ) )
				{
					return Image.FromStream( Util.Decompress( compressedStream ) );
				}
			}
			
			protected override object ObjFromString(ITypeDescriptorContext context, string str)
			{
				return new C1DImageData( Decode( str ) );
			}
			protected override string StringFromObj(ITypeDescriptorContext context, object o)
			{
				return Encode( ( (C1DImageData) o ).Image );
			}
		}

		#endregion
	}

	/// <summary>
	/// Icon counterpart of C1DImageData: written with Icon.Save, with no format fallback, then
	/// compressed and base64-encoded the same way.
	/// </summary>
	[TypeConverter( typeof( C1DIconData.TypeConverter ) )]
	internal sealed class C1DIconData
	{
		private Icon icon;

		public C1DIconData( Icon icon )
		{
			this.icon = icon;
		}

		public Icon Icon
		{
			get
			{
				return this.icon;
			}
		}

		#region Type converter

		public class TypeConverter :
			TypeConverterBase
		{
			private static string Encode( Icon icon )
			{
				if ( icon == null )
				{
					return null;
				}

				using ( MemoryStream imageStream = new MemoryStream() )
				{
					icon.Save( imageStream );
					return Convert.ToBase64String( Util.Compress( imageStream, Compression.Maximum ).ToArray() );
				}
			}

			private static Icon Decode( string str )
			{
				return new Icon( Util.Decompress( new MemoryStream( Convert.FromBase64String( str ) ) ) );
			}

			protected override object ObjFromString(ITypeDescriptorContext context, string str)
			{
				return new C1DIconData( Decode( str ) );
			}
			protected override string StringFromObj(ITypeDescriptorContext context, object o)
			{
				return Encode( ( (C1DIconData) o ).Icon );
			}
		}

		#endregion
	}
}
