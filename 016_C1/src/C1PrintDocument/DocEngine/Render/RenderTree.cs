// The rendered document of the print document's engine (C1.C1PrintDocument.DocEngine.Render: Root, Page, Layer,
// Drawel and its kinds), its side widths (C1.C1PrintDocument.Util.C1DSides), the draw mode and the layout's error.
// No part declares them: written from their callers, DocEngine/RenderEngine.cs (which fills pages with drawels on
// layers) and DocEngine/DocumentRenderer.cs (which numbers the pages of each section).
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Printing;
using C1.Util;

namespace C1.C1PrintDocument.DocEngine.Render
{
	public class Root
	{
		public readonly ArrayList Pages = new ArrayList();
	}

	public class Page
	{
		private readonly int pageId;
		private readonly PageSettings pageSettings;
		private readonly ArrayList layers = new ArrayList();

		public Page(int pageId, PageSettings pageSettings)
		{
			this.pageId = pageId;
			this.pageSettings = pageSettings;
		}

		public int PageId { get { return pageId; } }
		public PageSettings PageSettings { get { return pageSettings; } }
		/// <summary>The number printed on the page.</summary>
		public int CustomPageNo;
		/// <summary>The page count printed on the pages of its section.</summary>
		public int CustomPageCount;
		// the page starts a new section
		public bool epz;

		public bool NewSection { get { return epz; } }

		/// <summary>
		/// The paper's size (as its settings give it, turned for landscape).
		/// </summary>
		public SizeF PageSizeInPoints
		{
			get
			{
				PaperSize paper = pageSettings.PaperSize;
				SizeF size = new SizeF(paper.Width * 0.72f, paper.Height * 0.72f);
				return pageSettings.Landscape ? new SizeF(size.Height, size.Width) : size;
			}
		}
		public int PageNo { get { return CustomPageNo; } }

		/// <summary>The layers, lowest first.</summary>
		public ArrayList Layers { get { return layers; } }

		/// <summary>
		/// Draws the page's drawels layer by layer (with their borders when drawBorders), each by its source in its
		/// content rectangle (laid out in lpix from the paper's top left corner, drawn in the graphics' page unit).
		/// </summary>
		public void Draw(Graphics graphics, bool drawBorders, DocumentDrawMode drawMode)
		{
			foreach (Layer layer in layers)
				foreach (Drawel d in layer.Drawels)
				{
					d.DrawBackground(graphics);
					if (drawBorders)
						d.DrawBorders(graphics);
					RectangleF rect = Src.Drawel.ToGraphics(graphics, d.RectContent);
					TextDrawel text = d as TextDrawel;
					if (text != null)
						((Src.DrawelFlowText)d.Source).DrawText(graphics, text.Text, rect);
					else
						d.Source.Draw(graphics, pageId, PageNo, CustomPageCount, rect, drawMode);
				}
		}

		/// <summary>
		/// The input controls on the page, in the order of its layers and drawels.
		/// </summary>
		public InputDrawel[] FetchFormControls()
		{
			ArrayList result = new ArrayList();
			foreach (Layer layer in layers)
				foreach (Drawel d in layer.Drawels)
				{
					InputDrawel input = d as InputDrawel;
					if (input != null)
						result.Add(input);
				}
			return (InputDrawel[])result.ToArray(typeof(InputDrawel));
		}

		internal Layer ProvideLayer(int index)
		{
			int i = 0;
			for (; i < layers.Count; i++)
			{
				Layer l = (Layer)layers[i];
				if (l.Index == index)
					return l;
				if (l.Index > index)
					break;
			}
			Layer nl = new Layer(this, index);
			layers.Insert(i, nl);
			return nl;
		}
	}

	public class Layer
	{
		private readonly Page page;
		private readonly int index;
		private readonly DrawelCollection drawels;

		internal Layer(Page page, int index)
		{
			this.page = page;
			this.index = index;
			drawels = new DrawelCollection(page);
		}

		public Page Page { get { return page; } }
		public int Index { get { return index; } }
		public DrawelCollection Drawels { get { return drawels; } }
	}

	public class DrawelCollection : C1Stack
	{
		private readonly Page page;

		internal DrawelCollection(Page page)
		{
			this.page = page;
		}

		public override int Add(object value)
		{
			((Drawel)value).Page = page;
			return base.Add(value);
		}
	}

	public class Drawel
	{
		public Src.Drawel Source;
		public Page Page;
		public RectangleF RectAll;
		public RectangleF RectBorder;
		public RectangleF RectPadding;
		public RectangleF RectContent;
		public float Rotation;
		public Src.PageInfo.PagePart SrcPagePart;
		public int[] SrcRootPath;
		public C1.C1PrintDocument.Util.C1DSides BorderWidths = new C1.C1PrintDocument.Util.C1DSides();

		private static RectangleF Deflate(RectangleF r, C1.C1PrintDocument.Util.C1DSides s)
		{
			return new RectangleF(r.X + s.Left, r.Y + s.Top,
				Math.Max(0, r.Width - s.Left - s.Right), Math.Max(0, r.Height - s.Top - s.Bottom));
		}

		// the border's sides drawn as lines inside RectBorder
		internal void DrawBorders(Graphics graphics)
		{
			C1.C1PrintDocument.Util.C1DSides b = BorderWidths;
			if (b.Left <= 0 && b.Top <= 0 && b.Right <= 0 && b.Bottom <= 0)
				return;
			RectangleF r = Src.Drawel.ToGraphics(graphics, RectBorder);
			RectangleF w = Src.Drawel.ToGraphics(graphics, new RectangleF(b.Left, b.Top, b.Right, b.Bottom));
			C1.C1PrintDocument.Util.C1DColors c = Source.BorderColors;
			FillSide(graphics, c == null ? Color.Black : c.Left, r.Left, r.Top, w.X, r.Height);
			FillSide(graphics, c == null ? Color.Black : c.Top, r.Left, r.Top, r.Width, w.Y);
			FillSide(graphics, c == null ? Color.Black : c.Right, r.Right - w.Width, r.Top, w.Width, r.Height);
			FillSide(graphics, c == null ? Color.Black : c.Bottom, r.Left, r.Bottom - w.Height, r.Width, w.Height);
		}

		private static void FillSide(Graphics graphics, Color color, float x, float y, float width, float height)
		{
			if (width <= 0 || height <= 0 || color.IsEmpty)
				return;
			using (Brush brush = new SolidBrush(color))
				graphics.FillRectangle(brush, x, y, width, height);
		}

		// the source's back color and background image inside the border
		internal void DrawBackground(Graphics graphics)
		{
			RectangleF r = Src.Drawel.ToGraphics(graphics, RectPadding);
			if (!Source.BackColor.IsEmpty && Source.BackColor.A > 0)
				using (Brush brush = new SolidBrush(Source.BackColor))
					graphics.FillRectangle(brush, r);
			Image image = Source.BackgroundImage;
			if (image == null || r.Width <= 0 || r.Height <= 0)
				return;
			C1.C1PrintDocument.Util.C1DImageAlign a = Source.BackgroundImageAlign != null ? Source.BackgroundImageAlign : C1.C1PrintDocument.Util.C1DImageAlign.DefaultImageAlign;
			// the image's own size in the graphics' unit, zoomed, stretched or fitted
			RectangleF own = Src.Drawel.ToGraphics(graphics, new RectangleF(0, 0, image.Width * 1440f / image.HorizontalResolution, image.Height * 1440f / image.VerticalResolution));
			float w = own.Width * a.Zoom / 100f, h = own.Height * a.Zoom / 100f;
			if (a.Fit)
			{
				float k = Math.Min(r.Width / own.Width, r.Height / own.Height);
				w = own.Width * k;
				h = own.Height * k;
			}
			if (a.AlignHorz == Src.Names.ImageAlignment.stretch)
				w = r.Width;
			if (a.AlignVert == Src.Names.ImageAlignment.stretch)
				h = r.Height;
			if (w <= 0 || h <= 0)
				return;
			float x = Place(a.AlignHorz, r.Left, r.Width, w), y = Place(a.AlignVert, r.Top, r.Height, h);
			if (a.TileHorz)
				while (x > r.Left) x -= w;
			if (a.TileVert)
				while (y > r.Top) y -= h;
			System.Drawing.Drawing2D.GraphicsState state = graphics.Save();
			graphics.IntersectClip(r);
			for (float ty = y; ty < r.Bottom; ty += h)
			{
				for (float tx = x; tx < r.Right; tx += w)
				{
					graphics.DrawImage(image, tx, ty, w, h);
					if (!a.TileHorz)
						break;
				}
				if (!a.TileVert)
					break;
			}
			graphics.Restore(state);
		}

		private static float Place(Src.Names.ImageAlignment align, float start, float room, float size)
		{
			switch (align)
			{
				case Src.Names.ImageAlignment.center: return start + (room - size) / 2;
				case Src.Names.ImageAlignment.right:
				case Src.Names.ImageAlignment.bottom: return start + room - size;
				default: return start;
			}
		}

		// the border, padding and content rectangles from RectAll and the source's sides
		public void epm()
		{
			RectBorder = Deflate(RectAll, Source.Margins);
			RectPadding = Deflate(RectBorder, Source.Borders);
			RectContent = Deflate(RectPadding, Source.Padding);
			BorderWidths = Source.Borders;
		}
	}

	public class TextDrawel : Drawel
	{
		public string Text;
	}

	public class MarkupDrawel : Drawel
	{
	}

	public class ImageDrawel : Drawel
	{
	}

	public class ShapeDrawel : Drawel
	{
	}

	public class OwnerDrawDrawel : Drawel
	{
	}

	public class RichTextDrawel : Drawel
	{
	}

	public class InputDrawel : Drawel
	{
		/// <summary>The input's source drawel.</summary>
		public Src.DrawelInput DrawelInput
		{
			get { return (Src.DrawelInput)Source; }
		}
	}
}

namespace C1.C1PrintDocument.DocEngine
{
	/// <summary>
	/// A drawel that does not fit even on a new page.
	/// </summary>
	public class CannotResolveDrawelException : Exception
	{
		private readonly Src.Drawel drawel;

		public CannotResolveDrawelException(Src.Drawel drawel)
			: base("The drawel '" + drawel.Name + "' does not fit on a page.")
		{
			this.drawel = drawel;
		}

		public Src.Drawel Drawel { get { return drawel; } }
	}
}

namespace C1.C1PrintDocument
{
	[Flags]
	public enum DocumentDrawMode
	{
		Normal = 0,
		ShowControls = 1,
		/// <summary>Drawn for an export file.</summary>
		Export = 2
	}
}

namespace C1.C1PrintDocument.Util
{
	/// <summary>
	/// The widths of four sides.
	/// </summary>
	public class C1DSides
	{
		public float Left;
		public float Top;
		public float Right;
		public float Bottom;

		public C1DSides()
		{
		}

		public C1DSides(float left, float top, float right, float bottom)
		{
			Left = left;
			Top = top;
			Right = right;
			Bottom = bottom;
		}
	}
}
