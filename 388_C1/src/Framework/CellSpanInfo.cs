using System.Drawing.Design;
using System.Windows.Forms;
using System.Xml.Serialization;
using C1.Framework;

#pragma warning disable 1591

namespace C1.Framework
{
	/// <summary>
	/// Holds the number of rows and columns spanned by a table cell.
	/// </summary>
	internal struct CellSpanInfo
	{
		/// <summary>
		/// Both counts are zero in a default instance, so callers must choose their own meaning for
		/// an unset span.
		/// </summary>
		internal int RowSpan;
		internal int ColSpan;
	}
}
