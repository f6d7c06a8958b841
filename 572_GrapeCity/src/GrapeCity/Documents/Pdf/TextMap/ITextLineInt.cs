/*
 * Extends the public line contract with the operations TextMap needs while building and querying a
 * map. These are setting text, merging with a neighbour, hit testing, searching, right-to-left
 * reordering and splitting. A line is also a read-only list of its characters.
 */
using System.Collections.Generic;
using GrapeCity.Documents.Pdf.Graphics;
using GrapeCity.Documents.Common;
using System.Drawing;

namespace GrapeCity.Documents.Pdf.TextMap
{
	interface ITextLineInt : ITextLine, IReadOnlyList<ITextChar>
	{
		void SetText(string value);

		void Add(TextCharBase c);

		bool Combine(ITextLine tb);

		bool HitTest(int blockIndex, PointF pt, ref TextMap.FindNearestTextLineInfo fntbi);

		void FindText(int blockIndex, FindTextParams tp, FindTextCallback callback);

		void GetCharAt(PointF pt, out int charIndex, out bool isTrailing, out Quadrilateral bounds);

		void ReorderRTL();

		int Break(TextMap tm, int index);
	}


}
