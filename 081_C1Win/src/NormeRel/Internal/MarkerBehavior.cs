/*
 * Paints tag-shaped markers beside page elements through a rendering behavior attached to the
 * body, drawn below the page content. On each Draw it walks every element under the body and takes
 * the first MarkerInfo whose RequiredDrawMarker accepts the element's tag and class. It then draws
 * an opening marker pointing right before the element, a closing marker pointing left after it, or
 * both. Positions come from summing offsets up to the body and adding the draw bounds, and widths
 * come from MarkerInfo.Width as measured by MarkerSupport.
 */
using System;
using System.Collections.Generic;
using C1.Win.NormeRel.Internal.HTML;
using System.Drawing;

namespace C1.Win.NormeRel.Internal
{
    internal class MarkerBehavior : RenderingBehaviorBase
    {

        /// <summary>
        /// Gap in pixels around each marker. MarkerSupport also uses it when measuring widths.
        /// </summary>
        static internal int Margin = 3;
        static private int ArrowWidth = 5;
        private IHTMLElement _body;
        private List<MarkerInfo> _markers;
        private StringFormat _afterTextFormat;

        public MarkerBehavior(IHTMLElement body, List<MarkerInfo> markers)
        {
            _body = body;
            _markers = markers;
            ZOrderFlag = HTML_PAINT_ZORDER.HTMLPAINT_ZORDER_BELOW_CONTENT;
            _afterTextFormat = new StringFormat();
            _afterTextFormat.Alignment = StringAlignment.Far;
        }

        /// <summary>
        /// Sums offsetLeft and offsetTop up the offsetParent chain, stopping at the body or a null
        /// parent, so the result is relative to the body.
        /// </summary>
        private void CalcOffset(IHTMLElement elem, out int left, out int top)
        {
            left = 0;
            top = 0;
            while (elem != null && String.Compare(elem.tagName, "body", true) != 0)
            {
                left += elem.offsetLeft;
                top += elem.offsetTop;
                elem = elem.offsetParent;
            }
        }

        /// <summary>
        /// Pentagon with its point on the right edge. For a rectangle at (0,0), 20 wide and 10
        /// high, the points are (0,0), (15,0), (20,5), (15,10), (0,10) and back to (0,0).
        /// </summary>
        private Point[] GetOpenMarkerPoligon(Rectangle rect)
        {
            return new Point[] { new Point(rect.Left, rect.Top),
                                 new Point(rect.Left + rect.Width - ArrowWidth, rect.Top),
                                 new Point(rect.Left + rect.Width, rect.Top + rect.Height / 2),
                                 new Point(rect.Left + rect.Width - ArrowWidth, rect.Top + rect.Height),
                                 new Point(rect.Left, rect.Top + rect.Height),
                                 new Point(rect.Left, rect.Top)};
        }

        /// <summary>
        /// Mirror of the opening shape, with its point on the left edge at mid height.
        /// </summary>
        private Point[] GetCloseMarkerPoligon(Rectangle rect)
        {
            return new Point[] { new Point(rect.Left + rect.Width, rect.Top),
                                 new Point(rect.Left + rect.Width, rect.Top + rect.Height),
                                 new Point(rect.Left + ArrowWidth, rect.Top + rect.Height),
                                 new Point(rect.Left, rect.Top + rect.Height / 2),
                                 new Point(rect.Left + ArrowWidth, rect.Top),
                                 new Point(rect.Left + rect.Width, rect.Top)};
        }

        private void DrawElement(
            IHTMLElement elem,
            MarkerInfo info,
            Graphics g,
            int leftBounds,
            int topBounds)
        {
            int height = elem.offsetHeight;
            int left;
            int top;
            CalcOffset(elem, out left, out top);
            left += leftBounds;
            top += topBounds;
            if (info.Placement == MarkerInfo.MarkerPlacement.Before || info.Placement == MarkerInfo.MarkerPlacement.Both)
            {
                // Fits the marker into the info.Width band left of the element, with Margin on
                // both sides. Width 40, Margin 3 and left 100 give x 63 and width 34, ending 3
                // pixels before the element.
                Rectangle rect = new Rectangle(left - info.Width + Margin, top, info.Width - 2 * Margin, height);
                Point[] pp = GetOpenMarkerPoligon(rect);
                g.FillPolygon(info.Background, pp);
                g.DrawPolygon(info.Border, pp);
                RectangleF rectN = new RectangleF(rect.Left, rect.Top, rect.Width, rect.Height);
                g.DrawString(info.OutputText(true, elem), info.TextFont, Brushes.Black, rectN);
            }
            if (info.Placement == MarkerInfo.MarkerPlacement.After || info.Placement == MarkerInfo.MarkerPlacement.Both)
            {
                IHTMLDOMNode node = elem as IHTMLDOMNode;
                // For a last child that is not an img, the closing marker moves left by
                // info.Width. It then sits just inside the element's right edge, with Width 40
                // ending 3 pixels short of it.
                int wDelta = String.Compare(elem.tagName, "img", true) != 0 && node != null && node.nextSibling == null ? info.Width : 0;
                Rectangle rect = new Rectangle(left + elem.offsetWidth + Margin - wDelta, top, info.Width - 2 * Margin, height);
                Point[] pp = GetCloseMarkerPoligon(rect);
                g.FillPolygon(info.Background, pp);
                g.DrawPolygon(info.Border, pp);
                RectangleF rectN = new RectangleF(rect.Left, rect.Top, rect.Width, rect.Height);
                // The closing marker's text is right-aligned through _afterTextFormat.
                g.DrawString(info.OutputText(false, elem), info.TextFont, Brushes.Black, rectN, _afterTextFormat);
            }
        }

        public override void Dispose()
        {
            // The marker list is shared with MarkerSupport, so only the reference is dropped here.
            _afterTextFormat.Dispose();
            _markers = null;
            base.Dispose();
        }

        protected override void Draw(int leftBounds, int topBounds, int rightBounds, int bottomBounds, IntPtr hdc)
        {
            // Get all page render elements
            IHTMLElementCollection elements = _body.all as IHTMLElementCollection;
            using (Graphics g = Graphics.FromHdc(hdc))
            {
                foreach (IHTMLElement el in elements)
                {
                    string tagName = el.tagName;
                    string styleClass = el.className;

                    // Only the first matching marker is drawn for each element.
                    for (int i = 0; i < _markers.Count; i++)
                    {
                        if (_markers[i].RequiredDrawMarker(tagName, styleClass))
                        {
                            DrawElement(el, _markers[i], g, leftBounds, topBounds);
                            break;
                        }
                        
                    }
 
                }
            }
        }
    }
}
