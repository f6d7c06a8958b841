using System.ComponentModel;
using System.Drawing;
using C1.JsonNet;
using C1.Web.Mvc.Chart;

namespace C1.Web.Mvc
{
	/// <summary>
	/// Represents a style that is applied to the Scalable Vector Graphics (SVG) that make up the inner element.
	/// </summary>
	[TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
	public class SVGStyle
	{
		/// <summary>
		/// True only when every string property is null or empty and every nullable number is null;
		/// callers use it to leave an unused style out of the output.
		/// </summary>
		internal bool IsDefault
		{
			get
			{
				return StyleIsDefault();
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="SVGStyle"/> class.
		/// </summary>
		public SVGStyle()
		{
			Initialize();
		}
		bool StyleIsDefault()
		{
			// Each property added to this class must also be tested here, or a style with only
			// that property set counts as default and is dropped.
			if (string.IsNullOrEmpty(ArrowEnd) &&
						string.IsNullOrEmpty(ClipRect) &&
						string.IsNullOrEmpty(Cursor) &&
						string.IsNullOrEmpty(Fill) &&
						string.IsNullOrEmpty(Font) &&
						string.IsNullOrEmpty(ArrowEnd) &&
						string.IsNullOrEmpty(FontFamily) &&
						string.IsNullOrEmpty(FontWeight) &&
						string.IsNullOrEmpty(Href) &&
						string.IsNullOrEmpty(Path) &&
						string.IsNullOrEmpty(R) &&
						string.IsNullOrEmpty(Src) &&
						string.IsNullOrEmpty(Stroke) &&
						string.IsNullOrEmpty(StrokeDasharray) &&
						string.IsNullOrEmpty(StrokeLinecap) &&
						string.IsNullOrEmpty(StrokeLinejoin) &&
						string.IsNullOrEmpty(Target) &&
						string.IsNullOrEmpty(Text) &&
						string.IsNullOrEmpty(TextAnchor) &&
						string.IsNullOrEmpty(Title) &&
						string.IsNullOrEmpty(Transform) &&
						Cx == null &&
						Cy == null &&
						FillOpacity == null &&
						FontSize == null &&
						Height == null &&
						Opacity == null &&
						Rx == null &&
						Ry == null &&
						StrokeMiterlimit == null &&
						StrokeOpacity == null &&
						StrokeWidth == null &&
						Width == null &&
						X == null &&
						Y == null
			)
			{
				return true;
			}
			return false;
		}
		void Initialize()
		{
		}

		/// <summary>
		/// Gets or sets the shape of the end of a line.
		/// </summary>
		/// <remarks>The style to use in place of a basic line. In this case, if using IE 9.0 or lower, the element must already be
		/// in the document so the renderer can convert it to a VML arrow string.</remarks>
		[Json("arrow-end")]
		[C1Description("SVGStyle_ArrowEnd")]
		public string ArrowEnd
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets a string that specifies the clipping rectangle of the collection of elements.
		/// </summary>
		/// <remarks>The string specifies the x, y, width, and height values of the rectangle
		/// as a string separated by commas. For example, "10,15,30,100" specifies a rectangle
		/// with left, top, width and height values of 10, 15, 30, and 100.</remarks>
		[Json("clip-rect")]
		[C1Description("SVGStyle_ClipRect")]
		public string ClipRect
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the appearance of the mouse cursor when it hovers above a collection of elements.
		/// </summary>
		/// <remarks>A string that specifies the type of cursor, such as "pointer".</remarks>
		[C1Description("SVGStyle_Cursor")]
		public string Cursor
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the x coordinate of a circle's center.
		/// </summary>
		[C1Description("SVGStyle_Cx")]
		public double? Cx
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the y coordinate of a circle's center.
		/// </summary>
		[C1Description("SVGStyle_Cy")]
		public double? Cy
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the fill color or fill image of a collection of elements.
		/// </summary>
		/// <remarks>A string that specifies a color (such as "red"), a color value (such as "#ff0000"),
		/// or a gradient specification string.</remarks>
		[C1Description("SVGStyle_Fill")]
		public string Fill
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets a string that specifies the opacity level of the fill color or fill image.
		/// </summary>
		/// <remarks>A value that specifies the opacity
		/// level, which is a value between 0 (transparent) and 1 (opaque).</remarks>
		[Json("fill-opacity")]
		[C1Description("SVGStyle_FillOpacity")]
		public double? FillOpacity
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the font shorthand; a combination of fontSize, fontFamily, fontStyle, and fontWeight.
		/// </summary>
		/// <remarks>The fonts must already be defined.For example, the font could be set to
		/// "bold 12pt arial".</remarks>
		[C1Description("SVGStyle_Font")]
		public string Font
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the font family.
		/// </summary>
		/// <remarks>The fonts must already be defined. For example, a font could be "arial".
		/// You can use the shorthand property font to specify the font family.</remarks>
		[Json("font-family")]
		[C1Description("SVGStyle_FontFamily")]
		[TypeConverter(typeof(System.Drawing.FontConverter.FontNameConverter))]
		public string FontFamily
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the font size (in points).
		/// </summary>
		/// <remarks>The font size must be specified as a floating-point number. For example, a font
		/// size could be "13.0". You can use the shorthand property font to specify the font
		/// size.</remarks>
		[Json("font-size")]
		[C1Description("SVGStyle_FontSize")]
		public float? FontSize
		{
			// Unlike the other numeric properties this one is a float, and Height and StrokeWidth
			// are ints.
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the weight of the font, as well as whether it is bold or not.
		/// </summary>
		/// <remarks>A string that indicates the boldness of the font. Possible values are "normal",
		/// and "bold". You can use the shorthand property font to specify the font weight.</remarks>
		[Json("font-weight")]
		[C1Description("SVGStyle_FontWeight")]
		public string FontWeight
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets height of the element.
		/// </summary>
		[C1Description("SVGStyle_Height")]
		public int? Height
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets a string that specifies the URL that the collection of elements is hyperlinked to.
		/// </summary>
		/// <remarks>For example, "http://www.microsoft.com".</remarks>
		[C1Description("SVGStyle_Href")]
		public string Href
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the opacity (transparency) of a collection of elements.
		/// </summary>
		/// <remarks>A value that specifies the opacity
		/// level, which is a value between 0 (transparent) and 1 (opaque).</remarks>
		[C1Description("SVGStyle_Opacity")]
		public double? Opacity
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets a string that specifies the list of path commands for the path element.
		/// </summary>
		[C1Description("SVGStyle_Path")]
		public string Path
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the radius of a circle, or the radii of an ellipse.
		/// </summary>
		/// <remarks>For circles, this is a string that specifies the radius of the circle.
		/// For ellipses, this is a string specifying two radius values, such as "10 20",
		/// to be used for the x,y radii of the ellipse.</remarks>
		[C1Description("SVGStyle_R")]
		public string R
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the horizontal radius of a rectangle with rounded corners or (in the case
		/// of polar charts) the horizontal radius of an ellipse.
		/// </summary>		
		[C1Description("SVGStyle_Rx")]
		public double? Rx
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the vertical radius of a rectangle with rounded corners or (in the case
		/// of polar charts) the vertical radius of an ellipse.
		/// </summary>		
		[C1Description("SVGStyle_Ry")]
		public double? Ry
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the URL of a file that contains the data for the image element.
		/// </summary>
		/// <remarks>A string that specifies either an absolute or relative URL.</remarks>
		[C1Description("SVGStyle_Src")]
		public string Src
		{
			get;
			set;
		}
		/// <summary>
		/// Gets or sets the stroke color of a collection of elements.
		/// </summary>
		/// <remarks>A string that specifies a color (such as "red"), a color value (such as "#ff0000"),
		/// or a gradient specification string.</remarks>
		[C1Description("SVGStyle_Stroke")]
		public string Stroke
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets pattern of dashes and gaps that is used to stroke paths.
		/// </summary>
		/// <remarks>The style used to dash lines. For example, a value of "2 2 20" specifies a dash of two
		/// pixels, then a space of two pixels, and then a dash of 20.</remarks>
		[Json("stroke-dasharray")]
		[C1Description("SVGStyle_StrokeDasharray")]
		public string StrokeDasharray
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the line-ending style used for stroking lines, indicating how to display the end of a path.
		/// </summary>
		/// <remarks>A style string that specifies the end of a line, with values such as "square",
		/// "round", or "butt".</remarks>
		[Json("stroke-linecap")]
		[C1Description("SVGStyle_StrokeLinecap")]
		public string StrokeLinecap
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the line-join style used for stroking lines. This style determines how one path connects
		/// to another path.
		/// </summary>
		/// <remarks>A string that specifies how to join
		/// lines, with values such as "round", "bevel", and "miter".</remarks>
		[Json("stroke-linejoin")]
		[C1Description("SVGStyle_StrokeLinejoin")]
		public string StrokeLinejoin
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the limit on the ratio of the miter length to the stroke width.
		/// </summary>
		/// <remarks>The style determines how far to extend a corner used
		/// in stroking lines.</remarks>
		[Json("stroke-miterlimit")]
		[C1Description("SVGStyle_StrokeMiterlimit")]
		public double? StrokeMiterlimit
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the opacity of the stroke on a line, rectangle, circle, or ellipse.
		/// </summary>
		/// <remarks>A value that specifies the opacity level, which is a value
		/// between 0 (transparent) and 1 (opaque).</remarks>
		[Json("stroke-opacity")]
		[C1Description("SVGStyle_StrokeOpacity")]
		public double? StrokeOpacity
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the width of the stroke on a line, rectangle, circle, or ellipse, in pixels.
		/// </summary>
		[Json("stroke-width")]
		[C1Description("SVGStyle_StrokeWidth")]
		public int? StrokeWidth
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets where to display the linked URL.
		/// </summary>
		/// <remarks>Usually a string such as "_blank".</remarks>
		[C1Description("SVGStyle_Target")]
		public string Target
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the actual text string to be displayed.
		/// </summary>
		[C1Description("SVGStyle_Text")]
		public string Text
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the alignment of the text string.
		/// </summary>
		/// <remarks>For example, "center", "start", or "end").</remarks>
		[Json("text-anchor")]
		[C1Description("SVGStyle_TextAnchor")]
		public string TextAnchor
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the text displayed in the browser’s tool tip for this element.
		/// </summary>
		[C1Description("SVGStyle_Title")]
		public string Title
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets a string that specifies transformations to apply to a collection of elements.
		/// </summary>
		/// <remarks>The list of transform values specifies how to scale, rotate,
		/// translate, or skew the elements. For example, "translate(10,10) rotate(-45)" 
		/// translates into to (10,10) and rotates the elements by -45 degrees.</remarks>
		[C1Description("SVGStyle_Transform")]
		public string Transform
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets width of the element.
		/// </summary>
		[C1Description("SVGStyle_Width")]
		public double? Width
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the x coordinate of the element. It can also be used for specifying the left coordinate
		/// of a rectangle.
		/// </summary>
		[C1Description("SVGStyle_X")]
		public double? X
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the y coordinate of the element. It can also be used for specifying the top coordinate
		/// of a rectangle.
		/// </summary>
		[C1Description("SVGStyle_Y")]
		public double? Y
		{
			get;
			set;
		}
	}
}
