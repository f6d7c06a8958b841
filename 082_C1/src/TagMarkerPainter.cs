using System;
using System.Drawing;
using System.Collections.Generic;
using C1.Win.NormeRel.Internal.HTML;

/// <summary>
/// Represents visual cues for elements with metadata in Designer
/// </summary>
internal class TagMarkerPainter : HtmlPainterBase
{
	#region ** constant
	internal static int MarkerPadding = 3;
	private static int MARKER_WIDTH = 5;
	#endregion

	#region ** fields
	private IHTMLElement _body;
	private List<MarkerStyle> _metaInfo;
	private StringFormat _sf;
	#endregion

	#region ** ctor
	/// <summary>
	/// Represents visual cues for elements with metadata in Designer
	/// </summary>
	/// <param name="body"></param>
	/// <param name="meta"></param>
	public TagMarkerPainter(IHTMLElement body, List<MarkerStyle> meta)
	{
		_body = body;
		_metaInfo = meta;
		ZOrder = Category.Value4;
		_sf = new StringFormat();
		_sf.Alignment = StringAlignment.Far;
	}
	#endregion

	#region ** private methods
	private void GetOffset(IHTMLElement el, out int x, out int y)
	{
		x = 0;
		y = 0;
		while ((el != null) && (string.Compare(el.tagName, "body", true) != 0))
		{
			x += el.offsetLeft;
			y += el.offsetTop;
			el = el.offsetParent;
		}
	}

	private Point[] GetLeftMarkerPoints(Rectangle rect)
	{
		return new Point[]
	   {
		 new Point(rect.Left, rect.Top),
		 new Point(rect.Left + rect.Width - MARKER_WIDTH, rect.Top),
		 new Point(rect.Left + rect.Width, rect.Top + rect.Height / 2),
		 new Point(rect.Left + rect.Width - MARKER_WIDTH, rect.Top + rect.Height),
		 new Point(rect.Left, rect.Top + rect.Height),
		 new Point(rect.Left, rect.Top)
	   };
	}

	private Point[] GetRightMarkerPoints(Rectangle rect)
	{
		return new Point[]
	   {
		 new Point(rect.Left + rect.Width, rect.Top),
		 new Point(rect.Left + rect.Width, rect.Top + rect.Height),
		 new Point(rect.Left + MARKER_WIDTH, rect.Top + rect.Height),
		 new Point(rect.Left, rect.Top + rect.Height / 2),
		 new Point(rect.Left + MARKER_WIDTH, rect.Top),
		 new Point(rect.Left + rect.Width, rect.Top)
	   };
	}

	private void DrawMarker(IHTMLElement el, MarkerStyle info, Graphics g, int offsetX, int offsetY)
	{
		int h = el.offsetHeight;
		int x, y;

		GetOffset(el, out x, out y);
		x += offsetX;
		y += offsetY;

		// Before
		if (info.Placement == MarkerStyle.MarkerPlacement.Before || info.Placement == MarkerStyle.MarkerPlacement.Both)
		{
			Rectangle rect = new Rectangle(x - info.Width + MarkerPadding, y, info.Width - 2 * MarkerPadding, h);
			Point[] pts = GetLeftMarkerPoints(rect);
			g.FillPolygon(info.Brush, pts);
			g.DrawPolygon(info.Pen, pts);
			RectangleF rr = new RectangleF(rect.Left, rect.Top, rect.Width, rect.Height);
			g.DrawString(info.GetElementTagText(true, el), info.Font, Brushes.Black, rr);
		}

		// After
		if (info.Placement == MarkerStyle.MarkerPlacement.After || info.Placement == MarkerStyle.MarkerPlacement.Both)
		{
			IHTMLDOMNode domNode = el as IHTMLDOMNode;
			int marker_delta = string.Compare(el.tagName, "img", true) != 0 &&
				domNode != null && domNode.nextSibling == null ? info.Width : 0;

			Rectangle rect = new Rectangle(x + el.offsetWidth + MarkerPadding - marker_delta, y, info.Width - 2 * MarkerPadding, h);
		  Point[] pts = GetRightMarkerPoints(rect);
			g.FillPolygon(info.Brush, pts);
			g.DrawPolygon(info.Pen, pts);
			RectangleF rr = new RectangleF(rect.Left, rect.Top, rect.Width, rect.Height);
			g.DrawString(info.GetElementTagText(false, el), info.Font, Brushes.Black, rr, _sf);
		}
	}
	#endregion

	#region ** overrides
	/// <summary>
	/// Dispose of the <see cref="TagMarkerPainter"/> instance.
	/// </summary>
	public override void Dispose()
	{
		_sf.Dispose();
		_metaInfo = null;

		base.Dispose();
	}

	/// <summary>
	/// Overridden. Draws Metadata onto the surface.
	/// </summary>
	/// <param name="left"></param>
	/// <param name="top"></param>
	/// <param name="right"></param>
	/// <param name="bottom"></param>
	/// <param name="hdc"></param>
#if ASP_NET_CORE
#else
	[System.Runtime.InteropServices.ComVisible(true)]
#endif
	protected override void Draw(int left, int top, int right, int bottom, IntPtr hdc)
	{
		IHTMLElementCollection all = _body.all as IHTMLElementCollection;

		using (Graphics g = Graphics.FromHdc(hdc))
		{
			foreach (IHTMLElement el in all)
			{
				string tag = el.tagName;

				string className = el.className;

				foreach (MarkerStyle info in _metaInfo)
				{
					if (info.Matches(tag, className))
					{
						DrawMarker(el, info, g, left, top);
						break;
					}
				}
			}
		}
	}
	#endregion
}
