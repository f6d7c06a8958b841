/*
 * Text element that, when its owner asks for auto-ellipsis and is not hosted in a menu, shortens
 * the drawn text one character at a time until it fits every ancestor up to the owner. While the
 * text is truncated, the full text is published as the owner's ellipsis tooltip; otherwise that
 * tooltip is cleared.
 */
using System.Drawing;
using System.Text;
using C1.Framework;

namespace C1.Win.GaldaZoPanel
{
    #region ** InputTextElement
    internal class InputTextElement : TextElement
    {
        private XInputElement _owner;

        internal InputTextElement(XInputElement owner)
        {
            _owner = owner;
        }

        public override void RenderContent(System.Drawing.Graphics g, System.Drawing.Rectangle r)
        {
            string text = base.Text;
            Style s = this.RenderStyle;
            bool hasPopup = false;

            if (_owner.AutoEllipsis && !_owner.IsHostedInMenu)
            {
                StringBuilder sb = new StringBuilder(text);
                int last = text.Length;
                bool test = false;

                // Each pass measures the current text plus style padding, then walks up to the
                // owner. At each level it grows the measured rectangle by the siblings sharing the
                // space and by the parent's style. If any level is too small, the text is cut and
                // the pass repeats. The loop ends when a pass fits or only one character remains.
                while (last > 1 && !test)
                {
                    Rectangle measure = Rectangle.Empty;
                    measure.Size = base.Measure(s, g, text, -1);
                    measure = s.Inflate(measure);

                    Element element = this;
                    test = true;

                    while (element != _owner)
                    {
                        if (measure.Width > element.Width || measure.Height > element.Height)
                        {
                            if (!hasPopup)
                            {
                                // The tooltip is set once, from the untruncated text.
                                _owner.EllipsisToolTip = InputUtil.StringToToolTip(text);
                                hasPopup = true;
                            }

                            last--;
                            bool backSlash = true;
                            // Counts the ampersands just before the ellipsis position. An odd run
                            // means a lone '&' would sit before the ellipsis, so that character is
                            // dropped too. For "ab&cd", last becomes 4, index 2 is '&', so last
                            // becomes 3 and the result is "ab…".
                            for (int j = last - 2; j >= 0; j--)
                            {
                                if (sb[j] != '&')
                                    break;
                                backSlash = !backSlash;
                            }
                            if (!backSlash) last--;

                            sb.Length = last;
                            sb[last - 1] = '\x2026';
                            text = sb.ToString();
                            test = false;
                            break;
                        }
                        else
                        {
                            GetParentRect(element, ref measure);
                            element = element.Parent;
                            measure = element.RenderStyle.Inflate(measure);
                        }
                    }
                }
            }

            // Clears any tooltip left over from an earlier truncated render.
            if (!hasPopup)
            {
                _owner.EllipsisToolTip = string.Empty;
            }

            base.RenderContent(s, g, text, r);
        }

        private static void GetParentRect(Element e, ref Rectangle rc)
        {
            Element parent = e.Parent;

            // Applies only when the parent has more than one child. Each visible sibling that
            // overlaps vertically adds its width to the width, and each one that overlaps
            // horizontally adds its height to the height, each plus child spacing. For example, a
            // 20-pixel sibling with spacing 4 adds 24.
            if (parent.Children.Count > 1)
            {
                Rectangle olap = e.Bounds;
                Size ChildSpacing = parent.RenderStyle.ChildSpacing;

                foreach (Element child in parent.Children)
                {
                    if (child != e && child.Visible)
                    {
                        Rectangle r = child.Bounds;

                        if (r.Width > 0 && r.Bottom > olap.Top && r.Top < olap.Bottom)
                            rc.Width += r.Width + ChildSpacing.Width;

                        if (r.Height > 0 && r.Right > olap.Left && r.Left < olap.Right)
                            rc.Height += r.Height + ChildSpacing.Height;
                    }
                }
            }
        }
    }
    #endregion
}
