/*
 * A text line whose bounds are set directly through the public Bounds field instead of being
 * computed from its characters. It never merges with a neighbour and never splits. Its hit test
 * only checks Bounds and leaves the nearest-line data untouched, so TextMap.HitTest finds it only
 * by a direct hit.
 */
using GrapeCity.Documents.Common;
using GrapeCity.Documents.Drawing;
using GrapeCity.Documents.Pdf.Graphics;
using System;
using System.Drawing;
using System.Linq;

namespace GrapeCity.Documents.Pdf.TextMap
{
	class CustomTextLine : TextLine<CustomChar>
	{
		public Quadrilateral Bounds;

		public override int Break(TextMap tm, int lineIndex)
		{
			return 1;
		}

		public override bool Combine(ITextLine tl)
		{
			return false;
		}

		public override Quadrilateral GetCoords()
		{
			return Bounds;
		}

		/// <summary>
		/// Corners B and A come from the first character and C and D from the last one. A length of
		/// 0 makes the last index index - 1.
		/// </summary>
		public override Quadrilateral GetCoords(int index, int length)
		{
			var cb0 = this[index];
			var cb1 = this[index + length - 1];
			return new Quadrilateral()
			{
				B = cb0.TL,
				A = cb0.BL,
				C = cb1.TR,
				D = cb1.BR
			};
		}

		/// <summary>
		/// Scans the characters in order and stops at the first one whose first region contains pt
		/// (isTrailing false) or whose second region does (isTrailing true). If nothing matches,
		/// charIndex is -1 and bounds is default.
		/// </summary>
		public override void GetCharAt(PointF pt, out int charIndex, out bool isTrailing, out Quadrilateral bounds)
		{
			charIndex = 0;
			while (charIndex < Count)
			{
				CustomChar cb = this[charIndex];
				if (FC.Contains(cb.TL, cb.TM, cb.BM, cb.BL, pt))
				{
					isTrailing = false;
					bounds = new Quadrilateral(cb.BL, cb.TL, cb.TR, cb.BR);
					return;
				}
				if (FC.Contains(cb.TM, cb.TR, cb.BR, cb.BM, pt))
				{
					isTrailing = true;
					bounds = new Quadrilateral(cb.BL, cb.TL, cb.TR, cb.BR);
					return;
				}
				charIndex++;
			}
			charIndex = -1;
			isTrailing = false;
			bounds = default;
		}

		public override bool HitTest(int blockIndex, PointF pt, ref TextMap.FindNearestTextLineInfo fntli)
		{
			return FC.Contains(Bounds, pt);
		}
	}
}
