/*
 * Orders report fields and records a field's text for drawing on a given page. FieldComparer ranks
 * by section, settles fields whose vertical spans overlap by subreport, keep-together and z-order,
 * and otherwise by top, anchor, background and left. FieldOverlay copies the field's _topCG and
 * _heightCG when built.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing.Design;
using C1.FenleVel;

namespace C1.TalleRen
{
    internal class FieldComparer : IComparer
    {
        public int Compare(object x, object y)
        {
            if (object.Equals(x, y))
                return 0;

            Field f1 = (Field)x;
            Field f2 = (Field)y;

            // Section values compare as integers, so the lower section sorts first.
            int cmp = (int)(f1.Section) - (int)(f2.Section);
            if (cmp != 0) return cmp;

            // Spans overlap when either top lies within the other's top-to-bottom range; touching
            // edges count.
            if ((f1.Top >= f2.Top && f1.Top <= f2.Top + f2.Height) || (f2.Top >= f1.Top && f2.Top <= f1.Top + f1.Height))
			{
                if ((f1.Subreport != null) != (f2.Subreport != null))
                {
                    if (f1.Subreport != null)
                        return +1;
                    else
                        return -1;
                }

                // Keep-together fields sort first, unless the whole section is kept together.
                if (!f1.ParentSection.KeepTogether && f1.KeepTogether != f2.KeepTogether)
				{
                    if (!f1.KeepTogether)
					    return +1;
                    else
                        return -1;
				}

                cmp = f1.ZOrder - f2.ZOrder;
                if (cmp != 0) return cmp;
			}

            // first row at top
            cmp = (int)(f1.Top * 100 - f2.Top * 100);
            // Tops are scaled by 100 and truncated: 100.004 and 100.001 differ by 0.3, which casts
            // to 0, so they tie.
            if (cmp != 0) return cmp;

            // anchored later, to the right of anchor source
            cmp = (int)(f1.Anchor) - (int)(f2.Anchor);
            if (cmp != 0) return cmp;

            // fields with background color first
            if (f1.BackColor != f2.BackColor)
            {
                // An opaque field sorts before a transparent one only when their boxes intersect.
                if (f1.Bounds.IntersectsWith(f2.Bounds))
                {
                    if (Utils.IsColorTransparent(f1.BackColor))
                        return +1;
                    else if (Utils.IsColorTransparent(f2.BackColor))
                        return -1;
                }
            }

            // left fields first
            cmp = (int)(f1.Left * 100 - f2.Left * 100);
            return cmp;
        }
    }

    internal class FieldOverlay
    {
        internal Field _field;
        internal string _text;
        internal int _page;
        internal double _x, _y;
        internal double _topCG;
        internal double _heightCG;

        internal FieldOverlay(Field field, string text, int page, double x, double y)
		{
            _field = field;
            _text = text;
            _page = page;
            _x = x;
            _y = y;
            _topCG = field._topCG;
            _heightCG = field._heightCG;
		}
    }
}
