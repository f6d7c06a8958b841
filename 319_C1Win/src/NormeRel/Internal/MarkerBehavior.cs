/*
 * Paints marker labels beside elements of a rendered HTML body, behind the page content. On each
 * Draw it walks every element under the body and picks the first marker in the list whose
 * RequiredDrawMarker accepts the element's tag name and class. It then calls DrawMarker for that
 * element. DrawMarker finds the element's page position by summing offsets up to the body, fills
 * and outlines an arrow-shaped box before and/or after the element, and writes the marker's text
 * inside it.
 */
using System.Collections.Generic;
using System.Drawing;

namespace C1.Win.NormeRel.Internal
{
    internal class MarkerBehavior : RenderingBehaviorBase
    {
        /// <summary>
        /// Gap in pixels kept between a marker box and its element on each side; with a marker
        /// Width of 30 the drawn box is 30 - 2*3 = 24 pixels wide.
        /// </summary>
        internal static int Margin = 3;
        /// <summary>
        /// Horizontal depth in pixels of the arrow point cut into each marker box.
        /// </summary>
        static int kArrowWidth = 5;

        #region fields

        HTML.IHTMLElement _body;

        /// <summary>
        /// Markers are tried in list order, so an earlier entry wins for an element that several
        /// markers accept.
        /// </summary>
        List<MarkerInfo> _markers;
        StringFormat _stringFormat;
        #endregion //fields


        #region ctor
        public MarkerBehavior(HTML.IHTMLElement body,
                List<MarkerInfo> markers)
        {
            _body = body;
            _markers = markers;

            // Asks the host to paint this behavior below the page content, so markers sit behind
            // the text instead of over it.
            this.ZOrderFlag = C1.Win.NormeRel.Internal.HTML.HTML_PAINT_ZORDER.HTMLPAINT_ZORDER_BELOW_CONTENT;
            _stringFormat = new StringFormat();
            // Far alignment right-aligns the text of after-markers; before-markers draw with the
            // default alignment.
            _stringFormat.Alignment = StringAlignment.Far;
        }
        #endregion //ctor

        #region private methods
        /// <summary>
        /// Sums offsetLeft/offsetTop along the offsetParent chain and stops before the body
        /// (compared case-insensitively), so the result is relative to the body; passing the body
        /// itself or null yields (0, 0).
        /// </summary>
        void GetElementLocation(HTML.IHTMLElement element, out int x, out int y)
        {
            x = 0;
            y = 0;
            for (; element != null && string.Compare(element.tagName, "body", true) != 0;
                element = element.offsetParent)
            {
                x += element.offsetLeft;
                y += element.offsetTop;
            }
        }

        /// <summary>
        /// Builds a closed outline whose last point repeats the first, flat on the left with the
        /// point on the right; for r = (10, 0, 20, 12) it gives (10,0), (25,0), (30,6), (25,12),
        /// (10,12), (10,0).
        /// </summary>
        Point[] OpenLeft(Rectangle r)
        {
            return new Point[]
                      {
                        new Point(r.Left, r.Top),
                        new Point(r.Left + r.Width - kArrowWidth, r.Top),
                        new Point(r.Left + r.Width, r.Top + r.Height / 2),
                        new Point(r.Left + r.Width - kArrowWidth, r.Top + r.Height),
                        new Point(r.Left, r.Top + r.Height),
                        new Point(r.Left, r.Top)
                      };
        }

        /// <summary>
        /// Mirror of OpenLeft: flat on the right with the point at the left middle, so an
        /// after-marker points back toward its element.
        /// </summary>
        Point[] OpenRight(Rectangle r)
        {
            return new Point[]
                      {
                        new Point(r.Left + r.Width, r.Top),
                        new Point(r.Left + r.Width, r.Top + r.Height),
                        new Point(r.Left + kArrowWidth, r.Top + r.Height),
                        new Point(r.Left, r.Top + r.Height/2),
                        new Point(r.Left + kArrowWidth, r.Top),
                        new Point(r.Left + r.Width, r.Top)
                      };
        }

        /// <summary>
        /// left and top are the paint-bounds origin, added to the body-relative position; the
        /// marker is as tall as the element's offsetHeight.
        /// </summary>
        void DrawMarker(HTML.IHTMLElement element, MarkerInfo m, Graphics g, int left, int top)
        {
            int h = element.offsetHeight;
            int x;
            int y;
            GetElementLocation(element, out x, out y);
            x += left;
            y += top;
            Point[] pArrow;
            string sText;
            if ((m.Placement == MarkerInfo.MarkerPlacement.Before)
                 || (m.Placement == MarkerInfo.MarkerPlacement.Both))
            {
                // The box ends Margin pixels before the element: with x = 100 and Width 30 it
                // spans 73 to 97.
                Rectangle r = new Rectangle(
                             x - m.Width + MarkerBehavior.Margin,
                             y,
                             m.Width - 2 * MarkerBehavior.Margin, h);
                pArrow = OpenLeft(r);
                g.FillPolygon(m.Background, pArrow);
                g.DrawPolygon(m.Border, pArrow);
                RectangleF rtf = new RectangleF(r.Left, r.Top,
                             r.Width, r.Height);
                sText = m.OutputText(true, element);
                g.DrawString(sText, m.TextFont, Brushes.Black, rtf);
            }
            if ((m.Placement == MarkerInfo.MarkerPlacement.After)
                  || (m.Placement == MarkerInfo.MarkerPlacement.Both))
            {
                HTML.IHTMLDOMNode node = element as HTML.IHTMLDOMNode;
                // For a non-img element that is its parent's last child, the after-marker moves
                // left by a full marker width; otherwise it starts Margin pixels past the
                // element's right edge.
                int arrow_correction = ((string.Compare(element.tagName, "img", true) != 0) &&
                                        (node != null) &&
                                        (node.nextSibling == null))
                                        ? m.Width
                                        : 0;
                Rectangle r = new Rectangle(
                            x + element.offsetWidth + MarkerBehavior.Margin - arrow_correction,
                            y,
                            m.Width - 2 * MarkerBehavior.Margin, h);
                pArrow = OpenRight(r);
                g.FillPolygon(m.Background, pArrow);
                g.DrawPolygon(m.Border, pArrow);
 
                RectangleF rtf = new RectangleF(r.Left, r.Top,
                             r.Width, r.Height);
                 sText = m.OutputText(false, element);
                g.DrawString(sText, m.TextFont, Brushes.Black, rtf, _stringFormat);
            }
        }
        #endregion //private methods

        #region overrides
        /// <summary>
        /// Releases the string format before the base dispose; the marker list is only
        /// dereferenced, not cleared.
        /// </summary>
        public override void Dispose()
        {
            _stringFormat.Dispose();
            _markers = null;

            base.Dispose();
        }

        protected override void Draw(int leftBounds, int topBounds,
                int rightBounds, int bottomBounds, System.IntPtr hdc)
        {
            HTML.IHTMLElementCollection coll = _body.all as HTML.IHTMLElementCollection;
            // The Graphics wraps the supplied device context and is disposed once painting ends.
            using (Graphics g = Graphics.FromHdc(hdc))
            {
                // Visits every element in the document, not only direct children; the break below
                // draws at most one marker per element.
                foreach (HTML.IHTMLElement child in coll)
                {
                    string element_name = child.tagName;
                    string element_class = child.className;
                    for (int i = 0; i < _markers.Count; i++)
                    {
                        if (_markers[i].RequiredDrawMarker(element_name, element_class))
                        {
                            DrawMarker(child, _markers[i], g, leftBounds, topBounds);
                            break;
                        }
                    }
                }
            }
        }
        #endregion //overrides
    }
}
