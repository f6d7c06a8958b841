/*
 * Captures a GDI+ brush in plain fields so it can be written as XML attributes and later rebuilt
 * as an equivalent brush. It also holds three small wrappers that turn an image, an icon or a byte
 * array into compressed Base64 text and back. C1DBrush's constructor records the exact brush type
 * and copies the properties that type has. Its private string properties convert arrays, points
 * and rectangles to and from text, and its ShouldSerialize methods keep the attributes of other
 * brush types out of the output. BuildBrush reverses the process from whatever the fields hold.
 * Each wrapper's TypeConverter compresses on write and, on read, falls back to the raw bytes when
 * they do not decompress.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using System.Xml.Serialization;
using C1.FenleVel.Localization;

namespace C1.FenleVel.Serialization
{
	[C1ClassSerialization(true)]
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class C1DBrush
	{
		/// <summary>
		/// Exact runtime type of the captured brush. It decides which fields are meaningful, which
		/// attributes are serialized and which branch BuildBrush takes. It reaches the output as
		/// text through the BrushType property.
		/// </summary>
		Type _brushType; //  : BrushType

		//  [SolidBrush]
		[XmlAttribute("Color")]
		Color _color; //  : Color

		//  [HatchBrush]
		[XmlAttribute("HatchStyle")]
		HatchStyle _hatchStyle; //  : HatchStyle

		[XmlAttribute("ForegroundColor")]
		Color _foregroundColor; //  : Color

		[XmlAttribute("BackgroundColor")]
		Color _backgroundColor; //  : Color

		//  [LinearGradientBrush],
		//  [PathGradientBrush]
		float[] _blendFactors; //  : float[]
		/// <summary>
		/// Paired by index with _blendFactors. BuildBlend copies as many positions as there are
		/// factors, so this array must be at least as long.
		/// </summary>
		float[] _blendPositions; //  : float[]

		//  [LinearGradientBrush]
		[XmlAttribute("GammaCorrection")]
		bool _gammaCorrection; //  : bool
		/// <summary>
		/// Filled only when the source brush has interpolation colors, and null otherwise. Colors
		/// and positions are paired by index, as with the blend arrays.
		/// </summary>
		Color[] _interpolationColorsColors; //  : Color[]
		float[] _interpolationColorsPositions; //  : float[]
		/// <summary>
		/// For a linear gradient, BuildBrush reads entries 0 and 1 of this array as the start and
		/// end colors.
		/// </summary>
		Color[] _linearColors; //  : Color[]
		RectangleF _rectangle; //  : RectangleF
		/// <summary>
		/// The six matrix elements in Matrix.Elements order (m11, m12, m21, m22, dx, dy), as
		/// BuildTransform consumes them.
		/// </summary>
		float[] _transform; //  : Matrix = float[]

		//  [LinearGradientBrush],
		//  [PathGradientBrush],
		//  [TextureBrush]
		[XmlAttribute("WrapMode")]
		WrapMode _wrapMode; //  : WrapMode

		//  [PathGradientBrush]
		[XmlAttribute("CenterColor")]
		Color _centerColor; //  : Color
		PointF _centerPoint; //  : PointF
		PointF _focusScales; //  : PointF
		Color[] _surroundColors; //  : Color[]

		//  [TextureBrush]
		//  Transform          : Matrix
		Image _image; //  : Image

		/// <summary>
		/// Leaves every field at its default. BrushType must be set before BuildBrush can return
		/// anything other than null.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public C1DBrush()
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public C1DBrush(Brush brush)
		{
			// brush must not be null, because GetType is called on it first. If the brush matches
			// none of the five casts below, only this type is kept, and the BrushType getter later
			// throws UnknownBrushType for it.
			_brushType = brush.GetType();

			SolidBrush solidBrush = brush as SolidBrush;
			if (solidBrush != null) 
			{
				_color = solidBrush.Color;
				return;
			}

			HatchBrush hatchBrush = brush as HatchBrush;
			if (hatchBrush != null) 
			{
				_hatchStyle      = hatchBrush.HatchStyle;
				_foregroundColor = hatchBrush.ForegroundColor;
				_backgroundColor = hatchBrush.BackgroundColor;
				return;
			}

			LinearGradientBrush linearGradientBrush = brush as LinearGradientBrush;
			if (linearGradientBrush != null) 
			{
				// When Blend is null, both blend arrays stay null and BuildBlend later returns
				// null.
				if (linearGradientBrush.Blend != null) 
				{
					_blendFactors   = linearGradientBrush.Blend.Factors;
					_blendPositions = linearGradientBrush.Blend.Positions;
				}
				_gammaCorrection = linearGradientBrush.GammaCorrection;
				// InterpolationColors is read only when the helper reports that the brush has
				// them. Otherwise both arrays are cleared, so BuildBrush skips them.
				if (GraphicsUtils.IsLinearGradientBrushHasInterpolationColors(linearGradientBrush))
				{
					if (linearGradientBrush.InterpolationColors != null) 
					{
						_interpolationColorsColors    = linearGradientBrush.InterpolationColors.Colors;
						_interpolationColorsPositions = linearGradientBrush.InterpolationColors.Positions;
					}
				} 
				else 
				{
					_interpolationColorsColors    = null;
					_interpolationColorsPositions = null;
				}
				_linearColors = linearGradientBrush.LinearColors;
				_rectangle    = linearGradientBrush.Rectangle;
				// Only the matrix elements are kept. For a linear gradient, BuildBrush uses them
				// solely to derive an angle.
				if (linearGradientBrush.Transform != null) 
				{
					_transform = linearGradientBrush.Transform.Elements;
				}
				_wrapMode = linearGradientBrush.WrapMode;
				return;
			}

			PathGradientBrush pathGradientBrush = brush as PathGradientBrush;
			if (pathGradientBrush != null) 
			{
				if (pathGradientBrush.Blend != null) 
				{
					_blendFactors   = pathGradientBrush.Blend.Factors;
					_blendPositions = pathGradientBrush.Blend.Positions;
				}
				_centerColor      = pathGradientBrush.CenterColor;
				_centerPoint      = pathGradientBrush.CenterPoint;
				_focusScales      = pathGradientBrush.FocusScales;
				// Any exception while reading InterpolationColors leaves both arrays null instead
				// of aborting the capture.
				try
				{
					if (pathGradientBrush.InterpolationColors != null) 
					{
						_interpolationColorsColors    = pathGradientBrush.InterpolationColors.Colors;
						_interpolationColorsPositions = pathGradientBrush.InterpolationColors.Positions;
					}
				}
				catch
				{
					_interpolationColorsColors    = null;
					_interpolationColorsPositions = null;
				}
				_rectangle        = pathGradientBrush.Rectangle;
				_surroundColors   = pathGradientBrush.SurroundColors;
				if (pathGradientBrush.Transform != null) 
				{
					_transform = pathGradientBrush.Transform.Elements;
				}
				_wrapMode = pathGradientBrush.WrapMode;
				return;
			}

			TextureBrush textureBrush = brush as TextureBrush;
			if (textureBrush != null)
			{
				_image = textureBrush.Image;
				if (textureBrush.Transform != null) 
				{
					_transform = textureBrush.Transform.Elements;
				}
				_wrapMode = textureBrush.WrapMode;
			}
		}

		/// <summary>
		/// Text form of _brushType for the BrushType attribute. Only the five handled brush names
		/// round-trip; any other name, or any other stored type, throws with the UnknownBrushType
		/// message.
		/// </summary>
		[XmlAttribute("BrushType")]
		string BrushType
		{
			get
			{
				if (_brushType == typeof(SolidBrush))
					return "SolidBrush";
				if (_brushType == typeof(HatchBrush))
					return "HatchBrush";
				if (_brushType == typeof(LinearGradientBrush))
					return "LinearGradientBrush";
				if (_brushType == typeof(PathGradientBrush))
					return "PathGradientBrush";
				if (_brushType == typeof(TextureBrush))
					return "TextureBrush";
				throw new Exception(String.Format(Strings.C1DBrush.Errors.UnknownBrushType, _brushType.FullName));
			}
			set
			{
				switch (value)
				{
					case "SolidBrush":
						_brushType = typeof(SolidBrush);
						break;
					case "HatchBrush":
						_brushType = typeof(HatchBrush);
						break;
					case "LinearGradientBrush":
						_brushType = typeof(LinearGradientBrush);
						break;
					case "PathGradientBrush":
						_brushType = typeof(PathGradientBrush);
						break;
					case "TextureBrush":
						_brushType = typeof(TextureBrush);
						break;
					default:
						throw new Exception(String.Format(Strings.C1DBrush.Errors.UnknownBrushType, value));
				}
			}
		}

		/// <summary>
		/// Following the ShouldSerialize naming pattern, the Color attribute is written only for a
		/// solid brush. The methods below do the same for the other per-type attributes.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never), Obfuscation(Exclude = true)] 
		protected bool ShouldSerializeColor()
		{
			return _brushType == typeof(SolidBrush);
		}
		[EditorBrowsable(EditorBrowsableState.Never), Obfuscation(Exclude = true)] 
		protected bool ShouldSerializeHatchStyle()
		{
			return _brushType == typeof(HatchBrush);
		}
		[EditorBrowsable(EditorBrowsableState.Never), Obfuscation(Exclude = true)] 
		protected bool ShouldSerializeForegroundColor()
		{
			return _brushType == typeof(HatchBrush);
		}
		[EditorBrowsable(EditorBrowsableState.Never), Obfuscation(Exclude = true)] 
		protected bool ShouldSerializeBackgroundColor()
		{
			return _brushType == typeof(HatchBrush);
		}
		[EditorBrowsable(EditorBrowsableState.Never), Obfuscation(Exclude = true)] 
		protected bool ShouldSerializeGammaCorrection()
		{
			return _brushType == typeof(LinearGradientBrush);
		}
		[EditorBrowsable(EditorBrowsableState.Never), Obfuscation(Exclude = true)]
		protected bool ShouldSerializeWrapMode()
		{
			// WrapMode is shared by the three brush types that have one.
			return _brushType == typeof(LinearGradientBrush) ||
				_brushType == typeof(PathGradientBrush) ||
				_brushType == typeof(TextureBrush);
		}
		[EditorBrowsable(EditorBrowsableState.Never), Obfuscation(Exclude = true)] 
		protected bool ShouldSerializeCenterColor()
		{
			return _brushType == typeof(PathGradientBrush);
		}
		[EditorBrowsable(EditorBrowsableState.Never), Obfuscation(Exclude = true)] 
		protected bool ShouldSerializeImage()
		{
			// Also skipped when no image was captured, since Encode would produce null for it.
			return _image != null && _brushType == typeof(TextureBrush);
		}
		[EditorBrowsable(EditorBrowsableState.Never), Obfuscation(Exclude = true)] 
		protected bool ShouldSerializeCenterPoint()
		{
			return _brushType == typeof(PathGradientBrush);
		}
		[EditorBrowsable(EditorBrowsableState.Never), Obfuscation(Exclude = true)] 
		protected bool ShouldSerializeRectangle()
		{
			return _brushType == typeof(LinearGradientBrush) ||
				_brushType == typeof(PathGradientBrush);
		}
		[EditorBrowsable(EditorBrowsableState.Never), Obfuscation(Exclude = true)] 
		protected bool ShouldSerializeFocusScales()
		{
			return _brushType == typeof(PathGradientBrush);
		}

		/// <summary>
		/// Blend factors as text through Utils. DefaultValue(null) marks a null string as the
		/// attribute's default value.
		/// </summary>
		[XmlAttribute("BlendFactors"), EditorBrowsable(EditorBrowsableState.Never), DefaultValue(null)]
		string BlendFactors
		{
			get
			{
				return Utils.FloatArrayToString(_blendFactors);
			}
			set
			{
				_blendFactors = Utils.FloatArrayFromString(value);
			}
		}
		[XmlAttribute("BlendPositions"), EditorBrowsable(EditorBrowsableState.Never), DefaultValue(null)]
		string BlendPositions
		{
			get
			{
				return Utils.FloatArrayToString(_blendPositions);
			}
			set
			{
				_blendPositions = Utils.FloatArrayFromString(value);
			}
		}
		[XmlAttribute("InterpolationColorsColors"), EditorBrowsable(EditorBrowsableState.Never), DefaultValue(null)]
		string InterpolationColorsColors
		{
			get
			{
				return Utils.ColorArrayToString(_interpolationColorsColors);
			}
			set
			{
				_interpolationColorsColors = Utils.ColorArrayFromString(value);
			}
		}
		[XmlAttribute("InterpolationColorsPositions"), EditorBrowsable(EditorBrowsableState.Never), DefaultValue(null)]
		string InterpolationColorsPositions
		{
			get
			{
				return Utils.FloatArrayToString(_interpolationColorsPositions);
			}
			set
			{
				_interpolationColorsPositions = Utils.FloatArrayFromString(value);
			}
		}
		[XmlAttribute("LinearColors"), EditorBrowsable(EditorBrowsableState.Never), DefaultValue(null)] 
		string LinearColors
		{
			get
			{
				return Utils.ColorArrayToString(_linearColors);
			}
			set
			{
				_linearColors = Utils.ColorArrayFromString(value);
			}
		}
		/// <summary>
		/// Rectangle, CenterPoint and FocusScales carry no DefaultValue, so only their
		/// ShouldSerialize methods decide whether they are written.
		/// </summary>
		[XmlAttribute("Rectangle"), EditorBrowsable(EditorBrowsableState.Never)] 
		string Rectangle
		{
			get
			{
				return Utils.RectangleFToString(_rectangle);
			}
			set
			{
				_rectangle = Utils.RectangleFFromString(value);
			}
		}
		[XmlAttribute("Transform"), EditorBrowsable(EditorBrowsableState.Never), DefaultValue(null)] 
		string Transform
		{
			get
			{
				return Utils.FloatArrayToString(_transform);
			}
			set
			{
				_transform = Utils.FloatArrayFromString(value);
			}
		}
		[XmlAttribute("CenterPoint"), EditorBrowsable(EditorBrowsableState.Never)] 
		string CenterPoint
		{
			get
			{
				return Utils.PointFToString(_centerPoint);
			}
			set
			{
				_centerPoint = Utils.PointFFromString(value);
			}
		}
		[XmlAttribute("FocusScales"), EditorBrowsable(EditorBrowsableState.Never)] 
		string FocusScales
		{
			get
			{
				return Utils.PointFToString(_focusScales);
			}
			set
			{
				_focusScales = Utils.PointFFromString(value);
			}
		}
		[XmlAttribute("SurroundColors"), EditorBrowsable(EditorBrowsableState.Never), DefaultValue(null)] 
		string SurroundColors
		{
			get
			{
				return Utils.ColorArrayToString(_surroundColors);
			}
			set
			{
				_surroundColors = Utils.ColorArrayFromString(value);
			}
		}

		/// <summary>
		/// Written as a child element rather than an attribute. The getter wraps the current image
		/// on each call, and the setter requires a non-null wrapper.
		/// </summary>
		[XmlElement("Image"), EditorBrowsable(EditorBrowsableState.Never)] 
		C1DImageData Image
		{
			get
			{
				return new C1DImageData(_image);
			}
			set
			{
				_image = value.Image;
			}
		}

		/// <summary>
		/// Rebuilds a Blend from the two paired arrays, sized by the factor count, and returns null
		/// when either array is missing. For example, factors {0, 1} with positions {0, 1} give a
		/// two-entry Blend.
		/// </summary>
		Blend BuildBlend()
		{
			if (_blendFactors == null || _blendPositions == null)
				return null;
			int n = _blendFactors.Length;
			Blend blend = new Blend(n);
			for (int i = 0; i < n; i++)
			{
				blend.Factors[i]   = _blendFactors[i];
				blend.Positions[i] = _blendPositions[i];
			}
			return blend;
		}

		/// <summary>
		/// Same pairing as BuildBlend, producing a ColorBlend sized by the color count.
		/// </summary>
		ColorBlend BuildInterpolationColors()
		{
			if (_interpolationColorsColors == null || _interpolationColorsPositions == null)
				return null;
			int n = _interpolationColorsColors.Length;
			ColorBlend colorBlend = new ColorBlend(n);
			for (int i = 0; i < n; i++)
			{
				colorBlend.Colors[i]    = _interpolationColorsColors[i];
				colorBlend.Positions[i] = _interpolationColorsPositions[i];
			}
			return colorBlend;
		}

		/// <summary>
		/// Rebuilds the matrix from the six stored elements, or returns null when no transform was
		/// captured.
		/// </summary>
		System.Drawing.Drawing2D.Matrix BuildTransform()
		{
			if (_transform == null)
				return null;
			return new System.Drawing.Drawing2D.Matrix(_transform[0], _transform[1], _transform[2], _transform[3], _transform[4], _transform[5]);
		}

		[EditorBrowsable(EditorBrowsableState.Never)] 
		public Brush BuildBrush()
		{
			if (_brushType == typeof(SolidBrush))
				return new SolidBrush(_color);

			if (_brushType == typeof(HatchBrush))
				return new HatchBrush(_hatchStyle, _foregroundColor, _backgroundColor);

			if (_brushType == typeof(LinearGradientBrush))
			{
                // Only an angle is recovered from the stored matrix, converted from radians to
                // degrees (π/2 becomes 90). The brush is then built from the rectangle, the two
                // linear colors and that angle, with isAngleScaleable false.
                double angle = GraphicsUtils.GetAngleFromTransformMatrix(_transform[1], _transform[2], _transform[3], _transform[4], _transform[5]) * 180.0 / System.Math.PI;
                LinearGradientBrush linearGradientBrush = new LinearGradientBrush(_rectangle, _linearColors[0], _linearColors[1], (float)angle, false);
				// Blend and interpolation colors are applied only when stored, so otherwise the
				// new brush keeps its own values.
				Blend blend = BuildBlend();
				if (blend != null)
					linearGradientBrush.Blend = blend;
				linearGradientBrush.GammaCorrection = _gammaCorrection;
				ColorBlend colorBlend = BuildInterpolationColors();
				if (colorBlend != null)
					linearGradientBrush.InterpolationColors = colorBlend;
				linearGradientBrush.WrapMode = _wrapMode;
				return linearGradientBrush;
			}
			if (_brushType == typeof(PathGradientBrush))
			{
				// Built from an empty point array, after which the stored properties are assigned
				// one by one.
				PathGradientBrush pathGradientBrush = new PathGradientBrush(new PointF[0]);
				pathGradientBrush.Blend             = BuildBlend();
				pathGradientBrush.CenterColor       = _centerColor;
				pathGradientBrush.CenterPoint       = _centerPoint;
				pathGradientBrush.FocusScales       = _focusScales;
				ColorBlend colorBlend = BuildInterpolationColors();
				if (colorBlend != null)
					pathGradientBrush.InterpolationColors = colorBlend;
				pathGradientBrush.SurroundColors    = _surroundColors;
				pathGradientBrush.Transform         = BuildTransform();
				pathGradientBrush.WrapMode          = _wrapMode;
				return pathGradientBrush;
			}
			if (_brushType == typeof(TextureBrush))
			{
				// _image must be non-null here; it comes from the constructor or from the Image
				// element.
				TextureBrush textureBrush = new TextureBrush(_image);
				textureBrush.Transform = BuildTransform();
				textureBrush.WrapMode  = _wrapMode;
				return textureBrush;
			}
			// Reached when BrushType was never set.
			return null;
		}
	}

	/// <summary>
	/// Carries an image through a TypeConverter that turns it into compressed Base64 text.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	[TypeConverterAttribute(typeof(C1DImageData.TypeConverter))]
	public sealed class C1DImageData
	{
		Image _image;

		[EditorBrowsable(EditorBrowsableState.Never)]
		public C1DImageData(Image image)
		{
			_image = image;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public Image Image
		{
			get { return _image; }
		}

		[EditorBrowsable(EditorBrowsableState.Never)] 
		public class TypeConverter : TypeConverterBase
		{
			static string Encode(Image image)
			{
				if (image == null)
					return null;
				// Saves the image in its own format first and falls back to PNG when that yields
				// no stream. If both fail, the image is written as null.
				MemoryStream memStream = GraphicsUtils.SaveImageToStream(image, image.RawFormat);
				if (memStream == null)
					memStream = GraphicsUtils.SaveImageToStream(image, ImageFormat.Png);
				if (memStream == null)
					return null;
				// Compressed at the best level and then Base64 encoded; Decode reverses both
				// steps.
				return Convert.ToBase64String(Utils.Compress(memStream, C1.C1Zip.CompressionLevelEnum.BestCompression).ToArray());
			}
			static Image Decode(string str)
			{
				MemoryStream memStream = new MemoryStream(Convert.FromBase64String(str));
				Stream stream;
				try
				{
					// Data that fails to decompress with a ZStreamException is treated as
					// uncompressed image bytes, so both forms are accepted. The compressed source
					// is disposed only on success, because in the fallback it is itself the image
					// stream.
					stream = Utils.Decompress(memStream);
					memStream.Dispose();
				}
				catch (C1.C1Zip.ZLib.ZStreamException)
				{
					stream = memStream;
				}
				// The stream is left open because GDI+ needs the stream behind an image from
				// FromStream to stay open while the image is used.
				return Image.FromStream(stream);
			}

			[EditorBrowsable(EditorBrowsableState.Never)] 
			protected override object ObjFromString(ITypeDescriptorContext context, string str)
			{
				return new C1DImageData(Decode(str));
			}
			[EditorBrowsable(EditorBrowsableState.Never)] 
			protected override string StringFromObj(ITypeDescriptorContext context, object o)
			{
				return Encode(((C1DImageData)o).Image);
			}
		}
	}

	/// <summary>
	/// Same compressed Base64 scheme as C1DImageData, applied to icons saved with Icon.Save.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	[TypeConverterAttribute(typeof(C1DIconData.TypeConverter))]
	public sealed class C1DIconData
	{
		Icon _icon;

		[EditorBrowsable(EditorBrowsableState.Never)]
		public C1DIconData(Icon icon)
		{
			_icon = icon;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public Icon Icon
		{
			get { return _icon; }
		}

		[EditorBrowsable(EditorBrowsableState.Never)] 
		public class TypeConverter : TypeConverterBase
		{
			static string Encode(Icon icon)
			{
				if (icon == null)
					return null;
				using (MemoryStream memStream = new MemoryStream())
				{
					icon.Save(memStream);
					return Convert.ToBase64String(Utils.Compress(memStream, C1.C1Zip.CompressionLevelEnum.BestCompression).ToArray());
				}
			}
			static Icon Decode(string str)
			{
				MemoryStream memStream = new MemoryStream(Convert.FromBase64String(str));
				Stream stream;
				try
				{
					// Same fallback as the image decoder: bytes that do not decompress are read as
					// a raw icon.
					stream = Utils.Decompress(memStream);
				}
				catch (C1.C1Zip.ZLib.ZStreamException)
				{
					stream = memStream;
				}
				return new Icon(stream);
			}

			[EditorBrowsable(EditorBrowsableState.Never)] 
			protected override object ObjFromString(ITypeDescriptorContext context, string str)
			{
				return new C1DIconData(Decode(str));
			}
			[EditorBrowsable(EditorBrowsableState.Never)] 
			protected override string StringFromObj(ITypeDescriptorContext context, object o)
			{
				return Encode(((C1DIconData)o).Icon);
			}
		}
	}

	/// <summary>
	/// Same compressed Base64 scheme, applied to an arbitrary byte array.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	[TypeConverterAttribute(typeof(C1DData.TypeConverter))]
	public sealed class C1DData
	{
		byte[] _data;

		[EditorBrowsable(EditorBrowsableState.Never)]
		public C1DData(byte[] data)
		{
			_data = data;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public byte[] Data
		{
			get { return _data; }
		}

		[EditorBrowsable(EditorBrowsableState.Never)] 
		public class TypeConverter : TypeConverterBase
		{
			static string Encode(byte[] data)
			{
				if (data == null)
					return null;
				// The bytes are copied into a new stream so Utils.Compress can read them.
				MemoryStream memStream = new MemoryStream();
				memStream.Write(data, 0, data.Length);
				return Convert.ToBase64String(Utils.Compress(memStream, C1.C1Zip.CompressionLevelEnum.BestCompression).ToArray());
			}
			static byte[] Decode(string str)
			{
				using (MemoryStream srcStream = new MemoryStream(Convert.FromBase64String(str)))
				{
					MemoryStream stream;
					try
					{
						// Gives the decompressed bytes, or the original bytes when they are not
						// compressed data. ToArray copies them out before the using block disposes
						// the source.
						stream = Utils.Decompress(srcStream);
					}
					catch (C1.C1Zip.ZLib.ZStreamException)
					{
						stream = srcStream;
					}
					return stream.ToArray();
				}
			}

			[EditorBrowsable(EditorBrowsableState.Never)] 
			protected override object ObjFromString(ITypeDescriptorContext context, string str)
			{
				return new C1DData(Decode(str));
			}
			[EditorBrowsable(EditorBrowsableState.Never)] 
			protected override string StringFromObj(ITypeDescriptorContext context, object o)
			{
				return Encode(((C1DData)o).Data);
			}
		}
	}
}
