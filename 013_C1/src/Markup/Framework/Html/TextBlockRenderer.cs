/*
 * Renders an HTML string with a given font, brush and size through an HtmlDocument kept between
 * calls. Update rebuilds and lays out the document only when an input changed. It must run before
 * GetWidth, GetHeight or RenderToMetafile, which read the laid-out document. RenderToMetafile cuts
 * the content into vertical pages, moving each cut up so that a leaf block isn't split.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace Markup.Framework.Html
{
	internal class TextBlockRenderer
	{
		string mHtml = null;
		Font mFont;
		Brush mBrush;
		float mFontSize;
		HtmlDocument mBlock;
		
		public void Update(string html, Font font, Brush brush, float fontSize) 
		{
			// Font and brush are compared by reference, so an equal but separate Font still causes
			// a rebuild. A null brush alone never triggers one.
			bool bApplyHtml = mBlock == null 
				|| html != mHtml || (object)font != (object)mFont || fontSize != mFontSize;

			bApplyHtml |= (brush != null && (object)brush != (object)this.mBrush);

			if (bApplyHtml) 
			{
				mHtml = html;
				mBrush = brush;
				mFont = font;
				mFontSize = fontSize;
				HtmlAttributes style = CreateStyle(font, brush);

				this.mBlock = new HtmlDocument(style, html);
				if (fontSize > 0) 
				{
					// Converts points to pixels at 96 dpi, rounded: 12pt gives 16, and 10pt gives
					// 13.33, rounded to 13.
					mBlock.SetBaseFontSize((int)(fontSize * 96f /* ScreenLogicalDpi */ / 72f + 0.5f));
				}

				// update layout
				using(Bitmap bmp = new Bitmap(5, 5)) 
				{
					using(Graphics g = Graphics.FromImage(bmp)) 
					{
						((HtmlNode)this.mBlock).Paint(g);
					}
				}
			}
		}

		public float GetWidth() 
		{
			return mBlock.Width;
		}

		public float GetHeight() 
		{
			return mBlock.Height;
		}

		/// <summary>
		/// rect is in points, while page and newPage are vertical pixel offsets into the document.
		/// The slice normally ends page plus height pixels down. If a leaf block straddles that
		/// line and starts below page, the slice ends at the leaf's top instead: page 0, height 500
		/// and a leaf from 480 to 520 give newPage 480 and a 480-pixel image.
		/// </summary>
		public Image RenderToMetafile(RectangleF rect, int page, out int newPage) 
		{
			Size size = new Size((int)(rect.Width * 96f / 72f + 0.5f), (int)(rect.Height * 96f / 72f + 0.5f));

			Metafile img = null;
			Rectangle r = new Rectangle(0,0, size.Width, size.Height);
			using(Bitmap bmp = new Bitmap(5, 5)) 
			{
				using(Graphics g = Graphics.FromImage(bmp)) 
				{
					newPage = page + size.Height;

					int pos = this.CalculateNextPageStartHeight(mBlock, page + size.Height);
					if( pos > page )
					{
						newPage = pos;
						size.Height = newPage - page;
						r.Height = size.Height;
					}

					IntPtr hdc = g.GetHdc();
					img = new Metafile(hdc, r, MetafileFrameUnit.Pixel, EmfType.EmfOnly);

					using (Graphics gr = Graphics.FromImage(img)) 
					{
						gr.IntersectClip(r);
						// Drawing starts at -page so the slice's first pixel row lands at the top
						// of the metafile; the clip cuts off everything past its end.
						Rectangle rectangle = new Rectangle(0, -page, size.Width, size.Height+page);
						this.mBlock.Draw(gr, rectangle);
					}
					g.ReleaseHdc(hdc);
				}
			}
			return img;
		}

		/// <summary>
		/// Recurses to leaf nodes only and returns the smallest top of any leaf crossing
		/// maxValueInPixels, or maxValueInPixels when no leaf crosses it.
		/// </summary>
		private int CalculateNextPageStartHeight(HtmlNode block, int maxValueInPixels) 
		{
			if( block != null ) 
			{
				if( block.HasChildNodes ) 
				{
					foreach(HtmlNode subBlock in block.Blocks) 
					{
						maxValueInPixels = Math.Min(maxValueInPixels, CalculateNextPageStartHeight(subBlock, maxValueInPixels));
					}
				} 
				else 
				{
					Rectangle rect = block.GetBounds(null);
					
					if( rect.Top < maxValueInPixels && rect.Bottom > maxValueInPixels ) 
					{
						maxValueInPixels = Math.Min(maxValueInPixels, rect.Top);
					}
				}
			}

			return maxValueInPixels;
		}

		private HtmlAttributes CreateStyle(Font font, Brush brush) 
		{
			HtmlAttributes style = new HtmlAttributes();
			style.SetFont(font);
			style.SetBrush(brush);
			return style;
		}

	}
}
