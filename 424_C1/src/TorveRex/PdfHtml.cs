using System;
using System.Drawing;
using System.Drawing.Imaging;
using C1.Framework.Html;
using C1.Framework;

namespace C1.TorveRex
{
	// implement support for HTML rendering into metafiles.
	internal class PdfHtml
	{
#region fields
		string _text;
		Font _font;
		Brush _brush;
		float _width;
		HtmlElement _e;
#endregion

#region methods
		/// <summary>
		/// Width is in points and becomes 96-dpi pixels, e.g. 72pt gives 96px; zero or less leaves
		/// width unset.
		/// </summary>
		public void Layout(string text, System.Drawing.Font font, System.Drawing.Brush brush, float width)
		{
			// Re-layout only when an input changes; a null brush alone never forces one.
			if (_e == null || text != _text || font != _font || width != _width || (brush != null && brush != _brush))
			{
				// save
				_text = text;
				_brush = brush;
				_font = font;
				_width = width;

				// create style. don't use tag styles because 
				// they change the document body font.
				var style = CreateStyle(font, brush);

				// create parser
				_e = new HtmlElement(style, text, false);

				// set width                
				if (width > 0)
					_e.Width = (int)((width * 96 / 72f) + 0.5f);

				// layout
				using (var bmp = new Bitmap(5, 5))
				{
					// The tiny bitmap only supplies a Graphics for measuring text.
					using (var g = Graphics.FromImage(bmp))
					{
						_e.Layout(g);
					}
				}
			}
		}
		public float Width
		{
			get
			{
				// Valid only after Layout has run.
				return _e.Width;
			}
		}
		public float Height
		{
			get
			{
				return _e.Height;
			}
		}
		public Image GetImage(RectangleF rc, int offset, out int frameBottom)
		{
			// Convert to Device pixels
			var size = new Size((int)(rc.Width * 96 / 72f + 0.5f), (int)(rc.Height * 96 / 72f + 0.5f));

			Metafile mf = null;
			var rcDest = new Rectangle(0, 0, size.Width, size.Height);
			using (var bmp = new Bitmap(5, 5))
			{
				using (var g = Graphics.FromImage(bmp))
				{
					// adjust height if clipped mid-line
					// return frame bottom so rendering code can avoid clipping frames
					frameBottom = offset + size.Height;
					int frameBottomNew = GetFrameBottom(_e, offset + size.Height);
					// Keep the snapped bottom only if the slice stays taller than zero; otherwise
					// use the full slice.
					if (frameBottomNew > offset)
					{
						frameBottom = frameBottomNew;
						size.Height = frameBottom - offset;
						rcDest.Height = size.Height;
					}

					// create and draw into metafile
					var hdc = g.GetHdc();
					mf = new Metafile(hdc, rcDest, MetafileFrameUnit.Pixel, EmfType.EmfOnly);
					using (var gMeta = Graphics.FromImage(mf))
					{
						gMeta.IntersectClip(rcDest);
						// Shifting up by offset puts the text at that offset at the metafile top.
						var rcLayout = new Rectangle(0, -offset, size.Width, size.Height + offset);
						_e.Render(gMeta, rcLayout);
					}
					g.ReleaseHdc(hdc);
				}
			}
			return mf;
		}
		/// <summary>
		/// Leaves crossing frameBottom pull it up to their top, so a leaf spanning 490 to 510 turns
		/// 500 into 490.
		/// </summary>
		int GetFrameBottom(Element e, int frameBottom)
		{
			if (e != null)
			{
				if (e.HasChildren)
				{
					foreach (Element eChild in e.Children)
					{
						frameBottom = Math.Min(frameBottom, GetFrameBottom(eChild, frameBottom));
					}
				}
				else
				{
					// get element bounds
					var rc = e.GetBounds(null);

					// if the bottom edge is within a line's height, snap down
					// (otherwise the line may be clipped on output)
					if (rc.Top < frameBottom && rc.Bottom > frameBottom)
					{
						frameBottom = Math.Min(frameBottom, rc.Top);
					}
				}
			}

			// done
			return frameBottom;
		}
		Style CreateStyle(Font font, Brush brush)
		{
			return new Style
			{
				Font = font,
				ForeBrush = brush
			};
		}
#endregion
	}
}
