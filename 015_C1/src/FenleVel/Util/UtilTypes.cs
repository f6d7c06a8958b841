/*
 * Byte-sized classification enums, and a contract for sizing and drawing an object placed inline
 * in text.
 */
using System.Drawing;

namespace C1.FenleVel.Util
{
	internal enum C1BreakOpportunityEnum : byte
	{
		Prohibited,
		Indirect,
		Direct,
	}

	internal enum C1SurrogateTypeEnum : byte
	{
		None,
		High,
		Low,
	}

	internal interface IC1TextInlineObject
	{
		SizeD GetSize();
		/// <summary>
		/// Receives all four corner points separately rather than a rectangle.
		/// </summary>
		void Draw(Graphics graphics, PointD topLeft, PointD topRight, PointD bottomRight, PointD bottomLeft);
	}
}
