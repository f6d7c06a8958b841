/*
 * Carries one outline line: level, text, page number and an optional area on that page, which is
 * empty when not given.
 */
using System.Drawing;

namespace C1.C1PrintDocument.Util
{
	public class OutlineEntry
	{
		public int			Level;
		public string		Text;
		public int			PageNo;
		public RectangleF	PageArea;

		/// <summary>
		/// Text starts as an empty string here, not null.
		/// </summary>
		public OutlineEntry()
			: this(0, string.Empty, 0, RectangleF.Empty)
		{}

		public OutlineEntry(int level, string text, int pageNo)
			: this(level, text, pageNo, RectangleF.Empty)
		{}

		public OutlineEntry(int level, string text, int pageNo, RectangleF pageArea)
		{
			this.Level		= level;
			this.Text		= text;
			this.PageNo		= pageNo;
			this.PageArea	= pageArea;
		}
	}
}
