/*
 * An inline object in text that reports its size and draws into four corner points.
 */
using System.Drawing;

namespace C1.FenleVel.Util
{
	internal interface IC1TextInlineObject
	{
		SizeD GetSize();
		void Draw(Graphics graphics, PointD topLeft, PointD topRight, PointD bottomRight, PointD bottomLeft);
	}
}
