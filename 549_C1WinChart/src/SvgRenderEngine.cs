/*
 * Extends the shared SVG builder with System.Drawing support. Text is measured with the current
 * font through a Graphics on a 1x1 bitmap, brushes become ARGB colours, and tiled bitmaps become
 * SVG patterns. Colours are split into a hex RGB string and a separate opacity, and ARGB 0 means
 * "none".
 */
using System;
using DorviRo;
using System.Drawing;
using System.Xml.Linq;
using Size = C1.UWP.Chart._Size;

namespace C1.Win.Chart
{
	internal class SvgRenderEngine : SvgRenderEngineBase, IDrawTiledImage
	{
		private Font _font;
		/// <summary>
		/// Point sizes are divided by this value to get pixels; for example, 12 pt becomes 16 px.
		/// </summary>
		private const float SCALE = 0.75f;
		private Graphics _g;
		Bitmap _bmp;

		public SvgRenderEngine(double w, double h)
			: base(w, h)
		{
			_font = new Font(System.Drawing.FontFamily.GenericSansSerif, 10);
			_bmp = new Bitmap(1, 1);
			_g = Graphics.FromImage(_bmp);
		}
		#region IRenderEngine
		public override Size MeasureString(string s)
		{
			if (string.IsNullOrEmpty(s))
			{
				return new Size();
			}
			SizeF sz = _g.MeasureString(s, _font);
			return new Size(sz.Width, sz.Height);
		}

		public override Size MeasureString(string s, Size layoutSize)
		{
			if (string.IsNullOrEmpty(s))
			{
				return new Size();
			}
			SizeF sz = _g.MeasureString(s, _font, new SizeF((float)layoutSize.Width,(float)layoutSize.Height));
			return new Size(sz.Width, sz.Height);
		}

		/// <summary>
		/// Brush types other than SolidBrush leave the stroke unchanged; null turns it off through
		/// colour 0.
		/// </summary>
		public override void SetStroke(object brush)
		{
			if (brush is int)
			{
				SetStroke((int)brush);
				return;
			}
			if (brush is SolidBrush)
			{
				SetStroke(((SolidBrush)brush).Color.ToArgb());
				return;
			}
			if (brush == null)
			{
				SetStroke(0);
				return;
			}
		}

		public override void SetFill(object brush)
		{
			if (brush is int)
			{
				SetFill((int)brush);
				return;
			}
			if (brush is SolidBrush)
			{
				SetFill(((SolidBrush)brush).Color.ToArgb());
				return;
			}
			// Anything other than an int or a SolidBrush, including null, turns the fill off.
			SetFill(0);
		}

		public override void SetFont(object font)
		{
			Font fn = font as Font;
			if (fn != null)
			{
				_font = fn;
				_fontSize = _font.Size;
				_fontSizeInPixels = _font.Unit == GraphicsUnit.Point ? _fontSize / SCALE : _fontSize;
				_fontUnit = _font.Unit == GraphicsUnit.Point ? "pt" : "px";
				_fontFamily = _font.FontFamily.Name;
				_fontItalic = fn.Italic;
			}
		}
		#endregion
		
		protected override byte[] GetPixels(object source)
		{
			byte[] pixels = null; ;
			Bitmap bmp = source as Bitmap;
			if (bmp != null)
			{
				ImageConverter converter = new ImageConverter();
				pixels = (byte[])converter.ConvertTo(bmp, typeof(byte[]));
			}
			return pixels;
		}

		#region IDrawTiledImage
		/// <summary>
		/// Counter that gives each pattern an id unique within this engine: pattern0, pattern1 and
		/// so on.
		/// </summary>
		private int npattern = 0;
		public void DrawTiledImage(object source, double x, double y, double w, double h)
		{
			var pixels = GetPixels(source);
			if (pixels != null)
			{
				// The defs element is created on first use and inserted as the first child of the
				// svg root.
				if (_defs == null)
				{
					_defs = new XElement(xn + "defs");
					_svg.AddFirst(_defs);
				}
				//create <image> element
				Bitmap bmp = source as Bitmap;
				XElement xImage = new XElement(xn + "image");
				xImage.SetAttributeValue("x", 0);
				xImage.SetAttributeValue("y", 0);
				xImage.SetAttributeValue("width", bmp.Width);
				xImage.SetAttributeValue("height", bmp.Height);
				string href = Convert.ToBase64String(pixels);
				xImage.SetAttributeValue("href", string.Format("data:image/png;base64,{0}",href));

				//create <pattern> element
				XElement xPattern = new XElement(xn + "pattern");
				xPattern.SetAttributeValue("width", bmp.Width);
				xPattern.SetAttributeValue("height", bmp.Height);
				xPattern.SetAttributeValue("patternUnits", "userSpaceOnUse");
				string patternId = string.Format("pattern{0}", npattern++);
				xPattern.SetAttributeValue("id", patternId);
				xPattern.Add(xImage);
				//add <pattern> to <defs>
				_defs.Add(xPattern);

				//create <rect> element filled with this pattern
				XElement rect = new XElement(xn + "rect");
				// The rect refers to the pattern by its id. patternUnits userSpaceOnUse makes each
				// tile the bitmap's size in drawing units.
				rect.SetAttributeValue("fill", string.Format("url(#{0})", patternId));
				rect.SetAttributeValue("x",Round(x));
				rect.SetAttributeValue("y", Round(y));
				rect.SetAttributeValue("width", Round(w));
				rect.SetAttributeValue("height", Round(h));
				_svg.Add(rect);
			}
		}
		#endregion

		/// <summary>
		/// Alpha is dropped here and reported by GetOpacity instead. Example: ARGB 80FF0000 gives
		/// #FF0000 with opacity 128/255, about 0.5.
		/// </summary>
		protected override string ArgbToHex(int argb)
		{
			if (argb == 0)
				return "none";
			Color clr = Color.FromArgb(argb);
			return string.Format("#{0:X2}{1:X2}{2:X2}", clr.R, clr.G, clr.B);
		}

		protected override double GetOpacity(int argb)
		{
			// Matches ArgbToHex: colour 0 becomes "none", so its opacity is reported as fully
			// opaque.
			if (argb == 0)
				return 1.0;
			Color clr = Color.FromArgb(argb);
			return clr.A / 255.0;
		}

		#region IDisposable
		/// <summary>
		/// Frees the measuring Graphics and its bitmap; fonts are not disposed here.
		/// </summary>
		public void Dispose()
		{
			if (_g != null)
			{
				_g.Dispose();
				_g = null;
			}
			if (_bmp != null)
			{
				_bmp.Dispose();
				_bmp = null;
			}
		}
		#endregion
	}
}
