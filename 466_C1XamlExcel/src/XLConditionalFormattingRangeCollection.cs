using System.Collections.ObjectModel;
using System.Text;

namespace C1.Xaml.Excel
{
	/// <summary>
	/// Defines a list of <see cref="XLRange" />.
	/// The list of ranges that this condition applies to.  The ranges are expressed as a space-delimited string.
	/// </summary>
	public class XLConditionalFormattingRangeCollection : Collection<XLRange>
	{
		// internal constructor
		internal XLConditionalFormattingRangeCollection(XLConditionalFormatting cf)
		{
			this.ConditionalFormatting = cf;
		}

		/// <summary>
		/// Gets or sets <see cref="XLConditionalFormatting" /> instance, that uses this <see cref="XLConditionalFormattingRangeCollection" />.
		/// </summary>
		public XLConditionalFormatting ConditionalFormatting { get; private set; }

		/// <summary>
		/// for internal use
		/// </summary>
		public bool ToughRecalc { get; set; }

		/// <summary>
		/// for internal use
		/// </summary>
		public override string ToString()
		{
			// Ranges are written space-separated, the same form XLRange.Create splits.
			var str = new StringBuilder();
			foreach (XLRange range in this)
			{
				if (str.Length > 0)
					str.Append(' ');
				str.Append(range);
			}
			return str.ToString();
		}
	}
}
