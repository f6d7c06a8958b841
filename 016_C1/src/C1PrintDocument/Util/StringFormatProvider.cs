/*
 * Builds a GDI+ StringFormat for drawing text from a word-wrap flag and the document engine's
 * horizontal and vertical alignment values.
 */
namespace C1.C1PrintDocument.Util
{
	using System.ComponentModel;
	using System.Drawing;
	using static C1.C1PrintDocument.DocEngine.Src.Names;
	using System.Drawing.Drawing2D;

	/// <summary>This type is not intended to be used directly from your code.</summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class StringFormatProvider
	{
		public static StringFormat GetStringFormat(bool wordWrap, HorzTextAlignment hAlign, VertTextAlignment vAlign)
		{
			// Copies GenericDefault into a new object, so each caller gets its own instance to
			// change or dispose.
			StringFormat stringFormat = new StringFormat(StringFormat.GenericDefault);
			// Assigning replaces all default flags; LineLimit keeps only whole lines that fit the
			// layout box.
			stringFormat.FormatFlags = StringFormatFlags.LineLimit;
			if (wordWrap)
			{
				stringFormat.FormatFlags &= ~StringFormatFlags.NoWrap;
			}
			else
			{
				stringFormat.FormatFlags |= StringFormatFlags.NoWrap;
			}
			StringAlignment stringAlignment;
			// Values other than center and right fall to Near.
			switch (hAlign)
			{
				case HorzTextAlignment.center:
					stringAlignment = StringAlignment.Center;
					break;
				case HorzTextAlignment.right:
					stringAlignment = StringAlignment.Far;
					break;
				default:
					stringAlignment = StringAlignment.Near;
					break;
			}
			stringFormat.Alignment = stringAlignment;
			// Values other than center and bottom fall to Near.
			switch (vAlign)
			{
				case VertTextAlignment.center:
					stringAlignment = StringAlignment.Center;
					break;
				case VertTextAlignment.bottom:
					stringAlignment = StringAlignment.Far;
					break;
				default:
					stringAlignment = StringAlignment.Near;
					break;
			}
			stringFormat.LineAlignment = stringAlignment;
			return stringFormat;
		}
	}

}
