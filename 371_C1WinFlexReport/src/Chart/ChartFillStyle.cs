/*
 * Holds the fill settings of a chart element: fill type, two colors, alpha, gradient and hatch
 * styles, outline color and thickness, and an image. Each setter raises OnPropertyChanged only
 * when the value really changes. The owner given to the constructor shapes the behavior: under a
 * data series, the first color is shared with that series' line style. The owner chain is also
 * walked to find the report whose base path is used to load images. Default checks feed both the
 * designer hooks and IsDefault, while a shared static property table writes and reads the fields
 * directly, bypassing the setters.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Xml.XPath;

using C1.Win.BeldaTor.Serialization;
using C1.Win.Interop;
using C1.Win.DorviRo;
using C1.Win.Localization;

namespace C1.Win.FlexReport.Chart
{
	/// <summary>
	/// Specifies the style used to fill a graphic region.
	/// </summary>
	public class ChartFillStyle : ChartObject
	{
		#region ** ctor
		/// <summary>
		/// Owner of this fill; its runtime type decides how Color1 behaves and how the parent
		/// report is found.
		/// </summary>
		private readonly object _parent;
		internal ChartFillStyle(object parent)
		{
			_parent = parent;
		}
		/// <summary>
		/// Walks up the owner chain to the report: a normal curve goes through Group.Groups.Chart,
		/// and a data series through Parent.Parent.Chart. It yields null for any other owner, for
		/// no owner, or for a data series whose Parent is null.
		/// </summary>
		private BraneLia GetParentReport()
		{
			if (_parent == null)
				return null;

			var s1 = _parent as ChartNormalCurve;
			if (s1 != null)
				return s1.Group.Groups.Chart.ParentReport;

			var s2 = _parent as ChartDataSeries;
			if (s2 != null)
			{
				// A data series that is not attached to a collection has no chart to reach, so the
				// walk stops here rather than dereferencing null.
				if (s2.Parent == null) return null;
				return s2.Parent.Parent.Chart.ParentReport;
			}

			return null;
		}
		internal object Parent
		{
			get { return _parent; }
		}
		#endregion

		#region ** constants
		/// <summary>
		/// These names serve both as the property names passed to OnPropertyChanged and as the keys
		/// in the property table below, so renaming one changes stored data.
		/// </summary>
		private const string c_FillType = "FillType";
		private const string c_Color1 = "Color1";
		private const string c_Color2 = "Color2";
		private const string c_Alpha = "Alpha";
		private const string c_GradientStyle = "GradientStyle";
		private const string c_HatchStyle = "HatchStyle";
		private const string c_Image = "Image";
		private const string c_OutlineColor = "OutlineColor";
		private const string c_OutlineThickness = "OutlineThickness";

		private const ChartFillType c_DefFillType = ChartFillType.SolidColor;
		private const byte c_DefAlpha = 255;
		private const ChartGradientStyle c_DefGradientStyle = ChartGradientStyle.Horizontal;
		private const ChartHatchStyle c_DefHatchStyle = ChartHatchStyle.Horizontal;

		private static readonly Color c_DefColor1 = C1Colors.Transparent;
		private static readonly Color c_DefColor2 = Interop.C1Colors.White;
		private static readonly Color c_DefOutlineColor = C1Colors.Transparent;

		private const double c_DefOutlineThickness = 15;
		#endregion

		#region ** fields & properties
		private ChartFillType _fillType;
		/// <summary>
		/// Gets or sets a value that indicates if a filled region is filled with gradient or solid color,
		/// and if the gradient is a multicolor one.
		/// </summary>
		[C1Description(typeof(AttrStrings), "ChartFillStyle.FillType", "The fill type.")]
		[DefaultValue(c_DefFillType)]
		[RefreshProperties(RefreshProperties.All)]
		[NotifyParentProperty(true)]
		public ChartFillType FillType
		{
			get { return _fillType; }
			set
			{
				if (_fillType == value)
					return;

				_fillType = value;
				OnPropertyChanged(c_FillType);
			}
		}

		private Color _color1 = c_DefColor1;
		/// <summary>
		/// Gets or sets the fill color.
		/// </summary>
		[C1Description(typeof(AttrStrings), "ChartFillStyle.Color1", "The fill color.")]
		[RefreshProperties(RefreshProperties.All)]
		[NotifyParentProperty(true)]
		public Color Color1
		{
			get
			{
				// For a data series, the line style color is the value that counts, and _color1 is
				// only a mirrored copy.
				var series = _parent as ChartDataSeries;
				return (series != null) ? series.LineStyle.Color : _color1;
			}
			set
			{
				// in data series _color1 synchronizes with line style color:
				if (C1Colors.AreColorsEqual(_color1, value))
					return;

				var series = _parent as ChartDataSeries;
				// The line style is updated before the local copy, which keeps the two in step for
				// data series fills.
				if (series != null) series.LineStyle.Color = value;

				_color1 = value;
				OnPropertyChanged(c_Color1);
			}
		}
		/// <summary>
		/// The designer and IsDefault use this check; for a data series, the answer comes from the
		/// line style rather than from _color1.
		/// </summary>
		internal bool ShouldSerializeColor1()
		{
			var series = _parent as ChartDataSeries;
			return (series != null)
				? series.LineStyle.ShouldSerializeColor()
				: !C1Colors.AreColorsEqual(_color1, c_DefColor1);
		}
		private void ResetColor1()
		{
			var series = _parent as ChartDataSeries;
			// The line style is reset first; then the setter stores the default locally, but only
			// raises a change if _color1 was not already the default.
			if (series != null) series.LineStyle.ResetColor();
			Color1 = c_DefColor1;
		}

		private Color _color2 = c_DefColor2;
		/// <summary>
		/// Gets or sets a second fill color for gradients.
		/// </summary>
		[C1Description(typeof(AttrStrings), "ChartFillStyle.Color2", "The second fill color.")]
		[RefreshProperties(RefreshProperties.All)]
		[NotifyParentProperty(true)]
		public Color Color2
		{
			get { return _color2; }
			set
			{
				if (C1Colors.AreColorsEqual(_color2, value))
					return;

				_color2 = value;
				OnPropertyChanged(c_Color2);
			}
		}
		internal bool ShouldSerializeColor2()
		{
			return !C1Colors.AreColorsEqual(_color2, c_DefColor2);
		}
		private void ResetColor2()
		{
			Color2 = c_DefColor2;
		}

		private Color _outlineColor = c_DefOutlineColor;
		/// <summary>
		/// Gets or sets the color of the fill area borders.
		/// </summary>
		[C1Description(typeof(AttrStrings), "ChartFillStyle.OutlineColor", "The color of filled region outlines.")]
		[RefreshProperties(RefreshProperties.All)]
		[NotifyParentProperty(true)]
		public Color OutlineColor
		{
			get { return _outlineColor; }
			set
			{
				if (C1Colors.AreColorsEqual(_outlineColor, value))
					return;

				_outlineColor = value;
				OnPropertyChanged(c_OutlineColor);
			}
		}
		internal bool ShouldSerializeOutlineColor()
		{
			return !C1Colors.AreColorsEqual(_outlineColor, c_DefOutlineColor);
		}
		private void ResetOutlineColor()
		{
			OutlineColor = c_DefOutlineColor;
		}

		private byte _alpha = c_DefAlpha;
		/// <summary>
		/// Gets or sets the alpha value of resulting color, 255 means opaque.
		/// </summary>
		[C1Description(typeof(AttrStrings), "ChartFillStyle.Alpha", "The fill alpha value (transparency).")]
		[DefaultValue(c_DefAlpha)]
		[RefreshProperties(RefreshProperties.All)]
		[NotifyParentProperty(true)]
		public byte Alpha
		{
			get { return _alpha; }
			set
			{
				if (_alpha == value)
					return;

				_alpha = value;
				OnPropertyChanged(c_Alpha);
			}
		}

		private ChartGradientStyle _gradientStyle = ChartGradientStyle.Horizontal;
		/// <summary>
		/// Gets or sets the style of the gradient used to fill the graphic region,
		/// can be horizontal, vertical, radial, Left Diagonal, or Right Diagonal.
		/// </summary>
		[C1Description(typeof(AttrStrings), "ChartFillStyle.GradientStyle", "The fill gradient style.")]
		[DefaultValue(c_DefGradientStyle)]
		[RefreshProperties(RefreshProperties.All)]
		[NotifyParentProperty(true)]
		public ChartGradientStyle GradientStyle
		{
			get { return _gradientStyle; }
			set
			{
				if (_gradientStyle == value)
					return;

				_gradientStyle = value;
				OnPropertyChanged(c_GradientStyle);
			}
		}

		private ChartHatchStyle _hatchStyle = ChartHatchStyle.Horizontal;
		/// <summary>
		/// Gets or sets the color pattern used to fill the graphic region.
		/// </summary>
		[C1Description(typeof(AttrStrings), "ChartFillStyle.HatchStyle", "The fill hatch style.")]
		[DefaultValue(c_DefHatchStyle)]
		[RefreshProperties(RefreshProperties.All)]
		[NotifyParentProperty(true)]
		public ChartHatchStyle HatchStyle
		{
			get { return _hatchStyle; }
			set
			{
				if (_hatchStyle == value)
					return;

				_hatchStyle = value;
				OnPropertyChanged(c_HatchStyle);
			}
		}

		private double _outlineThickness = c_DefOutlineThickness;
		/// <summary>
		/// Gets or sets the thickness of the borders of filled areas, 
		/// on the outside of the filled areas. 
		/// </summary>
		[C1Description(typeof(AttrStrings), "ChartFillStyle.OutlineThickness", "The thickness of filled region outlines.")]
		[DefaultValue(c_DefOutlineThickness)]
		[RefreshProperties(RefreshProperties.All)]
		[NotifyParentProperty(true)]
		[TypeConverter("C1.Win.FlexReport.Design.PageUnitConverter, C1.Win.FlexReport.4.Design, Version=4.0.20212.513")]
		public double OutlineThickness
		{
			get { return _outlineThickness; }
			set
			{
				if (_outlineThickness == value)
					return;

				_outlineThickness = value;
				OnPropertyChanged(c_OutlineThickness);
			}
		}

		private PictureHolder _image;
		/// <summary>
		/// Gets or sets the image (bitmap, metafile, icon) to use for background.
		/// </summary>
		[C1Description(typeof(AttrStrings), "ChartFillStyle.Image", "The fill image.")]
		[DefaultValue(null)]
		[RefreshProperties(RefreshProperties.All)]
		[NotifyParentProperty(true)]
		public object Image
		{
			get { return _image; }
			set
			{
				// Returns early when the incoming object is the same as the current holder, which
				// avoids rebuilding the holder and raising a spurious change.
				if (PictureHolder.IsSameAs(_image, value))
					return;
				// Wraps the incoming object in a PictureHolder, passing a base path taken from the
				// parent report, which may itself be null when there is no report.
				_image = PictureHolder.FromObject(value, BraneLia.GetActualBasePath(this.GetParentReport()));
				OnPropertyChanged(c_Image);
			}
		}
		#endregion

		#region ** object model

		/// <summary>
		/// True only when the base object is default and every fill field matches its default.
		/// Color checks go through the ShouldSerialize methods, so for a data series, Color1 is
		/// judged by the line style color.
		/// </summary>
		internal override bool IsDefault
		{
			get
			{
				return base.IsDefault &&
					_fillType == c_DefFillType &&
					_gradientStyle == c_DefGradientStyle &&
					_hatchStyle == c_DefHatchStyle &&
					!ShouldSerializeColor1() &&
					!ShouldSerializeColor2() &&
					!ShouldSerializeOutlineColor() &&
					_image == null &&
					_alpha == c_DefAlpha &&
					_outlineThickness == c_DefOutlineThickness;
			}
		}

		/// <summary>
		/// Copies the fields directly instead of using the setters, so no change notifications are
		/// raised. For a data series, the line style color is left untouched. A source that is not
		/// a ChartFillStyle only receives the base copy.
		/// </summary>
		public override void AssignFrom(ChartObject source)
		{
			base.AssignFrom(source);
			var dfs = source as ChartFillStyle;
			if (dfs == null) return;

			_fillType = dfs._fillType;
			_gradientStyle = dfs._gradientStyle;
			_hatchStyle = dfs._hatchStyle;
			_color1 = dfs._color1;
			_color2 = dfs._color2;
			_outlineColor = dfs._outlineColor;
			_alpha = dfs._alpha;
			_outlineThickness = dfs._outlineThickness;

			// The image goes through PictureHolder.Assign rather than a plain field copy, so the
			// holder manages how the picture is carried over.
			PictureHolder.Assign(ref _image, dfs._image);
		}

		/// <summary>
		/// One table is shared by every instance; its lambdas receive the target object, so they
		/// hold no per-instance state.
		/// </summary>
		private static readonly PropsTable s_PropsTable = new PropsTable();
		internal override IC1PropsTable GetPropsTable()
		{
			return s_PropsTable;
		}
		private class PropsTable : C1PropsTable<ChartFillStyle>
		{
			public PropsTable()
			{
				// Each registration pairs a writer with a reader under the same key. Most writers
				// also receive the default value, which they pass on to the writer.
				base.RegisterProp(c_FillType, (w, o) => w.WriteEnum(c_FillType, o._fillType, c_DefFillType)
					, (r, o) => o._fillType = r.ReadEnum<ChartFillType>());
				base.RegisterProp(c_GradientStyle, (w, o) => w.WriteEnum(c_GradientStyle, o._gradientStyle, c_DefGradientStyle)
					, (r, o) => o._gradientStyle = r.ReadEnum<ChartGradientStyle>());
				base.RegisterProp(c_HatchStyle, (w, o) => w.WriteEnum(c_HatchStyle, o._hatchStyle, c_DefHatchStyle)
					, (r, o) => o._hatchStyle = r.ReadEnum<ChartHatchStyle>());
				// This writer decides whether to write by using ShouldSerializeColor1 (the line
				// style for data series), but it writes the local _color1.
				base.RegisterProp(c_Color1, (w, o) => { if (o.ShouldSerializeColor1()) w.WriteColor(c_Color1, o._color1); }
					, (r, o) => o._color1 = r.ReadColor());
				base.RegisterProp(c_Color2, (w, o) => w.WriteColor(c_Color2, o._color2, c_DefColor2)
					, (r, o) => o._color2 = r.ReadColor());
				base.RegisterProp(c_OutlineColor, (w, o) => w.WriteColor(c_OutlineColor, o._outlineColor, c_DefOutlineColor)
					, (r, o) => o._outlineColor = r.ReadColor());
				// Alpha is written as an int and narrowed back to a byte on read; in C#'s default
				// unchecked context, a stored value of 300 would come back as 44.
				base.RegisterProp(c_Alpha, (w, o) => w.WriteInt(c_Alpha, o._alpha, c_DefAlpha)
					, (r, o) => o._alpha = (byte)r.ReadInt());
				base.RegisterProp(c_OutlineThickness, (w, o) => w.WriteDouble(c_OutlineThickness, o._outlineThickness, c_DefOutlineThickness)
					, (r, o) => o._outlineThickness = r.ReadDouble());
				// An image is written only when one is set. On read, a holder is built from null
				// and handed to the reader to fill before it is stored.
				base.RegisterProp(c_Image, (w, o) => { if (o._image != null) w.WriteObject(c_Image, o._image); }
					, (r, o) => { var picture = PictureHolder.FromObject(null); r.ReadObject(picture); o._image = picture; });
			}
		}
		#endregion
	}
}
