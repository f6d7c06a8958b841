/*
 * Defines text lines that run top-to-bottom and bottom-to-top, built on RectTextLine. Both classes
 * swap x and y in Normalize and have opposite PSign and Sign values. SetVBounds places TL and BR
 * on the line's left or right side depending on the direction.
 */
using GrapeCity.Documents.Common;
using System.Drawing;

namespace GrapeCity.Documents.Pdf.TextMap
{
	class TTBTextLine : RectTextLine
	{
		protected override int PSign => -1;

		protected override int Sign => 1;

		protected override RectTextLine CreateInstance()
		{
			return new TTBTextLine();
		}

		protected override PointF Normalize(float x, float y)
		{
			return new PointF(y, x);
		}

		/// <summary>
		/// With lineTop 100 and lineHeight 20, BR.Y is 120 here but 80 in BTTTextLine.
		/// </summary>
		public override void SetVBounds(float lineTop, float lineLeft, float lineRight, float lineHeight)
		{
			TL = new PointF(lineRight, lineTop);
			BR = new PointF(lineLeft, lineTop + lineHeight);
		}
	}

	class BTTTextLine : RectTextLine
	{
		protected override int PSign => 1;

		protected override int Sign => -1;

		protected override RectTextLine CreateInstance()
		{
			return new BTTTextLine();
		}

		protected override PointF Normalize(float x, float y)
		{
			return new PointF(y, x);
		}

		public override void SetVBounds(float lineTop, float lineLeft, float lineRight, float lineHeight)
		{
			TL = new PointF(lineLeft, lineTop);
			BR = new PointF(lineRight, lineTop - lineHeight);
		}
	}
}
