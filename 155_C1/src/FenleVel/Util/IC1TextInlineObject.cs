/*
 * Inline object: GetSize returns a SizeD, and Draw takes a Graphics plus four corner points.
 */
namespace C1.FenleVel.Util
{
	// INTERNAL
	internal interface IC1TextInlineObject
	{
		SizeD GetSize();
		void Draw(System.Drawing.Graphics graphics, PointD topLeft, PointD topRight, PointD bottomRight, PointD bottomLeft);
	}
}
