/*
 * Builds CSS rule text for the HTML export from document objects. Each instance holds a named list
 * of key/value pairs; one of the Set methods clears the list and fills it from a hyperlink, drawn
 * element, text range, inline style string, paragraph or span, using internal keys such as
 * fontColor or blWidth. ToCss then maps those keys to CSS declarations and, through Parent, can
 * leave out values equal to the parent rule's. Sizes are scaled by exporter.ebi, and exporter.eay
 * is set to a stage label as each step runs. IsSameAs compares two filled rules by value.
 */
using System;
using System.Collections.Specialized;
using System.Text;
using System.Drawing;
using C1.C1PrintDocument;
using DRS = C1.C1PrintDocument.DocEngine.Src;

namespace C1.C1PrintDocument.Export
{
	/// <summary>
	/// Provide a list of attributes for one style rule
	/// </summary>
	internal class HtmlStyle
	{
		// Fields
		//===============================================
		private HtmlExporter exporter;
		/// <summary>
		/// Internal key to string value; insertion order is kept by NameValueCollection, and
		/// IsSameAs and ToCssString walk it by index. An empty string value means "not set" to
		/// HasValue and ShouldWrite.
		/// </summary>
		NameValueCollection attributes = null;
		string name = "";
		/// <summary>
		/// Rule this one inherits from: CopyParentAttributes seeds from it, ShouldWrite compares
		/// against it, and inverse colours are read from it.
		/// </summary>
		HtmlStyle parent = null;

		// Properties
		//===============================================
		public string Name
		{
			get { return name; }
		}

		public HtmlStyle Parent
		{
			get { return parent; }
			set { parent = value; }
		}

		// Constructor/destructor
		//===============================================
		/// <summary>
		/// Sets attributes of new or copy of existing source
		/// </summary>
		public HtmlStyle(string name, HtmlExporter owner)
		{
			this.name		= name;
			exporter		= owner;
			attributes = new NameValueCollection();
		}

		~HtmlStyle()
		{
			attributes.Clear();
		}

		// Public methods
		//==============================================

		/// <summary>Load style for hyperlinks.</summary>
		public void SetHyperlinkStyle(C1.C1PrintDocument.C1HyperlinkTextAttrs attrs, C1.C1PrintDocument.C1HyperlinkTextAttrs defaultAttrs)
		{
			// Hyperlink attributes are stored under real CSS property names, not the internal
			// keys, so ToCss must emit them unchanged through ToCssString.
			exporter.eay = "LoadHyperlinkStyle";
			attributes.Clear();

			// The element's own colour wins; an empty or transparent colour falls back to
			// defaultAttrs, and if that is also empty, transparent or null, no color key is stored
			// at all.
			if (attrs.ForeColor != System.Drawing.Color.Empty && attrs.ForeColor != System.Drawing.Color.Transparent)
			{
				attributes["color"]	= ToHtmlColor(attrs.ForeColor);
			}
			else
			{
				if (defaultAttrs != null && defaultAttrs.ForeColor != System.Drawing.Color.Empty
					&& defaultAttrs.ForeColor != System.Drawing.Color.Transparent)
				{
					attributes["color"]	= ToHtmlColor(defaultAttrs.ForeColor);
				}
			}


			if (attrs.BackColor != System.Drawing.Color.Empty && attrs.BackColor != System.Drawing.Color.Transparent)
			{
				attributes["background-color"]	= ToHtmlColor(attrs.BackColor);
			}
			else
			{
				if (defaultAttrs != null && defaultAttrs.BackColor != System.Drawing.Color.Empty
					&& defaultAttrs.BackColor != System.Drawing.Color.Transparent)
				{
					attributes["background-color"]	= ToHtmlColor(defaultAttrs.BackColor);
				}
			}

			// text-decoration is always stored, so a hyperlink without underline is explicitly
			// written as "none".
			if (attrs.Underline)
			{
				attributes["text-decoration"] = "underline";
			}
			else
			{
				attributes["text-decoration"] = "none";
			}
		} //function

		/// <summary>Load style from drawel.</summary>
		public void SetDrawelStyle(DRS.Drawel drawel)
		{
			exporter.eay = "LoadDrawelStyle " + drawel.Id + " "+ drawel.ToString();

			float		lineSpacing;
			string	imageUrl;
			DRS.DrawelImage					image;
			DRS.DrawelPolygon				polygon;
			bool						isBox;
			PointF			startPoint;
			PointF			endPoint;

			attributes.Clear();
			// Defaults for alignment; CopyParentAttributes runs next and replaces them with the
			// parent's values when a parent exists, and the code below can override both.
			attributes["textAlign"] = "left";
			attributes["vertAlign"] = "top";


			// Must run after Clear and before the element's own properties, so the parent's values
			// act only as a base that later assignments overwrite.
			CopyParentAttributes(drawel);
			
			// Fill font
			if (drawel.Font != null && drawel.Font.FontFamily.Name.Length > 0)
			{
				exporter.eay = "LoadDrawelStyle-font " + drawel.Id + " "+ drawel.ToString();
				attributes["textDecoration"] = "none";
				attributes["fontFamily"] = drawel.Font.FontFamily.Name;
				// Points are scaled and rounded to a whole number, e.g. 10.4pt with a scale of 1
				// becomes "10pt".
				attributes["fontSize"] = System.Math.Round((double)(drawel.Font.SizeInPoints * exporter.ebi)) + "pt";

				exporter.eay = "LoadDrawelStyle-Font " + drawel.Id + " "+ drawel.ToString();
				if (drawel.Font.Italic)
					attributes["fontStyle"] = "italic";
				else
					attributes["fontStyle"] = "normal";
				if (drawel.Font.Bold)
					attributes["fontWeight"] = "bold";
				else
					attributes["fontWeight"] = "normal";
				// Strikeout and underline combine: both set give "line-through underline",
				// underline alone gives "underline".
				if (drawel.Font.Strikeout)
						attributes["textDecoration"] = "line-through";
				if (drawel.Font.Underline)
					if (attributes["textDecoration"] == "none")
						attributes["textDecoration"] = "underline";
					else
						attributes["textDecoration"] = attributes["textDecoration"] + " underline";

			}

			// ToHtmlColor returns "" for empty or transparent colours, so no text colour is
			// written in that case.
			attributes["fontColor"] = ToHtmlColor(drawel.Color);	

			// Reset so a line height copied from the parent is dropped; ShouldWrite never writes
			// an empty value.
			attributes["lineHeight"] = "";
			// Align for TextBased objects
			if (drawel is DRS.DrawelBaseText)
			{
				exporter.eay = "LoadDrawelStyle-align " + drawel.Id + " "+ drawel.ToString();
				// The horizontal alignment enum name is written as-is into text-align.
				attributes["textAlign"] = ((DRS.DrawelBaseText)drawel).HAlign.ToString();
				// Maps the vertical alignment name to CSS vertical-align; center becomes middle,
				// and justify falls back to top. Any other name keeps the earlier value.
				switch(((DRS.DrawelBaseText)drawel).VAlign.ToString())
				{
					case "bottom":
						attributes["vertAlign"] = "bottom";
						break;
					case "center":
						attributes["vertAlign"] = "middle";
						break;
					case "justify":
					case "top":
						attributes["vertAlign"] = "top";
						break;
				}

				if (drawel is DRS.DrawelMarkup)
				{
					lineSpacing = ((DRS.DrawelMarkup)drawel).LineSpacing;
					// Spacing of 1 or less than or equal to 0 leaves line height unset. Example:
					// 1.5 becomes 150 and then "150%".
					if (lineSpacing > 0f && lineSpacing != 1)
					{
						lineSpacing = lineSpacing * 100f;
						attributes["lineHeight"] = lineSpacing.ToString() + "%";
						// Cultures with a comma decimal separator would produce "112,5%", which
						// CSS cannot read, so the comma is turned into a dot.
						attributes["lineHeight"] = attributes["lineHeight"].Replace(",", ".");
					}
				}
			}
			// Fill image properties
			if (drawel is DRS.DrawelImage)
			{
				exporter.eay = "LoadDrawelStyle-image " + drawel.Id + " "+ drawel.ToString();
				image = (DRS.DrawelImage)drawel;
				// A tiled image is emitted as a CSS background image with a repeat mode; an
				// untiled one gets vertical alignment and the chroma filter instead.
				if (image.ImageAlign.TileHorz || image.ImageAlign.TileVert)
				{
					// An empty string from HtmlExporter.ebw means no URL, and the background keys
					// are then not set.
					imageUrl = HtmlExporter.ebw(image.Id, image.Image, exporter.eax, exporter.dzz);
					if (imageUrl.Length > 0)
					{
						attributes["bgImage"] = imageUrl;
						attributes["bgRepeat"] = "no_repeat";
						if (image.ImageAlign != null)
						{
							if (image.ImageAlign.TileHorz && image.ImageAlign.TileVert)
								attributes["bgRepeat"] = "repeat";
							else
								if (image.ImageAlign.TileHorz)
								attributes["bgRepeat"] = "repeat-x";
							else
								if (image.ImageAlign.TileVert)
								attributes["bgRepeat"] = "repeat-y";
						}
					}
				}
				else
				{
					switch(image.ImageAlign.AlignVert.ToString())
					{
						case "bottom":
							attributes["vertAlign"] =  "bottom";
							break;
						case "center":
							attributes["vertAlign"] = "middle";
							break;
						case "stretch":
						case "top":
							attributes["vertAlign"] =  "top";
							break;
					}
					SetChromaFilter(drawel);
				}
				// Horizontal image alignment replaces any text alignment set above.
				attributes["textAlign"] = image.ImageAlign.AlignHorz.ToString();
			}
			
			// Paddings
			if (drawel.Padding != null)
			{
				exporter.eay = "LoadDrawelStyle-Padding " + drawel.Id + " "+ drawel.ToString();
				// Padding values come from ToPaddingSize as unitless rounded numbers, or "" for
				// zero sides.
				attributes["paddingLeft"] = ToPaddingSize(drawel.Padding.Left);
				attributes["paddingTop"] = ToPaddingSize(drawel.Padding.Top);
				attributes["paddingBottom"] = ToPaddingSize(drawel.Padding.Bottom);
				attributes["paddingRight"] = ToPaddingSize(drawel.Padding.Right);
			}
			// Borders
			attributes["blStyle"] = attributes["brStyle"] = attributes["btStyle"] = attributes["bbStyle"] = imageUrl = "none";
			if (drawel.BorderWidths != null)
			{
				exporter.eay = "LoadDrawelStyle-Borders " + drawel.Id + " "+ drawel.ToString();
				// Sides default to black, and each side's colour is replaced only when
				// BorderWidths gives it a non-empty width and BorderColors exists.
				attributes["blColor"] = attributes["brColor"] = attributes["btColor"] = attributes["bbColor"] = imageUrl = ToHtmlColor(System.Drawing.Color.Black);
				attributes["blWidth"] = ToBorderWidth(drawel.BorderWidths.Left);
				// ToBorderWidth returns "" for zero or negative widths, so that side keeps style
				// "none" and is not emitted by GetBordersCss.
				if (attributes["blWidth"].Length > 0)
				{
					if (drawel.BorderColors != null)
						attributes["blColor"] = ToHtmlColor(drawel.BorderColors.Left);
					attributes["blStyle"] = "solid";
				}
				attributes["brWidth"] = ToBorderWidth(drawel.BorderWidths.Right);
				if (attributes["brWidth"].Length > 0)
				{
					if (drawel.BorderColors != null)
						attributes["brColor"] = ToHtmlColor(drawel.BorderColors.Right);
					attributes["brStyle"] = "solid";
				}
				attributes["btWidth"] = ToBorderWidth(drawel.BorderWidths.Top);
				if (attributes["btWidth"].Length > 0)
				{
					if (drawel.BorderColors != null)
						attributes["btColor"] = ToHtmlColor(drawel.BorderColors.Top);
					attributes["btStyle"] = "solid";
				}
				attributes["bbWidth"] = ToBorderWidth(drawel.BorderWidths.Bottom);
				if (attributes["bbWidth"].Length > 0)
				{
					if (drawel.BorderColors != null)
						attributes["bbColor"] = ToHtmlColor(drawel.BorderColors.Bottom);
					attributes["bbStyle"] = "solid";
				}
			}
			
			// Backgrounds
			exporter.eay = "LoadDrawelStyle-backgrounds " + drawel.Id + " "+ drawel.ToString();
			attributes["bgColor"] = ToHtmlColor(drawel.BackColor);
			// The element's own background image, when it has one, replaces any bgImage and
			// bgRepeat set for a tiled image above.
			imageUrl = HtmlExporter.ebw(drawel.Id, drawel.BackgroundImage, exporter.eax, exporter.dzz);
			if (imageUrl.Length > 0)
			{
				attributes["bgImage"] = imageUrl;
				// Starts as no repeat; tiling on both axes gives "repeat", on one axis "repeat-x"
				// or "repeat-y".
				attributes["bgRepeat"] = "no-repeat";
				if (drawel.BackgroundImageAlign != null)
				{
					if (drawel.BackgroundImageAlign.TileHorz && drawel.BackgroundImageAlign.TileVert)
						attributes["bgRepeat"] = "repeat";
					else
						if (drawel.BackgroundImageAlign.TileHorz)
						attributes["bgRepeat"] = "repeat-x";
					else
						if (drawel.BackgroundImageAlign.TileVert)
						attributes["bgRepeat"] = "repeat-y";
				}
			}

			// Polygon fill handler
			if (drawel is DRS.DrawelPolygon)
			{
				exporter.eay = "LoadDrawelStyle-Polygon " + drawel.Id + " "+ drawel.ToString();
				polygon = (DRS.DrawelPolygon)drawel;
				// Polygons are drawn as CSS boxes: the styles are reset so only the sides chosen
				// below become solid.
				attributes["blStyle"] = attributes["brStyle"] = attributes["btStyle"] = attributes["bbStyle"] = imageUrl = "none";
				isBox = true;
				// Rectangle gets four solid sides, CellVertLine only a left side, and CellHorzLine
				// only a top side. A Line becomes a left side when vertical and a top side when
				// horizontal; other lines and other shapes are not boxes.
				if (polygon.Name == "Rectangle")
				{
					attributes["blStyle"] = "solid";
					attributes["brStyle"] = "solid";
					attributes["btStyle"] = "solid";
					attributes["bbStyle"] = "solid";
				}
				else
					if (polygon.Name == "CellVertLine")
					attributes["blStyle"] = "solid";
				else
					if (polygon.Name == "CellHorzLine")
					attributes["btStyle"] = "solid";
				else
					if (polygon.Name == "Line")
				{
					// Only the first two points are read, so a Line polygon needs at least two
					// points in Points.
					startPoint = (PointF)polygon.Points[0];
					endPoint = (PointF)polygon.Points[1];
					// Example: (5,0) to (5,40) has equal X and becomes a left border; (0,3) to
					// (20,7) matches neither test, so it is not treated as a box.
					if (startPoint.X == endPoint.X)
						attributes["blStyle"] = "solid";
					else
						if (startPoint.Y == endPoint.Y)
						attributes["btStyle"] = "solid";
					else isBox = false;
				}
				else
					isBox = false;

				if (isBox)
				{
					// An empty or transparent fill falls back to the polygon's BackColor for the
					// box background.
					if (polygon.FillColor.IsEmpty || polygon.FillColor == Color.Transparent)
						attributes["bgColor"] = ToHtmlColor(polygon.BackColor);
					else
						attributes["bgColor"] = ToHtmlColor(polygon.FillColor);
					attributes["blWidth"] = attributes["btWidth"] = attributes["brWidth"] = attributes["bbWidth"] = ToBorderWidth(polygon.LineWidth);
					attributes["blColor"] = attributes["brColor"] = attributes["btColor"] = attributes["bbColor"] = ToHtmlColor(polygon.Color);
					// Stored raw with no unit, and written as font-size:1 when ShouldWrite allows
					// it.
					attributes["fontSize"] = "1";
				}
				else
				{
					// Non-box polygons, and shapes or owner-drawn elements below, get the chroma
					// filter that GetAlignsCss writes out.
					SetChromaFilter(drawel);
				}
			}
			else
			{
				if (drawel is DRS.DrawelShape | drawel is DRS.DrawelOwnerDraw)
					SetChromaFilter(drawel);
			}
			
		} //function


		/// <summary>Load style from text range.</summary>
		public void SetTextRangeStyle(DRS.TextRange range)
		{
			attributes.Clear();
			exporter.eay = "LoadTextRangeStyle";
						
			// Fill font ////////////////////////////////////////
			attributes["fontFamily"] = range.Font.FontFamily.Name;
			// Unlike SetDrawelStyle, this reads range.Font with no null check, so a range must
			// carry a font.
			attributes["fontSize"] = System.Math.Round((double)(range.Font.SizeInPoints * exporter.ebi)) + "pt";
			if (range.BackColor != Color.Transparent && range.BackColor != Color.Empty)
				attributes["bgColor"] =  "#" + (range.BackColor.ToArgb() & 0x00FFFFFF).ToString("X6");
			if (range.TextColor != Color.Transparent && range.TextColor != Color.Empty)
				attributes["fontColor"] =  "#" + (range.TextColor.ToArgb() & 0x00FFFFFF).ToString("X6");

			if (range.Font.Italic)
				attributes["fontStyle"] = "italic";
			else
				attributes["fontStyle"] = "normal";
			if (range.Font.Bold)
				attributes["fontWeight"] = "bold";
			else
				attributes["fontWeight"] = "normal";
			if (!range.Font.Strikeout & !range.Font.Underline)
				attributes["textDecoration"] = "none";
			else
			{
				if (range.Font.Strikeout)
					attributes["textDecoration"] = "line-through";
				else
					attributes["textDecoration"] = "";
				if (range.Font.Underline)
					attributes["textDecoration"] = attributes["textDecoration"] + " underline";
			}

		} //function

		/// <summary>Load style from inline.</summary>
		public void SetInlineStyle(string style)
		{
			// Can be <inline style="Style1"> or
			// fill font into Body tag as:
			// "size='+1' color='#000000' face='Arial' backcolor=#80FFFF style='-BUI-'">
			
			attributes.Clear();
			exporter.eay = "LoadInlineStyle " + style;
			int pos;
			int end;
			int index;
			bool minus;
			bool bold, italic, strikeout, underline;
			string value;

			// Font Family
			pos = style.IndexOf("face=");
			// Keys are found with IndexOf and must start after position 0. A value ends at the
			// first "' " or runs to the end, and quotes are stripped, e.g. "face='Arial' size=10"
			// gives Arial.
			if (pos > 0)
			{
				value = style.Substring(pos + 5);
				end = value.IndexOf("' ");
				if (end > 0)
					value = value.Substring(0, end);
				value = value.Replace("'", "");
				attributes["fontFamily"] = value;
			}

			// Font Size
			pos = style.IndexOf("size=");
			
			if (pos > 0)
			{
				// The size runs up to the next space or to the end of the string.
				end = style.Substring(pos + 5).IndexOf(" ");
				if (end > 0)
					value = style.Substring(pos + 5, end);
				else
					value = style.Substring(pos + 5);
				try
				{
					attributes["fontSize"] = System.Math.Round(System.Convert.ToDouble(value) * exporter.ebi) +"pt";
				}
				catch
				{
					value = value.Replace('.', ',');
					attributes["fontSize"] = System.Math.Round(System.Convert.ToDouble(value) * exporter.ebi) +"pt";
				}
			}
			

			// BackColor
			pos = style.IndexOf("backcolor color=");//for real info
			
			if (pos > 0)
			{
				value = style.Substring(pos + 16);							
				// Renamed in the local copy so the later "backcolor=" and "color=" searches do not
				// match this text again; otherwise "color=" would read the background as the text
				// colour.
				style = style.Replace("backcolor color=", "bgc=");
				end = value.IndexOf(" ");
				if (end > 0)
					value = value.Substring(0, end);
				value = value.Replace("'", "");
				attributes["bgColor"] = value;
			}

			pos = style.IndexOf("backcolor=");//for "re-load styles"
			if (pos > 0)
			{						
				value = style.Substring(pos + 10);							
				// Same rename as above, so the "color=" search below finds only the text colour.
				style = style.Replace("backcolor=", "bgc=");
				end = value.IndexOf(" ");
				if (end > 0)
					value = value.Substring(0, end);
				value = value.Replace("'", "");
				attributes["bgColor"] = value;
			}

			// Color
			pos = style.IndexOf("color=");
			if (pos > 0)
			{
				value = style.Substring(pos + 6);
				end = value.IndexOf(" ");
				if (end > 0)
					value = value.Substring(0, end);
				value = value.Replace("'", "");
				attributes["fontColor"] = value;
			}
			// Inverse
			pos = style.IndexOf("inverse");
			// Only its presence matters; GetTextAttrCss and GetBackgroundCss then take the colours
			// from the parent rule swapped.
			if (pos > 0)
				attributes["inverse"] = "inverse";

			// Style
			pos = style.IndexOf("style=");
			if (pos > 0)
			{
				value = style.Substring(pos + 6);
				end = value.IndexOf(" ");
				if (end > 0)
					value = value.Substring(0, end);
				value = value.Replace("'", "");
				index = 0;
				minus = bold = italic = strikeout = underline = false;
				// Each letter turns its flag on, or off when the previous character was '-'; 'a'
				// sets all four flags and 't' is ignored. Example "b-i": b sets bold, '-' sets
				// minus, i clears italic, so the result is bold and normal style.
				while (index < value.Length)
				{
					switch (value[index])
					{
						case 'a':
							bold = !minus;
							italic = !minus;
							strikeout = !minus;
							underline = !minus;
							break;
						case 'b':
							bold = !minus;
							break;
						case 'i':
							italic = !minus;
							break;
						case 's':
							strikeout = !minus;
							break;
						case 'u':
							underline = !minus;
							break;
						case 't':
							break;
					}
					// minus applies only to the next character, since it is recomputed after each
					// one.
					minus = (value[index] == '-');
					index++;
				}
				if (!italic)
					attributes["fontStyle"] = "normal";
				else
					attributes["fontStyle"] = "italic";
				if (!bold)
					attributes["fontWeight"] = "normal";
				else
					attributes["fontWeight"] = "bold";
				if (!strikeout & !underline)
					attributes["textDecoration"] = "none";
				else
				{
					if (strikeout)
						attributes["textDecoration"] = "line-through";
					else
						attributes["textDecoration"] = "";
					if (underline)
						attributes["textDecoration"] = attributes["textDecoration"] + " underline";
				}
			}
		} //function


		/// <summary>Load style from paragraph</summary>
		public void SetParaStyle(ParagraphStyle paragraph)
		{
			exporter.eay = "LoadParaStyle ";
			attributes.Clear();
			attributes["textAlign"] = paragraph.Alignment.ToString();
			// Indents are scaled and rounded with no unit, the same unitless form that
			// ToPaddingSize produces. Line height is always fixed at 90%.
			attributes["paddingLeft"] = System.Math.Round((double)(paragraph.Indent * exporter.ebi)).ToString();
			attributes["paddingRight"] = System.Math.Round((double)(paragraph.RightIndent * exporter.ebi)).ToString();
			attributes["lineHeight"] = "90%";
		}

		/// <summary>Load style from text.</summary>
		public void SetTextStyle(SpanStyle span)
		{
			attributes.Clear();
			exporter.eay = "LoadTextStyle " + span.Font.ToString();

			// Fill font ////////////////////////////////////////
			attributes["fontFamily"] = span.Font.FontFamily.Name;
			attributes["fontSize"] = System.Math.Round(System.Convert.ToDouble(span.Font.SizeInPoints) * exporter.ebi) + "pt";
			// ToHtmlColor returns "" for an empty or transparent span colour, so ShouldWrite then
			// skips the colour.
			attributes["fontColor"] = ToHtmlColor(span.Color);
			
			bool bold	= span.Font.Bold;
			bool italic	= span.Font.Italic;
			bool underline	= span.Font.Underline;
			bool strikeout	= span.Font.Strikeout;

			if (!italic)
				attributes["fontStyle"] = "normal";
			else
				attributes["fontStyle"] = "italic";

			if (!bold)
				attributes["fontWeight"] = "normal";
			else
				attributes["fontWeight"] = "bold";

			if (!strikeout & !underline)
				attributes["textDecoration"] = "none";
			else
			{
				if (strikeout)
					attributes["textDecoration"] = "line-through";
				else
					attributes["textDecoration"] = "";
				if (underline)
					attributes["textDecoration"] = attributes["textDecoration"] + " underline";

			}
		}


		/// <summary>Fill TableLayout Style</summary>
		public void SetDashedBorders()
		{
			attributes.Clear();
			// All four sides get identical width, style and colour values.
			attributes["blWidth"] = attributes["btWidth"] = attributes["brWidth"] = attributes["bbWidth"] = "1";
			attributes["blStyle"] = attributes["brStyle"] = attributes["btStyle"] = attributes["bbStyle"] = "dashed";
			attributes["blColor"] = attributes["brColor"] = attributes["btColor"] = attributes["bbColor"] = "Gray";
		}


		/// <summary>Provide class attribute</summary>
		public string GetClassAttribute()
		{
			exporter.eay = "GetStyleClass";
			// The class is emitted only when ToCss produces at least one declaration; a rule equal
			// to its parent gets no class attribute.
			if (this.ToCss().Length > 0)
				return " class=" + HtmlExporter.ebr(name) + " ";
			else
				return "";
		}

		/// <summary>Provide text contents of style</summary>
		public string ToCssString()
		{
			StringBuilder css = new StringBuilder();
			for(int i = 0; i < attributes.Count; i++)
			{
				// Each pair is written verbatim as key:value; with no space, so this suits only
				// lists whose keys are already CSS property names.
				css.Append(string.Format("{0}:{1};", attributes.Keys[i], attributes[i]));
			}
			return css.ToString();
		} 

		/// <summary>Provide CSS class contents</summary>
		public string ToCss()
		{
			// Rules whose name starts with "Hp" are dumped raw; all other rules go through the
			// translators, whose fixed order decides the order of the declarations.
			if (name.StartsWith("Hp"))
				return this.ToCssString();
			else
			{
				return GetTextAttrCss() +
					GetBordersCss() +
					GetBackgroundCss() +
					GetBorderCss() +
					GetPaddingCss() +
					GetAlignsCss();
			}
		}

		/// <summary>Compare class with another HtmlStyle class.</summary>
		public bool IsSameAs(HtmlStyle other)
		{
			// Only the values are compared, by position; keys are not checked. Rules filled by
			// different paths can therefore match only when their values line up index by index.
			if (this.attributes.Count != other.attributes.Count)
				return false;

			for (int i = 0; i < this.attributes.Count; i++)
				if (this.attributes.Get(i) != other.attributes.Get(i))
					return false;
			return true;
		}

		// Private methods
		//==============================================
		/// <summary>Fill Borders style</summary>
		private string GetBordersCss()
		{
			exporter.eay = "Borders " + name;
			string css = "";
			// 1. делаем внешний border если одинаковые параметры в css
			if (attributes.Get("blColor") == attributes.Get("brColor") && attributes.Get("brColor") == attributes.Get("bbColor") && attributes.Get("bbColor") == attributes.Get("btColor") &&
				attributes.Get("blWidth") == attributes.Get("brWidth") && attributes.Get("brWidth") == attributes.Get("bbWidth") && attributes.Get("bbWidth") == attributes.Get("btWidth") &&
				attributes.Get("blStyle") == attributes.Get("brStyle") && attributes.Get("brStyle") == attributes.Get("bbStyle") && attributes.Get("bbStyle") == attributes.Get("btStyle") &&
				attributes.Get("blStyle") == "solid"
				&& (ShouldWrite("blColor") || ShouldWrite("blWidth"))
				)
			{
				css = "border-color:" + attributes["blColor"] + "; ";
				css = css + "border-style:" + attributes["blStyle"] + "; ";
				css = css + "border-width:" + attributes["blWidth"] + "; ";
			}
			else //2. делаем каждый border чтобы были разные цвета и т.д.
			{
				// The per-side path tests HasValue rather than ShouldWrite, so a solid side is
				// written even when it equals the parent's.
				if (attributes.Get("blStyle") == "solid"
					&&(HasValue("blColor") || HasValue("blWidth"))
					)
				{
					css = css + "border-left-color:" + attributes["blColor"] + "; ";
					css = css + "border-left-style:" + attributes["blStyle"] + "; ";
					css = css + "border-left-width:" + attributes["blWidth"] + "; ";
				}
				if (attributes.Get("brStyle") == "solid"
					&&(HasValue("brColor") || HasValue("brWidth"))
					)
				{
					css = css + "border-right-color:" + attributes["brColor"] + "; ";
					css = css + "border-right-style:" + attributes["brStyle"] + "; ";
					css = css + "border-right-width:" + attributes["brWidth"] + "; ";
				}
				if (attributes.Get("bbStyle") == "solid"
					&&(HasValue("bbColor") || HasValue("bbWidth"))
					)
				{
					css = css + "border-bottom-color:" + attributes["bbColor"] + "; ";
					css = css + "border-bottom-style:" + attributes["bbStyle"] + "; ";
					css = css + "border-bottom-width:" + attributes["bbWidth"] + "; ";
				}
				if (attributes.Get("btStyle") == "solid"
					&& (HasValue("btColor") || HasValue("btWidth"))
					)
				{
					css = css + "border-top-color:" + attributes["btColor"] + "; ";
					css = css + "border-top-style:" + attributes["btStyle"] + "; ";
					css = css + "border-top-width:" + attributes["btWidth"] + "; ";
				}
			}
			return css;
		}

		/// <summary>Fill Background style</summary>
		private string GetBackgroundCss()
		{
			exporter.eay = "Background " + name;
			string css = "";
			// With inverse, the background takes the parent's text colour, and nothing is written
			// when the parent has none.
			if (HasValue("inverse"))
			{
				// Exchange font on object color and back on font color
				string color = GetParentValue("fontColor");
				if (color.Length > 0)
					css = css + "background-color:" + color + "; ";
			}
			else
				if (ShouldWrite("bgColor"))
				css = css + "background-color:" + attributes["bgColor"] + "; ";
			if (ShouldWrite("bgImage"))
				css = css + "background-image:url(" + attributes["bgImage"] + "); ";
			if (ShouldWrite("bgRepeat"))
				css = css + "background-repeat:" + attributes["bgRepeat"] + "; ";
			return css;
		}


		/// <summary>Fill TextAttr style</summary>
		private string GetTextAttrCss()
		{
			// The "layout" rule never gets text or alignment declarations, only borders,
			// background and padding.
			if (name == "layout") return "";
			string css = "";
			exporter.eay = "TextAttr " + name;

			if (ShouldWrite("fontFamily"))
				css = css + "font-family:" + attributes["fontFamily"] + "; ";
			if (ShouldWrite("fontSize"))
				css = css + "font-size:" + attributes["fontSize"] + "; ";
			if (HasValue("inverse"))
			{
				// Exchange font on object color and back on font color
				string color = GetParentValue("bgColor");
				if (color.Length > 0)
					css = css + "color:" + color + "; ";
			}
			else
				if (ShouldWrite("fontColor"))
				css = css + "color:" + attributes["fontColor"] + "; ";
			if (ShouldWrite("fontStyle"))
				css = css + "font-style:" + attributes["fontStyle"] + "; ";
			if (ShouldWrite("fontWeight"))
				css = css + "font-weight:" + attributes["fontWeight"] + "; ";

			// The body rule writes text-decoration only when it is "none". Other rules write it
			// whenever body decoration is not "none", so they can reset it, or whenever their own
			// value differs from the parent's.
			if (name == "body")
			{
				if (attributes.Get("textDecoration") == "none")
					css = css + "text-decoration:" + attributes["textDecoration"] + "; ";
			}
			else
			{
				// GetBodyValue looks up the "body" rule in exporter.Styles, so that rule must
				// exist before any other rule is turned into CSS.
				if (GetBodyValue("textDecoration") != "none" || ShouldWrite("textDecoration"))
					css = css + "text-decoration:" + attributes["textDecoration"] + "; ";
				// Added to every rule other than body and layout, and overflow is hidden as well
				// when the exporter must keep exact heights.
				css += "word-wrap:break-word;";
				if (exporter.PreserveExactHeight)
					css += "overflow:hidden;";
			}

			if (ShouldWrite("lineHeight"))
				css = css + "line-height:" + attributes["lineHeight"] + "; ";

			return css;
		}

		/// <summary>Fill Border style</summary>
		private string GetBorderCss()
		{
			// Proceed in the processing of self borders and paragraph offsets
			string css = "";
			return css;
		}

		/// <summary>Fill Padding style</summary>
		private string GetPaddingCss()
		{
			string css = "";
			exporter.eay = "Padding " + name;
			// The padding shorthand is used only when all four sides are equal and the left value
			// passes ShouldWrite; otherwise each side is checked on its own.
			if (attributes.Get("paddingLeft") == (attributes.Get("paddingRight")) &&
				attributes.Get("paddingRight") == (attributes.Get("paddingTop")) &&
				attributes.Get("paddingTop") == (attributes.Get("paddingBottom")) &&
				ShouldWrite("paddingLeft"))
			{
				return css + "padding:" + attributes["paddingLeft"] + "; ";
			}
			else
			{
				if (ShouldWrite("paddingLeft"))
					css = css + "padding-left:" + attributes["paddingLeft"] + "; ";
				if (ShouldWrite("paddingRight"))
					css = css + "padding-right:" + attributes["paddingRight"] + "; ";
				if (ShouldWrite("paddingTop"))
					css = css + "padding-top:" + attributes["paddingTop"] + "; ";
				if (ShouldWrite("paddingBottom"))
					css = css + "padding-bottom:" + attributes["paddingBottom"] + "; ";
			}

			return css;
		}

		/// <summary>Fill Aligns style</summary>
		private string GetAlignsCss()
		{
			if (name == "layout") return "";
			string css = "";
			exporter.eay = "Aligns " + name;
			if (ShouldWrite("textAlign"))
				css = css + "text-align:" + attributes["textAlign"] + "; ";
			if (ShouldWrite("vertAlign"))
				css = css + "vertical-align:" + attributes["vertAlign"] + "; ";
			// The chroma filter from SetChromaFilter is emitted here, alongside the alignments.
			if (ShouldWrite("filter"))
				css = css + "filter:" + attributes["filter"] + "; ";
			return css;
		}

		/// <summary>Fill font related to previous font.</summary>
		private void CopyParentAttributes(DRS.Drawel drawel)
		{
			exporter.eay = "GetPrevFont " + drawel.Id.ToString() + " " + drawel.ToString();
			if (parent == null)
				return;

			// Set replaces existing keys, so the parent's values override the alignment defaults
			// already stored, and new keys are appended in the parent's order.
			for(int i = 0; i < parent.attributes.Count; i++)
				attributes.Set(parent.attributes.GetKey(i), parent.attributes[i]); 
		}

		/// <summary>Check inheritance for the parameters.</summary>
		private bool HasValue(string key)
		{
			// HasValue ignores the parent: it is true for any non-empty value, unlike ShouldWrite.
			if (this.attributes.Get(key) == null)
				return false;
			return this.attributes[key].Length > 0;
		}

		/// <summary>Provide inheritance for the parameters.</summary>
		private string GetParentValue(string key)
		{
			if (parent == null)
				return "";
			string value = parent.attributes.Get(key);
			if (value == null || value.Length == 0)
				return "";
			return value;
		}

		/// <summary>Provide inheritance for the parameters.</summary>
		private string GetBodyValue(string key)
		{
			// Reads the body rule's own list directly, so missing and empty values both come back
			// as "".
			string value = exporter.Styles.FindStyle("body").attributes.Get(key);
			if (value == null || value.Length == 0)
				return "";
			else
				return value;
		}

		/// <summary>Check rewriting for the parameters.</summary>
		private bool ShouldWrite(string key)
		{
			// A value is written only when it is non-empty and either this rule has no parent, is
			// body, has "In" or "Ta" in its name, or differs from the parent. Example: "12pt"
			// under a parent "12pt" is skipped, and it is written if the parent lacks the key.
			if (this.attributes.Get(key) == null)
				return false;
			if (this.attributes[key].Length > 0)
			{
				// If not has prev class () then "write" because prevclass == null
				if (parent == null)
					return true;
				if (Name == "body")
					return true;
				if (Name.IndexOf("In") >= 0  || Name.IndexOf("Ta") >= 0)
					return true;

				// Compare with prev class
				return (attributes[key].CompareTo(parent.attributes[key]) == 0) ? false : true;
			}
			else
				return false;
		}

		/// <summary> Convert .NET color to html #hex color.</summary>
		public static string ToHtmlColor(Color color)
		{
			// Empty and transparent colours map to "", and every caller treats "" as "no colour".
			if (color.IsEmpty || color.Name == "Transparent")
				return "";

			string hex;
			// Named colours have a word as their Name, so they are rebuilt from their ARGB value
			// to get the hex form.
			if (color.IsNamedColor)
				hex = Color.FromArgb(color.ToArgb()).Name;
			else
				hex = color.Name;
			// A non-named colour's Name is eight hex digits in AARRGGBB order. The substring drops
			// the alpha, so FromArgb(255,18,52,86) gives "ff123456" and then "#123456". Shorter
			// names are left-padded with zeros to eight digits first.
			if (hex.Length < 8)
				hex = new string('0', 8 - hex.Length) + hex;
			hex = hex.Substring(2, 6);
			return "#" + hex;
		}

		/// <summary>Provide flags for images or shape with pictures</summary>
		private void SetChromaFilter(DRS.Drawel drawel)
		{
			string chromaColor = "#C2CBCF";
			// Every element whose background is not LightGray receives the same fixed filter
			// string.
			if (!drawel.BackColor.Equals(Color.LightGray))
				attributes["filter"] = "progid:DXImageTransform.Microsoft.Chroma(Color=" + chromaColor + ")";
		}

		/// <summary>Provides one parameter size.</summary>
		private string ToPaddingSize(ExportLength length)
		{
			// Don't attach units - pt is good for most browsers
			if (length.Length == 0)
				return "";
			// Lengths in generic units are read in the source tree's own length unit, then
			// converted to points, scaled and rounded to a whole number, e.g. 10.4pt with a scale
			// of 1 gives "10".
			if (length.Units == DRS.LengthUnit.Units.Unit)
				return System.Math.Round((double)DRS.LengthUnit.Convert(length.Length, exporter.eaz.SourceTree.LengthUnits,DRS.LengthUnit.Units.Pt) * exporter.ebi).ToString();
			return System.Math.Round((double)DRS.LengthUnit.Convert(length.Length, length.Units, DRS.LengthUnit.Units.Pt) * exporter.ebi).ToString();
		}

		/// <summary>Provides one parameter size.</summary>
		private string ToBorderWidth(ExportLength length)
		{
			if (length.Length == 0) return "";
			double width;

			// Widths are rounded to one decimal in points before scaling, e.g. 0.75pt becomes 0.8
			// and then "0.8pt" with a scale of 1; thin borders therefore keep their fraction,
			// unlike padding.
			if (length.Units == DRS.LengthUnit.Units.Unit)
				width = System.Math.Round((double)DRS.LengthUnit.Convert(length.Length, exporter.eaz.SourceTree.LengthUnits, DRS.LengthUnit.Units.Point), 1) * exporter.ebi;
			else
				width = System.Math.Round((double)DRS.LengthUnit.Convert(length.Length, length.Units, DRS.LengthUnit.Units.Point), 1) * exporter.ebi;
			// Zero and negative results become "", which tells SetDrawelStyle to leave that side
			// unstyled.
			if (width <= 0)
				return "";
			string result = width.ToString() + "pt";
			// The comma is replaced so cultures with a comma decimal separator still produce a
			// CSS-readable number.
			result = result.Replace(",", ".");
			return result;
		}
	} // class
} // namespace
