#nullable disable
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using C1.Framework;

[EditorBrowsable(EditorBrowsableState.Never)]
[System.ComponentModel.ToolboxItem(false)]
internal class ElementPrintDocument : PrintDocument
{
	Element _element;
	Element _printElement;
	Element _header;
	Element _footer;

	DockMode _scaling;
	int _curPage;
	List<Rectangle> _printBounds;
	Bitmap _bitmap = new Bitmap(10, 10);

	public ElementPrintDocument(Element element, Element header, Element footer)
	{
		_element = element;
		_header = header;
		_footer = footer;
		_scaling = DockMode.None;
	}

	public ElementPrintDocument(Element element)
		: this(element, null, null)
	{
	}

	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	public Element Content
	{
		get { return _element; }
		set { _element = value; }
	}
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	public Element Header
	{
		get { return _header; }
		set { _header = value; }
	}
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	public Element Footer
	{
		get { return _footer; }
		set { _footer = value; }
	}
	[DefaultValue(DockMode.None)]
	public DockMode FitMode
	{
		get { return _scaling; }
		set { _scaling = value; }
	}

	/// <summary>
	/// Each print job starts from the first page. Printing is cancelled before any page is
	/// requested when there is no content.
	/// </summary>
	protected override void OnBeginPrint(PrintEventArgs e)
	{
		_curPage = 0;
		e.Cancel = (_element == null);
		base.OnBeginPrint(e);
	}

	/// <summary>
	/// Dropping the page grid makes the next job lay out again, so changes to content or page
	/// settings take effect.
	/// </summary>
	protected override void OnEndPrint(PrintEventArgs e)
	{
		_printBounds = null;
		_curPage = 0;
		base.OnEndPrint(e);
	}

	protected override void OnPrintPage(PrintPageEventArgs e)
	{
		base.OnPrintPage(e);

		if (_element == null || e.Cancel)
		{
			e.HasMorePages = false;
			return;
		}

		// Layout runs once per job, on the first page, because it needs the page margins that only
		// the print event supplies. Later pages reuse _printBounds.
		if (_curPage == 0)
		{
			DoLayout(e);
		}

		if (_printBounds == null || _curPage < 0 || _curPage >= _printBounds.Count)
		{
			e.HasMorePages = false;
			return;
		}

		Rectangle ptb = _printBounds[_curPage];
		using (Image im = RenderPart(_printElement, ptb))
		{
			if (im != null) 
				RenderPage(e, im);

			_curPage++;
			// A page that produced no image ends the job, even if more grid cells remain.
			e.HasMorePages = _curPage < _printBounds.Count && im != null;
		}
	}

	/// <summary>
	/// Draws the header and footer in the margin area, then draws this page's slice into the space
	/// left between them.
	/// </summary>
	void RenderPage(PrintPageEventArgs e, Image im)
	{
		Rectangle pb = GetPageBounds(e);
		if (_header != null) 
			RenderHeaderFooter(e.Graphics, _header, new Rectangle(e.MarginBounds.Left, e.MarginBounds.Top, e.MarginBounds.Width, _header.Height));
		if (_footer != null)
			RenderHeaderFooter(e.Graphics, _footer, new Rectangle(e.MarginBounds.Left, e.MarginBounds.Bottom - _footer.Height, e.MarginBounds.Width, _footer.Height));

		// Shrinks the slice to fit while keeping its aspect ratio, but never enlarges it. For
		// example, a page area of 800x1000 and a 1000x1000 image give a scale of 0.8, so the image
		// is drawn at 800x800.
		float scale = Math.Min((float)pb.Height / im.Height, (float)pb.Width / im.Width);
		if (scale < 1f)
		{
			pb.Width = (int)Math.Ceiling(im.Width * scale);
			pb.Height = (int)Math.Ceiling(im.Height * scale);
		}
		else
			pb.Size = im.Size;

		// render
		e.Graphics.DrawImage(im, pb);
	}
	/// <summary>
	/// Works on a clone so the placeholder substitution leaves the header or footer template
	/// unchanged for the next page.
	/// </summary>
	void RenderHeaderFooter(Graphics g, Element heafoo, Rectangle bounds)
	{
		heafoo = heafoo.Clone();
		ReplaceStringInElement(heafoo, "[page]", _curPage + 1);
		ReplaceStringInElement(heafoo, "[pages]", _printBounds.Count);
		ReplaceStringInElement(heafoo, "[date]", DateTime.Today.ToShortDateString());
		ReplaceStringInElement(heafoo, "[time]", DateTime.Now.ToShortTimeString());
		ReplaceStringInElement(heafoo, "[document]", this.DocumentName);

		using (Image im = RenderPart(heafoo))
		{
			g.DrawImage(im, bounds);
		}
	}
	/// <summary>
	/// Only text leaves are rewritten. The method recurses only through elements that are not text
	/// elements.
	/// </summary>
	void ReplaceStringInElement(Element element, string search, object replace)
	{
		TextElement t = element as TextElement;
		if (t != null)
		{
			if (t.Text.IndexOf(search) > -1)
			{
				t.Text = t.Text.Replace(search, replace.ToString());
				t.SetDirty(true);
			}
		}
		else if (element.HasChildren)
		{
			foreach (Element e in element.Children)
			{
				ReplaceStringInElement(e, search, replace);
			}
		}
	}
	/// <summary>
	/// Returns the margin area minus the header and footer heights. Both are laid out at the margin
	/// width first, so their heights match what is drawn.
	/// </summary>
	Rectangle GetPageBounds(PrintPageEventArgs e)
	{
		Rectangle pb = e.MarginBounds;
		if (_header != null || _footer != null)
		{
			using (Graphics g = GetGraphics())
			{
				if (_header != null)
				{
					_header.Width = pb.Width;
					_header.Layout(g);
					int heaHei = _header.Height;
					pb.Y += heaHei;
					pb.Height -= heaHei;
				}
				if (_footer != null)
				{
					_footer.Width = pb.Width;
					_footer.Layout(g);
					int fooHei = _footer.Height;
					pb.Height -= fooHei;
				}
			}
		}

		return pb;
	}
	/// <summary>
	/// Splits the element into a grid of page-sized rectangles in element coordinates, and moves
	/// the horizontal and vertical cuts so they avoid cutting leaf elements.
	/// </summary>
	void DoLayout(PrintPageEventArgs e)
	{
		Rectangle pb = GetPageBounds(e);

		// set the width of the element to match print width and re-layout
		if (FitMode == DockMode.FitWidth)
		{
			// With FitWidth, a clone takes the page width, so the caller's element keeps its own
			// width.
			_printElement = _element.Clone();
			_printElement.Width = pb.Width;
		}
		else
			_printElement = _element;

		if (_printElement.IsDirty)
		{
			using (Graphics g = GetGraphics())
			{
				_printElement.SetDirty();
				_printElement.Layout(g);
			}
		}

		Rectangle elBounds = new Rectangle(Point.Empty, _printElement.Size);
		switch (FitMode)
		{
			case DockMode.NeverScale:
				pb = elBounds;
				break;
			// The page area is enlarged in proportion until one page holds the full element width.
			// RenderPage then shrinks each slice back down. For example, an element 1500 wide on a
			// 1000x1200 page area gives a scale of 1.5 and a 1500x1800 slice.
			case DockMode.None:
				if (elBounds.Width > pb.Width)
				{
					// scale down up to maximum specified
					float scale = (float)elBounds.Width / pb.Width;
					pb.Width = (int)Math.Ceiling(pb.Width * scale);
					pb.Height = (int)Math.Ceiling(pb.Height * scale);
				}
				break;
		}

		// now calculate the bounds of all child elements
		List<int> yLayoutBoundaries = new List<int>();
		// add top-most boundary
		int top = 0;
		yLayoutBoundaries.Add(top);
		while (top < elBounds.Height)
		{
			int indicatedBoundaryThickness = DetermineOptimalBoundaryThickness(_printElement, top, pb.Height);
			if (indicatedBoundaryThickness <= 0)
				break;
			top += indicatedBoundaryThickness;
			yLayoutBoundaries.Add(top);
		}
		List<int> xLayoutBoundaries = new List<int>();
		// add left-most boundary
		int left = 0;
		xLayoutBoundaries.Add(left);
		while (left < elBounds.Width)
		{
			int indicatedBoundaryThickness = DetermineOptimalXBoundaryThickness(_printElement, left, pb.Width);
			left += indicatedBoundaryThickness;
			xLayoutBoundaries.Add(left);
		}

		// build list of bounds
		_printBounds = new List<Rectangle>();
		// Cells that contain no visible leaf are dropped, so blank pages are not printed and
		// [pages] does not count them.
		for (int y = 0; y < yLayoutBoundaries.Count - 1; y++)
		{
			for (int x = 0; x < xLayoutBoundaries.Count - 1; x++)
			{
				Rectangle thisBounds = new Rectangle(xLayoutBoundaries[x], yLayoutBoundaries[y], xLayoutBoundaries[x + 1] - xLayoutBoundaries[x], yLayoutBoundaries[y + 1] - yLayoutBoundaries[y]);
				if (CheckBounds(thisBounds, _printElement))
					_printBounds.Add(thisBounds);
			}
		}
	}
	/// <summary>
	/// Returns a metafile exactly the size of rect. The translation moves rect's corner to the
	/// origin and the clip keeps content outside the slice off the page. The caller disposes the
	/// result.
	/// </summary>
	Image RenderPart(Element element, Rectangle rect)
	{
		using (Graphics g = GetGraphics())
		{
			IntPtr hdc = g.GetHdc();
			Rectangle pageBounds = new Rectangle(Point.Empty, rect.Size);
			Metafile metaFile = new Metafile(hdc, pageBounds, MetafileFrameUnit.Pixel, EmfType.EmfPlusOnly);
			using (Graphics gMeta = Graphics.FromImage(metaFile))
			{
				gMeta.TranslateTransform(-rect.X, -rect.Y);
				gMeta.IntersectClip(rect);
				element.Render(gMeta, new Rectangle(Point.Empty, element.Size));
			}
			g.ReleaseHdc(hdc);
			return metaFile;
		}
	}
	Image RenderPart(Element element)
	{
		return RenderPart(element, new Rectangle(Point.Empty, element.Size));
	}

	/// <summary>
	/// Draws on a small off-screen bitmap. It is used only to measure, lay out and create the
	/// metafile, not as the print surface.
	/// </summary>
	Graphics GetGraphics()
	{
		return Graphics.FromImage(_bitmap);
	}

	/// <summary>
	/// Pulls the cut up to the top of the highest leaf it would split. The cut moves only if at
	/// least half the page is kept and fewer leaves are crossed. For example, with top 0, a try of
	/// 1000 and a leaf spanning 950 to 1050, the cut moves to 950. If that leaf started at 400, the
	/// full 1000 is kept and the leaf is split.
	/// </summary>
	int DetermineOptimalBoundaryThickness(Element rootElement, int top, int tryThickness)
	{
		List<Element> boundaryContent = GetElementsCrossedByHorzLine(rootElement, top + tryThickness);
		if (boundaryContent.Count > 0)
		{
			// Developer warning: you must not create an element leaf that
			// is also parent to another element, otherwise this algorithm will
			// not identify the boundary condition correctly.
			int newTop = top + tryThickness;

			// Now find the top-most edge position out of the boundary content.
			foreach (Element e in boundaryContent)
			{
				System.Drawing.Rectangle bounds = e.GetBounds(rootElement);
				newTop = Math.Min(newTop, bounds.Y);
			}

			// If the new boundary condition actually creates boundary content on the
			// next page, we need to re-establish a new optimal boundary position.
			if (newTop > (top + tryThickness / 2) && GetElementsCrossedByHorzLine(rootElement, newTop).Count < boundaryContent.Count)
			{
				// restart, with smaller boundary
				tryThickness = newTop - top;
			}
		}
		return tryThickness;
	}

	/// <summary>
	/// This is the horizontal counterpart of DetermineOptimalBoundaryThickness, applied to column
	/// cuts.
	/// </summary>
	int DetermineOptimalXBoundaryThickness(Element rootElement, int left, int tryThickness)
	{
		List<Element> boundaryContent = GetElementsCrossedByVertLine(rootElement, left + tryThickness);
		if (boundaryContent.Count > 0)
		{
			// Developer warning: you must not create an element leaf that
			// is also parent to another element, otherwise this algorithm will
			// not identify the boundary condition correctly.
			int newLeft = left + tryThickness;

			// Now find the left-most edge position out of the boundary content.
			foreach (Element e in boundaryContent)
			{
				System.Drawing.Rectangle bounds = e.GetBounds(rootElement);
				newLeft = Math.Min(newLeft, bounds.X);
			}

			// If the new boundary condition actually creates boundary content on the
			// next page, we need to re-establish a new optimal boundary position.
			if (newLeft > (left + tryThickness / 2) && GetElementsCrossedByVertLine(rootElement, newLeft).Count < boundaryContent.Count)
			{
				// restart, with smaller boundary
				tryThickness = newLeft - left;
			}
		}
		return tryThickness;
	}

	// Given a root element (parent container element) and an overlay line (line coordinate), return a list of child 
	// elements that cross (overlap) the overlay line.
	List<Element> GetElementsCrossedByHorzLine(Element rootElement, int overlayLine)
	{
		List<Element> list = new List<Element>();
		InspectCrossedHorzElement(list, rootElement, rootElement, overlayLine);
		return list;
	}

	void InspectCrossedHorzElement(List<Element> list, Element rootElement, Element child, int overlayLineY)
	{
		if (child != null && child.Visible)
		{
			if (child.HasChildren)
			{
				foreach (Element thisChild in child.Children)
					InspectCrossedHorzElement(list, rootElement, thisChild, overlayLineY);
			}
			else
			{
				Rectangle bounds = child.GetBounds(rootElement);
				// The comparison is strict, so a leaf that ends or starts exactly on the line does
				// not count as crossed.
				if (bounds.Top < overlayLineY && (bounds.Bottom) > overlayLineY)
					list.Add(child);
			}
		}
	}

	// Given a root element (parent container element) and an overlay line (line coordinate), return a list of child 
	// elements that cross (overlap) the overlay line.
	List<Element> GetElementsCrossedByVertLine(Element rootElement, int overlayLine)
	{
		List<Element> list = new List<Element>();
		InspectCrossedVertElement(list, rootElement, rootElement, overlayLine);
		return list;
	}

	void InspectCrossedVertElement(List<Element> list, Element rootElement, Element child, int overlayLineX)
	{
		if (child != null && child.Visible)
		{
			if (child.HasChildren)
			{
				foreach (Element thisChild in child.Children)
					InspectCrossedVertElement(list, rootElement, thisChild, overlayLineX);
			}
			else
			{
				Rectangle bounds = child.GetBounds(rootElement);
				// The comparison is strict, so a leaf touching the line only at its edge does not
				// count as crossed.
				if (bounds.Left < overlayLineX && (bounds.Right) > overlayLineX)
					list.Add(child);
			}
		}
	}

	bool CheckBounds(Rectangle tryBounds, Element rootElement)
	{
		return InspectSectionElements(tryBounds, rootElement, rootElement);
	}

	/// <summary>
	/// Only visible leaves count. Containers are never tested themselves, only their descendants.
	/// </summary>
	bool InspectSectionElements(Rectangle tryBounds, Element child, Element rootElement)
	{
		if (child != null && child.Visible)
		{
			if (child.HasChildren)
			{
				foreach (Element thisChild in child.Children)
				{
					if (InspectSectionElements(tryBounds, thisChild, rootElement))
						return true;
				}
			}
			else
			{
				Rectangle bounds = child.GetBounds(rootElement);
				if (bounds.IntersectsWith(tryBounds))
					return true;
			}
		}
		return false;
	}
}
